/*
 * Activates or deactivates this GameObject; while hidden, its components stop updating.
 */
using UnityEngine;

/// <summary>
/// EventDelegateから表示、非表示を行う用のコンポーネントです。
/// </summary>
public class ShowOrHide : MonoBehaviour
{
    public void show()
    {
        this.gameObject.SetActive(true);
    }

    public void hide()
    {
        this.gameObject.SetActive(false);
    }
}
