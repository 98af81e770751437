/*
 * Resizes and moves a slider so it follows the vertical position of a ScrollGameObjectWindow.
 * SetParam must run first, because Update does nothing until it sets _setup. Scrolling past either
 * end shortens the slider by the overshoot.
 */
using UnityEngine;

public class ScrollBar : MonoBehaviour
{
	private bool _setup = false;
	private ScrollGameObjectWindow _scrollWindow = null;
	
	private GameObject _objBase = null;
	private GameObject _objSlider = null;

	private float _scrollMax;
	private float _barSliderLength;
	private float _slideMax;
	
	void Update()
	{
		if (this._setup == true)
		{
			float scrollMoveY = this._scrollWindow.gameObject.transform.localPosition.y;

			// Example: with window 400, content 1000 and bar 200, slideMax is 120 and scrollMax is
			// 600, so a scroll y of 300 gives 60.
			float sliderMover = (this._scrollMax != 0) ? (this._slideMax * scrollMoveY / this._scrollMax) : 0;	// sliderの進行をスクロールの進行に合わせる

			if (sliderMover < 0)
			{
				// Above the top (a negative mover) the slider shortens by the overshoot and is
				// pinned at position zero.
				_objSlider.GetComponent<FreeSizeBar>().length = this._barSliderLength + sliderMover;
				sliderMover = 0;
			}
			else if (sliderMover > this._slideMax)
			{
				_objSlider.GetComponent<FreeSizeBar>().length = this._barSliderLength - (sliderMover - this._slideMax);
			}
			else{
				_objSlider.GetComponent<FreeSizeBar>().length = this._barSliderLength;
			}

			// Sliderをスライドさせて表示
			Vector3 slider_pos = _objSlider.transform.localPosition;
			sliderMover /= 1.8f;	// ローカルポジションで制御してるので、割る
			slider_pos.y = -(sliderMover);
			_objSlider.transform.localPosition = slider_pos;

		}
	}
	
	/// <summary>
	/// The slider gets the window-to-content share of the bar, e.g. 200 × 400 / 1000 = 80; when the
	/// content fits, it fills the whole bar and slideMax is 0.
	/// </summary>
	public void SetParam(ScrollGameObjectWindow scrollWindow, float windowLength, float barLength, float scrollLength)
	{
		this._scrollWindow = scrollWindow;
		this._scrollMax    = scrollLength - windowLength;
		this._barSliderLength = windowLength < scrollLength ? (barLength * windowLength / scrollLength) : barLength;
		this._slideMax     = barLength - this._barSliderLength;

		this._objBase  = transform.FindChild("ScrollBarBase").gameObject;
		this._objBase.GetComponent<FreeSizeBar>().length = barLength;
		this._objSlider = transform.FindChild("ScrollBarSlider").gameObject;
		this._objSlider.GetComponent<FreeSizeBar>().length = this._barSliderLength;

		this._setup = true;
	}

}
