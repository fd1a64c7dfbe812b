/*
 * Drives an in-game side panel whose menu, log, emoticon, mini-game and mission-alert groups slide
 * in and out by playing NGUI TweenPosition tweens forward or in reverse. Log and chat lines are
 * first queued in paired white/yellow string lists by the Input methods. AddLog then turns one
 * queue into grid rows and empties that queue. Once there are more than 17 rows, AddLog springs
 * the scroll panel toward the newest rows. ClearLog empties the grid and the row count together.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupSidePopup : MonoBehaviour {

	public GameObject spriteDimmed;
	public GameObject objMiniGameTutorial;
	public TweenPosition objGroupMenu;
	public TweenPosition objGroupLog;
	public TweenPosition objGroupEmoticon;
	public TweenPosition objGroupMiniGame;
	public TweenPosition objMissionAlert;
	public GameObject prefabLogItem;
	public GameObject prefabCardLogItem;
	public UIGrid gridLog;
	public SpringPanel springLog;
	public UILabel labelMissionText;

	/// <summary>
	/// Paired queues: index i of a white list and index i of its yellow list form one row, so every
	/// add touches both. Start creates them, so the Input methods must not run before Start.
	/// </summary>
	List<string> whiteLogList;
	List<string> yellowLogList;
	List<string> whiteChatList;
	List<string> yellowChatList;

	/// <summary>
	/// Counts the rows in the grid; ClearLog resets it with the grid.
	/// </summary>
	int logCnt;

	// Use this for initialization
	void Start () {
		whiteLogList = new List<string>();
		yellowLogList = new List<string>();
		whiteChatList = new List<string>();
		yellowChatList = new List<string>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OpenMenu(){
		// SetOnFinished replaces any earlier callback, so the dimmer turns on only after the menu
		// has finished sliding in.
		objGroupMenu.SetOnFinished (() => {
			spriteDimmed.SetActive(true);
		});

		objGroupMenu.PlayForward ();
	}

	public void CloseMenu(){
		// Overwrite the open callback with an empty one; otherwise the reverse play would fire it
		// and turn the dimmer back on.
		objGroupMenu.SetOnFinished (() => {
			
		});

		spriteDimmed.SetActive(false);

		objGroupMenu.PlayReverse ();
	}

	public void OpenLog(){
		objGroupLog.PlayForward ();
	}

	public void CloseLog(){
		objGroupLog.PlayReverse ();
	}

	public void OpenEmoticon(){
		objGroupEmoticon.PlayForward ();
	}

	public void CloseEmoticon(){
		objGroupEmoticon.PlayReverse ();
	}

	public void OpenMiniGame(){
		objGroupMiniGame.PlayForward ();
	}

	public void CloseMiniGame(){
		objGroupMiniGame.PlayReverse ();
	}

	public void OnClickQuestion(){
		if (objMiniGameTutorial.activeSelf) {
			objMiniGameTutorial.SetActive (false);
		} else {
			objMiniGameTutorial.SetActive (true);
		}
	}

	public void OpenMissionAlert(string idx){
		string missionMent = string.Empty;
		switch (idx) {
		case "0":
			missionMent = "Popup_DailyMission_Mission_1";
			break;
		case "1":
			missionMent = "Popup_DailyMission_Mission_2";
			break;
		case "2":
			missionMent = "Popup_DailyMission_Mission_3";
			break;
		case "3":
			missionMent = "Popup_DailyMission_Mission_4";
			break;
		}

		// Keys exist only for "0" to "3"; any other idx leaves the key empty. The same idx then
		// indexes Config.USER.dailyMission, so it must be an integer string within that list.
		labelMissionText.text = Localization.Get (missionMent);

		// %n is replaced by the chosen mission's maxPoint.
		labelMissionText.text = labelMissionText.text.Replace ("%n", Config.USER.dailyMission [System.Convert.ToInt32 (idx)].maxPoint.ToString ());

		objMissionAlert.PlayForward ();
	}

	public void CloseMissionAlert(){
		objMissionAlert.PlayReverse ();
	}

	public void InputLog(string whiteLog, string yellowLog){
		whiteLogList.Add (whiteLog);
		yellowLogList.Add (yellowLog);
	}

	public void InputChat(string whiteChat, string yellowChat){
		whiteChatList.Add (whiteChat);
		yellowChatList.Add (yellowChat);
	}

	public void InputCardLog(string cardList){
		// The trim only tests for blank input; the untrimmed string is what gets queued. "CARD" in
		// the white list marks the pair as a card entry for AddLog.
		string cardLog = cardList.Trim ();
		if (cardLog != string.Empty) {
			whiteLogList.Add ("CARD");
			yellowLogList.Add (cardList);
		}
	}

	/// <summary>
	/// isChat picks which queue to flush; the other queue is kept for a later call.
	/// </summary>
	public void AddLog(bool isChat){
		if (isChat) {
			for (int i = 0; i < whiteChatList.Count; i++) {
				GameObject objLog = NGUITools.AddChild (gridLog.gameObject, prefabLogItem.gameObject);
				objLog.GetComponent<PrefabLogScript> ().SetLog (whiteChatList [i], yellowChatList [i]);
				logCnt++;

			}
			gridLog.Reposition ();

			whiteChatList = new List<string> ();
			yellowChatList = new List<string> ();
		} else {
			for (int i = 0; i < whiteLogList.Count; i++) {
				// A card entry becomes three rows (blank, card, blank), so logCnt rises by 3 for
				// it and by 1 for a plain line.
				if (!whiteLogList[i].Equals("CARD")) {
					GameObject objLog = NGUITools.AddChild (gridLog.gameObject, prefabLogItem.gameObject);
					objLog.GetComponent<PrefabLogScript> ().SetLog (whiteLogList [i], yellowLogList [i]);
					logCnt++;
				} else {
					GameObject objLog = NGUITools.AddChild (gridLog.gameObject, prefabLogItem.gameObject);
					objLog.GetComponent<PrefabLogScript> ().SetLog (string.Empty, string.Empty);
					logCnt++;

					objLog = NGUITools.AddChild (gridLog.gameObject, prefabCardLogItem.gameObject);
					objLog.GetComponent<PrefabCardLogScript> ().SetCardLog (yellowLogList [i]);
					logCnt++;

					objLog = NGUITools.AddChild (gridLog.gameObject, prefabLogItem.gameObject);
					objLog.GetComponent<PrefabLogScript> ().SetLog (string.Empty, string.Empty);
					logCnt++;
				}
			}
			gridLog.Reposition ();

			// Fresh lists drop the flushed entries so the next call does not add them again.
			whiteLogList = new List<string> ();
			yellowLogList = new List<string> ();
		}



		// Past 17 rows the panel springs toward the newest rows: at logCnt 20, distanceY = (20 -
		// 17) * 25 - 20 = 55. Only ClearLog lowers the count.
		if (logCnt > 17) {
			float distanceY = (logCnt - 17) * 25 - 20;

			springLog.target = new Vector3 (-330f, distanceY, 0f);
			springLog.strength = 8f;
			springLog.enabled = true;
		}
	}

	public void ClearLog(){
		Utils.ClearGridList (gridLog.gameObject);
		logCnt = 0;
	}
}
