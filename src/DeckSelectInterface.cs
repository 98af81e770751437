/*
 * Drives a row of up to four deck buttons. init wires every child button to one shared handler and
 * hides the buttons beyond the deck count. A press takes the pressed button's NextRoom as the new
 * deck, wraps it into 1..max, repaints the icons and passes the number to the caller's callback.
 * The selected deck is drawn white and made untouchable, and the others are drawn gray and
 * touchable. init must run before any press or repaint, because the button fields start null.
 */
using UnityEngine;

public class DeckSelectInterface : MonoBehaviour {
    /// <summary>
    /// Receives the newly selected deck number. When deckNoMax is at least 1, the wrap in
    /// cbDeckSelectButton keeps this number within 1..deckNoMax.
    /// </summary>
    public delegate void CallBackFunctionDeckSelect(int sel);

    private CallBackFunctionDeckSelect cbDeckSelect = null;

    private int deckNo = 0;
    private int deckNoMax = 0;
    private DeckSelectButton buttonDeck1 = null;
    private DeckSelectButton buttonDeck2 = null;
    private DeckSelectButton buttonDeck3 = null;
    private DeckSelectButton buttonDeck4 = null;

    public bool SHOW
    {
        set
        {
            this.gameObject.SetActive(value);
        }
        get
        {
            return this.gameObject.activeSelf;
        }
    }
    public bool TOUCH_ENABLE
    {
        set
        {
            SetSelectButtonEnable(value);
        }
    }
    /// <summary>
    /// initDeckNo is 1-based, and a value outside 1..4 leaves every icon gray and touchable. max
    /// sets how many buttons are visible: max = 2 shows RoomIcon1 and RoomIcon2 and hides the other
    /// two.
    /// </summary>
    public void init(int initDeckNo, int max, DeckSelectInterface.CallBackFunctionDeckSelect cbFunc)
    {
        buttonDeck1 = transform.FindChild("RoomIcon1").gameObject.GetComponent<DeckSelectButton>();
        buttonDeck1.CB_ACTION = cbDeckSelectButton;

        buttonDeck2 = transform.FindChild("RoomIcon2").gameObject.GetComponent<DeckSelectButton>();
        buttonDeck2.CB_ACTION = cbDeckSelectButton;

        buttonDeck3 = transform.FindChild("RoomIcon3").gameObject.GetComponent<DeckSelectButton>();
        buttonDeck3.CB_ACTION = cbDeckSelectButton;

        buttonDeck4 = transform.FindChild("RoomIcon4").gameObject.GetComponent<DeckSelectButton>();
        buttonDeck4.CB_ACTION = cbDeckSelectButton;

        this.deckNo = initDeckNo;
        this.deckNoMax = max;
        this.cbDeckSelect = cbFunc;
        GameObject deckbutton1 = transform.FindChild("RoomIcon1").gameObject;
        GameObject deckbutton2 = transform.FindChild("RoomIcon2").gameObject;
        GameObject deckbutton3 = transform.FindChild("RoomIcon3").gameObject;
        GameObject deckbutton4 = transform.FindChild("RoomIcon4").gameObject;

        deckbutton1.SetActive(this.deckNoMax >= 1);
        deckbutton2.SetActive(this.deckNoMax >= 2);
        deckbutton3.SetActive(this.deckNoMax >= 3);
        deckbutton4.SetActive(this.deckNoMax >= 4);

        SetDeckIcon(this.deckNo);
    }
    /// <summary>
    /// Wraps targets that fall out of range, logging a warning for each. With deckNoMax = 3, a
    /// NextRoom of 0 becomes 3 and a NextRoom of 4 becomes 1.
    /// </summary>
    private void cbDeckSelectButton(GameObject obj)
    {
        DeckSelectButton button = obj.GetComponent<DeckSelectButton>();
        this.deckNo = button.NextRoom;
        if (this.deckNo <= 0)
        {
            Debug.LogWarning("deckNo <= 0");
            this.deckNo = this.deckNoMax;
        }
        if (this.deckNo > this.deckNoMax)
        {
            Debug.LogWarning("deckNo > deckNoMax");
            this.deckNo = 1;
        }

        this.SetDeckIcon(this.deckNo);

        if (cbDeckSelect != null)
        {
            cbDeckSelect(this.deckNo);          
        }
    }

    /// <summary>
    /// Paints the chosen deck white and the rest gray, and sets every button except the chosen one
    /// as touchable. A deck number of 0 or above 4 matches no button, so all four stay gray and
    /// touchable.
    /// </summary>
    private void SetDeckIcon(int deck)
    {
        UnityEngine.SpriteRenderer deckIconSprite1 = transform.FindChild("RoomIcon1").gameObject.GetComponent<UnityEngine.SpriteRenderer>();
        UnityEngine.SpriteRenderer deckIconSprite2 = transform.FindChild("RoomIcon2").gameObject.GetComponent<UnityEngine.SpriteRenderer>();
        UnityEngine.SpriteRenderer deckIconSprite3 = transform.FindChild("RoomIcon3").gameObject.GetComponent<UnityEngine.SpriteRenderer>();
        UnityEngine.SpriteRenderer deckIconSprite4 = transform.FindChild("RoomIcon4").gameObject.GetComponent<UnityEngine.SpriteRenderer>();

        deckIconSprite1.color = deck == 1 ? Color.white : Color.gray;
        deckIconSprite2.color = deck == 2 ? Color.white : Color.gray;
        deckIconSprite3.color = deck == 3 ? Color.white : Color.gray;
        deckIconSprite4.color = deck == 4 ? Color.white : Color.gray;
        this.buttonDeck1.TOUCH_ENABLE = deck != 1;
        this.buttonDeck2.TOUCH_ENABLE = deck != 2;
        this.buttonDeck3.TOUCH_ENABLE = deck != 3;
        this.buttonDeck4.TOUCH_ENABLE = deck != 4;
    }
    private void SetSelectButtonEnable(bool flag)
    {
    }
}
