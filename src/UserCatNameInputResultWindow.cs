/*
 * Last step of naming a cat: shows the name with the cat's face sprite, and on OK reports through
 * OnYesName with the name when one is set, else through OnYes.
 */
using System;
using UnityEngine;

public class UserCatNameInputResultWindow : MonoBehaviour
{
	private int catId = 1;
	public int CatId {
		set { this.catId = value; }
	}

	public UILabel userCatName;
	public string UserCatName {
		set { this.userCatName.text = value; }
	}

	public UI2DSprite catImage;
	
	public System.Action OnYes = () => {};
	public System.Action<string> OnYesName = null;
	
	public GameObject parentGameObject;
	
	void Start () {
		if(parentGameObject == null){
			transform.parent = GameObject.Find("Panel").transform;
		}else{
			transform.parent = parentGameObject.transform;
		}
		transform.localScale = Vector3.one;
		
		// The sprite arrives through a callback, so the image keeps its prefab sprite until then.
		Util.getFaceSprite (catId, (sp)=>{
			catImage.sprite2D = sp;
		}, "m");
	}

	/// <summary>
	/// 「OK」Buttonで実行される処理
	/// </summary>
	public void Close() {
		if(OnYesName != null){
			OnYesName(userCatName.text);
		}else{
			OnYes();
		}
	}
}
