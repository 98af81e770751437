/*
 * Panel for a support friend. Awake moves it under the first object named "Panel" and creates a
 * friend button prefab inside its "placeFriendBtn" child. Start hides the panel. setParam passes
 * the friend data to that button and fills the skill labels. SetTweenAnim replaces any position
 * tween and runs an optional callback when it ends.
 */
using UnityEngine;


public class SupportFriendInfo : MonoBehaviour
{
	public delegate void callbackFunc();
	public bool SHOW
	{
		get{ return gameObject.activeSelf; }
		set{ gameObject.SetActive(value); }
	}
	public GameObject SelectFriendButtonPrefab;
	private GameObject friendInfo;
	private Vector3 pos;

    private void Awake()
    {
		// The local position is saved before reparenting and restored at the end, because a new
		// parent keeps the world position and changes the local one; the scale is set to one.
		pos = transform.localPosition;
		GameObject panel = GameObject.Find ("Panel").gameObject;
		transform.parent = panel.transform;
		friendInfo = Instantiate(SelectFriendButtonPrefab) as GameObject;
		friendInfo.transform.parent = gameObject.transform.FindChild("placeFriendBtn").gameObject.transform;
		friendInfo.transform.localPosition = Vector3.zero;
		transform.localPosition = pos;
		transform.localScale = Vector3.one;
    }

	private void Start()
	{
		SHOW = false;
	}

    private void Update()
	{
	}

	public void setParam(int userID, string userName, int userLevel, int catID, RarityConst catRarity, ElementConst catElement, int catLevel, bool friend, string skillName, string skillInfo, bool avgFlg)
	{
		SelectFriendButton sfb = friendInfo.GetComponent<SelectFriendButton>();
		// The skill name and skill text are not passed to the button; this panel's own labels show
		// them.
		sfb.setParam(userID, userName, userLevel, catID, catRarity, catElement, catLevel, friend, avgFlg);
		UILabel skillNameLabel = gameObject.transform.FindChild("skillName").gameObject.GetComponent<UILabel>();
		skillNameLabel.text = skillName;
		UILabel skillInfoLabel = gameObject.transform.FindChild("skillInfo").gameObject.GetComponent<UILabel>();
		skillInfoLabel.text = skillInfo;
	}

	public void SetTweenAnim(Vector3 startPos, Vector3 goalPos, float sec, float delay = 0f, callbackFunc func = null)
	{
		TweenPosition comp = gameObject.GetComponent<TweenPosition>();
		
		if (comp != null)
		{
			// Destroy takes effect at the end of the frame, so the old tween and the new one exist
			// together until then.
			Destroy(comp);
		}
		
		comp = gameObject.AddComponent<TweenPosition>();
		comp.from = startPos;
		comp.to = goalPos;
		comp.duration = sec;
		comp.delay = delay;
		
		// Set replaces any existing finish handlers; the null check lets callers leave func out.
		EventDelegate.Set(comp.onFinished, delegate() {
			if (func != null)
			{
				func();
			}
		});
	}
}
