/*
 * Each frame sets the sort order to the parent's y times -10, so y 1.5 gives -15.
 */
using UnityEngine;

public class ChildSortOrder : MonoBehaviour
{
	// sRenderer
	private SpriteRenderer sRenderer;
	
	// 初期化
	void Start ()
	{
		sRenderer = GetComponent<SpriteRenderer>();
	}

	// 更新
	void Update ()
	{
		sRenderer.sortingOrder = (int)(this.transform.parent.position.y * -10);
	}
}
