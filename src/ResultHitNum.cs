/*
 * Shows a number as three digit sprites, finding the child renderers lazily on the first setNum
 * call.
 */
using UnityEngine;

public class ResultHitNum : MonoBehaviour {
	
	SpriteRenderer number1;
	SpriteRenderer number2;
	SpriteRenderer number3;
	public Sprite[] numSprite = new Sprite[10];

	public void setNum(int num){
		/* 数値反映 */
		
		if ( number1 == null ) {
			number1 = transform.FindChild("number1").GetComponent<SpriteRenderer>();
		}
		if ( number2 == null ) {
			number2 = transform.FindChild("number2").GetComponent<SpriteRenderer>();
		}
		if ( number3 == null ) {
			number3 = transform.FindChild("number3").GetComponent<SpriteRenderer>();
		}

		//各桁の数値を取得
		int number1Num = Mathf.FloorToInt(num % 1000 / 100);
		int number2Num = Mathf.FloorToInt(num % 100 / 10);
		int number3Num = num % 10;

		//表示範囲外は0
		if(number1Num == 0 || number1Num < 0 || 9 < number1Num) number1Num = 0;
		if(number2Num == 0 || number2Num < 0 || 9 < number2Num) number2Num = 0;
		if(number3Num == 0 || number3Num < 0 || 9 < number3Num) number3Num = 0;

		number1.sprite = numSprite[number1Num];
		number2.sprite = numSprite[number2Num];
		number3.sprite = numSprite[number3Num];
	}
}
