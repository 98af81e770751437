/*
 * Shows the equipped accessory count against the maximum as a label reading current/max. It
 * refreshes every frame from two properties that other code sets.
 */
using UnityEngine;

public class AccessoryCounter : MonoBehaviour {

    #region member

    private UILabel countLabel;

    #endregion

    #region property

    /// <summary>
    /// 装着数
    /// </summary>
    public int CurrentAccessoryCount { get; set; } 

    /// <summary>
    /// 最大装着数
    /// </summary>
    public int MaxAccessoryCount { get; set; }

    #endregion

    void Awake()
    {
        // Requires a child named count that carries a UILabel; the label stays blank until the
        // first Update.
        countLabel = this.gameObject.transform.Find("count").gameObject.GetComponent<UILabel>();
        countLabel.text = string.Empty;
    }

    void Update()
    {
        countLabel.text = (CurrentAccessoryCount + "/" + MaxAccessoryCount);
    }
}
