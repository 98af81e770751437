/*
 * Sort menu that reparents itself under Panel while keeping its local position and scale, and
 * passes one callback to its buttons.
 */
using UnityEngine;

public class DeckEditSortMenu : MonoBehaviour {
    
	public DeckEditButton.callbackFunc CB_ACTION
	{
		set 
		{
			foreach (Transform tra in transform)
			{
                // ソートボタン
                if (tra.name == "sortbtn" || tra.name == "closeBtn")
                {
                    var compoButton = tra.GetComponent<DeckEditSortButton>();
					compoButton.CB_ACTION = value;
				}
			}
		}
	}

    private void Start()
    {
        // Panel
        var transScale = transform.localScale;
        var transLocalPosition = transform.localPosition;
        var panel = GameObject.Find("Panel").gameObject;
        transform.parent = panel.transform;
        transform.localPosition = transLocalPosition;
        transform.localScale = transScale;
    }

    private void Update() {

    }
}
