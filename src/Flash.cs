using UnityEngine;

public class Flash : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {
		changeSpeed();
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void changeSpeed()
	{
		animation["flash"].speed = Random.Range(0.7f, 1.0f);
	}
}
