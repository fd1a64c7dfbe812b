/*
 * Fills and opens a tournament-result popup from a result object, opening and closing through the
 * CommonPopupScript on the same object. A medal result shows the medal group with a sprite picked
 * by medal name, plus the prize. Any other result shows a laurel sprite for the finishing grade
 * and then one of three groups: a lose group when the prize is "0", a round-one win with the
 * prize, or, for the last round, a round-two win with prize and ring counts. This class only
 * switches groups on, never off.
 */
using System;
using UnityEngine;

public class PopupTournamentResult : MonoBehaviour {
    private CommonPopupScript comm;

    public UILabel labelTitleWin;
    public UILabel labelTitleLose;

    public GameObject objGroupLaurel;
    public GameObject objGroupWinRound1;
    public GameObject objGroupWinRound2;
    public GameObject objGroupLose;
    public GameObject objGroupMedal;

    public UILabel labelRound1Prize;
    public UILabel labelRound2Prize;
    public UILabel labelRound2GetRing;
    public UILabel labelRound2RemainRing;
    public UILabel labelMedalPrize;

    public UISprite spriteGrade;
    public UISprite spriteMedal;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OpenPopup(JsonClass.TournamentResult tournamentResult) {
        // The popup component is fetched on every call, so OpenPopup and ClosePopup need no set-up
        // order.
        comm = GetComponent<CommonPopupScript>();
        comm.OpenPopup();

        if (tournamentResult.isMedal) {

            labelTitleLose.gameObject.SetActive(false);
            objGroupMedal.SetActive(true);

            // Six medal names map to medal_1 to medal_6; an unknown name keeps whatever sprite was
            // there before.
            switch (tournamentResult.medalName) {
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

            labelMedalPrize.text = "$"+Utils.ConvertChipsStringToString (tournamentResult.prize, 6);
        } else {

            objGroupLaurel.SetActive(true);

            // Grades 1 to 9 pick a laurel sprite; any other grade keeps the previous sprite.
            switch (tournamentResult.grade) {
                case 1:
                    spriteGrade.spriteName = "laurel_1st";
                    break;
                case 2:
                    spriteGrade.spriteName = "laurel_2nd";
                    break;
                case 3:
                    spriteGrade.spriteName = "laurel_3rd";
                    break;
                case 4:
                    spriteGrade.spriteName = "laurel_4th";
                    break;
                case 5:
                    spriteGrade.spriteName = "laurel_5th";
                    break;
                case 6:
                    spriteGrade.spriteName = "laurel_6th";
                    break;
                case 7:
                    spriteGrade.spriteName = "laurel_7th";
                    break;
                case 8:
                    spriteGrade.spriteName = "laurel_8th";
                    break;
                case 9:
                    spriteGrade.spriteName = "laurel_9th";
                    break;
            }

            // The prize arrives as a string, so a zero prize is tested as the text "0".
            if (tournamentResult.prize.Equals("0")) {
                labelTitleWin.gameObject.SetActive(false);
                // The lose title reuses medalName with underscores turned into spaces; for
                // example, HIGH_ROLLER becomes HIGH ROLLER.
                labelTitleLose.text = tournamentResult.medalName.Replace("_"," ");
                objGroupLose.SetActive(true);
            }
            else {
                labelTitleLose.gameObject.SetActive(false);
                // isLast picks the round-two group, which also shows rings gained and rings still
                // needed; for example, 2 gives "2RING(S)".
                if(!tournamentResult.isLast) {
                    objGroupWinRound1.SetActive(true);
                    labelRound1Prize.text = "$" + Utils.ConvertChipsStringToString (tournamentResult.prize, 6);
                }
                else {
                    objGroupWinRound2.SetActive(true);
                    labelRound2Prize.text = "$" + Utils.ConvertChipsStringToString (tournamentResult.prize, 6);
                    labelRound2GetRing.text = tournamentResult.getRings+"RING(S)";
                    labelRound2RemainRing.text = tournamentResult.remainRings+"RING(S) TO MEDAL";
                }
            }
        }
    }

	public void ClosePopup () {
        // Fetched again so closing works even if OpenPopup never ran.
        comm = GetComponent<CommonPopupScript>();
        comm.ClosePopup();
	}
}
