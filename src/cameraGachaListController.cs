/*
 * Shows a scrolling list of camera gacha entries using a pool of 20 row objects that are moved and
 * refilled as the view scrolls. Instantinate sets the filter fields on a new instance before its
 * Start runs. Start then reparents the list and asks CameraGachaListData to build it; when that
 * finishes, the pool is created and the first rows are laid out. Update lays the rows out again
 * each frame from the scroll panel's clip offset. getItemImage caches row sprites in
 * _itemImageList, starting a new load only when none is pending.
 */
using System.Collections.Generic;
using UnityEngine;

public class CAMERA_GACHA_IMAGE_DATA
{
    public int cat_id;
    public Sprite image;
    /// <summary>
    /// True while a sprite request for this id is pending.
    /// </summary>
    public bool fLoad;

    public CAMERA_GACHA_IMAGE_DATA(int id, Sprite img=null, bool loadFlag=false)
    {
        this.cat_id = id;
        this.image = img;
        this.fLoad = loadFlag;
    }
}

public class cameraGachaListController : SingletonSceneLocalObject<cameraGachaListController>
{
	public GameObject	itemDataPrefab;
	public GameObject	parentObj;
    public GameObject   m_TitleObj;

    public UIScrollView scrollView;
    private UIPanel _scrollPanel;

    /// <summary>
    /// Filters passed on to initCameraGachaList; they are set by Instantinate before Start.
    /// </summary>
    private int _cameraColor;                                        // 撮影結果
    private int _cameraRank;
    private int _cameraColorImpossible;
    private bool _onlySR;
    private bool _freeTime;

    // プレハブに埋め込むデータ保存リスト
    private List<GameObject> _itemDataObj = new List<GameObject>();
    /// <summary>
    /// Number of row objects created; rows past the data count are hidden.
    /// </summary>
    private int _poolObjMax = 20;

    // 表示に使用する画像リスト
    private List<CAMERA_GACHA_IMAGE_DATA> _itemImageList = new List<CAMERA_GACHA_IMAGE_DATA>();

    /// <summary>
    /// 生成メソッド。
    /// </summary>
    /// <param name="prefab"></param>
    /// <param name="color"></param>
    /// <param name="rank"></param>
    /// <param name="impossible"></param>
    public static void Instantinate(GameObject prefab, int color, int rank, int impossible, bool fOnlySR = false, bool freeTime = false)
    {
        // Awake runs inside Instantiate, before these fields are set; Start, which reads them,
        // runs later.
        GameObject cameraGachaListObj = Instantiate(prefab) as GameObject;
        if (cameraGachaListObj != null)
        {
            cameraGachaListController cameraGachaInfo = cameraGachaListObj.GetComponent<cameraGachaListController>();
            if (cameraGachaInfo != null)
            {
                cameraGachaInfo._cameraColor = color;
                cameraGachaInfo._cameraRank = rank;
                cameraGachaInfo._cameraColorImpossible = impossible;
                cameraGachaInfo._onlySR = fOnlySR;
                cameraGachaInfo._freeTime = freeTime;
            }
        }
    }

    /// <summary>
    /// SingletonSceneLocalObjectからの呼び出し
    /// </summary>
	void Awake()
	{
        InstanceCheckOnAwake ();
	}

    /// <summary>
    /// 呼ぶときに実行
    /// </summary>
	void Start () {
        init();
	}

    void Update()
    {
        // Null until init finds the panel, and it stays null without a scrollView, so the rows
        // then keep their first layout.
        if(_scrollPanel != null)
        {
            localRefresh(_scrollPanel.clipOffset);
        }
    }

    public void init()
    {

        // Panelの子にする
        this.transform.parent = UnityEngine.GameObject.Find("Panel").transform;
        this.transform.localScale = Vector3.one;

        LoadDataBase<CameraGachaListData>.Instance.initCameraGachaList(_cameraColor, _cameraRank, _cameraColorImpossible
            , ()=> {

                // Runs once the list data is ready; no rows exist before that.
                createItemObjList();
                localRefresh(Vector3.zero);
        }, _onlySR, _freeTime);

        if (scrollView != null)
        {
            _scrollPanel = scrollView.gameObject.GetComponent<UIPanel>();
        }
    }

    /// <summary>
    /// Places each pooled object on the next row from a start row derived from the scroll offset,
    /// with rows 215 high. Example with 100 items: offset y -2230 gives y = 430, so the first
    /// object takes row 2 at local y -430, the next row 3 at -645, and so on. The returned vector
    /// is always zero.
    /// </summary>
    private Vector3 localRefresh(Vector3 scrOffset)
    {
        Vector3 retPos = Vector3.zero;

        int totalCount = (int)LoadDataBase<CameraGachaListData>.Instance.count;
        int topIndex = 0;
        
        const float cellHeight = 215.0f;
        float y = -(scrOffset.y + 1800);
        if(y < 0)
        {
            y = 0;
        }
        topIndex = (int)(y / cellHeight);
        // Near the end the start is pulled back so the pool fills the last rows, e.g. 25 items
        // start at row 5 (rows 5 to 24); with fewer than 20 items it starts at 0.
        if (totalCount - topIndex < _poolObjMax)
        {
            y = (totalCount - _poolObjMax) * cellHeight;
            if (y < 0)
            {
                y = 0;
            }
        }
        
        foreach (GameObject obj in _itemDataObj)
        {
            topIndex = (int)(y / cellHeight);
            // Rows past the data count hide the object instead of showing an empty row.
            if(topIndex >= totalCount)
            {
                obj.SetActive(false);
            }else
            {
                obj.transform.localPosition = new Vector3(0, -(topIndex * cellHeight), 0);
                cameraGachaListItem itemObj = obj.GetComponent<cameraGachaListItem>();
                if (itemObj != null)
                {
                    itemObj.setData(topIndex);
                }
                obj.SetActive(true);
            }
            y += cellHeight;
        }

        return retPos;
    }

    /*
     * private method
     */
    // 表示リストに入れ込むデータオブジェクトを取得
    private void createItemObjList()
    {
        // No prefab means no pool, so localRefresh then has nothing to lay out.
        if(itemDataPrefab == null)
        {
            return;
        }

        // 念のため、一旦消去
        destroyItemObj();
        
        // プール数分のオブジェクトを生成
        for (int i = 0; i < _poolObjMax; i++)
        {
            GameObject dataObj = Instantiate(itemDataPrefab) as GameObject;
            dataObj.transform.parent = parentObj.transform;
            dataObj.transform.localPosition = Vector3.zero;
            dataObj.transform.localScale = Vector3.one;
            
            _itemDataObj.Add(dataObj);
        }
    }
    
    public void destroyItemObj()
    {
        foreach (GameObject gameObj in _itemDataObj)
        {
            if (gameObj != null)
            {
                DestroyObject(gameObj);
            }
        }
        _itemDataObj.Clear();
    }

    public void closeList()
    {
        // Pooled rows are destroyed before the controller's own object.
        destroyItemObj();
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Returns the cached sprite for imageId, or null while it or any other image is loading, and
    /// on a first request, which starts the load.
    /// </summary>
    public Sprite getItemImage(int imageId)
    {
        foreach (CAMERA_GACHA_IMAGE_DATA data in _itemImageList)
        {
            if (data.cat_id == imageId)
            {
                if (data.fLoad == true)
                {
                    return null;
                }
                else
                {
                    return data.image;
                }
            }
        }
        // Any pending entry makes this call return null without starting another request.
        foreach (CAMERA_GACHA_IMAGE_DATA data in _itemImageList)
        {
            if (data.fLoad == true)
            {
                return null;
            }
        }
        // A placeholder marks the request pending before the sprite load starts.
        _itemImageList.Add(new CAMERA_GACHA_IMAGE_DATA(imageId, null, true));

        Util.getResultCatSprite(imageId, (sp) => {
            // The entry is matched by the id read from the loaded texture, not by the imageId
            // captured here.
            int spriteId = Util.getIdFromResultCatSprite(sp.texture);
            bool	fFind = false;

            foreach (CAMERA_GACHA_IMAGE_DATA data in _itemImageList)
            {
                if (data.cat_id == spriteId)
                {
                    data.image = sp;
                    data.fLoad = false;
                    fFind = true;
                    break;
                }
            }
            // With no matching entry, the sprite is added as a new entry under imageId.
            if (fFind == false)
            {
                _itemImageList.Add(new CAMERA_GACHA_IMAGE_DATA(imageId, sp));
            }
        });
        
        return null;
    }

    /// <summary>
    /// Tests a position against the scroll panel's clip rectangle, so it needs init to have found
    /// the panel. x must lie from the offset across the region's width; y must lie in a band one
    /// region height tall, shifted up by 80 from the offset. E.g. offset (0, -500), width 600,
    /// height 900: x from 0 to 600 and y from -1320 to -420.
    /// </summary>
    public bool IsInsideWindow(Vector3 pos)
    {
        Vector4 clipRegion = _scrollPanel.baseClipRegion;
        Vector2 clipOffset = _scrollPanel.clipOffset;

        float horizontalExtents = clipRegion.z;
        float verticalExtents = clipRegion.w;

        // Left
        if (pos.x < clipOffset.x) return false;

        // Right
        if (pos.x > clipOffset.x + horizontalExtents) return false;

        // Top
        if (pos.y > clipOffset.y + 80.0f) return false;

        // Bottom
        if (pos.y < clipOffset.y - verticalExtents + 80.0f) return false;

        return true;
    }
}
