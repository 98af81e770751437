/*
 * Moves this sort-menu opener under the scene object named "Panel" once it starts, keeping its
 * authored local position and scale. ChangeSortText shows the label sprite that matches the given
 * sort key and hides the others. It relies on the base class for touch handling.
 */
using UnityEngine;

public class DeckEditOpenSortMenuButton : DeckEditButton {

    protected override void Start()
    {
        base.Start();

        // Panel
        var transScale = transform.localScale;
        var transLocalPosition = transform.localPosition;
        // GameObject.Find returns the first active object with this name, so Panel must exist and
        // be active when Start runs, or the next line throws.
        var panel = GameObject.Find("Panel").gameObject;
        transform.parent = panel.transform;
        transform.localPosition = transLocalPosition;
        transform.localScale = transScale;
    }

    protected override void Update() {

        base.Update();
    }

    public void ChangeSortText(ReserveZone.SORT_KEY sort)
    {
        // The ten label children are looked up by name on every call, so each one must exist under
        // this button.
        var sprSortLevelDesc = transform.FindChild("sprSortLvDesc").gameObject.GetComponent<UI2DSprite>();
        var sprSortLevelAsc = transform.FindChild("sprSortLvAsc").gameObject.GetComponent<UI2DSprite>();
        var sprSortAcquire = transform.FindChild("sprSortAcquire").gameObject.GetComponent<UI2DSprite>();
        var sprSortAttack = transform.FindChild("sprSortAttack").gameObject.GetComponent<UI2DSprite>();
        var sprSortHP = transform.FindChild("sprSortHP").gameObject.GetComponent<UI2DSprite>();
        var sprSortSpeed = transform.FindChild("sprSortSpeed").gameObject.GetComponent<UI2DSprite>();
        var sprSortRarityDesc = transform.FindChild("sprSortRarityDesc").gameObject.GetComponent<UI2DSprite>();
        var sprSortRarityAsc = transform.FindChild("sprSortRarityAsc").gameObject.GetComponent<UI2DSprite>();
        var sprSortWeapon = transform.FindChild("sprSortWeapon").gameObject.GetComponent<UI2DSprite>();
        var sprSortCharaAsc = transform.FindChild("sprSortCharaAsc").gameObject.GetComponent<UI2DSprite>();

        // Each sprite is enabled only if sort equals its own key, so at most one label shows. For
        // example, ATTACK_DESC leaves only sprSortAttack visible, and a key outside these ten
        // hides them all.
        sprSortLevelDesc.enabled = sort == ReserveZone.SORT_KEY.LEVEL_DESC;
        sprSortLevelAsc.enabled  = sort == ReserveZone.SORT_KEY.LEVEL_ASC;
        
        // The acquisition label is tied to ID_DESC, not to a key of its own.
        sprSortAcquire.enabled = sort == ReserveZone.SORT_KEY.ID_DESC;
        sprSortAttack.enabled  = sort == ReserveZone.SORT_KEY.ATTACK_DESC;
        sprSortHP.enabled      = sort == ReserveZone.SORT_KEY.HP_DESC;
        sprSortSpeed.enabled   = sort == ReserveZone.SORT_KEY.SPEED_DESC;
        sprSortRarityDesc.enabled = sort == ReserveZone.SORT_KEY.RARITY_DESC;
        sprSortRarityAsc.enabled  = sort == ReserveZone.SORT_KEY.RARITY_ASC;
        sprSortWeapon.enabled     = sort == ReserveZone.SORT_KEY.WEAPON_ASC;
        sprSortCharaAsc.enabled   = sort == ReserveZone.SORT_KEY.CHARA_ID_ASC;
    }
}
