/*
 * One banner button. SetParam downloads the event image and uses it as the sprite, while Start
 * blanks and hides the sprite and collider until the manager sets IsShow. A press plays a click
 * sound and opens the screen or URL chosen by the event's destinationType, but only once an image
 * has loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventBanner : ButtonBase {

	public GameObject noticePrefab;

	private EventData eventData;

	private UI2DSprite ui2DSprite;

	private BoxCollider boxCollider;

	/// <summary>
	/// Values start at 1 to match the integer destinationType. Any unmatched value falls to default
	/// and does nothing.
	/// </summary>
	enum DESTINATION_TYPE
	{
		STORY = 1,//ãªã¼ãªãè²¼ãã¹ãã¼ã¸ã®æºå
		CAMERA,//ãã£ã¹ãã³ã¬ãé¸æç»é¢ã«é·ç§»
		NOTICE,//ãå¤æ´ç¹è¨èªãã¢ã©ã¼ããè¡¨ç¤º
		EXCHANGE,//ã¬ã¢ã¼ãè²¼ãã¹ãã¼ã¸ã®æºå
		SHOP,//ã·ã§ããTOPã«é·ç§»
		CAPTURE,// ã­ã£ããã£æçå¸ã®ãµã¤ããéã
		OPEN_URL,// ãæå®ããURLãéã
		ACCESSORY_GACHA, // ã¢ã¯ã»ãµãªã¼ã¬ãã£ã³ã°ç½®ãå ´ã
	}

	public bool IsShow{
		// Reports hidden when there is no UI2DSprite. The setter toggles the collider too, so
		// hidden banners take no taps.
		get{ return ui2DSprite != null ? ui2DSprite.enabled : false; }
		set{ 
			if(ui2DSprite != null){
				ui2DSprite.enabled = value;
			}
			if (boxCollider != null) {
				boxCollider.enabled = value;
			}
		}
	}

	// Use this for initialization
	void Start () {
		ui2DSprite = gameObject.GetComponent<UI2DSprite>();
		boxCollider = gameObject.GetComponent<BoxCollider>();
		ui2DSprite.sprite2D = null;
		ui2DSprite.enabled = false;
		boxCollider.enabled = false;
	}

	public void SetParam(EventData eventData){
		this.eventData = eventData;
		StartCoroutine(LoadSprite (this.eventData.url, delegate (Sprite sprite) {
			ui2DSprite.sprite2D = sprite;
		}));
	}
	

	protected override void exec ()
	{
		// Ignores presses until the download callback has supplied a sprite.
		if (ui2DSprite.sprite2D != null) {
			UtilSound.playVolumeSE (SEConst.SE_BUTTON_SHORT);
			switch ((DESTINATION_TYPE)eventData.destinationType) {
			case DESTINATION_TYPE.STORY:
				HomeMain homeMain = GameObject.Find ("homeMain").GetComponent<HomeMain> ();
				LoadDataBase<StoryData>.Instance.StoryInit (homeMain.partyNo, (int)LoadDataBase<UserData>.Instance.userData.getValue<int> ("room_max", 0));
				break;
			case DESTINATION_TYPE.CAMERA:
				LoadDataBase<CameraGachaData>.Instance.cameraGachaInit ();
				break;
			case DESTINATION_TYPE.NOTICE:
				GameObject.Instantiate (noticePrefab);
				break;
			case DESTINATION_TYPE.EXCHANGE:
				LoadDataBase<ShopData>.Instance.shopInit (ShopMain.Mode.Exchange);
				break;
			case DESTINATION_TYPE.SHOP:
				LoadDataBase<ShopData>.Instance.shopInit (ShopMain.Mode.Shop);
				break;
			case DESTINATION_TYPE.CAPTURE:
				Application.OpenURL(Environment.CAPTURE_SITE_URL);
				break;
			case DESTINATION_TYPE.OPEN_URL:
				Application.OpenURL(eventData.destinationValue1);
				break;
			case DESTINATION_TYPE.ACCESSORY_GACHA:
				LoadDataBase<AccessoryGachaData>.Instance.accessoryGachaInit();
				break;
			default:
				break;
			}
		}
	}

	IEnumerator LoadSprite(string url, System.Action<Sprite> callback){
		using (WWW www = new WWW(url)) {
			yield return www;

			// On a failed download the callback never runs, so the banner stays imageless and exec
			// ignores presses.
			if (!string.IsNullOrEmpty(www.error)) {
				yield break;
			}

			Texture2D tex = www.texture;
			// The sprite covers the whole texture with a centred pivot.
			callback(Sprite.Create(tex, new Rect( 0, 0, tex.width, tex.height ), new Vector2(0.5f, 0.5f)));
		}
	}
}
