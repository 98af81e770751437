/// <summary>
/// Gacha banner: shows the image and opens the banner's web page in the notice view, as CameraBanner does.
/// </summary>
public class UrlBanner : CameraBanner
{
    public void SetParam(BannerData bannerData)
    {
        // BannerData already holds the full image URL; CameraBannerData adds the host itself.
        string path = bannerData.sprite_url.Substring(Environment.HTML_RESOURCE_URL.Length + 1);
        SetParam(new CameraBannerData(path, bannerData.web_page_url));
    }
}
