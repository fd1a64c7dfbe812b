/*
 * Fills a popup with a city's tournament leaderboard. InputLeadersInfo must run before OpenPopup,
 * which opens the shared popup component and rebuilds the grid with one row per stored leader.
 */
using UnityEngine;
using P31RestKit;

public class PopupTournamentLeaderboard : MonoBehaviour {

	public delegate void MyEventListener();
	public MyEventListener eventListener;

	CommonPopupScript comm;
	public UIGrid gridTournamentLeaderboard;
	public UILabel labelCityName;
	public PrefabTournamentLeaderboardScript prefabLeaderboardItem;

	public JsonClass.LeadersList[] leaderboardInfo;
	public PopupPlayerInfo PopupPlayerInfo;

	private string cityName;

	void Start () {
	}
	
	void Update () {
	}

	public void InputLeadersInfo(JsonClass.LeadersList[] leaderboardInfo_, string _cityName)
	{
		leaderboardInfo = leaderboardInfo_;
		cityName = _cityName;
		// Underscores become spaces and the name is upper-cased, so "new_york" shows as "NEW
		// YORK".
		labelCityName.text = cityName.Replace ("_", " ").ToUpper ();
	}

	public void SetTournamentLeaders()
	{
		// Clearing first keeps repeated openings from stacking duplicate rows.
		Utils.ClearGridList (gridTournamentLeaderboard.gameObject);

		for (int i=0; i<leaderboardInfo.Length; i++) 
		{
			GameObject leadersObject = NGUITools.AddChild(gridTournamentLeaderboard.gameObject, prefabLeaderboardItem.gameObject);
			// The loop index i goes in as the row's position, so rows follow the array's order.
			leadersObject.GetComponent<PrefabTournamentLeaderboardScript>().SetLeadersItem(PopupPlayerInfo, cityName, leaderboardInfo[i].userId, leaderboardInfo[i].fbId, i, leaderboardInfo[i].nickName, leaderboardInfo[i].level, leaderboardInfo[i].score, leaderboardInfo[i].tier);
		}
		gridTournamentLeaderboard.Reposition();
	}
		
	public void OpenPopup(string cityName)
	{		
		// comm is only set here, so ClosePopup needs OpenPopup to have run first.
		comm = this.GetComponent<CommonPopupScript>();
		comm.OpenPopup();

		SetTournamentLeaders();
	}

	public void ClosePopup()
	{
		comm.ClosePopup();
	}
}
