/*
 * Gathers the build's fixed settings, store identifiers and service endpoints in one static class,
 * next to mutable static version and flag fields that other code assigns at run time. The endpoint
 * properties rebuild each address on every read from a private host field plus a scheme and a
 * path, so changing one host moves every address built from it. Device platform and model are read
 * once from SystemInfo when the class is first touched.
 */
using UnityEngine;

public static class Environment {
	public const int FRAME_RATE = 60;

	public const string APPLICATION_VERSION = "177";
	public const int	IOS_REVIEW_INVITE_VERSION	= 24;

	public const uint APPLE_STORE_ID = 0;		// app store id
	public const string GOOGLE_PLAY_ID = "YOUR_GOOGLE_PLAY_ID";	// play store id

	/// <summary>
	/// Store type codes; STORE_TYPE further down selects one of them for this build.
	/// </summary>
	public const int STORE_TYPE_OTHER	= 0;
	public const int STORE_TYPE_APPLE	= 1;
	public const int STORE_TYPE_GOOGLE	= 2;
	public const int STORE_TYPE_RAKUTEN	= 3;

	/// <summary>
	/// Mutable statics that start at zero; nothing in this class reads or writes them after
	/// initialisation.
	/// </summary>
	public static int OTHER_BUNDLE_VERSION	= 0;
	public static int SKILL_BUNDLE_VERSION	= 0;
	public static int EVENT_BUNDLE_VERSION	= 0;
	public static int CHARA_BUNDLE_VERSION	= 0;
	public static int CHARA2_BUNDLE_VERSION	= 0;
	public static int CHARA3_BUNDLE_VERSION	= 0;
	public static int VOICE_BUNDLE_VERSION	= 0;
	public static int VOICE2_BUNDLE_VERSION	= 0;
	public static int VOICE3_BUNDLE_VERSION	= 0;
	
	public static int VER1_BUNDLE_CAT_ID	= 0;
	public static int VER2_BUNDLE_CAT_ID	= 0;
	public static int VER1_BUNDLE_CHARA_ID	= 0;
	public static int VER2_BUNDLE_CHARA_ID	= 0;
	public static int IOS_INVITE_VERSION	= 0;

	public static int RESOURCE_VERSION	= 0;
	public static int APRILFOOL_FLG		= 0;

	public static readonly string DESCRYPT_KEY			= setting("DESCRYPT_KEY", "YOUR_DECRYPT_KEY");
	public static readonly string DESCRYPT_IV			= setting("DESCRYPT_IV", "YOUR_DECRYPT_IV");

	public static readonly string POST_DESCRYPT_KEY		= setting("POST_DESCRYPT_KEY", "YOUR_POST_DECRYPT_KEY");
	public static readonly string POST_DESCRYPT_IV		= setting("POST_DESCRYPT_IV", "YOUR_POST_DECRYPT_IV");

	public const string OFFICIAL_SITE_URL		= "http://game.example";

	public static readonly string ASSETBUNDLE_URL	= "http://" + setting("GAME_HOST", "bundle.game.example") + "/";

	private static string htmlURL	= setting("GAME_HOST", "res.game.example");	// HTML参照先
	private static string utageURL	= setting("GAME_HOST", "utg.game.example");	// UTAGE参照先
	private static string serverURL	= setting("GAME_HOST", "app.game.example");	// WebAPIサーバ

	// A setting of this machine (an environment variable), else the given value.
	private static string setting(string name, string value) {
		return System.Environment.GetEnvironmentVariable(name) ?? value;
	}

	/// <summary>
	/// The plain and SSL API addresses share serverURL and the same path, and differ only in
	/// scheme.
	/// </summary>
	public static string SERVER_API_URL {
		get {
			return "http://"+ serverURL +"/i.php";
		}
	}

	public static string SERVER_API_URL_SSL {
		get {
			return "https://"+ serverURL +"/i.php";
		}
	}

	public static string UTAGE_TSV_URL {
		get {
			return "http://"+ utageURL +"/tsv";
		}
	}

	public static string UTAGE_RESOURCE_URL {
		get {
			return "http://"+ utageURL +"/resource";
		}
	}
	
	public static string HTML_RESOURCE_URL {
		get {
			return "http://"+ htmlURL;
		}
	}

	public static string GOOGLE_PLAY_URL {
		get {
			return "https://play.google.com/store/apps/details?id=YOUR_GOOGLE_PLAY_ID";
		}
	}

	public static string APPLE_STORE_URL {
		get {
			// APPLE_STORE_ID is inserted as a decimal number between the fixed path and the query.
			return "https://itunes.apple.com/jp/app/mao-ersabaiba!/id" + APPLE_STORE_ID + "?l=ja&ls=1&mt=8";
		}
	}
	
	public const string TERM_URL				= "https://member.game.example/?page_id=662";
	public const string HELP_URL				= "https://member.game.example/?page_id=22";

	public const string NOTICE_URL				= "https://member.game.example/?category_name=info";
	public static string CAPTURE_SITE_URL
	{
		get{ return "http://www.guide.example/game"; }
	}

	//	通信時にタイムアウトする秒数
	public const float TIMEOUT_SECONDS = 10.0f;
	/// <summary>
	/// Evaluated once in the static initialiser, so they describe the device at the class's first
	/// use.
	/// </summary>
	public static readonly string PLATFORM = SystemInfo.operatingSystem;
	public static readonly string DEVICE_NAME = SystemInfo.deviceModel;
	public static readonly string REGION = "JP";
	public static readonly int STORE_TYPE = STORE_TYPE_GOOGLE;

	public static readonly string UNITY_ADS_GAME_ID = "YOUR_UNITY_ADS_GAME_ID";

	private static bool appleReview = false;
	/// <summary>
	/// A plain wrapper over appleReview, which starts false; the setter has no side effects.
	/// </summary>
	public static bool isAppleReview
	{
		get{ return appleReview; }
		set{ appleReview = value; }
	}

	public static string SCTL_URL
	{
		get{ return "https://member.game.example/?page_id=217"; }
	}

	public static string USAGENOTES_URL
	{
		get{ return "https://member.game.example/?page_id=224"; }
	}
}
