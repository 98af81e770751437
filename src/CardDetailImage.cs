/*
 * Fills a card detail panel from one CardDetailData. The two switchers get the background and
 * rarity, and three UI2DSprite slots get the cat pictures through Util.getUnitSprite callbacks.
 * The cast and illustrator labels are filled in as well. Awake wires the kyouka and sinnka buttons
 * to onKyouka and onSinnka. Those pass the stored data to the callbacks from the last setData that
 * received a buttonsInfo.
 */
using UnityEngine;
using System;

public class CardDetailImage : MonoBehaviour
{
	#region FOR EDIT
	public CardBgLargeSpriteSwitcher imageCardBg;
	public RarityLargeSpriteSwitcher imageRarity;
	
	public UI2DSprite spriteNormal;
	public UI2DSprite spriteFullVertical;
	public UI2DSprite spriteFullHorizontal;

	public UILabel cast_name;
	public UILabel illustrator_name;

	private	CardDetailData data;

	public ActiveManager sinkaButtonsManager;

	public NGUIButtonBase  kyoukaButton1Enable;
	public NGUIButtonBase  kyoukaButton2Enable;
	
	public NGUIButtonBase  sinnkaButtonEnable;
	public GameObject  sinnkaButtonUnable;
	#endregion FOR EDIT

	#region API
	private System.Action<CardDetailData> KyoukaCallback;
	private System.Action<CardDetailData> SinnkaCallback;

	private void nullCallback(CardDetailData d){}

	void Awake()
	{
		EventDelegate.Add(kyoukaButton1Enable.onClick, onKyouka);
		EventDelegate.Add(kyoukaButton2Enable.onClick, onKyouka);
		EventDelegate.Add(sinnkaButtonEnable.onClick, onSinnka);
	}

	public void setData(CardDetailData data, KyoukaSinnkaButtonsInfo buttonsInfo)
	{
		this.data = data;

		imageCardBg.setData(new CardBgData()
		{
			element = data.element,
			rarity = data.cat_rarity,
		});
		
		imageRarity.setData(data.cat_rarity);
		
		// 初期化
		spriteNormal.sprite2D = null;
		// All three pictures are cleared first, so a previous card's images stay hidden until the
		// callbacks below set new ones.
		spriteFullVertical.sprite2D = null;
		spriteFullHorizontal.sprite2D = null;
		
		// 猫画像設定
		Util.getUnitSprite(data.cat_id, (Sprite obj) =>
		{
			spriteNormal.sprite2D = obj;
		}, "m");
		
		// 猫画像設定
		Util.getUnitSprite(data.cat_id, (Sprite obj) =>
		{
			// Both full pictures request the "l" size, while the normal one asks for "m".
			spriteFullVertical.sprite2D = obj;
		}, "l");
		
		// 猫画像設定
		Util.getUnitSprite(data.cat_id, (Sprite obj) =>
		{
			spriteFullHorizontal.sprite2D = obj;
		}, "l");
		
		cast_name.text = data.cast_name;
		illustrator_name.text = data.illustrator_name;

		// A null buttonsInfo leaves button visibility, enable state and callbacks as an earlier
		// call set them.
		if(buttonsInfo != null)
		{
			setButtonDisp(buttonsInfo.kyoukaDisp, buttonsInfo.sinnkaDisp);
			KyoukaButtonEnable = buttonsInfo.kyoukaEnable;
			SinnkaButtonEnable = buttonsInfo.sinnkaEnable;
			// A missing callback is replaced with nullCallback, so a click then only logs.
			KyoukaCallback = (buttonsInfo.kyoukaCallback != null) ? buttonsInfo.kyoukaCallback : nullCallback;
			SinnkaCallback = (buttonsInfo.sinnkaCallback != null) ? buttonsInfo.sinnkaCallback : nullCallback;
		}
	}
	#endregion API

	#region 強化進化ボタン切りかえ制御
	public void setButtonDisp(bool kyoukaDisp, bool sinnkaDisp)
	{
		// Showing sinnka without kyouka is rejected with an exception.
		if( ! kyoukaDisp && sinnkaDisp)
		{
			throw new System.Exception(string.Empty);
		}
		
		// Picks a target: 2 when sinnka is shown, 1 for kyouka only, and 0 for neither. For
		// example, kyoukaDisp true and sinnkaDisp false gives 1.
		int index = sinnkaDisp ? 2 : kyoukaDisp ? 1 : 0;
		sinkaButtonsManager.setUnique(sinkaButtonsManager.targets[index], true);
	}
	#endregion 強化進化ボタン切りかえ制御

	#region 強化ボタン切りかえ制御
	/// <summary>
	/// Write-only; both kyouka buttons are always switched together.
	/// </summary>
	public bool KyoukaButtonEnable
	{
		set
		{
			kyoukaButton1Enable.gameObject.SetActive(value);
			kyoukaButton2Enable.gameObject.SetActive(value);
		}
	}
	#endregion 強化ボタン切りかえ制御
	
	#region 進化ボタン切りかえ制御
	public bool SinnkaButtonEnable
	{
		set
		{
			sinnkaButtonEnable.gameObject.SetActive(value);
			// The usable and unusable sinnka objects are always set opposite to each other.
			sinnkaButtonUnable.gameObject.SetActive(!value);
		}
	}
	#endregion 進化ボタン切りかえ制御


	#region ボタン実装部
	public void onKyouka()
	{
		Debug.Log("onKyouka");
		KyoukaCallback(data);
	}
	
	public void onSinnka()
	{
		Debug.Log("onSinnka");
		SinnkaCallback(data);
	}
	#endregion ボタン実装部
}
