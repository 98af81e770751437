/*
 * Shop button that passes input to ShopButton only when the scaled touch point lies inside the
 * scroll window found on its grandparent.
 */
using UnityEngine;

public class ShopButtonItemAction : ShopButton
{
	private ScrollGameObjectWindow compoWindow = null;
	
	protected override void Update()
	{
		if(this.compoWindow==null)
		{
			GameObject parent1 = this.gameObject.transform.parent.gameObject;
			GameObject parent2 = parent1.transform.parent.gameObject;
			this.compoWindow = parent2.GetComponent<ScrollGameObjectWindow>();
		}
		
		Vector3 hitPos = Util.hitPos * 360f;
		if(this.compoWindow.IsInsideWindow(hitPos))
		{
			base.Update ();
		}
	}
}
