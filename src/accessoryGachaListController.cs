/*
 * Shows the lineup of one accessory gacha as a scrolling list of rows. Instantinate spawns the
 * prefab and hands it the gacha type before Start runs. Start moves the list under the scene's
 * "Panel" and asks AccessoryGachaListData to load the lineup for that type. When the load
 * finishes, createItemObjList builds one row per entry, stacked downward, and fills in its icon
 * later. closeList destroys the rows and then the list itself.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Accessory gacha lineup list (type 0 free, 1 rare): one row per accessory with its name and icon.
/// </summary>
public class accessoryGachaListController : SingletonSceneLocalObject<accessoryGachaListController>
{
	private const float CELL_HEIGHT = 215.0f;

	public GameObject itemDataPrefab;
	public GameObject parentObj;

	private int _gachaType;
	private List<GameObject> _itemDataObj = new List<GameObject>();

	public static void Instantinate(GameObject prefab, int type)
	{
		GameObject listObj = Instantiate(prefab) as GameObject;
		if (listObj != null)
		{
			accessoryGachaListController listInfo = listObj.GetComponent<accessoryGachaListController>();
			if (listInfo != null)
			{
				// Start runs only after this call returns, so the type is in place before Start
				// asks for the lineup.
				listInfo._gachaType = type;
			}
		}
	}

	void Awake()
	{
		InstanceCheckOnAwake();
	}

	void Start()
	{
		// Setting transform.parent keeps the world scale, so the local scale is reset to one to
		// take the panel's scale.
		this.transform.parent = GameObject.Find("Panel").transform;
		this.transform.localScale = Vector3.one;

		LoadDataBase<AccessoryGachaListData>.Instance.initAccessoryGachaList(_gachaType, createItemObjList);
	}

	private void createItemObjList()
	{
		List<ACCESSORY_GACHA_LIST_ITEM_DATA> list = LoadDataBase<AccessoryGachaListData>.Instance.accessoryDataList;
		for (int i = 0; i < list.Count; i++)
		{
			DB_DATA_ACCESSORY accessory = list[i].accessory_data;
			GameObject dataObj = Instantiate(itemDataPrefab) as GameObject;
			dataObj.transform.parent = parentObj.transform;
			// Rows are stacked downward by CELL_HEIGHT, so row i sits at y = -i*215; the third row
			// (i = 2) sits at -430.
			dataObj.transform.localPosition = new Vector3(0, -(i * CELL_HEIGHT), 0);
			dataObj.transform.localScale = Vector3.one;

			dataObj.transform.FindChild("name").GetComponent<UILabel>().text = accessory.name;
			UI2DSprite icon = dataObj.transform.FindChild("icon").GetComponent<UI2DSprite>();
			Util.getAccessorySprite(accessory.accessory_id, (sp) => {
				// The sprite arrives later, so the row may already have been destroyed by
				// closeList; Unity's null check on a destroyed component skips it.
				if (icon != null)
				{
					icon.sprite2D = sp;
				}
			}, "s");

			_itemDataObj.Add(dataObj);
		}
	}

	public void closeList()
	{
		foreach (GameObject gameObj in _itemDataObj)
		{
			if (gameObj != null)
			{
				DestroyObject(gameObj);
			}
		}
		_itemDataObj.Clear();
		Destroy(this.gameObject);
	}
}
