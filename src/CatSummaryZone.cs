/*
 * Drives the team-editing summary panel, which flips between a character-list tab and a remove
 * tab. Start moves the panel under the scene's Panel object and wires both tab buttons to one
 * toggle handler. That handler flips mode, reports it through CB_TAB_BUTTON, then shows the
 * matching children. SetInfomation fills the labels and stores the selection count that
 * TOUCH_ENABLE reuses.
 */
using System;
using UnityEngine;

public class CatSummaryZone : MonoBehaviour
{
	public enum Tab
	{
		CatList,
		Remove
	}

	private int numRemoveCatSelect;

	/// <summary>
	/// Starts as an empty delegate so callbackTabButon can call it before any listener is set.
	/// </summary>
	private Action<CatSummaryZone.Tab> cbTabButton = delegate(CatSummaryZone.Tab tab)
	{
	};

	public CatSummaryZone.Tab mode
	{
		get;
		private set;
	}

	public Action<CatSummaryZone.Tab> CB_TAB_BUTTON
	{
		set
		{
			this.cbTabButton = value;
		}
	}

	public DeckEditButton.callbackFunc CB_OK_BUTTON
	{
		get
		{
			return base.transform.FindChild("RemoveMode/btnOK").gameObject.GetComponent<DeckEditButton>().CB_ACTION;
		}
		set
		{
			base.transform.FindChild("RemoveMode/btnOK").gameObject.GetComponent<DeckEditButton>().CB_ACTION = value;
		}
	}

	/// <summary>
	/// OK is enabled only when value is true and at least one character is selected. For example, 0
	/// selected with value true leaves it disabled and gray.
	/// </summary>
	public bool TOUCH_ENABLE
	{
		set
		{
			DeckEditButton component = base.transform.FindChild("tab/BtnCatList").gameObject.GetComponent<DeckEditButton>();
			DeckEditButton component2 = base.transform.FindChild("tab/BtnRemove").gameObject.GetComponent<DeckEditButton>();
			component.TOUCH_ENABLE = value;
			component2.TOUCH_ENABLE = value;
			DeckEditButton component3 = base.transform.FindChild("RemoveMode/btnOK").gameObject.GetComponent<DeckEditButton>();
			component3.TOUCH_ENABLE = (this.numRemoveCatSelect > 0 && value);
			component3.COLOR = ((this.numRemoveCatSelect > 0 && value) ? Color.white : Color.gray);
		}
	}

	/// <summary>
	/// Labels read as count / max, so 12 and 50 give "12 / 50".
	/// </summary>
	public void SetInfomation(int numCat, int numCatMax, int numSelect, int numSelectMax, int bell, int bellgold)
	{
		this.numRemoveCatSelect = numSelect;
		UILabel component = base.transform.FindChild("LabelNumCat").gameObject.GetComponent<UILabel>();
		component.text = numCat.ToString() + " / " + numCatMax.ToString();
		UILabel component2 = base.transform.FindChild("RemoveMode/LabelSelectNum").gameObject.GetComponent<UILabel>();
		component2.text = numSelect.ToString() + " / " + numSelectMax.ToString();
		UILabel component3 = base.transform.FindChild("RemoveMode/LabelBellGold").gameObject.GetComponent<UILabel>();
		component3.text = bellgold.ToString();
		UILabel component4 = base.transform.FindChild("RemoveMode/LabelBell").gameObject.GetComponent<UILabel>();
		component4.text = bell.ToString();
		DeckEditButton component5 = base.transform.FindChild("RemoveMode/btnOK").gameObject.GetComponent<DeckEditButton>();
		component5.TOUCH_ENABLE = (numSelect > 0);
		component5.COLOR = ((numSelect > 0) ? Color.white : Color.gray);
	}

	private void Start()
	{
		this.mode = CatSummaryZone.Tab.CatList;
		Vector3 localScale = base.transform.localScale;
		Vector3 localPosition = base.transform.localPosition;
		// Setting transform.parent keeps the world position, so the saved local position and scale
		// are written back to keep the same offset under the new parent.
		GameObject gameObject = GameObject.Find("Panel").gameObject;
		base.transform.parent = gameObject.transform;
		base.transform.localPosition = localPosition;
		base.transform.localScale = localScale;
		DeckEditButton component = base.transform.FindChild("tab/BtnCatList").gameObject.GetComponent<DeckEditButton>();
		DeckEditButton component2 = base.transform.FindChild("tab/BtnRemove").gameObject.GetComponent<DeckEditButton>();
		component.CB_ACTION = new DeckEditButton.callbackFunc(this.callbackTabButon);
		component2.CB_ACTION = new DeckEditButton.callbackFunc(this.callbackTabButon);
		this.SetTab();
	}

	private void callbackTabButon(GameObject obj)
	{
		CatSummaryZone.Tab mode;
		// Either tab button flips the mode; which button was pressed is not checked.
		if (this.mode == CatSummaryZone.Tab.CatList)
		{
			mode = CatSummaryZone.Tab.Remove;
		}
		else
		{
			mode = CatSummaryZone.Tab.CatList;
		}
		this.mode = mode;
		// The listener sees the new mode before SetTab updates what is shown.
		this.cbTabButton(this.mode);
		this.SetTab();
	}

	private void SetTab()
	{
		// Each tab button shows only in the other mode, so the visible button always leads to the
		// other tab.
		base.transform.FindChild("tab/BtnCatList").gameObject.SetActive(this.mode == CatSummaryZone.Tab.Remove);
		base.transform.FindChild("tab/BtnRemove").gameObject.SetActive(this.mode == CatSummaryZone.Tab.CatList);
		base.transform.FindChild("RemoveMode").gameObject.SetActive(this.mode == CatSummaryZone.Tab.Remove);
		DeckEditButton component = base.transform.FindChild("tab/BtnCatList").gameObject.GetComponent<DeckEditButton>();
		DeckEditButton component2 = base.transform.FindChild("tab/BtnRemove").gameObject.GetComponent<DeckEditButton>();
		// Reassigned after SetActive, because activating a button for the first time runs its
		// Awake, which clears CB_ACTION.
		component.CB_ACTION = new DeckEditButton.callbackFunc(this.callbackTabButon);
		component2.CB_ACTION = new DeckEditButton.callbackFunc(this.callbackTabButon);
	}
}
