/*
 * Builds a single cat model under this object from testSimpleCatPrefab. Each setData call destroys
 * the instance built before and creates a fresh one, so at most one exists at a time. It then
 * shifts the model to a fixed offset and moves its drawing children into the UI layer.
 */
using UnityEngine;

public class CardAvatar : MonoBehaviour
{
	public GameObject testSimpleCatPrefab;

	GameObject instance;

	#region API
	public void setData(int catID, int color, bool catVer = true)
	{
		if(instance != null)
		{
			GameObject.Destroy(instance);
		}

		instance = CatSimple.Instantiate(testSimpleCatPrefab, transform.position, catID, color);
		
		instance.transform.parent = this.transform;
		//獲得した画像用の補正
		instance.transform.localPosition = new Vector3(15f, -95f, 0f);
		
		// Both pic and effect children are looked up by name, and each gets the UI layer and the
		// Foreground sorting layer so it draws with the card UI.
		instance.transform.FindChild("pic").gameObject.layer = LayerMask.NameToLayer("UI");
		instance.transform.FindChild("pic").renderer.sortingLayerName = "Foreground";
		
		instance.transform.FindChild("effect").gameObject.layer = LayerMask.NameToLayer("UI");
		instance.transform.FindChild("effect").renderer.sortingLayerName = "Foreground";

		if(catVer)
		{
			// Only when catVer is true, the default, are the accessories in dbAttachAccessory
			// applied.
			instance.GetComponent<CatSimple>().setAccessory(LoadDataBase<AccessoryData>.Instance.dbAttachAccessory);
			Debug.Log("===================== CardAvatar: setData()");
		}
	}
	#endregion API
}
