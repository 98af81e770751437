/*
 * Draws a fill gauge from three SpriteRenderers: a cover on this object and children named bg and
 * gauge. Awake finds both children and assigns the inspector sprites, so it must run before any
 * setter; setValue then scales the gauge child by value over max.
 */
using UnityEngine;


public class Gauge : MonoBehaviour {
	protected float _maxValue = 1;			//表示最大値	
	protected float _value = 0;				//表示値


	protected SpriteRenderer coverRenderer;
	protected SpriteRenderer bgRenderer;
	protected SpriteRenderer gaugeRenderer;
	
	protected GameObject bg;
	protected GameObject gauge;
	
	public Sprite spriteCover;	//↑のケースのテクスチャ
	public Sprite spriteGauge;	//　↑のゲージパーツのテクスチャ
	public Sprite spriteBg;		//　　↑の背景パーツのテクスチャ

	public Color gaugeColor
	{
		get{ return gaugeRenderer.color; }
	}
	
	protected virtual void Awake ()
	{
		_maxValue = 1.0f;
		_value = 0;

		//ゲージの子供たち（gauge・bg）取得
		bg = this.transform.FindChild("bg").gameObject;		
		// Both children must exist under exactly these names; a missing one makes this line throw.
		gauge = this.transform.FindChild("gauge").gameObject;

        coverRenderer = this.transform.GetComponent<SpriteRenderer>();
		// 最初からセットされているテクスチャを使いたいので、
		// 指定されてなければ指定しない
		if( spriteCover != null )
			coverRenderer.sprite = spriteCover;

		//ゲージのレンダラー取得・スプライトのセット
		gaugeRenderer = gauge.GetComponent< SpriteRenderer >();
		gaugeRenderer.sprite = spriteGauge;
				
        //最背面のbg　レンダラー取得・スプライトのセット
        bgRenderer = bg.GetComponent<SpriteRenderer>();
		bgRenderer.sprite = spriteBg;
	}
	
	public virtual void setActive ( bool active){
		transform.gameObject.SetActive(active);	
	}
	
	public virtual void setVisible ( bool visible)
	{
		if(renderer){
			renderer.enabled = visible;	
		}
		gauge.renderer.enabled = visible;	
		bg.renderer.enabled = visible;	
	}

	public void setCoverColor( Color color ){
		coverRenderer.color = color;
	}
		
	public void setColor( Color color )
	{
		gaugeRenderer.color = color;
	}

	//	ゲージを描画できる最大値
	public void setMaxValue( float maxValue )
	{
		_maxValue = maxValue;
	}
		
	/// <summary>
	/// Example: max 200 and value 150 give scale 0.75; value 300 is capped at 1 while _value keeps
	/// 300. Only the top is capped, so a negative value gives a negative scale.
	/// </summary>
	public virtual void	setValue(float value , bool yFlg = false )
	{
		_value = value;

		// スケールの値
		float scale = (_value / _maxValue);	
		// 100%以上にならないように調整
		if(scale > 1){
			scale = 1;
		}
		
		float yScale;
		
		// y方向へのスケールを無しにするなら 1 を指定
		if( yFlg == false )
			yScale = 1.0f;
		else
			yScale = scale;

		// スケールの変更
		gauge.transform.localScale = new Vector3(scale, yScale, 1);
	}
}
