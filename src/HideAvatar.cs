/*
 * Ties the avatar's visibility to this component: enabling it shows the avatar, disabling it hides
 * it.
 */
using UnityEngine;

/// <summary>
/// gameobjectを非表示にするクラス。今のところ子カードが画面上部で見えてしまうので常設して消せるように。
/// </summary>
public class HideAvatar : MonoBehaviour
{
    public CardAvatar avatar;
    void OnEnable()
    {
        avatar.gameObject.SetActive(true); // 子カード
    }

    void OnDisable()
    {
        avatar.gameObject.SetActive(false);
    }
}
