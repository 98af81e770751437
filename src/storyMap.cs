/*
 * Lays out a story map made of several sections of MAP_WIDTH each and lets the player page between
 * them. setAreaPoint must run first: it creates one marker per area record, derives MAX_MAP_COUNT
 * from the furthest marker, then calls initStoryMap. initStoryMap loads the section background and
 * slides every marker by whole section steps. nextStoryMap and previousStoryMap re-enter
 * initStoryMap with wraparound, and Update recomputes the paging buttons each frame from the
 * static MAP_ID. The remaining image routines capture the screen and turn it into a
 * brightness-slope picture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// storyの地図
/// </summary>
public class storyMap : MonoBehaviour {
	/// <summary>
	/// 最小地図枚数
	/// </summary>
	private const int MIN_MAP_COUNT = 1;
	/// <summary>
	/// 地図の幅
	/// </summary>
	public const int MAP_WIDTH = 5200;

	// プレハブ
	public GameObject areaPosPrefab;
	public GameObject areaPosForEventPrefab;

	// シーン内に存在するストーリーエリア
	private GameObject[] areaPointArray;
	// 座標計算用のエリア
	private List<GameObject> objAreaPointList;

	/// <summary>
	/// Starts at one and only setAreaPoint raises it, so until that call both paging directions
	/// wrap back onto section one.
	/// </summary>
	private int MAX_MAP_COUNT = MIN_MAP_COUNT;

	/// <summary>
	/// 現在表示している地図のID
	/// </summary>
	public static int MAP_ID = 1;
	/// <summary>
	/// MAP_ID is static, so every storyMap shares the shown section and it survives when this
	/// object is destroyed; a new map screen opens on the last section viewed.
	/// </summary>
	public int MapID { get { return MAP_ID; } }

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// ストーリーマップボタン表示非表示
		ShowPreviousStoryMapButton	= (MAP_ID != 1) ? true : false;
		// This runs every frame and overrides the blanket true that initStoryMap sets. The
		// previous button hides on section 1, and the next button hides on MAX_MAP_COUNT.
		ShowNextStoryMapButton		= (MAP_ID != MAX_MAP_COUNT) ? true : false;
	}

	/// <summary>
	/// ストーリー地図初期化
	/// </summary>
	private void initStoryMap(int mapID)
	{
		// 指定ID調整
		int calcID = mapID;
		// Out-of-range IDs wrap: past the last section goes to 1 and below 1 goes to the last, so
		// with MAX_MAP_COUNT 3 a request for 4 becomes 1 and a request for 0 becomes 3.
		if(calcID > MAX_MAP_COUNT) {
			calcID = MIN_MAP_COUNT;
		}
		else if(calcID < MIN_MAP_COUNT) {
			calcID = MAX_MAP_COUNT;
		}

		// subCount is how many sections the view moves, e.g. moving from 1 to 2 gives 1 and
		// wrapping from 3 to 1 gives -2.
		int subCount = calcID-MAP_ID;
		// Zero means a layout with no move, as when setAreaPoint calls in. The freshly created
		// markers are then shifted from section 1 to the current one, e.g. MAP_ID 3 gives 2 and
		// MAP_ID 1 gives 0, which means no shift.
		if(subCount == 0) {
			subCount = MAP_ID-1;
		}

		// ID調整
		MAP_ID = calcID;

		// ストーリー地図を更新
		SpriteRenderer compo = transform.FindChild("storyMapSprite").GetComponent<SpriteRenderer>();
		// The background is chosen by the new MAP_ID and applied in the callback that
		// Util.getMapBgSprite receives.
		Util.getMapBgSprite(MAP_ID, delegate(Sprite sp)
		{
			compo.sprite = sp;
		});

		// ストーリー地図左右ボタンの表示非表示
		ShowPreviousStoryMapButton	= true;
		ShowNextStoryMapButton		= true;

		// エリアポイントの座標変更
		if(areaPointArray != null)
		{
			foreach(GameObject obj in areaPointArray)
			{
				// Markers sit at half their data coordinates, so one section spans MAP_WIDTH*0.5 =
				// 2600 local units. Moving forward one section shifts each marker by -2600, and
				// wrapping from 3 to 1 shifts it by +5200.
				float widthAdj = -MAP_WIDTH*subCount*0.5f;
				obj.transform.localPosition += new Vector3(widthAdj, 0, 0);
			}
		}
	}

	/// <summary>
	/// ストーリーボタン次マップボタン.
	/// </summary>
	public void nextStoryMap()
	{
		initStoryMap(MAP_ID+1);
	}

	/// <summary>
	/// ストーリーボタン前マップボタン.
	/// </summary>
	public void previousStoryMap()
	{
		initStoryMap(MAP_ID-1);
	}

	/// <summary>
	/// Each setter looks its button up by child name on every call, so the children nextStoryButton
	/// and prevStoryButton must exist; otherwise FindChild returns null and .gameObject throws.
	/// </summary>
	public bool ShowNextStoryMapButton {
		set	{ 
			GameObject obj = gameObject.transform.FindChild("nextStoryButton").gameObject;
			obj.SetActive(value);
		}
	}
	
	public bool ShowPreviousStoryMapButton {
		set	{ 
			GameObject obj = gameObject.transform.FindChild("prevStoryButton").gameObject;
			obj.SetActive(value);
		}
	}

	/// <summary>
	/// Unlike the Show setters, these keep the button visible and only switch its BoxCollider,
	/// which decides whether it receives taps.
	/// </summary>
	public bool EnableNextStoryMapButton {
		set	{ 
			GameObject obj = gameObject.transform.FindChild("nextStoryButton").gameObject;
			BoxCollider col = obj.GetComponent<BoxCollider>();
			col.enabled = value;
		}
	}
	
	public bool EnablePreviousStoryMapButton {
		set	{ 
			GameObject obj = gameObject.transform.FindChild("prevStoryButton").gameObject;
			BoxCollider col = obj.GetComponent<BoxCollider>();
			col.enabled = value;
		}
	}

	/// <summary>
	/// エリアポイント設置.
	/// </summary>
	public void setAreaPoint(List<object> listDataArea, List<object> listUserArea, int currentAreaID, int newAreaID, areaPoint.tapAction cbFunc)
	{
		// This replaces any earlier marker array; the old marker objects are not destroyed here.
		areaPointArray = new GameObject[listDataArea.Count];

		float width = 0.0f;
		int listCnt = 0;
		// listCnt advances in step with the foreach, so each slot gets exactly one marker in the
		// order of listDataArea.
		foreach(object ret in listDataArea)
		{
			storyMain.DATA_AREA dataArea = new storyMain.DATA_AREA(ret);

			// マップ幅更新
			if(width < dataArea.area_x) {
				width = dataArea.area_x;
			}
			
			// 座標設定（タテ1280）
			Vector2 pos = new Vector2(dataArea.area_x, dataArea.area_y)*0.5f;			
			
			// 通過済み
			int areaID =dataArea.area_id;
			// A marker counts as passed when its ID is at or below the player's current area, e.g.
			// current area 12 passes areas 1 through 12. Event areas (event_status 1) always count
			// as passed.
			bool isPass = (areaID <= currentAreaID) ? true : false;
			if (dataArea.event_status == 1) {
				isPass = true;
			}
			// クリア済み
			bool isClear = isClearArea(areaID, listUserArea);
			// 黄色点滅
			bool isAnim = (areaID == newAreaID) ? true : false;

			// Event areas use their own prefab and also take icon_type; all other areas use the
			// plain areaPoint marker.
			if(dataArea.event_status == 1) {
				// エリア地点設置
				areaPointArray[listCnt] = areaPointForEvent.Instantiate(
				                                              	gameObject,	// 複製したクローンオブジェクトが格納される親階層
				                                              	areaPosForEventPrefab,
				                                              	areaID,
				                                                pos,
				                                                isPass,
				                                                isAnim,
				                                                isClear,
				                                                cbFunc,
				                                                dataArea.icon_type
				);
			}else{
				// エリア地点設置
				areaPointArray[listCnt] = areaPoint.Instantiate(
				                                              	gameObject,	// 複製したクローンオブジェクトが格納される親階層
				                                              	areaPosPrefab,
				                                              	areaID,
				                                              	pos,
				                                              	isPass,
				                                              	isAnim,
				                                              	isClear,
				                                              cbFunc
				                                              	);
			}

			listCnt++;
		}

		// 最大マップグループ数
		width += 2600;
		// Adding 2600, half of MAP_WIDTH, before the integer division rounds to the nearest
		// section. With the furthest area_x at 8000, (8000+2600)/5200 = 2.03 truncates to 2, and
		// adding one gives 3 sections.
		MAX_MAP_COUNT = (int)(width/MAP_WIDTH)+1;
		if(MAP_ID > MAX_MAP_COUNT) {
			MAP_ID = MIN_MAP_COUNT;
		}
		// This re-applies the current MAP_ID, which loads its background and, through the
		// zero-move branch, slides the new markers from section 1 to it.
		initStoryMap(MAP_ID);
	}

	public void SetAreaPointButtonEnable(bool sw)
	{
		// Must run after setAreaPoint, because foreach over a null areaPointArray throws; empty
		// slots are skipped.
		foreach(GameObject btn in areaPointArray)
		{
			if(btn != null)
			{
				storyButton sb = btn.GetComponent<storyButton>();
				sb.TOUCH_ENABLE = sw;
			}
		}
	}

	/// <summary>
	/// エリアポイント黄色いエフェクト有無選択.
	/// </summary>
	public void selectArea(int areaID)
	{
		foreach(GameObject btn in areaPointArray)
		{
			if(btn != null)
			{
				areaPoint ap = btn.GetComponent<areaPoint>();
				// Only the marker whose ID matches gets the selected state; every other marker is
				// switched off in the same pass.
				ap.SetSelectStat(ap.ID == areaID);
			}
		}
	}
	
	public void SetTweenColor(Color col, float sec)
	{
		// iTween fades this object's colour to col over sec seconds.
		iTween.ColorTo(gameObject, col, sec);
	}
	
	// クリア済みか否か
	private bool isClearArea(int areaID, List<object> listUserArea)
	{
		// A null list, or an area with no user record, counts as not cleared; the first matching
		// record decides.
		if(listUserArea != null)
		{
			foreach(object ret in listUserArea)
			{
				storyMain.USER_AREA userArea = new storyMain.USER_AREA(ret);
				if(userArea.area_id == areaID)
				{
					return userArea.area_is_clear;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Waiting for end of frame lets ReadPixels copy the fully rendered screen. The pixels are then
	/// replaced with findSlope output and shown on a new GUITexture object.
	/// </summary>
	public IEnumerator test()
	{
		Texture2D capture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

		yield return new WaitForEndOfFrame();
		capture.ReadPixels(new Rect(0,0,capture.width, capture.height), 0, 0);
		Color[] bmp = capture.GetPixels();
		bmp = findSlope(bmp, capture.width, capture.height);
		capture.SetPixels(bmp);
		capture.Apply();
		
		yield return new WaitForSeconds(0.1f);

		GameObject obj = new GameObject();
		GUITexture compo = obj.AddComponent<GUITexture>();
		compo.texture = capture;
	}

	/// <summary>
	/// Box blur: each output pixel is the average of the (2*lv+1) by (2*lv+1) square around it,
	/// e.g. lv 1 averages 9 pixels.
	/// </summary>
	private Color[] defocus(Color[] src, int width, int height, int lv)
	{
		Color[] dist = new Color[width*height];
		
		for (int y = 0; y < height; y++) {
			for (int x = 0; x < width; x++) {
				dist[y * width + x] = getAvgColor(src, x, y, width, height, lv);
			}
		}
		
		return dist;
	}
	
	private Color getAvgColor (Color[] bmp, int x, int y, int width, int height, int lv)
	{
		Color avg = Color.black;

		for (int yy = y-lv; yy <= y+lv; yy++) {
			for (int xx = x-lv; xx <= x+lv; xx++) {
				// Coordinates outside the image are clamped to the edge, so border pixels reuse
				// their nearest edge samples instead of indexing out of range.
				int vx = Mathf.Max(0, Mathf.Min (xx, width - 1));
				int vy = Mathf.Max(0, Mathf.Min (yy, height - 1));
				avg += bmp [vy * width + vx];
			}
		}
		avg /= ((lv * 2 + 1) * (lv * 2 + 1));
		
		return avg;
	}

	private Color[] findSlope(Color[] src, int width, int height)
	{
		Color[] dist = new Color[width*height];

		for (int y = 0; y < height; y++) {
			for (int x = 0; x < width; x++) {	
				dist[y * width + x] = getSlope(src, x, y, width, height);
			}
		}

		return dist;
	}

	private Color getSlope(Color[] bmp, int x, int y, int width, int height)
	{
		// Takes central differences of mean RGB brightness across the left/right and upper/lower
		// neighbours, with edges clamped as in getAvgColor.
		int vx = Mathf.Max(x-1, 0);
		Color left = bmp[y*width+vx];
		vx = Mathf.Min(x+1, width-1);
		Color right = bmp[y*width+vx];
		float dx = (right.r+right.g+right.b)/3.0f - (left.r+left.g+left.b)/3.0f;

		int vy = Mathf.Max(y-1, 0);
		Color upper = bmp[vy*width+x];
		vy = Mathf.Min(y+1, height-1);
		Color lower = bmp[vy*width+x];
		float dy = (lower.r+lower.g+lower.b)/3.0f - (upper.r+upper.g+upper.b)/3.0f;

		float gray = 0.0f;
		// Only a positive dx yields a value. atan(dy/dx)/π then lies in (-0.5, 0.5), e.g. dx = dy
		// = 0.2 gives (π/4)/π = 0.25. When dx ≤ 0 the pixel stays black, which also avoids
		// dividing by zero.
		if (dx > 0) {
			gray = Mathf.Atan(dy/dx)/Mathf.PI;
		}
		Color col = new Color(gray, gray, gray);

		return col;
	}
}
