/*
 * Hit-point gauge: every setValue also recolours the fill by the current ratio, and setElementType
 * swaps the cover sprite per element.
 */
using UnityEngine;

public class HpGauge : Gauge {


	private const float HP_COLOR_YELLOW_VALUE = 0.6f;	//黄色を表示するHP割合
	private const float HP_COLOR_RED_VALUE = 0.3f;		//赤色を表示するHP割合

	public Sprite[] spriteType = new Sprite[5];		//属性ごとのテクスチャ

	public void setElementType(ElementConst elementType)
	{
        // Element values are 1-based here: element 1 uses spriteType[0].
        spriteCover = spriteType[(int)elementType-1];
        transform.GetComponent<SpriteRenderer>().sprite = spriteCover;
	}
	public override void setValue( float value , bool yFlg = false )
	{
		base.setValue(value, false);

		// パーセンテージで比較するため、valueをmaxValueで割っておく
		float persents = _value / _maxValue;
		// Both comparisons are strict: ratio 0.29 is red, 0.3 yellow, 0.6 green.
		if( persents < HP_COLOR_RED_VALUE)
		{	// 赤色
			gaugeRenderer.color = Color.red;
		}
		else if ( persents < HP_COLOR_YELLOW_VALUE)
		{	// 黄色
			gaugeRenderer.color = Color.yellow;
		}
		else
		{	// そうでなければ緑
			gaugeRenderer.color = Color.green;
		}
	}
}
