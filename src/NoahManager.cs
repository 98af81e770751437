/*
 * Lazily created singleton that runs Noah banner and offer-wall requests as coroutines on the
 * registered NoahHandler. Each open coroutine clears the shared flags, reconnects, and polls once
 * per frame until NoahHandler.OnConnect sets ConnectComplete, then shows the banner or offer wall
 * only if ConnectSuccess was also set. Closing the banner first waits for BannerComplete, which
 * OnBannerView sets.
 */
using System.Collections;
using UnityEngine;
using NoahUnity;

public class NoahManager {
	// 唯一のインスタンス
	static NoahManager _instance;

	/// <summary>
	/// Null until Initialize is called from NoahHandler.Start; the Open and Close methods
	/// dereference it.
	/// </summary>
	private NoahHandler _noahHandler;
	private bool _connectComplete = false;
	private bool _connectSuccess = false;
	private bool _bannerComplete = false;

	public bool ConnectComplete
	{
		set { _connectComplete = value; }
	}

	bool _isOfferClose;
	public bool IsOfferClose
	{
		get{ return _isOfferClose; }
		set{ _isOfferClose = value; }
	}

	public bool ConnectSuccess
	{
		set { _connectSuccess = value; }
	}

	public bool BannerComplete
	{
		set { _bannerComplete = value; }
	}

	//privateコンストラクタ
	NoahManager() {}

	// 外部から呼び出すメソッド。
	// 引数が何もないシングルトンのGetInstanceは実装しない方向で。
	// 外部で勝手にインスタンスを作られても困るので、常にこのメソッドを叩かせる。
	public static NoahManager Instance {
		get {
			if (_instance == null) {
				_instance = new NoahManager ();
			}
			return _instance;
		}
	}

	public void Initialize(NoahHandler noahHandler)
	{
		_noahHandler = noahHandler;
	}

	public void OpenBanner()
	{
		_noahHandler.StartCoroutine(ExecuteOpenBanner());
	}

	public void CloseBanner()
	{
		_noahHandler.StartCoroutine(ExecuteCloseBanner());
	}

	public void OpenOffer()
	{
		_noahHandler.StartCoroutine(ExecuteOpenOffer());
	}
	
	public bool GetOfferFlag()
	{
		return Noah.Instance.GetOfferFlag();
	}
	
	private IEnumerator ExecuteOpenBanner()
	{
		_connectComplete = false;
		_connectSuccess = false;
		_bannerComplete = false;
		
		Debug.Log ("nyanko_noah : NoahUnity.Noah.Instance.Connect");
		Debug.Log ("nyanko_noah : NoahHandler.consumer_key = " + NoahHandler.consumer_key);
		Debug.Log ("nyanko_noah : NoahHandler.action_id = " + NoahHandler.action_id);

		NoahUnity.Noah.Instance.Connect(NoahHandler.consumer_key, NoahHandler.secret_key, NoahHandler.action_id);

		// Yields one frame per pass with no timeout: if OnConnect never fires, or its argument
		// fails to decode, this coroutine keeps waiting.
		while (!_connectComplete)
		{
			yield return 0;
		}

		if (_connectSuccess)
		{
			Debug.Log ("nyanko_noah : NoahUnity.Noah.Instance.ShowBannerView");

			Vector2 bannerSize = NoahUnity.Noah.Instance.GetBannerSize(NoahUnity.Noah.BannerSize.Size_320x50);
			NoahUnity.Noah.Instance.SetBannerEffect(NoahUnity.Noah.BannerEffect.Transition);
			// Centres the banner horizontally against the bottom edge: a 320-wide banner on a
			// 640-wide screen starts at x 160, and y is screen height minus banner height.
			NoahUnity.Noah.Instance.ShowBannerView(NoahUnity.Noah.BannerSize.Size_320x50, (UnityEngine.Screen.width - bannerSize.x) * 0.5f, UnityEngine.Screen.height - bannerSize.y);
		}
	}
	
	private IEnumerator ExecuteCloseBanner()
	{
		// Closing does not reset the flag, so once any banner callback has arrived, later closes
		// proceed at once until ExecuteOpenBanner clears it again.
		while (!_bannerComplete)
		{
			yield return 0;
		}
		NoahUnity.Noah.Instance.CloseBanner();
	}
	
	private IEnumerator ExecuteOpenOffer()
	{
		_connectComplete = false;
		_connectSuccess = false;
		_isOfferClose = false;
		NoahUnity.Noah.Instance.Connect(NoahHandler.consumer_key, NoahHandler.secret_key, NoahHandler.action_id);
		
		while (!_connectComplete)
		{
			yield return 0;
		}
		if (_connectSuccess)
		{
			NoahUnity.Noah.Instance.Offer(SceneBase.UUID,NoahUnity.Noah.Orientation.Portrait);
		}
	}
}
