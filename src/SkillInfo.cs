/*
 * Implements a popup for a skill's name and description. On Awake it moves itself under the object
 * named Panel, and it can then be shown, hidden and filled with text.
 */
using UnityEngine;

public class SkillInfo : MonoBehaviour
{
    public bool SHOW
    {
        set
        {
            this.gameObject.SetActive(value);
        }
        get
        {
            return this.gameObject.activeSelf;
        }
    }

    private void Awake()
    {
        // Saved first because changing the parent keeps the world transform. Reassigning them
        // afterward keeps the prefab's local placement, now relative to Panel.
        Vector3 localPosition = transform.localPosition;
        Vector3 localScale = transform.localScale;

        // スキルパネル
        GameObject panel = GameObject.Find("Panel").gameObject;
        transform.parent = panel.transform;
        transform.localPosition = localPosition;
        transform.localScale = localScale;
    }

    public void SetText(string skillName, string skillInfo)
    {
        UILabel uiSkillName = transform.FindChild("skillName").gameObject.GetComponent<UILabel>();
        UILabel uiSkillInfo = transform.FindChild("skillInfo").gameObject.GetComponent<UILabel>();

        uiSkillName.text = skillName;
        uiSkillInfo.text = skillInfo;
    }
}
