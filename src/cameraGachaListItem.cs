/*
 * Drives one row of a scrolling cat list. setData copies an entry from CameraGachaListData by
 * index, then fills the name label, the cat picture and the rarity and attribute marks. The child
 * objects named "name" and "catPic" are looked up once in Awake, so setData has to run after
 * Awake. A press is passed on through the OnPushItem delegate, which starts as an empty action, so
 * pushItem can be called even when nothing is attached.
 */
using System;
using UnityEngine;


    public class cameraGachaListItem : scrollButton {
	
		public CAMERA_GACHA_LIST_ITEM_DATA	        		m_CameraGachaListItemData;
	
		public GameObject m_rarityObj_N;
		public GameObject m_rarityObj_R;
		public GameObject m_rarityObj_SR;
	
		public GameObject m_atbObj_Fire;
		public GameObject m_atbObj_Water;
		public GameObject m_atbObj_Wind;
		public GameObject m_atbObj_Light;
		public GameObject m_atbObj_Dark;
		
		private UILabel _nameLabel = null;

		private Transform _iconObj;

		public System.Action					OnPushItem = () => {};

		void Awake() {
			base.Awake();

			_nameLabel = base.gameObject.transform.Find("name").gameObject.GetComponent< UILabel >();
			_iconObj = base.gameObject.transform.Find ("catPic");
			
			// Each mark setter hides all of its marks before its switch, so these calls clear any
			// marks left on the prefab.
			setRarityMark (-1);
			setAttributeMark (-1);
		}

		void Update () {
			base.Update();
		}

		public void pushItem() {
			OnPushItem();
		}

		/// <summary>
		/// Throws if index is outside catDataList. The copied entry stays on the row for later
		/// reads.
		/// </summary>
		public void setData(int index) {
			m_CameraGachaListItemData = LoadDataBase<CameraGachaListData>.Instance.catDataList [index];
			setImage (m_CameraGachaListItemData.cat_data.cat_id);
			_nameLabel.text = m_CameraGachaListItemData.cat_data.name;
			setRarityMark (m_CameraGachaListItemData.cat_data.rarity);
			setAttributeMark (m_CameraGachaListItemData.cat_data.attribute);
		}

		public void setImage(int id) {
			// An id of zero or less leaves the picture untouched, so a row without a cat keeps the
			// prefab's sprite and visibility.
			if ( id <= 0 )								return;
			if( _iconObj != null ) {
				UI2DSprite uI2DSprite = _iconObj.gameObject.GetComponent<UI2DSprite>();
				if(uI2DSprite != null) {
					if( id > 0 )  
						uI2DSprite.sprite2D = SingletonSceneLocalObject<cameraGachaListController>.Instance.getItemImage( id );
					else          
						uI2DSprite.sprite2D = null;
				}
				// The picture is shown whenever catPic exists, even if it has no UI2DSprite.
				_iconObj.gameObject.SetActive( true );
			}
		}

		public void setRarityMark(int no) {
			m_rarityObj_N.SetActive(false);
			m_rarityObj_R.SetActive(false);
			m_rarityObj_SR.SetActive(false);
			// A value that matches none of the three cases leaves every rarity mark hidden.
			switch( (RarityConst) no) {
            case RarityConst.RARITY_N:
                m_rarityObj_N.SetActive(true);
                break;
            case RarityConst.RARITY_R:
                m_rarityObj_R.SetActive(true);
                break;
            case RarityConst.RARITY_SR:
                m_rarityObj_SR.SetActive(true);
                break;
			}
		}

		public void setAttributeMark(int no) {
			m_atbObj_Fire.SetActive(false);
			m_atbObj_Water.SetActive(false);
			m_atbObj_Wind.SetActive(false);
			m_atbObj_Light.SetActive(false);
			m_atbObj_Dark.SetActive(false);
			// At most one attribute mark is shown, and a value outside the five cases shows none.
			switch( (ElementConst) no) {
            case ElementConst.ELEMENT_TYPE_FIRE:
                m_atbObj_Fire.SetActive(true);
                break;
            case ElementConst.ELEMENT_TYPE_WATER:
                m_atbObj_Water.SetActive(true);
                break;
            case ElementConst.ELEMENT_TYPE_WIND:
                m_atbObj_Wind.SetActive(true);
                break;
            case ElementConst.ELEMENT_TYPE_SHINE:
                m_atbObj_Light.SetActive(true);
                break;
            case ElementConst.ELEMENT_TYPE_DARK:
                m_atbObj_Dark.SetActive(true);
                break;
			}
		}
	}
