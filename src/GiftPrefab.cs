/*
 * Displays one row of the gift list. setData shows the title as "name x count", the text and the
 * image, and keeps the GiftMain; collectGift sends this gift's id to that GiftMain.
 */
using UnityEngine;
using System;

public class GiftPrefab : MonoBehaviour {
	public UILabel labelTitle;
	public UILabel labelContent;
	public UI2DSprite itemImage;

	public GiftMain _main;
	private GiftData _data;

	public void setData (GiftData data, GiftMain main) {
		_main = main;
		_data = data;
        String message = data.gift_name + " x " + data.gift_num;
		labelTitle.text = message;
		labelContent.text = data.gift_text;
		//画像読み込み
		data.getSprite((sp) => {
			itemImage.sprite2D = sp;
		});
	}

	public void collectGift () {
		_main.receiveGift (_data.user_gift_id, _data.gift_name);
	}
}
