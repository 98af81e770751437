using UnityEngine;


public class stageImage : MonoBehaviour
{
	///使われるスプライト
	private SpriteRenderer sRenderer;

	private void Awake()
	{
		///表示されるスプライト初期化
		sRenderer = GetComponent<SpriteRenderer>();
	}
		
	private void Start()
	{

	}

	private void Update()
	{

	}


	public void load(int area)
	{
	} //end load()
} //end class
