/// <summary>
/// Rotates the gacha banners, as CameraBannerManager does.
/// </summary>
public class UrlBannerManager : CameraBannerManager
{
    public void AddBanner(UrlBanner banner)
    {
        AddCameraBanner(banner);
    }
}
