/*
 * Shows a waiting popup for a named tournament, with a medal sprite and a title built from the
 * name. It updates a localized line with how many positions remain and closes itself when that
 * count reaches 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PopupTournamentWaiting : MonoBehaviour {

	public delegate void MyEventListener();
	public MyEventListener eventListener;

    private CommonPopupScript comm;

    public UILabel labelTitle;
    public UILabel labelMent;
    public UISprite spriteMedal;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OpenPopup(string tournamentName) {
        // OpenPopup sets comm, which ClosePopup uses, so OpenPopup must run before either
        // ClosePopup or SetWaitingPopup with 0.
        comm = GetComponent<CommonPopupScript>();
        comm.OpenPopup();

        switch (tournamentName) {
            case "PUMPJACK_GOLD":
                spriteMedal.spriteName = "medal_1";
                break;
            case "HIGH_ROLLER":
                spriteMedal.spriteName = "medal_2";
                break;
            case "RAMPAGE":
                spriteMedal.spriteName = "medal_3";
                break;
            case "MEGA_STACK":
                spriteMedal.spriteName = "medal_4";
                break;
            case "SHARK":
                spriteMedal.spriteName = "medal_5";
                break;
            case "PUMPJACK_PRO":
                spriteMedal.spriteName = "medal_6";
                break;
        }

        labelTitle.text = tournamentName.Replace("_", " ");
	}

	public void ClosePopup () {
        comm.ClosePopup();
	}

    public void SetWaitingPopup(int remainPosition) {
        labelMent.text = Localization.Get ("Popup_TournamentWaiting_Ment2");
        // %n is replaced by the remaining count; the text is updated even when the count is 0,
        // just before closing.
        labelMent.text = labelMent.text.Replace ("%n", remainPosition+"");
        if(remainPosition.Equals(0)) {
            ClosePopup();
        }
    }
}
