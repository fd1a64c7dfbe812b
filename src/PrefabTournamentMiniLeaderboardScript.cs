/*
 * Fills one row of the compact tournament leaderboard and opens the player popup when it is
 * clicked, using the PopupPlayerInfo and userId that SetLeadersItem stores, so that method must
 * run first. Unlike the full row it has no level, tier or text rank: grades 0 to 6 pick
 * icon_medal_01 to icon_medal_07.
 */
using UnityEngine;

public class PrefabTournamentMiniLeaderboardScript : MonoBehaviour
{
	public UISprite spriteRankerGrade;

	public UITexture textureUserImage;
	public UILabel labelUserName;
	public UILabel labelScore;
	public UISprite spriteMedal;
	public UISprite spriteMedalEffect;

	public string userId;
	public string fbId;

	private PopupPlayerInfo PopupPlayerInfo;

	void Start ()
	{
	}
	
	void Update ()
	{
	
	}

	public void SetLeadersItem(PopupPlayerInfo childPopup, string cityName, string userId, string fbId, int grade, string userName, string score)
	{
		this.PopupPlayerInfo = childPopup;
		this.userId = userId;
		this.fbId = fbId;

		// Any other grade, including a negative one, leaves spriteRankerGrade on its previous
		// sprite.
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
		else if (grade.Equals(5))
		{
			spriteRankerGrade.spriteName = "icon_medal_06";
		}
		else if (grade.Equals(6))
		{
			spriteRankerGrade.spriteName = "icon_medal_07";
		}

		// An unlisted tournament name keeps the current medal sprite; SetMedalEffect runs either
		// way.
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
		labelScore.text = Utils.ConvertChipsStringToString(score, 12);

		if (fbId != null)
		{
			// The picture loads in a coroutine, so it appears after this method returns.
			StartCoroutine(Utils.SetFacebookImage(fbId, textureUserImage));
		}
	}

	public void OnClickLeaderboardItem()
	{
		this.PopupPlayerInfo.OpenPopup(userId);
	}
}
