/*
 * Fills a card detail panel from a CardDetailData and handles its buttons. setData stores the data
 * that the voice, comment, milk and rename handlers read later, so it must run before any of them.
 * It switches between the cat view and the album view of the status block. Using milk is a chain:
 * onLoveUpButton asks for confirmation, useMilk sends the request, and useMilkResult updates the
 * love label, the shared home and evolution data and the milk count label. Renaming opens a window
 * from a prefab under a fresh holder object and hides the avatar until a name is accepted or the
 * window closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CardDetailInfo : MonoBehaviour
{
    public ActiveManager statusProfileManager;
    public ElementSpriteSwitcher element;
    public CardAvatar avatar;
    //Cat_love-----------------------------
    public GameObject loveGO;
    public UILabel love;
    //-------------------------------------
    public UILabel cat_name;
    public UILabel weapon_type;

    /// <summary>
    /// setData activates only one of these two blocks, chosen by catVer.
    /// </summary>
    public CardDetailStatusAlbumVer statusAlbumVer;
    public CardDetailStatusCatVer statusCatVer;


    public UILabel skill;
    public UILabel skillComment;
    public UILabel leadSkill;
    public UILabel leadSkillComment;

    public UILabel cat_age;
    public UILabel cat_birthday;
    public UILabel cat_hobby;
    public UILabel cat_talent;
    public UILabel cat_like;
    public UILabel cat_hate;
    public UILabel cat_detail;
    public UILabel cat_comment;

    public GameObject dialogPrefab;
    public GameObject milkButton;
    public GameObject renameButton;
    public GameObject cafeButton;
    /// <summary>
    /// updateLabel is called after a successful milk use so the shown count follows the refreshed
    /// milk data.
    /// </summary>
    public MilkNum milkNumScript; //This script is now only for method call

    public GameObject renamePrefab;
    public GameObject renameWindowRoot;
    /// <summary>
    /// Holder created under renameWindowRoot by onRenameButton; it is destroyed and reset to null
    /// when a name is accepted or a new rename starts, but not when the window is closed.
    /// </summary>
    private GameObject _renameObj;

    /// <summary>
    /// Starts as an empty lambda so the rename callback can invoke it without a null check.
    /// </summary>
    public Action renameEndFunc = () => { }; //renameしたときに呼ばれるやつ。カード下のレイアウトをいじるためのもの
    
    /// <summary>
    /// Last card given to setData; the handlers below dereference it, so it is null until setData
    /// runs.
    /// </summary>
    private CardDetailData data;

    void Awake()
    {
        toStatus();
    }

    /// <summary>
    /// catVer true gives the owned-cat layout with the love value and the level status block; false
    /// gives the album layout with max stats, and the avatar also receives the flag.
    /// </summary>
    public void setData(CardDetailData data, bool catVer)
    {
        this.data = data;

        element.setData(data.element);
        avatar.setData(data.cat_id, (int)data.cat_color, catVer);


        // Cat_love---------------------------------------------------------------------------------
        loveGO.SetActive(catVer);
        if (catVer)
        {
            love.text = data.cat_love;
        }
        // ------------------------------------------------------------------------------------------

        cat_name.text = data.cat_name;
        weapon_type.text = data.weapon_type;

        statusCatVer.gameObject.SetActive(catVer);
        statusAlbumVer.gameObject.SetActive(!catVer);
        if (catVer)
        {
            statusCatVer.setData(data);
        }
        else
        {
            statusAlbumVer.setData(data);
        }

        skill.text = data.cat_skill_name;
        skillComment.text = data.cat_skill_comment;
        // A null or empty leader skill name or comment shows the fixed fallback text instead of a
        // blank label.
        leadSkill.text = string.IsNullOrEmpty(data.cat_leader_skill_name) ? "なし" : data.cat_leader_skill_name;
        leadSkillComment.text = string.IsNullOrEmpty(data.cat_leader_skill_comment) ? "なし" : data.cat_leader_skill_comment;

        cat_age.text = data.cat_age;
        cat_birthday.text = data.cat_birthday;
        cat_hobby.text = data.cat_hobby;
        cat_talent.text = data.cat_talent;
        cat_like.text = data.cat_like;
        cat_hate.text = data.cat_hate;
        cat_detail.text = data.cat_detail;
        cat_comment.text = data.cat_comment;

        // Resets the page manager on every setData, not only in Awake, so a newly shown card does
        // not keep the page left open for the previous one.
        toStatus();

        // A user_cat_id of 0 hides the milk, rename and cafe buttons, because useMilk and the
        // rename window both send this id.
        if (this.data.user_cat_id == 0)
        {
            milkButton.SetActive(false);
            renameButton.SetActive(false);
            cafeButton.SetActive(false);
        }
        else
        {
            milkButton.SetActive(true);
            renameButton.SetActive(true);
            cafeButton.SetActive(true);
        }
    }

    /// <summary>
    /// Always redraws the avatar in cat view from the stored data, whatever catVer setData
    /// received.
    /// </summary>
    public void reloadAvatar()
    {
        avatar.setData(this.data.cat_id, (int)this.data.cat_color, true);
    }

    void toStatus()
    {
        statusProfileManager.uniqueActiveFirst();
    }

    public void onVoiceButton()
    {
        UtilSound.playVolumeVoice(VoiceConst.VOICE_ALBUM, data.chara_id, data.evo_step_num, false, 0);
    }

    //onLoveUpButton------------------------------------------------------------------------------------
    public void onLoveUpButton()
    {

        // Cases are tried in order: no milk data, a count of zero, a positive count. Only the last
        // offers the yes/no dialog whose yes action is useMilk; a negative count matches none and
        // shows nothing.
        if (LoadDataBase<HomeData>.Instance.dbMilkData == null)
        {
            DialogPopup.popup(dialogPrefab, "持ってないにゃ！", "親愛度アップアイテム", null, null, DialogPopup.Type.OK);
        }

        else if (LoadDataBase<HomeData>.Instance.dbMilkData.milkNum == 0)
        {
			DialogPopup.popup (dialogPrefab, "持ってないにゃ！", LoadDataBase<HomeData>.Instance.dbMilkData.milkName,null,null, DialogPopup.Type.OK);
        }

        else if (LoadDataBase<HomeData>.Instance.dbMilkData.milkNum > 0)
        {
			DialogPopup.popup (dialogPrefab, LoadDataBase<HomeData>.Instance.dbMilkData.preText, LoadDataBase<HomeData>.Instance.dbMilkData.milkName, useMilk, ()=> {}, DialogPopup.Type.IIE_HAI);
        }
    }

    public void useMilk()
    {

			// The loading overlay stays up until useMilkResult hides it.
			NowLoading.setVisible(true);

			Hashtable hash = new Hashtable() {
				{ "uniqueID", SceneBase.UUID },
				{ "userCatID", data.user_cat_id },
			};

			// Sends the device UUID and this card's user_cat_id to the useMilk action; the
			// response arrives in useMilkResult.
			SceneBase.dbAccesser.loadStart("useMilk", "PowerUp", hash, useMilkResult, true);

    }

    private void useMilkResult(DBResult res)
    {
		DBResult result_data 	= res.getNestResult("result");
		// A missing result_sts defaults to 0 and is handled as success.
		int		result_sts		= res.getValue<int>("result_sts", 0);

		NowLoading.setVisible(false);

		if (result_sts == 0) {
				
			// Milk data is replaced before updateLabel and the dialog below read the new count and
			// name.
			LoadDataBase<HomeData>.Instance.SetupMilkData(result_data.getNestResult("milkData"));
			string use_text		= result_data.getValue<string>("use_text", null);

			// The love value is written both to the label and to the cached user cat dictionary,
			// so later readers of dbUserCatData see the raised value.
			love.text			= result_data.getValue<int>("cat_love").ToString();
			(LoadDataBase<EvolutionData>.Instance.dbUserCatData as Dictionary<string, object>)["cat_love"] = result_data.getValue<object>("cat_love", null);
            
			
			milkNumScript.updateLabel();

			DialogPopup.popup (dialogPrefab, use_text, LoadDataBase<HomeData>.Instance.dbMilkData.milkName, ()=>{}, null, DialogPopup.Type.OK);

		} else {

			// Every non-zero status shows this same fixed message.
			DialogPopup.popup (dialogPrefab, "親愛度は最大です", LoadDataBase<HomeData>.Instance.dbMilkData.milkName, ()=>{}, null, DialogPopup.Type.OK);

		}

    }

	//onRenameButton----------------
	public void onRenameButton()
	{

		GameObject gameObject = (Instantiate(renamePrefab)) as GameObject;

		UserCatNameInputWindow window 	= gameObject.GetComponent<UserCatNameInputWindow>();
		// On an accepted name: update the label, show the avatar again, destroy the holder, then
		// call renameEndFunc so the layout under the card can adjust.
		window.OnYesName				= (name) => {

			cat_name.text = name;
            avatar.gameObject.SetActive(true);

            Destroy(_renameObj);
            _renameObj = null;
            renameEndFunc();
		};

		// Closing only restores the avatar; the holder stays until the next rename or an accepted
		// name.
		window.OnClose	 				= () => {
			avatar.gameObject.SetActive(true);
		};

		window.CatId					= data.cat_id;
		window.UserCatId				= data.user_cat_id;
		window.DefaultCatName			= data.cat_name;

        // Destroys a previous holder first so at most one exists at a time.
        if (_renameObj != null)
        {
            Destroy(_renameObj);
            _renameObj = null;
        }
        
        _renameObj = new GameObject("renameObj");
        _renameObj.transform.parent = renameWindowRoot.transform;
        // Assigning transform.parent keeps the world scale by changing localScale, so it is reset
        // to one afterwards.
        _renameObj.transform.localScale = Vector3.one;

		window.parentGameObject = _renameObj;
		window.exitButton.SetActive(true);

		// The avatar stays hidden while the window is open; both window callbacks show it again.
		avatar.gameObject.SetActive(false);
	}
	//--------------------------------------------

    public void onComment()
    {
        // evo_step_num 0 plays the birth voice, any other step the evolution voice; both pass
        // featureID_1.
        if (data.evo_step_num == 0)
        { UtilSound.playVolumeVoice(VoiceConst.VOICE_BIRTH, data.chara_id, data.evo_step_num, false, data.featureID_1); } else
        { UtilSound.playVolumeVoice(VoiceConst.VOICE_EVOLUTION, data.chara_id, data.evo_step_num, false, data.featureID_1); }
    }
}
