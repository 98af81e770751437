/*
 * Shows one banner image that is downloaded at run time and opens a notice page when tapped.
 * SetParam stores the banner data and starts a coroutine that downloads the image and assigns it
 * to the sprite. exec only acts once that sprite exists. Start disables the sprite and the
 * collider, and IsShow switches both together, so a hidden banner can't be tapped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class CameraBanner : ButtonBase
{
    private CameraBannerData cameraBannerData;
    private UI2DSprite ui2DSprite;
    private BoxCollider boxCollider;
    public GameObject noticePrefab;
    /// <summary>
    /// The getter reports only the sprite's enabled state. The setter switches sprite and collider
    /// together and skips whichever component is missing.
    /// </summary>
    public bool IsShow
    {
        get
        {
            if (ui2DSprite != null)
            {
                return ui2DSprite.enabled;
            }
            return false;
        }
        set
        {
            if (ui2DSprite != null)
            {
                ui2DSprite.enabled = value;
            }
            if (boxCollider != null)
            {
                boxCollider.enabled = value;
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        ui2DSprite = gameObject.GetComponent<UI2DSprite>();
        ui2DSprite.sprite2D = null;
        ui2DSprite.enabled = false;
        boxCollider = gameObject.GetComponent<BoxCollider>();
        boxCollider.enabled = false;
    }

    public void SetParam(CameraBannerData cameraBannerData)
    {
        this.cameraBannerData = cameraBannerData;
        // The image arrives later through the coroutine. Until then, and for good if the download
        // fails, sprite2D stays unset.
        StartCoroutine(LoadSprite(cameraBannerData.sprite_url, (Sprite sprite) =>
        {
            ui2DSprite.sprite2D = sprite;
        }));
    }

    protected override void exec()
    {
        // A banner whose image never loaded ignores taps: it plays no sound and opens no notice
        // window.
        if (ui2DSprite.sprite2D != null)
        {
            UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
            GameObject prefabInstObj = Instantiate(noticePrefab) as GameObject;
            NoticeMain scriptnoticeMain = prefabInstObj.GetComponent<NoticeMain>();
            scriptnoticeMain.URL = cameraBannerData.web_page_url;
        }
    }

    //指定したURLから画像を取得
    private IEnumerator LoadSprite(string url, Action<Sprite> callback)
    {
        //指定したURLから取得するためのWWWを用意
        using (WWW www = new WWW(url))
        {
            //WWWをyield return
            yield return www;

            // On a download error the coroutine stops without calling the callback.
            if (!string.IsNullOrEmpty(www.error))
            {
                yield break;
            }

            Texture2D tex = www.texture;
            // The sprite covers the whole texture with its pivot at the centre, so a 640x200 image
            // gives a 640x200 rect.
            callback(Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)));
        }
    }
}
