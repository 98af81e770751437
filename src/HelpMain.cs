/*
 * Shows help. It parents itself under "Panel", creates a web viewer window as its child and loads
 * the help page in it. When the viewer is destroyed, this object destroys itself as well.
 */
using UnityEngine;


/// <summary>
/// ヘルプ表示.
/// </summary>
public class HelpMain : MonoBehaviour
{
    public UniWebViewerWindow uniWebViewerWindowPrefab;

    UniWebViewerWindow uniWebViewerWindow;
    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {

        GameObject obj = GameObject.Find("Panel");
        transform.parent = obj.transform;

        // The viewer is made a child of this object, so it moves and scales with the help screen.
        uniWebViewerWindow = Instantiate(uniWebViewerWindowPrefab) as UniWebViewerWindow;
        uniWebViewerWindow.transform.parent = transform;

        uniWebViewerWindow.Load("https://member.example/?page_id=22", 1.0f, 1.0f);

        // Viewerにメッセが帰ってきたとき
        uniWebViewerWindow.OnReceivedMessage += (obj2) => { };

        // Viewerが破棄されるとき
        uniWebViewerWindow.OnUniWebViewerWindowDestroy += () =>
        {
            Destroy(gameObject);
        };
    }
}
