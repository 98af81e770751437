/*
 * A toggle button that shows onButton when checked and offButton when not. Setting IsCheck updates
 * both objects and the flag; a press plays a short sound and flips the state.
 */
using UnityEngine;

public class ButtonOptionCheckBox : ButtonBase {

    [SerializeField]
    public GameObject onButton;
    [SerializeField]
    public GameObject offButton;

    /// <summary>
    /// Starts true, but the two objects match the flag only after IsCheck is set or the button is
    /// pressed.
    /// </summary>
    private bool isCheck = true;

    public bool IsCheck
    {
        get { return isCheck; }
        set
        {
            if (value == true)
            {
                offButton.SetActive(false);
                onButton.SetActive(true);
                isCheck = true;
            }
            else
            {
                offButton.SetActive(true);
                onButton.SetActive(false);
                isCheck = false;
            }
        }
    }

	protected override void exec () {
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);    // [SE] ボタン

		if (isCheck) {
			offButton.SetActive (true);
			onButton.SetActive (false);
			isCheck = false;
		} else {
			offButton.SetActive (false);
			onButton.SetActive (true);
			isCheck = true;
		}
	}
}
