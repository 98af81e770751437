/*
 * Shows the stage counter once and then removes itself. Instantiate clones the prefab and stores
 * the stage numbers and the boss flag. Start writes "current/max" into the label of labelPrefab
 * and picks position and colors by the boss flag. It then converts its own world position into the
 * local space of "Panel", clones labelPrefab there with z set to 0, and destroys this object.
 */
using UnityEngine;

public class StageEffect : MonoBehaviour {

	public GameObject labelPrefab;

    private int		_stageVal;
    private int		_stageMaxVal;
    private bool	_isBoss;
	/// <summary>
	/// 現在のステージ番目をセット
	/// </summary>
	/// <param name="stageVal">ステージの値</param>
	/// <param name="stageMaxVal">ステージの最大値</param>
	/// <param name="isBoss">ボスフラグ</param>
	public void setStageVal( int stageVal , int stageMaxVal , bool isBoss){
		_stageVal		= stageVal;
		_stageMaxVal	= stageMaxVal;
		_isBoss			= isBoss;
	}

	public static GameObject Instantiate( GameObject prefab , int stageVal , int stageMaxVal , bool isBoss ){

		// インスタンス化
		GameObject go = Instantiate( prefab ) as GameObject;

		// StageEffectを取得し、引数の情報をセットする
		StageEffect st = go.transform.gameObject.GetComponent<StageEffect>();
		st.setStageVal( stageVal, stageMaxVal , isBoss );

		return go;
	}

	// Use this for initialization
	void Start () {

		/* ステージラベルの設定 */ 
		UILabel stageLabel = labelPrefab.transform.FindChild("Label").GetComponent<UILabel>();
		// The label being edited belongs to labelPrefab itself, before it is cloned, so the clone
		// carries this text and these colors. For example, stage 3 of 5 gives "3/5".
		stageLabel.text = _stageVal + "/" + _stageMaxVal;
        GameObject bossImgObj = stageLabel.transform.FindChild("boss").gameObject;
        if (_isBoss == false) {
			this.transform.localPosition = new Vector3(0,1,0);

            bossImgObj.SetActive(false);
            stageLabel.color = Color.white;
            stageLabel.effectColor = new Color(1, 0.5882353f, 0.7294118f);
        } else {
			this.transform.localPosition = new Vector3(0,0,0);

            bossImgObj.SetActive(true);
            stageLabel.color = Color.red;
            stageLabel.effectColor = Color.black;
        }

		/* 3Dから2D(Panel)へ */
		GameObject go = GameObject.Find("Panel");
		// Non-boss stages sit at local y 1 and boss stages at 0, so the converted position, and
		// with it the cloned label, differs by that offset.
		Vector3 newPosition = go.transform.InverseTransformPoint( transform.position );

		/* Prefabをインスタンス化とPanelにセット */
		GameObject prefab = (GameObject)Instantiate( labelPrefab );
		prefab.transform.parent = go.transform;
		prefab.transform.localPosition = new Vector3(	newPosition.x ,
		                                             	newPosition.y ,
		                                             	0 );
		// 自身を削除
		Destroy( gameObject );
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
