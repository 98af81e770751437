/*
 * OK button that shows a qualification icon for the stage type. Awake collects each direct child
 * of "icon" and keeps "iconBase" among them. Start sets the press-scale callbacks, hides the
 * button and clears the icons. setQualificationIcon hides every collected icon, then for element,
 * weapon or colour types turns on the base and one icon found by name.
 */
using System.Collections.Generic;
using UnityEngine;


public class StoryOkButton : storyButton
{
	private GameObject iconBase;
	private List<GameObject> iconList = new List<GameObject>();

	protected override void Awake()
	{
		base.Awake();

		iconList = new List<GameObject>();

		GameObject icon = gameObject.transform.FindChild("icon").gameObject;
		foreach(Transform t in icon.transform)
		{
			iconList.Add(t.gameObject);
		}
		iconBase = iconList.Find((GameObject i) => i.name == "iconBase");
	}

    protected override void Start()
    {
		CB_STAT_CHANGE_ON = (GameObject gameObject) =>
		{
			// The scale is reset to 1 before the tween, so every press grows from normal size; z
			// stays at 1.0.
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			iTween.ScaleTo(gameObject, new Vector3(1.1f, 1.1f, 1.0f), 0.2f);
		};

		CB_STAT_CHANGE_OFF = (GameObject gameObject) =>
		{
			iTween.ScaleTo(gameObject, new Vector3(1f, 1f, 1f), 0.2f);
		};

		SHOW = false;
		setQualificationIcon(0, 0);
    }

	protected override void Update()
	{
		base.Update();
	}

	public void setQualificationIcon(int stageType, int stageTypeValue)
	{
		///猫の種類と対応したキー値
		string[] catElementIconName = new string[]{ "iconFireCat", "iconWaterCat", "iconWindCat", "iconLightCat", "iconDarkCat" };
		// Each array is indexed by stageTypeValue - 1, so the value is 1-based: element value 2
		// gives "iconWaterCat" and weapon value 4 gives "iconMagicCat".
		string[] catWeaponIconName = new string[]{ "iconSlashCat", "iconStrikeCat", "iconShootCat", "iconMagicCat" };
		string[] catColorIconName = new string[]{ "iconBrownCat", "iconGrayCat", "iconPinkCat", "iconBlackCat", "iconBlueCat", "iconWhiteCat" };

		///アイコンを全非表示
		foreach(GameObject i in iconList)
		{
			// iconBase is one of these children, so each call starts fully hidden; a type that
			// matches no case leaves everything hidden.
			i.SetActive(false);
		}

		///種類によって表示するアイコンを分ける
		switch((StageTypeConst)stageType)
		{
			case StageTypeConst.STAGE_TYPE_NONE:
				iconBase.SetActive(false);
			break;

			case StageTypeConst.STAGE_TYPE_ELEMENT:
				iconBase.SetActive(true);
				// A value outside the array's range throws here, and a name with no matching child
				// leaves Find returning null.
				iconList.Find((GameObject i) => i.name == catElementIconName[stageTypeValue - 1]).SetActive(true);
			break;

			case StageTypeConst.STAGE_TYPE_WEAPON:
				iconBase.SetActive(true);
				iconList.Find((GameObject i) => i.name == catWeaponIconName[stageTypeValue - 1]).SetActive(true);
			break;

			case StageTypeConst.STAGE_TYPE_COLOR:
				iconBase.SetActive(true);
				iconList.Find((GameObject i) => i.name == catColorIconName[stageTypeValue - 1]).SetActive(true);
			break;
		}
	}
}
