/*
 * Extends Gauge with a cat icon that rides the gauge tip and a button that appears when the gauge
 * is full. After each value change, setValue moves the icon to the gauge's right edge. It then
 * switches to the happy sprite, the heart and the animated button at max, hides the button below
 * max, and resets at zero. Each frame, Update calls BattleMain.gotoSntStart when the gauge is
 * full, both sides still have units, no top attack is running and the button is hit.
 */
using UnityEngine;

public class SntGauge : Gauge {

	private Transform catIcon;
	private SpriteRenderer catIconRenderer;
	private BattleMain battleMain;
	private Camera mainCamera;
	private GameObject buttonSnt;
	private Collider buttonCllider;
	private GameObject heart;

    public Sprite normal;
    public Sprite happy;

	/// <summary>
	/// 最大値になったかどうかで上にアイコンを出すか決める
	/// </summary>
	/// <value>カット</value>
	public bool isMax
	{get{return _maxValue <= _value;}}

	protected override void Awake () {
		base.Awake ();
		catIcon = this.transform.FindChild ("snt");
		catIconRenderer = catIcon.GetComponent<SpriteRenderer>();
		battleMain = GameObject.Find( "battleMain" ).GetComponent<BattleMain> ();
		mainCamera = Camera.main;
		buttonSnt =  this.transform.FindChild("buttonSnt").gameObject;
		buttonCllider = buttonSnt.GetComponent<Collider>();
		heart = this.transform.FindChild("heart").gameObject;
		heart.SetActive(false);

	}

	public override void setValue(float value , bool yFlg = false){

		// 値のセットの時、猫アイコンがゲージの先端へ移動する
        float before_value = this._value;
		// The yFlg argument is not passed on, and false is always given to the base.
		base.setValue(value , false);
		catIcon.transform.localPosition = new Vector3(	gauge.transform.localPosition.x + gaugeRenderer.bounds.size.x,
		                                              	gauge.transform.localPosition.y,
		                                              	gauge.transform.localPosition.z );

		
		// These effects fire only when the argument differs from the value stored before the call.
		// Setting the same full value twice starts the animation once.
		if(_maxValue <= _value && before_value != value){
            catIconRenderer.sprite = happy;
			heart.SetActive(true);
			buttonSnt.SetActive(true);
			buttonSnt.animation.enabled = true;
			buttonSnt.animation.Play();
		}

		if(_maxValue > _value && before_value != value){
			buttonSnt.SetActive(false);
		}

		if( _value == 0 && before_value != value ){
			// At zero the button animation is rewound, so the next fill plays it from the start.
			buttonSnt.animation["sntButton"].time = 0;
            catIconRenderer.sprite = normal;
			heart.SetActive(false);
		}
		
	}

	public void Update (){
		if( (_maxValue <= _value)
		    && (BattleMain.partyNum != 0)
		    && (BattleMain.enemyNum != 0)
		    && BattleMain.topAtkFlg == false
		    && Util.shotTest(mainCamera,buttonCllider,0) ){
			battleMain.gotoSntStart();
		}
	}
}
