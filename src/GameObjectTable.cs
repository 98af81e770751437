/*
 * Lays out a two-dimensional array of GameObjects as a grid under this table, shows an empty-room
 * label when nothing in it is active, and slides the table with an NGUI TweenPosition. Start
 * reparents the table under the object named Panel, InitTable parents and positions each cell, and
 * SetTweenAnim removes any earlier tween before adding a new one.
 */
using UnityEngine;

public class GameObjectTable : MonoBehaviour 
{
	public UILabel uiLabelEmptyRoom;

	/*===============================================================
	 * 開始
	 *===============================================================*/
	void Start () 
	{
		GameObject panel = GameObject.Find( "Panel" ).gameObject;

		transform.parent = panel.transform;
		
		transform.position = Vector3.zero;
		transform.localScale = Vector3.one;	
	}
	
	/*===============================================================
	 * 更新
	 *===============================================================*/
	void Update () 
	{
	
	}
	
	/*===============================================================
	 * テーブル初期化
	 *===============================================================*/
	public void InitTable( Vector3 pos, Vector2 ofset, GameObject[,] arrayGameObject )
	{
		// 配列の要素数を取得
		int y = arrayGameObject.GetLength( 0 );
		// Dimension 0 is rows and dimension 1 is columns, so arrayGameObject[i, j] is row i,
		// column j.
		int x = arrayGameObject.GetLength( 1 );

		// 「部屋が空です」のフラグ
		bool emptyFlag = false;

		for( int i = 0; i < y ; i++ )
		{
			for( int j = 0; j < x ; j++ )
			{
				// Null cells are skipped and leave a gap. Cell [1, 2] with pos (0, 0) and ofset
				// (100, -50) lands at world (200, -50) with z 0; inactive cells are still placed,
				// but only an active one sets emptyFlag, which hides the label.
				if( arrayGameObject[ i, j ] != null )
				{
					// アクティブが一つでもあったら、空っぽじゃないぞ
					if( arrayGameObject[ i, j ].activeSelf )
						emptyFlag = true;
														
					// 親子関係の設定
					arrayGameObject[ i, j ].transform.parent = transform;
					
					// 座標の設定（X方向のオフセットにはXを、Y方向のオフセットにはYを使う）
					arrayGameObject[ i, j ].transform.position = new Vector3( pos.x + ( ofset.x * j ), pos.y + ( ofset.y * i ), 0.0f );
				}
			}
		}
		
		// 「部屋が空です」あるかーい！あったら非表示にするかーい！	
		uiLabelEmptyRoom.enabled = !emptyFlag;	
	}
	
	/*===============================================================
	 * アニメーションの登録
	 *===============================================================*/
	public delegate void callbackFunc();
	 
	public void SetTweenAnim( Vector3 startPos, Vector3 goalPos, float sec, float delay = 0.0f,  callbackFunc func = null )
	{
		// テーブルに登録されている TweenPosition が存在するかチェック
		TweenPosition tw = gameObject.GetComponent< TweenPosition >();
		
		// もし、すでに登録されていたら前のものを破棄する
		if( tw != null)
			Destroy( tw );		

		// TweenPosition インスタンスを登録
		tw = gameObject.AddComponent< TweenPosition >();	

		// 移動の開始地点をセット
		tw.from = startPos; 
		
		// 移動の終地点をセット
		tw.to = goalPos;
		
		// 移動の時間をセット
		tw.duration = sec;
		
		// 移動を開始するまでの時間をセット
		tw.delay = delay;

		// アニメーションが終了したら呼び出すコールバック関数を登録
		EventDelegate.Set( tw.onFinished, () => 
		{ 
			if( func != null ){ func(); }
		});
	}
}
