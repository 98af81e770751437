/*
 * One selectable friend row. Init stores the friend and its leader-skill record, which
 * RaidFriendWindow reads back on click, and fills in player level, name, cat level, rank and
 * element icons, cat picture and friend mark. Update runs the base class's Update only while the
 * scaled touch position lies inside the parent scroll window, so base.Update is skipped for
 * touches outside that area.
 */
using UnityEngine;

public class RaidFriendWindowItem : scrollButton
{
	/// <summary>
	/// Looked up lazily in Update from the parent, because rows are parented to the scroll window
	/// only after they are instantiated.
	/// </summary>
	private ScrollGameObjectWindow compoWindow;

	public storyMain.USER_FRIEND UserFriend { get; private set; }
	public DeckEditDB.DATA_CAT_LEADER_SKILL DataCatLeaderSkill { get; private set; }

	protected override void Awake()
	{
		base.Awake();
	}

	/// <summary>
	/// avgFlg tints the cat level red, and the default leaves it white. dataCatLeaderSkill may be
	/// null when no skill record matched.
	/// </summary>
	public void Init(storyMain.USER_FRIEND uerFriend, DeckEditDB.DATA_CAT_LEADER_SKILL dataCatLeaderSkill, bool avgFlg = false)
	{
		this.UserFriend = uerFriend;
		this.DataCatLeaderSkill = dataCatLeaderSkill;

		UILabel playerLvLabel = this.transform.FindChild("playerLv").gameObject.GetComponent<UILabel>();
		UILabel playerNameLabel = this.transform.FindChild("playerName").gameObject.GetComponent<UILabel>();
		UILabel catLvLabel = this.transform.FindChild("catLv").gameObject.GetComponent<UILabel>();
		GameObject compoCatRank = this.transform.FindChild("catRank").gameObject;
		GameObject compoCatAttr = this.transform.FindChild("attr").gameObject;
		UI2DSprite compoCatPicture = this.transform.FindChild("catPic").gameObject.GetComponent<UI2DSprite>();
		GameObject compoFriendMark = this.transform.FindChild("friend").gameObject;

		playerLvLabel.text = UserFriend.friend_player_lv.ToString();
		playerNameLabel.text = UserFriend.friend_name;
		catLvLabel.text = "Lv " + UserFriend.cat_lv.ToString();
		if (avgFlg)
		{
			catLvLabel.color = new Color(1, 0.1f, 0.1f);
		}
		else
		{
			catLvLabel.color = new Color(1, 1, 1);
		}
		setCatRankIcon(compoCatRank, UserFriend.cat_rarity);
		setCatAttributeIcon(compoCatAttr, UserFriend.cat_element);

		Util.getResultCatSprite(UserFriend.cat_id, (Sprite sp) => {
			compoCatPicture.sprite2D = sp;
		});

		compoFriendMark.SetActive(uerFriend.status);
	}

	/// <summary>
	/// At most one child is shown, the one matching the element. ELEMENT_TYPE_SHINE drives the
	/// "light" child, and any unlisted value hides all five.
	/// </summary>
	private void setCatAttributeIcon(GameObject obj, ElementConst catElement)
	{
		GameObject fireIcon = obj.transform.FindChild("fire").gameObject;
		GameObject waterIcon = obj.transform.FindChild("water").gameObject;
		GameObject windIcon = obj.transform.FindChild("wind").gameObject;
		GameObject lightIcon = obj.transform.FindChild("light").gameObject;
		GameObject darkIcon = obj.transform.FindChild("dark").gameObject;

		fireIcon.SetActive(catElement == ElementConst.ELEMENT_TYPE_FIRE);
		waterIcon.SetActive(catElement == ElementConst.ELEMENT_TYPE_WATER);
		windIcon.SetActive(catElement == ElementConst.ELEMENT_TYPE_WIND);
		lightIcon.SetActive(catElement == ElementConst.ELEMENT_TYPE_SHINE);
		darkIcon.SetActive(catElement == ElementConst.ELEMENT_TYPE_DARK);
	}

	/// <summary>
	/// At most one rank child is shown, and any rarity other than N, R or SR hides all three.
	/// </summary>
	private void setCatRankIcon(GameObject obj, RarityConst catRarity)
	{
		GameObject nIcon = obj.transform.FindChild("rankN").gameObject;
		GameObject rIcon = obj.transform.FindChild("rankR").gameObject;
		GameObject srIcon = obj.transform.FindChild("rankSR").gameObject;

		nIcon.SetActive(catRarity == RarityConst.RARITY_N);
		rIcon.SetActive(catRarity == RarityConst.RARITY_R);
		srIcon.SetActive(catRarity == RarityConst.RARITY_SR);
	}


	protected override void Update()
	{
		if (compoWindow == null)
		{
			// Requires a parent. If the parent has no ScrollGameObjectWindow, the lookup repeats
			// every frame and base.Update never runs.
			GameObject obj = transform.parent.gameObject;
			compoWindow = obj.GetComponent<ScrollGameObjectWindow>();
		}

		Vector3 touchPos = Util.hitPos * 360;
		if (compoWindow != null &&
			compoWindow.IsInsideWindow(touchPos))
		{
			base.Update();
		}
	}
}
