/*
 * Spawns a floating NGUI label for this object under the shared Panel and places it at this
 * object's world position scaled into panel units. Start instantiates the prefab and caches its
 * Label child, so setText and setActive need Start to have run; setText applies changed text after
 * a 0.1 second delay, and setActive re-places the label whenever it is shown.
 */
using UnityEngine;
using System.Collections;

public class NormalStringBase : MonoBehaviour
{
	private static GameObject panel = null;

	public GameObject labelPrefab;

	private UILabel scriptLabel;
	private GameObject numText;
	/*===============================================================
	 * 開始
	 *===============================================================*/
	protected virtual void Start ()
	{
		// パネルを取得
		if( panel == null )
			panel = GameObject.Find( "Panel" );

		Vector3 calcPosition = calcPos();//計算した座標を代入
		
		numText = Instantiate( labelPrefab ) as GameObject;	// 表示されて
		// The prefab's scale is saved here and written back after reparenting, because the parent
		// setter keeps world scale and would otherwise change the local scale under the panel.
		Vector3 scale = numText.transform.localScale;

		// 親子付け
		numText.transform.parent = panel.transform;
		
		//座標の設定
		numText.transform.localScale = scale;
		numText.transform.localPosition = calcPosition;
		scriptLabel = numText.transform.FindChild("Label").GetComponent<UILabel>();//UILabelScript取得
	}
	
	/*===============================================================
	 * 自分の座標を、パネルに対する座標へ変換
	 *===============================================================*/
	private Vector3 calcPos()//座標を変換する
	{
		// Multiplies world x and y by 360 and leaves z at 0: world (0.5, -1) becomes (180, -360)
		// on the panel.
		Vector3 plusPosition = new Vector3( transform.position.x * 360 , transform.position.y * 360 );
		return plusPosition;
	}
		
	//表示文字列を設定
	public void setText(string text){
		if(_text != text){
			_text = text;
			StartCoroutine("wait", 0.1f);
		}
	}
	
	private IEnumerator wait(float time) {
		yield return new WaitForSeconds(time);
		
		scriptLabel.text = _text;
	}
	
	//表示詠む
	public void setActive(bool active){
		numText.SetActive(active);
		
		if(active){
			//毎回キャラ位置変化するので、座標の再設定処理
			Vector3 plusPosition = calcPos();
			numText.transform.localPosition = new Vector3(plusPosition.x , plusPosition.y , 0);
		}		
	}
	string _text = string.Empty;
}
