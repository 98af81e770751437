/*
 * Wraps an NGUI scroll view and grid. setGameObjects replaces all grid children with the given
 * objects, each placed at local origin with unit scale, then lays out the grid and returns the
 * scroll to its start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScrollViewWithButton : MonoBehaviour
{
	public UIScrollView scroll;
	public UIGrid grid;
	
	public void setScrollPosition(Vector3 position)
	{
		scroll.transform.localPosition = position;
	}
	
	public void setClipSize(Vector2 size)
	{
		scroll.panel.baseClipRegion = new Vector4(scroll.panel.baseClipRegion.x,
		                                          scroll.panel.baseClipRegion.y,
		                                          size.x,
		                                          size.y);
	}
	
	public void setGameObjects(IEnumerable<GameObject> gameObjects)
	{
		scroll.ResetPosition();
		
		foreach (Transform child in grid.GetChildList()) {
			// DestroyImmediate removes the old rows now rather than at frame end, so Reposition
			// lays out only the new ones.
			DestroyImmediate(child.gameObject);
		}
		foreach (GameObject gameObjct in gameObjects) {
			gameObjct.transform.parent = grid.transform;
			gameObjct.transform.localPosition = Vector3.zero;
			gameObjct.transform.localScale = Vector3.one;
		}
		
		grid.Reposition();
		scroll.ResetPosition();
	}
}
