/*
 * Stretches a middle child and moves a bottom child to its end, so the bar shows the given length.
 */
using UnityEngine;

public class FreeSizeBar : MonoBehaviour
{
	private float _length;

	public float length
	{
		get { return _length; }
		set { SetLength(value); }
	}

	public void SetLength(float length)
	{
		// Stored before clamping, so length can return a negative value even though the bar is
		// drawn at 0.
		this._length = length;

		GameObject objMiddle = transform.FindChild("middle").gameObject;
		GameObject objBottom = transform.FindChild("bottom").gameObject;

		// 最低値を下回った場合は最低値固定
		length = Mathf.Max(length, 0f);

		// 伸縮部の伸ばす量
		float localScale = length / 3.6f;
		// Example: length 36 gives a middle scale of 10 and puts the bottom 20 units below the
		// middle.
		float addPosY = -localScale * 2f;

		objMiddle.transform.localScale = new Vector3(1f, localScale, 1f);

		// B以下全体を伸縮部の下に合わせる
		objBottom.transform.localPosition = objMiddle.transform.localPosition + new Vector3(0f, addPosY, 0f);
	}
}
