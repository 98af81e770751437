/*
 * Shows a star sprite placed under the "Panel" object. It starts invisible, turns fully opaque
 * when setPos places it, and then fades as Update lowers its alpha every frame.
 */
using UnityEngine;

public class SwipeStarEffect : MonoBehaviour
{
	private Transform pic;
	private Transform panel;
	private float deleteTime = 0.3f;
	private int alphaPer = 1;

	private void Awake()
	{
		panel = GameObject.Find("Panel").transform;
		transform.parent = panel;
		pic = transform.FindChild( "pic" );
		setAlpha(0);
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// With alphaPer at 1, alpha drops by deltaTime each frame, so a fade from 1 to 0 takes
		// about one second.
		setAlpha( pic.renderer.material.color.a - Time.deltaTime / alphaPer );
	}

	public void setPos( Vector3 pos )
	{
		transform.position = pos;
		setAlpha(1);
	}

	public void setAlpha( float alpha )
	{
		// The color is rebuilt with the current r, g and b values, so only the alpha changes.
		pic.renderer.material.color = new Color( pic.renderer.material.color.r, pic.renderer.material.color.g, pic.renderer.material.color.b, alpha );
	}
}
