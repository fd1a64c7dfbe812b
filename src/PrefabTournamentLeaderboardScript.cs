/*
 * Fills one tournament leaderboard row and opens the player popup when the row is clicked.
 * SetLeadersItem must run before any click, because it stores the PopupPlayerInfo and userId that
 * OnClickLeaderboardItem uses. The grade selects a medal icon or a text rank, the tournament name
 * selects a medal sprite, and the profile picture arrives later through a coroutine when fbId is
 * not null.
 */
using UnityEngine;

public class PrefabTournamentLeaderboardScript : MonoBehaviour
{
	public GameObject objRanker;
	public GameObject objNonRanker;

	public UISprite spriteRankerGrade;
	public UILabel labelNonRankerGrade;

	public UITexture textureUserImage;
	public UILabel labelUserName;
	public UILabel labelUserLevel;
	public UILabel labelScore;
	public UILabel labelTier;
	public UISprite spriteTierBox;
	public UISprite spriteTierImage;
	public UISprite spriteMedal;
	public UISprite spriteMedalEffect;
	public GameObject objTier;

	public string userId;
	public string fbId;

	private PopupPlayerInfo PopupPlayerInfo;

	void Start ()
	{
	}
	
	void Update ()
	{
	
	}

	public void SetLeadersItem(PopupPlayerInfo childPopup, string cityName, string userId, string fbId, int grade, string userName, int level, string score, string tier)
	{
		this.PopupPlayerInfo = childPopup;
		this.userId = userId;
		this.fbId = fbId;

		// Grades 0-4 show objRanker with a medal; the others show the grade in objNonRanker.
		objRanker.SetActive(true);
		objNonRanker.SetActive(false);
		if (grade.Equals(0))
		{
			spriteRankerGrade.spriteName = "icon_medal_01";
		}
		else if (grade.Equals(1))
		{
			spriteRankerGrade.spriteName = "icon_medal_02";
		}
		else if (grade.Equals(2))
		{
			spriteRankerGrade.spriteName = "icon_medal_03";
		}
		else if (grade.Equals(3))
		{
			spriteRankerGrade.spriteName = "icon_medal_04";
		}
		else if (grade.Equals(4))
		{
			spriteRankerGrade.spriteName = "icon_medal_05";
		}
		else if (grade.Equals(-1))
		{
			// A grade of -1 shows "-" as the rank.
			objRanker.SetActive(false);
			objNonRanker.SetActive(true);
			labelNonRankerGrade.text = "-";
		}
		else
		{
			objRanker.SetActive(false);
			objNonRanker.SetActive(true);
			// Grades are zero-based, so grade 7 is shown as "8".
			labelNonRankerGrade.text = (grade + 1) + "";
		}

		// A name not listed here leaves spriteMedal on the sprite it already had.
		switch (cityName)
		{
		case "PUMPJACK_GOLD":	spriteMedal.spriteName = "medal_1"; break;
		case "HIGH_ROLLER":		spriteMedal.spriteName = "medal_2"; break;
		case "RAMPAGE":			spriteMedal.spriteName = "medal_3"; break;
		case "MEGA_STACK":		spriteMedal.spriteName = "medal_4"; break;
		case "SHARK":			spriteMedal.spriteName = "medal_5"; break;
		case "PUMPJACK_PRO":	spriteMedal.spriteName = "medal_6"; break;
		}
		Utils.SetMedalEffect(spriteMedal, spriteMedalEffect);

		labelUserName.text = userName;
		labelUserLevel.text = level + "";
		labelScore.text = Utils.ConvertChipsStringToString(score, 12);
		// The tier group stays hidden for every row.
		objTier.SetActive(false);

		if (fbId != null)
		{
			StartCoroutine(Utils.SetFacebookImage(fbId, textureUserImage));
		}
	}

	public void OnClickLeaderboardItem()
	{
		// Relies on the popup reference stored by SetLeadersItem, which is null until that method
		// has run.
		this.PopupPlayerInfo.OpenPopup(userId);
	}
}
