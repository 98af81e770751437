/*
 * Shows one cat for display. Instantiate sets its id and colour, and when Unity calls Start, the
 * base sprite is loaded asynchronously into the "pic" child. setAccessory adds one sprite object
 * per accessory row under pic/accessoryRoot and records each one. The other methods then use that
 * list to hide accessories by user accessory id, show them all again, or destroy them all.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A cat for show (effects, card, accessory edit): its base sprite and the accessories it wears.
/// </summary>
public class CatSimple : MonoBehaviour
{
	private int catID;
	private int color;
	private List<CatSimpleAccessoryData> accessoryList = new List<CatSimpleAccessoryData>();

	/// <summary>
	/// The fields are set right after the prefab is created, before Unity calls Start, which reads
	/// them.
	/// </summary>
	public static GameObject Instantiate(GameObject prefab, Vector3 pos, int catID_, int color_)
	{
		GameObject instance = Instantiate(prefab, pos, Quaternion.identity) as GameObject;
		CatSimple script = instance.GetComponent<CatSimple>();
		script.catID = catID_;
		script.color = color_;
		return instance;
	}

	void Start()
	{
		SpriteRenderer sRenderer = transform.FindChild("pic").GetComponent<SpriteRenderer>();
		Util.getBaseCatSprite(catID, color, (Sprite[] spriteList) => {
			// The sprite arrives by callback; the check skips it if the renderer has been
			// destroyed in the meantime.
			if (sRenderer != null) {
				sRenderer.sprite = spriteList[0];
			}
		});
	}

	// Attaches the rows of AttachAccessory (user_accessory_id, accessory_id, pos_x, pos_y).
	public void setAccessory(List<object> accessoryData)
	{
		if (accessoryData == null) {
			return;
		}
		Transform pic = transform.FindChild("pic");
		Transform accessoryRoot = transform.FindChild("pic/accessoryRoot");
		foreach (Dictionary<string, object> data in accessoryData) {
			int accId = int.Parse(data["accessory_id"].ToString());

			// AccessorySortOrder reads the number in the name as its order above the cat.
			GameObject obj = new GameObject("accessory" + (accessoryList.Count + 1));
			SpriteRenderer sRenderer = obj.AddComponent<SpriteRenderer>();
			obj.AddComponent<AccessorySortOrder>();
			obj.transform.parent = accessoryRoot;
			// Offsets arrive in hundredths of a unit: pos_x 150 and pos_y -30 give the local
			// position (1.5, -0.3).
			obj.transform.localPosition = new Vector3(int.Parse(data["pos_x"].ToString()) / 100f, int.Parse(data["pos_y"].ToString()) / 100f);
			obj.transform.localScale = Vector3.one;
			// The accessory uses the cat sprite's layer and sorting layer so that it renders
			// together with the cat.
			obj.layer = pic.gameObject.layer;
			sRenderer.sortingLayerName = pic.renderer.sortingLayerName;
			Util.getAccessorySprite(accId, (Sprite sp) => {
				if (sRenderer != null) {
					sRenderer.sprite = sp;
				}
			}, "m");

			accessoryList.Add(new CatSimpleAccessoryData(int.Parse(data["user_accessory_id"].ToString()), accId, obj));
		}
	}

	public void deleteAllAccessory()
	{
		foreach (CatSimpleAccessoryData data in accessoryList) {
			Destroy(data.gameObj);
		}
		accessoryList.Clear();
	}

	public void offAccessory(int userAccessoryId)
	{
		// Hides every accessory with this user accessory id; the objects stay in the list so
		// onAccessoryAll can show them again.
		foreach (CatSimpleAccessoryData data in accessoryList) {
			if (data.userAccessoryId == userAccessoryId) {
				data.gameObj.SetActive(false);
			}
		}
	}

	public void onAccessoryAll()
	{
		foreach (CatSimpleAccessoryData data in accessoryList) {
			data.gameObj.SetActive(true);
		}
	}
}
