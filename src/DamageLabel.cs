/*
 * Floating damage text, destroyed after one second. It rises 0.1 per frame on frames 1 to 5 and
 * falls on frames 6 to 11, while alpha drops by a fifth per second.
 */
using UnityEngine;

public class DamageLabel :  MonoBehaviour
{
	// ラベル
	private UILabel label;
	
	// 回数
	private int cnt = 0;

	// 初期化
	void Start ()
	{
		// 1秒後に自分を消す
		Object.Destroy (this.gameObject, 1);
		transform.Translate (0, 1, 0);
		label = transform.FindChild ("Label").GetComponent<UILabel> ();
	}
	
	// 更新
	void Update ()
	{
		cnt ++;
		if (cnt < 6) {
			transform.Translate (0, 0.1f, 0);
		} else if (cnt < 12) {
			transform.Translate (0, -0.1f, 0);
		}
		
		label.color = new Color (label.color.r, label.color.g, label.color.b, label.color.a - Time.deltaTime / 5);
	}
}
