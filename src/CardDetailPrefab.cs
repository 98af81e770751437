/*
 * Fills a card detail view by passing the same data to its image and info parts, then, for the
 * player's own cards, runs first-time tutorial steps chained through completion callbacks. Each
 * step is gated by Tutorial flags, and its completion is written to PlayerPrefs only in the last
 * callback of its chain. The two setters switch every child NGUI button on or off, and one of them
 * also shows or hides the info avatar.
 */
using UnityEngine;

/// <summary>
/// カード詳細クラス
/// </summary>
public class CardDetailPrefab : MonoBehaviour
{
	public CardDetailImage image;
	public CardDetailInfo info;
	public GameObject tutorialPrefab;

	public GameObject catCafeButton;

	private static VoidCallback pc;
	private static VoidCallback pd;

	public bool isUser = true;

    /// <summary>
    /// catVer also sets isUser, so passing false skips every tutorial step below.
    /// </summary>
    public void setData(CardDetailData data, bool catVer = true, KyoukaSinnkaButtonsInfo buttonsInfo=null)
    {
        image.setData(data, buttonsInfo);
        info.setData(data, catVer);
        isUser = catVer;
        // Runs on every setData call, before any tutorial step is chosen.
        LoadDataBase<PowerUpCatData>.Instance.initPowerupCatData();

        if (isUser)
        {
            if (Tutorial.getEnable(TutorialState.CAT_DETAIL))
            {
                Tutorial.Instantiate(tutorialPrefab, TutorialState.CAT_DETAIL, () => 
                {
                    PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.CAT_DETAIL), 1);
                    PlayerPrefs.Save();
                });

            }
            else if (Tutorial.getState(TutorialState.CAT_DETAIL) && Tutorial.getEnable(TutorialState.CAT_DETAIL_BACK))
            {
                // The back step runs only after the detail step's state is set, and its completion
                // is saved together with the party-edit step's, so both stay unsaved unless
                // PARTY_EDIT_HOME is enabled and that step finishes.
                Tutorial.Instantiate(tutorialPrefab, TutorialState.CAT_DETAIL_BACK, () =>
                {
                    if(Tutorial.getEnable(TutorialState.PARTY_EDIT_HOME)){
                        Tutorial.Instantiate(tutorialPrefab, TutorialState.PARTY_EDIT_HOME, () =>
                        {
                            PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.CAT_DETAIL_BACK), 1);
                            PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.PARTY_EDIT_HOME), 1);
                            PlayerPrefs.Save();
                        });
                    }
                });
            }
        }
    }
	
	/// <summary>
	/// Write-only: beyond the buttons it also toggles info.avatar, which buttunEnabled leaves
	/// untouched.
	/// </summary>
	public bool isEnabled{
		set{
			foreach(NGUIButtonBase childButton in GetComponentsInChildren<NGUIButtonBase>()){
				childButton.enabled=value;
			}
			info.avatar.gameObject.SetActive(value);
		}
	}

	public bool buttunEnabled{
		set{
			foreach(NGUIButtonBase childButton in GetComponentsInChildren<NGUIButtonBase>()){
				childButton.enabled=value;
			}
		}
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
}
