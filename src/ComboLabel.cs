/*
 * Shifts once by 1.8 right and 0.5 down, then loses half an alpha unit per second, fading from
 * full in two seconds.
 */
using UnityEngine;

public class ComboLabel : MonoBehaviour
{
	// ラベル
	private UILabel label;
	
	// 初期化
	void Start ()
	{
		transform.Translate (1.8f, -0.5f, 0);
		label = transform.FindChild ("Label").GetComponent<UILabel> ();
	}
	
	// 更新
	void Update ()
	{
		label.color = new Color (label.color.r, label.color.g, label.color.b, label.color.a - Time.deltaTime / 2);
	}
}
