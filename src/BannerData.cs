using UnityEngine;

/// <summary>
/// バナーの表示に必要なデータの格納するデータクラス。
/// </summary>
public class BannerData {
	
    /// <summary>
    /// バナー用のスプライトのURL.
    /// </summary>
	public string sprite_url { get; private set; }
	
    /// <summary>
    /// バナークリック時に動作させる、WebページのURL.
    /// </summary>
	public string web_page_url { get; private set; }
	
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="spriteURL">スプライトURL</param>
    /// <param name="webPageURL">クリック時に動作させるWebページのURL.</param>
	public BannerData( string spriteURL, string webPageURL ) {
		this.sprite_url = Environment.HTML_RESOURCE_URL + '/' + spriteURL;
		this.web_page_url = webPageURL;
	}

}
