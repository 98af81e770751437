/*
 * Shows one EventBanner at a time from its list in a single slot. With two or more banners it
 * advances every BANNER_CHANGE_TIME seconds, and NextPage, PreviousPage and ShowEventBanner page
 * manually and restart the timer. With no banners, the manager's own UI2DSprite is disabled.
 * AddEventBanner parents each banner here and makes its callbacks scale the whole manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventBannerManager : MonoBehaviour {

	private const float BANNER_CHANGE_TIME = 5.0f;

	List<EventBanner> eventBannerList = new List<EventBanner>();

	private int currentEventBannerIndex = 0;

	private float currentTime = 0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (eventBannerList.Count == 0) {
			this.gameObject.GetComponent<UI2DSprite> ().enabled = false;
		} else {
			// Clamps the index after removals shrink the list.
			if (currentEventBannerIndex >= eventBannerList.Count) {
				currentEventBannerIndex = 0;
			}
			// Only shows the current banner. Others are hidden when the rotation or paging runs.
			eventBannerList[currentEventBannerIndex].IsShow = true;
		}

		if (eventBannerList.Count > 1) {
			currentTime += Time.deltaTime;
			if(currentTime >= BANNER_CHANGE_TIME){
				currentEventBannerIndex ++;
				currentTime = 0;
				if(currentEventBannerIndex >= eventBannerList.Count){
					currentEventBannerIndex = 0;
				}
				// Exactly one banner is left visible after each automatic advance.
				for(int i = 0; i<eventBannerList.Count; i++){
					if(i == currentEventBannerIndex){
						eventBannerList[i].IsShow = true;
					}else{
						eventBannerList[i].IsShow = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// An out-of-range index matches no banner, so every banner is hidden and the current index is
	/// kept.
	/// </summary>
	public void ShowEventBanner(int eventBannerIndex){
		currentTime = 0;
		if(currentEventBannerIndex >= eventBannerList.Count){
			currentEventBannerIndex = 0;
		}
		for(int i = 0; i<eventBannerList.Count; i++){
			if(i == eventBannerIndex){
				currentEventBannerIndex = eventBannerIndex;
				eventBannerList[i].IsShow = true;
			}else{
				eventBannerList[i].IsShow = false;
			}
		}
	}

	public void NextPage(){
		if (eventBannerList.Count > 1) {
			currentEventBannerIndex++;
			currentTime = 0;
			if(currentEventBannerIndex >= eventBannerList.Count){
				currentEventBannerIndex = 0;
			}
			ShowEventBanner(currentEventBannerIndex);
		}
	}

	public void PreviousPage(){
		if (eventBannerList.Count > 1) {
			currentEventBannerIndex--;
			currentTime = 0;
			if(currentEventBannerIndex < 0){
				currentEventBannerIndex = (eventBannerList.Count - 1);
			}
			ShowEventBanner(currentEventBannerIndex);
		}
	}

	public void AddEventBanner(EventBanner eventBanner){
		eventBanner.gameObject.transform.parent = this.gameObject.transform;
		eventBanner.gameObject.transform.localPosition = new Vector3(0f, 10f, 0f);
		eventBanner.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		// The press callbacks scale the manager, not the banner, to 1.1 and back over 0.2 s.
		eventBanner.changeOnCallback = delegate(GameObject obj) {
			iTween.ScaleTo(this.gameObject, new Vector3(1.1f, 1.1f, 1.1f), 0.2f);
		};
		eventBanner.changeOffCallback = delegate(GameObject obj) {
			iTween.ScaleTo(this.gameObject, new Vector3(1f, 1f, 1f), 0.2f);
		};
		eventBannerList.Add(eventBanner);
	}

	public void RemoveEventBanner(int eventBannerIndex){
		Destroy (eventBannerList[eventBannerIndex].gameObject);
		eventBannerList.RemoveAt (eventBannerIndex);
		// Steps back when the current banner is removed so NextPage lands on the banner that moved
		// into its slot. Example: with A, B, C and B current, removing B gives A, C and NextPage
		// shows C.
		if (eventBannerIndex == currentEventBannerIndex && eventBannerList.Count > 1) {
			currentEventBannerIndex -= 1;
		}
		// NextPage does nothing with one banner or none left, so Update's clamp then chooses which
		// to show.
		NextPage ();
	}
}
