/*
 * Represents a friend row in a scrolling list. setParam stores the user id and fills the level,
 * name, cat level, rarity, element, cat picture and friend marker. Update lets the base button
 * react only while the shared hit position lies inside the parent scroll window.
 */
using UnityEngine;

public class SelectFriendButton : scrollButton {

    public int USER_ID
    {
        get;
        private set;
    }

    private ScrollGameObjectWindow compoWindow = null;

    public void setParam(
        int userID,
        string userName,
        int userLevel,
        int catID,
        RarityConst catRarity,
        ElementConst catElement,
        int catLevel,
        bool friend,
        bool avgFlg = false)
    {

        // USER_ID is the only value kept after setup; everything else lives in the child widgets.
        USER_ID = userID;

        UILabel uiUserLv = transform.FindChild("playerLv").gameObject.GetComponent<UILabel>();
        UILabel uiUserName = transform.FindChild("playerName").gameObject.GetComponent<UILabel>();
        UILabel uiCatLv = transform.FindChild("catLv").gameObject.GetComponent<UILabel>();
        GameObject rankGameObject = transform.FindChild("catRank").gameObject;
        GameObject attrGameObject = transform.FindChild("attr").gameObject;
        UI2DSprite compoCatPicture = transform.FindChild("catPic").gameObject.GetComponent<UI2DSprite>();
        GameObject friendGameObject = transform.FindChild("friend").gameObject;

        // パラメータ設定とか

        uiUserLv.text = userLevel.ToString();
        uiUserName.text = userName;
        uiCatLv.text = "Lv " + catLevel.ToString();
        // avgFlg switches the cat level text between red and white.
        if (avgFlg)
        {
            uiCatLv.color = new Color(1.0f, 0.1f, 0.1f);
        }
        else
        {
            uiCatLv.color = new Color(1.0f, 1.0f, 1.0f);
        }
        setCatRankIcon(rankGameObject, catRarity);
        setCatAttributeIcon(attrGameObject, catElement);
        Util.getResultCatSprite(catID, (Sprite sp) =>
        {
            compoCatPicture.sprite2D = sp;
        });
        friendGameObject.SetActive(friend);
    }

    /// <summary>
    /// Shows exactly one of the five element children for a matching value, and any other value
    /// leaves all five hidden. ELEMENT_TYPE_SHINE maps to the child named light.
    /// </summary>
    private void setCatAttributeIcon(GameObject obj, ElementConst catElement)
    {
        GameObject fire = obj.transform.FindChild("fire").gameObject;
        GameObject water = obj.transform.FindChild("water").gameObject;
        GameObject wind = obj.transform.FindChild("wind").gameObject;
        GameObject light = obj.transform.FindChild("light").gameObject;
        GameObject dark = obj.transform.FindChild("dark").gameObject;

        
        fire.SetActive(catElement == ElementConst.ELEMENT_TYPE_FIRE);
        water.SetActive(catElement == ElementConst.ELEMENT_TYPE_WATER);
        wind.SetActive(catElement == ElementConst.ELEMENT_TYPE_WIND);
        light.SetActive(catElement == ElementConst.ELEMENT_TYPE_SHINE);
        dark.SetActive(catElement == ElementConst.ELEMENT_TYPE_DARK);
    }

    /// <summary>
    /// Uses the same one-of pattern for rarity: any value other than N, R or SR hides all three.
    /// </summary>
    private void setCatRankIcon(GameObject obj, RarityConst catRarity)
    {
        GameObject rankN = obj.transform.FindChild("rankN").gameObject;
        GameObject rankR = obj.transform.FindChild("rankR").gameObject;
        GameObject rankSR = obj.transform.FindChild("rankSR").gameObject;

        rankN.SetActive(catRarity == RarityConst.RARITY_N);
        rankR.SetActive(catRarity == RarityConst.RARITY_R);
        rankSR.SetActive(catRarity == RarityConst.RARITY_SR);
    }

    /// <summary>
    /// Fetches the parent's ScrollGameObjectWindow on the first Update and caches it, so the row
    /// must already sit under the window by then.
    /// </summary>
    protected override void Update()
    {
        if (compoWindow == null)
        {
            GameObject compoWindowObject = gameObject.transform.parent.gameObject;
            compoWindow = compoWindowObject.GetComponent<ScrollGameObjectWindow>();
        }

        // Scales Util.hitPos by 360 before the IsInsideWindow check, the same factor
        // SelectStageButton applies to its ray origin.
        Vector3 nowPosition = Util.hitPos * 360.0f;

        // If the parent has no ScrollGameObjectWindow, compoWindow stays null, the lookup repeats
        // every frame and base.Update never runs.
        if (compoWindow != null &&
            compoWindow.IsInsideWindow(nowPosition) == true)
        {
            base.Update();
        }
    }
}
