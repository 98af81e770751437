/*
 * Keeps a floating label, cloned from labelPrefab, in step with a unit's remaining ability uses.
 * setLeftNum stores the count, sets the text after a short delay and lays out the second line.
 * posUpdate places the label over the unit in the panel's local space. Update animates colours
 * every frame. Awake must create the label before Start parents it under the object named Panel,
 * and posUpdate does nothing until Start has run.
 */
using System.Collections;
using UnityEngine;

public class BattleHpGauge : HpGauge {

	private const float BRINK_CNT = 50.0f;					// 赤くする間隔

	// 使用する
	public GameObject labelPrefab;

#region protected var
#endregion
#region public var
#endregion
#region private var
	private int _num;
	private GameObject label;
	private GameObject strLabel;
	private GameObject panel;
	private UILabel scriptLabel;		// Label内のScript
	private UILabel scriptStrLabel;		// strLabel内のScript
	private int brinkCnt;	// 赤くする時につかう
#endregion

	public int num
	{
		get { return _num; }
	}

	protected override void Awake()
	{
		base.Awake ();

		// The prefab must hold children named Label and strLabel, or the lookups below fail.
		label = (GameObject)Instantiate(labelPrefab);
		strLabel = label.transform.FindChild("strLabel").gameObject;
		scriptLabel = label.transform.FindChild("Label").GetComponent<UILabel>();
		scriptStrLabel = label.transform.FindChild("strLabel").GetComponent<UILabel>();

	}

	// Use this for initialization
	void Start () {
		panel = GameObject.Find("Panel");
		label.transform.parent = panel.transform;
		label.transform.Translate(0,10, 0);
	}

	protected void Update()
	{
		// 1つしか残っていない時は赤くする
		if (_num == 1) {
			++brinkCnt;
			// Green and blue rise from 0 toward 1 as brinkCnt climbs, so the text fades from red
			// to white. At brinkCnt 25 the colour is (1, 0.5, 0.5). Once the counter passes 50 it
			// restarts at 0.
			scriptLabel.color = new Color (1.0f, brinkCnt/BRINK_CNT, brinkCnt/BRINK_CNT);
			if(brinkCnt > BRINK_CNT){
				brinkCnt = 0;
			}
		}
		else if (num == 0) {
			// brinkCnt is shared with the branch above and is not reset when the count changes.
			++brinkCnt;
			scriptStrLabel.color = new Color (1.0f, brinkCnt/BRINK_CNT, brinkCnt/BRINK_CNT);
			if(brinkCnt > BRINK_CNT){
				brinkCnt = 0;
			}
		}
	}
	
	public void posUpdate( ){
		if(panel != null){
			// Converts the unit's world position into the panel's local space so the label sits
			// over the unit.
			Vector3 mypos = panel.transform.InverseTransformPoint(this.transform.position);
			if(label != null){
				label.transform.localPosition = new Vector3(mypos.x,mypos.y+0,0);
				label.transform.Translate(0,0.05f,0);
			}
			if(scriptLabel != null){

				if( _num > 0)
				{
					strLabel.transform.localPosition = new Vector3(0.05f,0);
					strLabel.transform.localScale = new Vector3(0.0013f,0.0013f);
				}else{
					strLabel.transform.localPosition = new Vector3(0.1f,0);
					strLabel.transform.localScale = new Vector3(0.002f,0.002f);
				}
			}
		}
	}

	public void setLeftNum(int num ){
		_num = num;
		if(scriptLabel != null){
			if( _num > 0)
			{
				StartCoroutine ("waitSkillNum");
				strLabel.transform.localPosition = new Vector3(0.05f,0);
				strLabel.transform.localScale = new Vector3(0.0013f,0.0013f);
			}else{
				StartCoroutine ("waitSkillOK");
				strLabel.transform.localPosition = new Vector3(0.1f,0);
				strLabel.transform.localScale = new Vector3(0.002f,0.002f);
			}
			// Counts of 1 and 0 get their colour from Update each frame instead.
			if( _num > 1){
				scriptLabel.color = new Color (1.0f,1.0f,1.0f);
				scriptStrLabel.color = new Color (1.0f,1.0f,1.0f);
			}

			posUpdate();
		}
	}
	private IEnumerator waitSkillNum()
	{
		// The new text appears only after 0.1 seconds, so the old text stays until then.
		yield return new WaitForSeconds(0.1f);
		scriptLabel.text =_num.ToString();
		scriptStrLabel.text ="あと";
	}
	private IEnumerator waitSkillOK()
	{
		yield return new WaitForSeconds(0.1f);
		scriptLabel.text = string.Empty;
		scriptStrLabel.text = string.Empty;
	}
	/// <summary>
	/// The label is parented under Panel rather than this object, so it has to be toggled on its
	/// own.
	/// </summary>
	public override void setActive( bool active ){
		base.setActive( active );
		label.SetActive( active );
	}
	public override void setVisible( bool visible ){
		base.setVisible( visible );
		label.SetActive( visible );
	}
}
