/*
 * Area button on the quest map. The static Instantiate places a copy under the map at a 2D
 * position with z of -1 and sets its visibility and its new and clear markers. It hides the select
 * marker and stores the ID and tap callback. Each frame, after the base press handling, a shot
 * test on its collider plays the sound and passes ID to the tap callback.
 */
using UnityEngine;


/**
 * クエスト選択画面のエリアのボタン
 */
public class areaPoint : storyButton
{
	public int ID
	{
		get;set;
	}

	public delegate void tapAction(int areaID);
	public tapAction CB_TapAction;

	private Camera _camera;

	/// <summary>
	/// Hides Object.Instantiate; the single-argument call inside still reaches Unity's copy method.
	/// </summary>
	public static GameObject Instantiate(GameObject map, GameObject prefab, int id, Vector2 pos, bool enable, bool newArea, bool clear, tapAction cbFunc)
	{

		GameObject obj = Instantiate(prefab) as GameObject;
		obj.transform.parent = map.gameObject.transform;
		obj.transform.localPosition = new Vector3(pos.x, pos.y, -1f);
		obj.SetActive(enable);

		GameObject newObj = obj.transform.FindChild("scale/new").gameObject;
		newObj.SetActive(newArea);

		GameObject otherObj = obj.transform.FindChild("scale/clear").gameObject;
		otherObj.SetActive(clear);

		GameObject selectObj = obj.transform.FindChild("scale/select").gameObject;
		selectObj.SetActive(false);

		areaPoint b = obj.GetComponent<areaPoint>();
		b.ID = id;
		b.CB_TapAction = cbFunc;
		return obj;
	}

	protected override void Awake()
	{
		base.Awake();

		_camera = Camera.main;
	}

	private Vector3 defaultScale;
	protected override void Start()
	{
		base.Start();
		// The scale is captured in Start, so the press tweens are relative to the prefab's scale:
		// a default of 2 grows to 2.2.
		defaultScale = transform.localScale;
		CB_STAT_CHANGE_ON = (GameObject gameObject) =>
		{
			gameObject.transform.localScale = defaultScale;
			iTween.ScaleTo(gameObject, defaultScale * 1.1f, 0.2f);
		};

		CB_STAT_CHANGE_OFF = (GameObject gameObject) =>
		{
			iTween.ScaleTo(gameObject, defaultScale, 0.2f);
		};
	}

	protected override void Update()
	{
		base.Update();

		// This runs apart from the base CB_ACTION path, which is also run when CB_ACTION is set.
		bool isThrough = Util.shotTest(_camera, gameObject.collider, 0 );
		if( isThrough && CB_TapAction != null)
		{
			///タップ時のSEを再生
			UtilSound.playVolumeSE(SE_NAME);
			CB_TapAction(ID);
		}
	}

	public void SetSelectStat(bool sw)
	{
		GameObject selectObj = transform.FindChild("scale/select").gameObject;
		selectObj.SetActive(sw);
	}
}
