/*
 * Same fill-gauge logic as Gauge, built on NGUI UI2DSprite widgets instead of SpriteRenderers:
 * Awake finds the bg and gauge children and sets their sprite2D, replacing the cover sprite on
 * this object only when spriteCover is assigned, and setValue scales the gauge child by value over
 * max, capped at 1.
 */
using UnityEngine;

public class GaugeNGUI : MonoBehaviour {
	
	protected float _maxValue = 1;			//表示最大値	
	protected float _value = 0;				//表示値
	
	protected UI2DSprite bgRenderer;  
	protected UI2DSprite gaugeRenderer;
	
	protected GameObject bg;
	protected GameObject gauge;
	
	public Sprite spriteCover;  //↑のケースのテクスチャ
	public Sprite spriteGauge;      //　↑のゲージパーツのテクスチャ
	public Sprite spriteBg;       //　　↑の背景パーツのテクスチャ
	
	protected virtual void Awake ()
	{
		_maxValue = 1.0f;
		_value = 0;
		
		//ゲージの子供たち（gauge・bg）取得
		bg = this.transform.FindChild("bg").gameObject;     
		gauge = this.transform.FindChild("gauge").gameObject;
		// 最初からセットされているテクスチャを使いたいので、
		// 指定されてなければ指定しない
		if( spriteCover != null )
			transform.GetComponent< UI2DSprite >().sprite2D = spriteCover;
		
		//ゲージのレンダラー取得・スプライトのセット
		gaugeRenderer = gauge.GetComponent< UI2DSprite >();
		gaugeRenderer.sprite2D = spriteGauge;
		
		//最背面のbg　レンダラー取得・スプライトのセット
		bgRenderer = bg.GetComponent< UI2DSprite >();
		bgRenderer.sprite2D = spriteBg;
	}
	
	public virtual void setActive ( bool active){
		transform.gameObject.SetActive(active); 
	}
	
	public virtual void setVisible ( bool visible)
	{
		if(renderer){
			renderer.enabled = visible; 
		}
		gaugeRenderer.enabled = visible;   
		bgRenderer.enabled = visible;  
	}

	//  ゲージを描画できる最大値
	public void setMaxValue( float maxValue )
	{
		_maxValue = maxValue;
	}
		
	/// <summary>
	/// Example: max 4 and value 1 give x scale 0.25; with yFlg true the child shrinks to 0.25 in y
	/// as well, otherwise y stays 1.
	/// </summary>
	public virtual void setValue(float value , bool yFlg = false )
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
