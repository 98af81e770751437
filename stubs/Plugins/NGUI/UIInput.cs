// Stand-in for NGUI's UIInput: keeps the typed value and shows it (or the default text) on its label.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;

    // The input with the focus: the one the screen last filled in.
    public static UIInput selection;

    [SerializeField] string mValue = "";
    [SerializeField] string mDefaultText = "";

    public string value
    {
        get { return mValue; }
        set { mValue = value ?? ""; UpdateLabel(); selection = this; }
    }

    public string defaultText
    {
        get { return mDefaultText; }
        set { mDefaultText = value ?? ""; UpdateLabel(); }
    }

    // A click on the input gives it the focus.
    void OnClick()
    {
        selection = this;
    }

    void Awake()
    {
        UpdateLabel();
    }

    void UpdateLabel()
    {
        if (label == null) label = GetComponentInChildren<UILabel>();
        if (label == null)
        {
            GameObject go = new GameObject("Label");
            go.transform.parent = transform;
            label = go.AddComponent<UILabel>();
        }
        label.text = mValue.Length > 0 ? mValue : mDefaultText;
    }
}
