/*
 * Holds the accessory id and order number picked for attaching, and shows the attach button only
 * for a non-negative id. When the button is pressed, it passes the id to the subscribed callback.
 */
using UnityEngine;
using System;

public class AccessoryEditWindow : MonoBehaviour
{

	public int m_UserAccessoryId = -1;
	public int m_OrderNo = 0;

	public Action< int > OnExeAttach = null;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void SetEditWindowInfo( int userAccId , int orderNo )
	{
		m_UserAccessoryId = userAccId;
		m_OrderNo = orderNo;

		if ( userAccId < 0 ) {
			SetExecuteButton( false );
		} else {
			SetExecuteButton( true );
		}
	}

	public void SetExecuteButton( bool fDisp )
	{
		UnityEngine.Transform trans = this.gameObject.transform.Find( "attachBtn" );
		if ( trans != null ) {
			trans.gameObject.SetActive( fDisp );
		}
	}

	public void pushedBtn_exeAttach()
	{
		// The callback fires only when the id is non-negative and the order number is above zero,
		// so the default order of 0 blocks the attach.
		if ( m_UserAccessoryId < 0 ) {
			return;
		}
		if ( m_OrderNo <= 0 ) {
			return;
		}
		if ( OnExeAttach != null ) {
			OnExeAttach( m_UserAccessoryId  );
		}
	}
}
