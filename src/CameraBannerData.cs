/*
 * Holds a banner's sprite URL, built as Environment.HTML_RESOURCE_URL plus '/' plus the given
 * path, and its web page URL unchanged.
 */
using UnityEngine;

public class CameraBannerData
{

    //各データのセッター、ゲッター
    public string sprite_url { get; private set; }
    public string web_page_url { get; private set; }

    public CameraBannerData(string spriteURL, string webPageURL)
    {


        this.sprite_url = Environment.HTML_RESOURCE_URL + '/' + spriteURL;
        this.web_page_url = webPageURL;

    }



}
