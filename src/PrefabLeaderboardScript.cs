/*
 * Fills one leaderboard row and opens the player info popup when the row is clicked.
 * `SetLeadersItem` takes a zero-based grade. It shows a medal for the top five, with a prize box
 * for the top three, and a plain rank number for everyone else. The board type chooses how the
 * score is prefixed and whether the like mark replaces the prize.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using SimpleJson;

public class PrefabLeaderboardScript : MonoBehaviour {

	public GameObject objRanker;
	public GameObject objNonRanker;

	public GameObject objLikeMark;

	public UISprite spriteRankerGrade;

	public UILabel labelNonRankerGrade;

	public UITexture textureUserImage;

	public UILabel labelUserName;
	public UILabel labelUserLevel;

	public UILabel labelScore;

	public UILabel labelTier;

	public UILabel labelGrade;
	public UILabel labelPrize;

	public UISprite spriteTierBox;
	public UISprite spriteTierImage;
	public UISprite spritePrizeBox;
	public UISprite spritePrizeInnerBox;

	public GameObject objTier;
	public GameObject objPrize;

	public string userId;
	public string fbId;

	private PopupPlayerInfo	PopupPlayerInfo;

	// Use this for initialization
	void Start () {


	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// `grade` is zero-based and -1 means unranked. For example, grade 0 shows "icon_medal_01" with
	/// a prize, grade 4 shows "icon_medal_05" without one, and grade 9 switches to the non-ranker
	/// view labelled "10".
	/// </summary>
	public void SetLeadersItem (PopupPlayerInfo childPopup, string type, string userId, string fbId, int grade, string userName, int level, string score, string tier, string prize) {

		PopupPlayerInfo			= childPopup;

		this.userId				= userId;
		this.fbId				= fbId;


		if (grade.Equals(0)) {
			spriteRankerGrade.spriteName = "icon_medal_01";
			objPrize.SetActive(true);

			// Only grades 0, 1 and 2 reach `SetPrize`, which receives the grade together with the
			// prize box, inner box and grade label to style.
			Utils.SetPrize(grade, spritePrizeBox, spritePrizeInnerBox, labelGrade);
			labelPrize.text		= "$" + Utils.ConvertChipsStringToString(prize, 3);

		} else if (grade.Equals(1)) {
			spriteRankerGrade.spriteName = "icon_medal_02";
			objPrize.SetActive(true);

			Utils.SetPrize(grade, spritePrizeBox, spritePrizeInnerBox, labelGrade);
			labelPrize.text		= "$" + Utils.ConvertChipsStringToString(prize, 3);

		} else if (grade.Equals(2)) {
			spriteRankerGrade.spriteName = "icon_medal_03";
			objPrize.SetActive(true);

			Utils.SetPrize(grade, spritePrizeBox, spritePrizeInnerBox, labelGrade);
			labelPrize.text		= "$" + Utils.ConvertChipsStringToString(prize, 3);

		} else if (grade.Equals(3)) {
			spriteRankerGrade.spriteName = "icon_medal_04";

		} else if (grade.Equals(4)) {
			spriteRankerGrade.spriteName = "icon_medal_05";

		} else if (grade.Equals(-1)) {
			objRanker.SetActive(false);
			objNonRanker.SetActive(true);
			
			labelNonRankerGrade.text = "-";

		} else {
			objRanker.SetActive(false);
			objNonRanker.SetActive(true);
			
			// Converts the zero-based grade to the displayed rank.
			labelNonRankerGrade.text = (grade+1) + "";
		}

		labelUserName.text		= userName;
		labelUserLevel.text		= level + "";

		// "D" prefixes the score with "$" and "W" with "+". "P" shows the bare score with the like
		// mark and hides any prize box enabled above. Other types leave the score label unset.
		switch (type) {

		case "D":
			objLikeMark.SetActive(false);
			labelScore.text		= "$" + Utils.ConvertChipsStringToString(score, 12);
			break;

		case "W":
			objLikeMark.SetActive(false);
			labelScore.text		= "+" + Utils.ConvertChipsStringToString(score, 12);
			break;

		case "P":
			objPrize.SetActive(false);
			objLikeMark.SetActive(true);
			labelScore.text		= Utils.ConvertChipsStringToString(score, 12);
			break;
		default:
			break;

		}

		if (fbId != null) {
			StartCoroutine(Utils.SetFacebookImage(fbId, textureUserImage));
		}


	}

	public void OnClickLeaderboardItem () {
		PopupPlayerInfo.OpenPopup(userId);
	}
}
