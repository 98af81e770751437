/*
 * Shows the user's cats as a horizontally scrolling list of pooled ReserveCat objects for deck
 * editing. DispReserveUpdate filters the stored list by element tab and optional cat id, sorts it
 * by a key saved in PlayerPrefs, binds up to _cashSize objects and records one slot per cat in the
 * scroll window. Update then follows the scroll offset, moves pooled objects between slots, asks
 * nearby ones to load and hides far ones. The static Instantiate must hand over the data before
 * Start runs, because Start builds the tab list and makes the first call to DispReserveUpdate.
 * Selection and info presses leave through CB_SELECT and CB_INFO.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class ReserveZone : MonoBehaviour
{
	/// <summary>
	/// The filtered and sorted list last displayed; slot i in _objCatPosList holds entry i of this
	/// list.
	/// </summary>
	public List< DeckEditDB.USER_CAT > dispCatList{ get; set; }

	/// <summary>
	/// One slot per displayed cat: where it sits in the scroll window, its data, and the pooled
	/// object currently showing it, if any. useFlag marks a slot inside the live range.
	/// </summary>
	public class scrPositionData
	{
		public Vector3 position;
		public GameObject prefabObj;
		public bool useFlag;
		public DeckEditDB.USER_CAT catData;

		public
		scrPositionData( Vector3 pos, DeckEditDB.USER_CAT data, bool flag = false, GameObject obj = null )
		{
			position = pos;
			prefabObj = obj;
			useFlag = flag;
			catData = data;
		}
	}

	/// <summary>
	/// A cat placed in a deck, built by updateDeckCatList and read by IsNotPartyLabel2.
	/// </summary>
	public class deckCatData
	{
		public int deckNo;
		public int userCadId;
		public int catId;

		public
		deckCatData( int deck_no, int user_cat_id , int cat_id)
		{
			deckNo	= deck_no;
			userCadId		= user_cat_id;
			catId			= cat_id;
		}
	}

	/// <summary>
	/// IGNORE keeps the current key in DispReserveUpdate(ref...). CANCEL and any unlisted value
	/// sort by cat_id descending. Keys are saved in PlayerPrefs as ints, so reordering the members
	/// changes what saved values mean.
	/// </summary>
	public enum SORT_KEY
	{
		IGNORE		 = -1,
		CANCEL		= 0,
		LEVEL_DESC,
		LEVEL_ASC,
		ID_DESC,
		ATTACK_DESC,
		HP_DESC,
		SPEED_DESC,
		RARITY_DESC,
		RARITY_ASC,
		WEAPON_ASC,
		CAT_ID_ASC,
		CHARA_ID_ASC,
	}

	public enum EDIT_MODE
	{
		DECK,
		LIST,
		NEKONABE,
	};

	/// <summary>
	/// Each flag is 1 shifted by an element number, matching the test in filterUserCatData. ALL is
	/// 2+4+8+16+32 = 62, so an element of 0 or of 6 and above never passes.
	/// </summary>
	public enum FILTER_ELEMENT
	{
		FIRE  = 1 << 1,
		WATER = 1 << 2,
		WIND  = 1 << 3,
		SHINE = 1 << 4,
		DARK  = 1 << 5,
		ALL	  = FIRE | WATER | WIND | SHINE | DARK,
	}
	
	public delegate void	callbackFunc( GameObject obj );

	public EDIT_MODE		editMode;
	public GameObject		reserveCatPrefab;
	public GameObject		scrollGameObjectWindowPrefab;

	private List<DeckEditDB.USER_CAT>	dbUserCat;

	private ScrollGameObjectWindow		_compoWindow;

	private FILTER_ELEMENT				_filterElement;
	private SORT_KEY					_sortKey;

	private List<GameObject>			_buttonList;
	private float						_scroll;
	private int							_currnetDeck;

	private int							_specificCatId = -1; // 構成娘の条件指定 -1:指定なし 0以上:指定あり

	/// <summary>
	/// False when the window is first created; passed to InitWindow and then set true.
	/// </summary>
	private bool						_scrollWindowInitialized;

	public	callbackFunc				CB_SELECT { get; set; }
	public  callbackFunc				CB_INFO { get; set; }
	
	private List<GameObject>			objCatList = new List<GameObject>();
	
	/// <summary>
	/// Names of the element tab children, looked up with FindChild in Start and in TOUCH_ENABLE.
	/// </summary>
	string[]							buttonName = { "tabAll", "tabFire", "tabWater", "tabWind", "tabShine", "tabDark" };


	public	GameObject					gameObjectWindow { get; set; }

	private List<scrPositionData>		_objCatPosList = new List<scrPositionData>();

	private List<int>					_listSelectCat;

	/// <summary>
	/// Largest number of ReserveCat objects created. Further cats get slots with no object until
	/// Update hands one over.
	/// </summary>
	private int							_cashSize = 30;

	List<deckCatData>					_deckCatList = new List<deckCatData>();

	/// <summary>
	/// The empty default lambdas let both be invoked without a null check.
	/// </summary>
	public Action<SORT_KEY>				OnSortEnd = (key) =>{};
	public Action						OnLockEnd = () =>{};

	/// <summary>
	/// Reaches every pooled cat, including parked ones, and each element tab.
	/// </summary>
	public bool TOUCH_ENABLE
	{
		set
		{
			foreach( var objCat in objCatList ) {
				ReserveCat reserveCat = objCat.GetComponent<ReserveCat>();
				if( reserveCat != null ) {
					reserveCat.TOUCH_ENABLE = value;
				}
			}
			foreach( var buttonName in this.buttonName ) {
				GameObject button = transform.FindChild( buttonName ).gameObject;
				DeckEditElementSelectButton deckEditElementSelectButton = button.GetComponent<DeckEditElementSelectButton>();
				if( deckEditElementSelectButton != null ) {
					deckEditElementSelectButton.TOUCH_ENABLE = value;
				}
			}
		}
	}

	/// <summary>
	/// _compoWindow is only assigned in DispReserveUpdate, so this needs a display update to have
	/// run first.
	/// </summary>
	public bool DISP_ENABLE {
		set {
			_compoWindow.gameObject.SetActive( value );
			this.gameObject.SetActive( value );
		}
	}

	/// <summary>
	/// Sets the data right after creation, before Unity runs Start on the new object, so the first
	/// display has something to show. The list reference itself is stored.
	/// </summary>
	public static GameObject Instantiate( GameObject prefab, ref List<DeckEditDB.USER_CAT> db ) {
		GameObject instance = (GameObject)GameObject.Instantiate( prefab );
		ReserveZone reserveZone = instance.GetComponent<ReserveZone>();
		reserveZone.dbUserCat = db;
		reserveZone.updateDeckCatList();

		return instance;
	}

	void Awake()
	{
		gameObjectWindow	= null;
		_filterElement		= FILTER_ELEMENT.ALL;
		// Restores the last saved sort key, with ID_DESC as the default.
		_sortKey = (SORT_KEY)PlayerPrefs.GetInt( "sortKey", (int)SORT_KEY.ID_DESC );
		// -1 never equals the window's x, so the first Update after a display runs a full pass.
		_scroll				= -1;
		_currnetDeck		= 1;
		_listSelectCat		= null;
		OffSpecificCatId();
	}

	void Start()
	{
		Vector3	scale	= transform.localScale;
		Vector3	position	= transform.localPosition;
		// The transform.parent setter keeps the world transform, so the local position and scale
		// captured above are restored under the object named "Panel".
		GameObject panel = GameObject.Find("Panel").gameObject;
		transform.parent			= panel.transform;
		transform.localPosition		= position;
		transform.localScale		= scale;

		_buttonList			= new List<GameObject>();
		foreach( var buttonName in this.buttonName ) {
			GameObject button	= transform.FindChild( buttonName ).gameObject;
			_buttonList.Add( button );
			DeckEditElementSelectButton deckEditElementSelectButton = button.GetComponent<DeckEditElementSelectButton>();
			// A tab press sets the filter to that tab's element and rebuilds the list.
			deckEditElementSelectButton.CB_ACTION = delegate( GameObject objButton ) {
				DeckEditElementSelectButton instance = objButton.transform.GetComponent<DeckEditElementSelectButton>();
				_filterElement = instance.elementFilter;
				DispReserveUpdate();
				SetWindowTouch( true );
			};
		}

		DispReserveUpdate();
		SetWindowTouch( true );
	}

	void Update()
	{
		// Work happens only on frames where the window's x has changed; the sign of moveDir gives
		// the scroll direction.
		if( _scroll != gameObjectWindow.transform.localPosition.x ) {
			float	moveDir	= gameObjectWindow.transform.localPosition.x - _scroll;
			_scroll = gameObjectWindow.transform.localPosition.x;

			UIPanel panel = gameObjectWindow.GetComponent<UIPanel>();
			if( panel != null )	{
				float	orgX			= panel.clipOffset.x;

				// Objects stay active within 1600 of the clip offset, widened to 70*20*3 = 4200 on
				// one side. With orgX 0 and moveDir negative, the active range is -1600 to 4200.
				float compLowerLimited = 1600f;
				float compUpperLimited = 1600f;

				if( moveDir < 0 ) {
					compUpperLimited = 70f * 20f * 3f;
				}
				else {
					compLowerLimited = 70f * 20f * 3f;
				}

				// Recycling runs only when there are more slots than pooled objects. Slots farther
				// than 5000 from orgX are released, keeping their object until another slot needs
				// it.
				if( _objCatPosList.Count > _cashSize ) {
					foreach( scrPositionData data in _objCatPosList ) {
						Vector3 position = data.position;

						if( position.x < orgX - 5000f || position.x > orgX + 5000f ) {
							data.useFlag = false;

						} else if( data.useFlag == false ) {
							data.useFlag = true;
							// A newly live slot takes the object of the first released slot. If
							// none is free, it stays empty until a later scroll change.
							if( data.prefabObj == null ) {
								foreach( scrPositionData compData in _objCatPosList ) {
									if( compData.useFlag == false && compData.prefabObj != null ) {
										data.prefabObj = compData.prefabObj;
										compData.prefabObj = null;
										break;
									}
								}
							}

							if( data.prefabObj != null ) {
								data.prefabObj.transform.localPosition = new Vector3( data.position.x, data.position.y, data.position.z );
								// Rebinds the moved object to this slot's cat and reapplies the
								// same callbacks and check mark that DispReserveUpdate sets.
								GameObject instance	= ReserveCat.InstantiateReuse( data.prefabObj, data.catData, editMode );
								ReserveCat reserveCat		= instance.GetComponent<ReserveCat>();
								reserveCat.CALLBACK_ACTION	= SelectReserveCat;
								reserveCat.OnLockEnd = OnLockEnd;
								if( _listSelectCat != null ) {
									reserveCat.Check	= _listSelectCat.Contains( data.catData.user_cat_id );
								}

								DeckEditCatInfoButton catInfoButton = instance.transform.FindChild( "btnInfo" ).gameObject.GetComponent<DeckEditCatInfoButton>();
								catInfoButton.CB_ACTION = DispInfoCat;
							}
						}
					}
				}

				// Objects whose resources have not loaded get DispCat; those within 20*60 = 1200
				// of orgX are loaded with priority.
				foreach( scrPositionData data in _objCatPosList ) {
					if( data.prefabObj != null ) {
						Vector3	position	= data.position;
						bool	isPriority	= false;
						if( position.x >= orgX - 20f * 60f ) {
							if( position.x <= orgX + 20f * 60f ) {
								isPriority = true;
							}
						}
						ReserveCat reserveCat = data.prefabObj.GetComponent<ReserveCat>();
						if( reserveCat.flgResourceLoaded == false ) {
							reserveCat.DispCat( _currnetDeck, isPriority, IsNotPartyLabel( data.prefabObj ) );
						}
					}
				}

				// Objects outside the direction-dependent range are switched off, and those inside
				// are switched back on.
				foreach( scrPositionData data in _objCatPosList ) {
					if( data.prefabObj != null ) {
						Vector3 position = data.position;
						if( position.x < orgX - compLowerLimited || position.x > orgX + compUpperLimited ) {
							data.prefabObj.SetActive( false );
						}
						else {
							data.prefabObj.SetActive( true );
						}
					}
				}
			}
		}
	}

	public void SetWindowTouch( bool sw )
	{
		if( _compoWindow != null ) {
			_compoWindow.TOUCH_ENABLE = sw;
		}
	}

	/// <summary>
	/// Only live, already loaded objects are refreshed here. The others take the new deck when
	/// DispCat runs in Update with _currnetDeck.
	/// </summary>
	public void ChangeSelectDeck( int deckSelect )
	{
		_currnetDeck = deckSelect;

		foreach( scrPositionData data in _objCatPosList ) {
			if( data.useFlag == true && data.prefabObj != null ) {
				ReserveCat reserveCat = data.prefabObj.GetComponent<ReserveCat>();
				if( reserveCat.flgResourceLoaded == true ) {
					reserveCat.DeckStatusUpdate( IsNotPartyLabel( data.prefabObj) );
				}
			}
		}
	}

	/// <summary>
	/// The list is kept by reference and checked with Contains whenever an object is bound. Objects
	/// already bound are changed through SetCheckMark.
	/// </summary>
	public void SetListSelect( List<int> listSelectCat )
	{
		_listSelectCat	= listSelectCat;
	}
	
	/// <summary>
	/// A null db keeps the current data, and IGNORE keeps the current sort key; the display is
	/// rebuilt either way.
	/// </summary>
	public void DispReserveUpdate( ref List<DeckEditDB.USER_CAT> db, SORT_KEY sort = SORT_KEY.IGNORE )
	{
		if( db != null ) {
			dbUserCat = db;
			updateDeckCatList();
		}

		if( sort != SORT_KEY.IGNORE ) {
			_sortKey = sort;
		}
		
		DispReserveUpdate();
	}

	public void UpdateDBUserCat( ref List<DeckEditDB.USER_CAT> db )
	{
		if( db != null ) {
			dbUserCat = db;
			updateDeckCatList();
		}
	}

	/// <summary>
	/// Needs Start to have filled _buttonList and dbUserCat to be set. Rebuilds the filter and
	/// sort, the pool binding, the slots and the scroll position.
	/// </summary>
	public void DispReserveUpdate()
	{
		foreach( var button in _buttonList ) {
			UI2DSprite sprite				= button.transform.FindChild( "2D Sprite" ).gameObject.GetComponent<UI2DSprite>();
			DeckEditElementSelectButton		element	= button.GetComponent<DeckEditElementSelectButton>();

			// The selected tab is drawn at depth 1 and cannot be pressed again; the others are
			// drawn at -1 and can be pressed.
			sprite.depth	= ( _filterElement == element.elementFilter ) ? 1 : -1;
			element.TOUCH_ENABLE = _filterElement != element.elementFilter;
		}

		if( dispCatList != null ) {
			dispCatList = null;
		}

		// filterUserCatData returns a new list and the sort works in place on it, so dbUserCat
		// keeps its order.
		dispCatList = filterUserCatData( dbUserCat );
		dispCatList = sortUserCatData( dispCatList );

		List<GameObject> originalList = new List<GameObject>();

		int	num				= 0;
		bool objCatListNeedAdd	= true;

		
		// Pool objects are reused by index and new ones are created only when the pool runs short,
		// stopping at _cashSize. With 30 pooled and 12 cats, 12 are rebound and 18 are parked
		// below.
		foreach( DeckEditDB.USER_CAT userCat in dispCatList ) {
			bool needAdd = false;
			GameObject		instance;
			if( num < objCatList.Count ) {
				instance				= ReserveCat.InstantiateReuse( objCatList[ num ], userCat, editMode );
				objCatListNeedAdd	= false;
			} else {
				instance				= ReserveCat.Instantiate( reserveCatPrefab, userCat, editMode );
				needAdd = true;
			}

			ReserveCat reserveCat		= instance.GetComponent<ReserveCat>();
			reserveCat.CALLBACK_ACTION	= SelectReserveCat;
			reserveCat.OnLockEnd = OnLockEnd;
			if( _listSelectCat != null ) {
				reserveCat.Check	= _listSelectCat.Contains( userCat.user_cat_id );
			}

			DeckEditCatInfoButton catInfoButton = instance.transform.FindChild( "btnInfo" ).gameObject.GetComponent<DeckEditCatInfoButton>();
			catInfoButton.CB_ACTION = DispInfoCat;

			if( needAdd == true ) {
				objCatList.Add( instance );
			}

			originalList.Add( instance );
			
			num++;
			if( num >= _cashSize ) {
				break;
			}
		}

		if( gameObjectWindow == null ) {
			// The scroll window is created once, on the first call, and reused after that.
			gameObjectWindow = (GameObject)Instantiate( scrollGameObjectWindowPrefab, new Vector3( 150f, 0f ), Quaternion.identity );
			_scrollWindowInitialized = false;
		}

		_compoWindow = gameObjectWindow.GetComponent<ScrollGameObjectWindow>();

		List<Vector3> listPosition;

		// The view spans 2628 - 2*250 = 2128 and starts at -1314 + 125 = -1189.
		float cut_size = 2628f;
		float scroll_left_size = 250f;
		
		if( editMode == EDIT_MODE.NEKONABE ) {
			// NEKONABE places items at y 90 with a (0, -60) offset; the other modes use y 155 and
			// no offset.
			Vector2 pos = new Vector2( (-cut_size / 2f) + (scroll_left_size / 2), 90f );
			Vector2 offsetPos = new Vector2( 0f, -60f );
			_compoWindow.InitWindow( ScrollGameObjectWindow.SCROLL.HORIZONTAL, pos, (cut_size - scroll_left_size * 2), originalList.ToArray(), false, offsetPos, _scrollWindowInitialized );
			// Positions are produced for every displayed cat, not just the pooled ones.
			listPosition = _compoWindow.getItemPositionList( ScrollGameObjectWindow.SCROLL.HORIZONTAL, pos, _compoWindow.m_ItemSize, dispCatList.Count, offsetPos );
		}
		else {
			Vector2 pos = new Vector2( (-cut_size / 2f) + (scroll_left_size / 2), 155f );
			_compoWindow.InitWindow( ScrollGameObjectWindow.SCROLL.HORIZONTAL, new Vector2( ( -cut_size / 2f ) + ( scroll_left_size / 2 ), 155f ), ( cut_size - scroll_left_size * 2 ), originalList.ToArray(), false, null, _scrollWindowInitialized );
			listPosition = _compoWindow.getItemPositionList( ScrollGameObjectWindow.SCROLL.HORIZONTAL, pos, _compoWindow.m_ItemSize, dispCatList.Count, null );
		}

		_scrollWindowInitialized = true;

		// Slot i gets pooled object i while i is below the bound count, and otherwise starts empty
		// and not live. With 50 cats and 30 objects, slots 0-29 are live and slots 30-49 are
		// empty.
		_objCatPosList = new List<scrPositionData>();
		int tmp = originalList.Count;
		int num3 = 0;
		foreach( Vector3 position in listPosition ) {
			if( num3 < tmp ) {
				_objCatPosList.Add( new scrPositionData( position, dispCatList[num3], true, originalList[num3] ) );
			} else {
				_objCatPosList.Add( new scrPositionData( position, dispCatList[num3], false, null ) );
			}

			num3++;
		}

		_compoWindow.PANEL.clipSoftness = new Vector2( 25f, 25f );

		_compoWindow.TOUCH_ENABLE	= true;
		// Forces the next Update to recompute, as in Awake.
		_scroll						= -1;

		// Pool objects beyond this list are parked far off at x -20000 and hidden, but kept for
		// later reuse.
		for( ; num < objCatList.Count; num++ ) {
			GameObject objCat = objCatList[num];
			objCat.transform.parent			= gameObjectWindow.transform;
			objCat.transform.localPosition	= new Vector3( -20000f, 0f, 0f );
			objCat.SetActive( false );
		}

		UIScrollView scroll = gameObjectWindow.GetComponent<UIScrollView>();

		if( scroll != null ) {
			scroll.DisableSpring();
			scroll.currentMomentum	= new Vector3( 0, 0 );
			if( editMode == EDIT_MODE.NEKONABE ) {
				scroll.momentumAmount	= 50f;
			}
		}

		UIPanel panel = gameObjectWindow.GetComponent<UIPanel>();
		gameObjectWindow.transform.localPosition	= new Vector3( 150f, 0f );
		if( panel != null ) {
			Vector2 scrollOffset		= panel.clipOffset;
			scrollOffset.x			= 0;
			panel.clipOffset		= scrollOffset;
		}

		ResetScrollViewPosition();
	}

	/// <summary>
	/// Returns the view to its start: stops spring and momentum, puts the window at x 150 and sets
	/// the clip offset x to 0.
	/// </summary>
	private
	void ResetScrollViewPosition()
	{
		UIScrollView scroll = gameObjectWindow.GetComponent<UIScrollView>();

		if( scroll != null ) {
			scroll.DisableSpring();
			scroll.currentMomentum	= new Vector3( 0, 0 );
		}

		UIPanel panel = gameObjectWindow.GetComponent<UIPanel>();
		gameObjectWindow.transform.localPosition	= new Vector3( 150f, 0f );

		if( panel != null ) {
			Vector2 scrollOffset		= panel.clipOffset;
			scrollOffset.x			= 0;
			panel.clipOffset		= scrollOffset;
		}
	}

	/// <summary>
	/// Refreshes the deck labels of live, loaded objects only.
	/// </summary>
	public void DeckStatusUpdate( List<DeckEditDB.USER_CAT> db = null )
	{
		foreach( scrPositionData data in _objCatPosList ) {
			if( data.useFlag == true && data.prefabObj != null ) {
				ReserveCat reserveCat = data.prefabObj.GetComponent<ReserveCat>();
				if( reserveCat.flgResourceLoaded == true ) {
					reserveCat.DeckStatusUpdate( IsNotPartyLabel( data.prefabObj ) );
				}
			}
		}
	}

	/// <summary>
	/// In NEKONABE every selection is forwarded. In the other modes only cats with DECK_NO 0 are
	/// forwarded, so cats already in a deck are not.
	/// </summary>
	void SelectReserveCat( GameObject obj )
	{
		if( editMode == EDIT_MODE.NEKONABE ) {
			if( CB_SELECT != null ) {
				CB_SELECT( obj );
			}
		}
		else {
			var reserveCat = obj.GetComponent<ReserveCat>();
			if( reserveCat.DECK_NO == 0 ) {
				if( CB_SELECT != null ) {
					CB_SELECT( obj );
				}
			}
		}
	}

	void DispInfoCat( GameObject obj )
	{
		if( CB_INFO != null ) {
			CB_INFO( obj );
		}
	}

	/// <summary>
	/// Keeps cats that match _specificCatId (or all cats when it is negative) and whose element bit
	/// is in the filter. Element 2 gives 1&lt;&lt;2 = 4, which passes for WATER or ALL.
	/// </summary>
	List<DeckEditDB.USER_CAT> filterUserCatData( List<DeckEditDB.USER_CAT> src )
	{
		List<DeckEditDB.USER_CAT> dst = new List<DeckEditDB.USER_CAT>();

		foreach( DeckEditDB.USER_CAT user_cat in src ) {
			if( _specificCatId < 0 || _specificCatId == user_cat.cat_id ) {
				bool flag = ( ( 1 << user_cat.element ) & (int)_filterElement ) > 0 ? true : false;
				if( flag == true ) {
					dst.Add( user_cat );
				}
			}
		}

		return dst;
	}

	/// <summary>
	/// The complement of the element test; _specificCatId is not consulted here.
	/// </summary>
	List<DeckEditDB.USER_CAT> notFilterUserCatData( List<DeckEditDB.USER_CAT> src )
	{
		List<DeckEditDB.USER_CAT> dst = new List<DeckEditDB.USER_CAT>();

		foreach( DeckEditDB.USER_CAT user_cat in src ) {
			bool flag = ( ( 1 << user_cat.element ) & (int)_filterElement ) > 0 ? true : false;
			if( flag == false ) {
				dst.Add( user_cat );
			}
		}

		return dst;
	}

	/// <summary>
	/// Sorts in place. Except for ID_DESC and CANCEL, ties fall to cat_id and then user_cat_id, in
	/// the same direction as the main key. Each call saves the key and fires OnSortEnd.
	/// </summary>
	List<DeckEditDB.USER_CAT> sortUserCatData( List<DeckEditDB.USER_CAT> src )
	{
		switch( _sortKey ) {
		case SORT_KEY.LEVEL_DESC:
			src.Sort( delegate( DeckEditDB.USER_CAT x, DeckEditDB.USER_CAT y ) {
				return sortOrder2( x.cat_lv, x.cat_id, x.user_cat_id,
						y.cat_lv, y.cat_id, y.user_cat_id,
						false
				);
			} );
			break;
			
		case SORT_KEY.LEVEL_ASC:
			src.Sort( delegate( DeckEditDB.USER_CAT x, DeckEditDB.USER_CAT y ) {
				return sortOrder2( x.cat_lv, x.cat_id, x.user_cat_id,
						y.cat_lv, y.cat_id, y.user_cat_id,
						true
				);
			} );
			break;

		case SORT_KEY.ID_DESC:
			src.Sort( delegate( DeckEditDB.USER_CAT x, DeckEditDB.USER_CAT y ) {
				return sortOrder( x.user_cat_id, y.user_cat_id, false );
			} );
			break;
			
		case SORT_KEY.ATTACK_DESC:
			src.Sort( delegate( DeckEditDB.USER_CAT x, DeckEditDB.USER_CAT y ) {
				return sortOrder2( x.cat_atk, x.cat_id, x.user_cat_id,
						y.cat_atk, y.cat_id, y.user_cat_id,
						false
				);
			} );
			break;
			
		case SORT_KEY.HP_DESC:
			src.Sort( delegate( DeckEditDB.USER_CAT x, DeckEditDB.USER_CAT y ) {
				return sortOrder2( x.cat_max_hp, x.cat_id, x.user_cat_id,
						y.cat_max_hp, y.cat_id, y.user_cat_id,
						false
				);
			} );
			break;
			
		case SORT_KEY.SPEED_DESC:
			src.Sort( delegate( DeckEditDB.USER_CAT x, DeckEditDB.USER_CAT y ) {
				return sortOrder2( x.cat_speed, x.cat_id, x.user_cat_id,
						y.cat_speed, y.cat_id, y.user_cat_id,
						false
				);
			} );
			break;
			
		case SORT_KEY.RARITY_DESC:
			src.Sort( delegate( DeckEditDB.USER_CAT x, DeckEditDB.USER_CAT y ) {
				return sortOrder2( x.cat_rarity, x.cat_id, x.user_cat_id,
						y.cat_rarity, y.cat_id, y.user_cat_id,
						false
				);
			} );
			break;
			
		case SORT_KEY.RARITY_ASC:
			src.Sort( delegate( DeckEditDB.USER_CAT x, DeckEditDB.USER_CAT y ) {
				return sortOrder2( x.cat_rarity, x.cat_id, x.user_cat_id,
						y.cat_rarity, y.cat_id, y.user_cat_id,
						true
				);
			} );
			break;
			
		case SORT_KEY.WEAPON_ASC:
			src.Sort( delegate( DeckEditDB.USER_CAT x, DeckEditDB.USER_CAT y ) {
				return sortOrder2( x.weapon_type, x.cat_id, x.user_cat_id,
						y.weapon_type, y.cat_id, y.user_cat_id,
						true
				);
			} );
			break;
			
		case SORT_KEY.CAT_ID_ASC:
			src.Sort( delegate( DeckEditDB.USER_CAT x, DeckEditDB.USER_CAT y ) {
				return sortOrder2( x.cat_id, x.user_cat_id, 0,
						y.cat_id, y.user_cat_id, 0,
						true
				);
			} );
			break;

		case SORT_KEY.CHARA_ID_ASC:
			src.Sort( delegate( DeckEditDB.USER_CAT x, DeckEditDB.USER_CAT y ) {
				return sortOrder2( x.cat_chara_id, x.cat_id, x.user_cat_id,
						y.cat_chara_id, y.cat_id, y.user_cat_id,
						true
				);
			} );
			break;
			
		default:
		case SORT_KEY.CANCEL:
			src.Sort( delegate( DeckEditDB.USER_CAT x, DeckEditDB.USER_CAT y ) {
				return sortOrder( x.cat_id, y.cat_id, false );
			} );
			break;
		}
		OnSortEnd( _sortKey );

		// PlayPrefに保存
		PlayerPrefs.SetInt( "sortKey", (int)_sortKey );
		PlayerPrefs.Save();

		return src;
	}

	/// <summary>
	/// Returns a negative value when x should come first.
	/// </summary>
	int sortOrder( int x, int y, bool asc )
	{
		if( asc ) {
			return x - y;
		}
		else {
			return y - x;
		}
	}
	
	/// <summary>
	/// Swapping every pair makes all three keys descending. With level 10 against 5, the swap gives
	/// 5 - 10 = -5, so level 10 comes first.
	/// </summary>
	int sortOrder2( int x1, int x2, int x3, int y1, int y2, int y3, bool asc )
	{
		if( asc == false ) {
			swap( ref x1, ref y1 );
			swap( ref x2, ref y2 );
			swap( ref x3, ref y3 );
		}
		
		if( x1 != y1 ) {
			return x1 - y1;
		} else if( x2 != y2 ) {
			return x2 - y2;
		} else {
			return x3 - y3;
		}
	}

	void swap( ref int x, ref int y )
	{
		int	tmp		= x;
		x			= y;
		y			= tmp;
	}

	/// <summary>
	/// Rebuilt from dbUserCat; cats with deck_no 0 are left out.
	/// </summary>
	void updateDeckCatList()
	{
		_deckCatList = new List<deckCatData>();
		foreach( DeckEditDB.USER_CAT userCat in dbUserCat ) {
			if( userCat.deck_no != 0 ) {
				_deckCatList.Add( new deckCatData( userCat.deck_no, userCat.user_cat_id, userCat.cat_id ) );
			}
		}
	}

	/// <summary>
	/// True only in DECK mode for a cat outside any deck (DECK_NO &lt;= 0) that shares its CAT_ID
	/// with a cat in the current deck.
	/// </summary>
	bool IsNotPartyLabel2( GameObject obj )
	{
		if( editMode == EDIT_MODE.DECK ) {
			var reserveCat = obj.GetComponent<ReserveCat>();
			if( reserveCat.DECK_NO <= 0 ) {
				foreach( var deckCat in _deckCatList ) {
					if( deckCat.deckNo == _currnetDeck && reserveCat.CAT_ID == deckCat.catId ) {
						return true;
					}
				}
			}
		}

		return false;
	}

	bool IsNotPartyLabel( GameObject obj )
	{
		return IsNotPartyLabel2( obj );
	}

	/// <summary>
	/// Changes only the first live, bound object with this id; cats without an object get their
	/// mark from _listSelectCat when bound.
	/// </summary>
	public void SetCheckMark( int userCatid, bool isCheckMark )
	{
		foreach( scrPositionData data in _objCatPosList ) {
			if( data.useFlag == true && data.prefabObj != null ) {
				ReserveCat reserveCat = data.prefabObj.GetComponent<ReserveCat>();
				if( reserveCat.USER_CAT_ID == userCatid ) {
					reserveCat.Check = isCheckMark;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Takes effect at the next DispReserveUpdate, through filterUserCatData.
	/// </summary>
	public void OnSpecificCatId( int catId )
	{
		_specificCatId = catId;
	}

	public void OffSpecificCatId()
	{
		_specificCatId = -1;
	}
}
