/*
 * Opens a web viewer window as a child, loads the configured page into it, and destroys itself
 * when that window is destroyed. On destruction it saves the highest number seen for notice id 1
 * in PlayerPrefs.
 */
using UnityEngine;
using System;

public class NoticeMain : MonoBehaviour {

	public UniWebViewerWindow uniWebViewerWindowPrefab;
	private UniWebViewerWindow uniWebViewerWindow;
	private string url = "https://member.example/?category_name=info";

	private static Action<UniWebViewMessage> aid;

	/// <summary>
	/// Must be set before Start to change the page that loads.
	/// </summary>
	public String URL
	{
		set {
			url = value;
		}
	}

	void Start () {
		// 親を"Panel"にして、絶対に表示されるように設定しております.
		transform.parent = GameObject.Find ("Panel").transform;

		// ウインドウ初期化
		uniWebViewerWindow = Instantiate( uniWebViewerWindowPrefab ) as UniWebViewerWindow;

		// 親を変更し、Prefabのスケールに依存せず、子として登録する
		uniWebViewerWindow.transform.parent = transform;

		// ウインドウを読み込む
		uniWebViewerWindow.Load( url, 1f, 1f );

		// message取得開始
		uniWebViewerWindow.OnReceivedMessage += (UniWebViewMessage obj) => {
		};

		// ウインドウ破棄時
		uniWebViewerWindow.OnUniWebViewerWindowDestroy += () => {
			// 消す
			Destroy( gameObject );
		};
	 }

	void OnDestroy()
	{
		foreach (InfoNoData info in LoadDataBase<HomeData>.Instance.infoNoDataList) {
			if(info.id == 1)
			{
				String key = "info_id_" + info.id;

				// Only raises the stored value: with 3 stored and info.no at 5, it saves 5. A
				// missing key counts as 0.
				if(info.no > PlayerPrefs.GetInt(key, 0) )
				{
					PlayerPrefs.SetInt (key, info.no);	
				}
			}
		}

		// 保存
		PlayerPrefs.Save ();
	}
}
