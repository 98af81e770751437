using UnityEngine;

public class MilkNum : MonoBehaviour {

	public UILabel numLabel;

	// Use this for initialization
	void Start () {
		updateLabel();

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void updateLabel(){
		if( numLabel != null ) {
			if(LoadDataBase<HomeData>.Instance.dbMilkData != null)
			{
				numLabel.text = "×" + LoadDataBase<HomeData>.Instance.dbMilkData.milkNum.ToString();
			}
			else
			{
				numLabel.text = "× 0" ;
			}
		}
	}

}
