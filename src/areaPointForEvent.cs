/*
 * Event-area variant of the map button. Its Instantiate works like the base one but sets no new or
 * clear markers, then picks an icon from a type code. setAreaPoint hides the main icon objects,
 * turns one on for the code, and shows the default icon when none was turned on. Unassigned
 * objects count as failure.
 */
using UnityEngine;


/**
 * クエスト選択画面のイベントエリアのボタン
 */
public class areaPointForEvent : areaPoint
{
	public GameObject m_pointDefault;
	public GameObject m_pointMetal;
	public GameObject m_pointBeginner;
	public GameObject m_pointAdvent;

	public GameObject m_pointDaily;
	public GameObject m_pointDaily0;
	public GameObject m_pointDaily1;
	public GameObject m_pointDaily2;
	public GameObject m_pointDaily3;
	public GameObject m_pointDaily4;
	public GameObject m_pointDaily5;

	/**
	 * エリア地点の作成
	 * @method Instantiate
	 * @param  {GameObject} map
	 * @param  {GameObject} prefab
	 * @param  {int} id
	 * @param  {Vector2} pos
	 * @param  {bool} enable
	 * @param  {bool} newArea
	 * @param  {bool} clear
	 * @param  {tapAction} cbFunc
	 * @return {[type]}
	 */
	public static new GameObject Instantiate(GameObject map, GameObject prefab, int id, Vector2 pos, bool enable, bool newArea, bool clear, tapAction cbFunc, int iconType = 0)
	{

		// iconType defaults to 0, which matches no case, so the default icon is shown.
		GameObject obj = Instantiate(prefab) as GameObject;
		obj.transform.parent = map.gameObject.transform;
		obj.transform.localPosition = new Vector3(pos.x, pos.y, -1f);
		obj.SetActive(enable);

		GameObject selectObj = obj.transform.FindChild("scale/select").gameObject;
		selectObj.SetActive(false);

		areaPointForEvent b = obj.GetComponent<areaPointForEvent>();
		b.ID = id;
		b.CB_TapAction = cbFunc;
		b.setAreaPoint(iconType);

		return obj;
	}

	///
	/// ポイントのアイコンをデータによって設定.
	///
	public void setAreaPoint(int pointType)
	{
		// Becomes true only when the chosen icon object is assigned, which decides the fallback
		// below.
		bool flg = false;
		pointEnable(m_pointDefault, false);
		pointEnable(m_pointMetal, false);
		pointEnable(m_pointBeginner, false);
		pointEnable(m_pointAdvent, false);
		pointEnable(m_pointDaily, false);

		// Codes: 1 metal, 2 beginner, 4 advent, 3 daily variant 0, and 31 to 35 daily variants 1
		// to 5.
		switch(pointType)
		{
		case 1:
			flg = pointEnable(m_pointMetal, true);
			break;
		case 2:
			flg = pointEnable(m_pointBeginner, true);
			break;
			///日付ごとにデイリーイベントの表示を切り替える
		case 3:
			flg = pointDailyEnable(m_pointDaily0, true);
			break;
		case 31:
			flg = pointDailyEnable(m_pointDaily1, true);
			break;
		case 32:
			flg = pointDailyEnable(m_pointDaily2, true);
			break;
		case 33:
			flg = pointDailyEnable(m_pointDaily3, true);
			break;
		case 34:
			flg = pointDailyEnable(m_pointDaily4, true);
			break;
		case 35:
			flg = pointDailyEnable(m_pointDaily5, true);
			break;
		case 4:
			flg = pointEnable(m_pointAdvent, true);
			break;
		default:
			break;
		}

		///該当するポイントが無い場合は初期を有効表示に
		if(flg == false)
		{
			// For example, code 1 with m_pointMetal unassigned returns false and shows the default
			// icon instead.
			pointEnable(m_pointDefault, true);
		}
	}

	/**
	 * ポイント表示を有効にするための共通入口
	 * @method pointEnable
	 * @param  {GameObject} target
	 * @param  {bool} flg
	 */
	public bool pointEnable(GameObject target, bool flg)
	{
		// Returns true whenever the object is assigned, whatever flg is.
		if(target != null)
		{
			target.SetActive(flg);
			return true;
		}
		return false;
	}

	public bool pointDailyEnable(GameObject target, bool flg)
	{
		// All six daily variants are hidden first, so only the chosen one stays visible.
		pointEnable(m_pointDaily0, false);
		pointEnable(m_pointDaily1, false);
		pointEnable(m_pointDaily2, false);
		pointEnable(m_pointDaily3, false);
		pointEnable(m_pointDaily4, false);
		pointEnable(m_pointDaily5, false);

		///デイリーのオブジェクトが設定されていない場合は失敗
		if(!pointEnable(m_pointDaily, flg))
		{
			// With no daily parent this fails and the default icon appears; if the variant is
			// unassigned, the daily parent alone is shown and counts as success.
			return false;
		}

		///日替わりのデイリーがセットされていない場合
		if(target == null)
		{
			///デイリー自体を表示して終了
			return pointEnable(m_pointDaily, flg);
		}
		///セットされていたら表示して終了
		return pointEnable(target, flg);
	}
}
