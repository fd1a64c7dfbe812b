/*
 * Fills one mail row in the messages popup and handles collecting it. `SetGiftItem` stores the ids
 * and picks the layout from the mail's category. It fills in the chip amount, the VIP multiplier
 * and the total. `OnClickCollect` sends the mail id to the server, and on success it swaps the
 * collect button for the collected state and refreshes the lobby. Clicking the row opens another
 * player's info popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using SimpleJson;

public class PrefabGiftScript : MonoBehaviour {

	public UITexture	textureUserImage;
	public UILabel		labelBonusMsg;
	public UILabel		labelBonusDaily;
	public UILabel		labelBonusLeadersDaily1st;
	public UILabel		labelBonusLeadersDaily2nd;
	public UILabel		labelBonusLeadersDaily3rd;
	public UILabel		labelBonusLeadersWeekly1st;
	public UILabel		labelBonusLeadersWeekly2nd;
	public UILabel		labelBonusLeadersWeekly3rd;
	public UILabel		labelUserName;	
	public UILabel		labelGiftChips;	
	public UILabel		labelVipAdvantage;
	public UILabel		labelChipResult;	

	public string			mailId;
	public string			userId;
	public string			fbId;
	/// <summary>
	/// The mail category that selects the layout: 1 is chips from another user, and 2 to 5 are
	/// bonus layouts.
	/// </summary>
	public int				category;

	public GameObject 		objBonus;
	public GameObject 		objUserChips;
	public GameObject 		objBtnCollcet;
	public GameObject 		objBtnCollected;

	private LobbyManager	LobbyManager;
	private PopupMessages	PopupMessages;
	private PopupPlayerInfo	PopupPlayerInfo;

	// Use this for initialization
	void Start () {}

	// Update is called once per frame
	void Update () {}


	public void SetGiftItem(LobbyManager parents, PopupMessages parentsPopup, PopupPlayerInfo childPopup, JsonClass.MessageItem messageItem) {
		
		LobbyManager			= parents;
		PopupMessages			= parentsPopup;
		PopupPlayerInfo			= childPopup;

		userId					= messageItem.userInfo.userId;
		fbId					= messageItem.userInfo.fbId;
		mailId					= messageItem.mailId;
		category				= messageItem.category;

		// Labels are only turned on here, never off, so each call expects a freshly instantiated
		// row. Categories outside 1 to 5 change no layout objects but still get the amounts filled
		// in.
		switch (category) {
		case 1:
			objBonus.SetActive(false);
			objUserChips.SetActive(true);
			if (fbId != null) {
				StartCoroutine(Utils.SetFacebookImage(fbId, textureUserImage));
			}
			labelUserName.text = messageItem.userInfo.nickName;
			break;
		case 2:
			objUserChips.SetActive(false);
			objBonus.SetActive(true);
			labelBonusDaily.gameObject.SetActive(true);
			break;
		case 3:
			objUserChips.SetActive(false);
			objBonus.SetActive(true);
			// For the leader bonuses, `msg` carries the rank as the strings "1" to "3"; any other
			// value shows no rank label.
			switch (messageItem.userInfo.msg) {
			case "1":
				labelBonusLeadersDaily1st.gameObject.SetActive(true);
				break;
			case "2":
				labelBonusLeadersDaily2nd.gameObject.SetActive(true);
				break;
			case "3":
				labelBonusLeadersDaily3rd.gameObject.SetActive(true);
				break;
			}

			break;
		case 4:
			objUserChips.SetActive(false);
			objBonus.SetActive(true);
			switch (messageItem.userInfo.msg) {
			case "1":
				labelBonusLeadersWeekly1st.gameObject.SetActive(true);
				break;
			case "2":
				labelBonusLeadersWeekly2nd.gameObject.SetActive(true);
				break;
			case "3":
				labelBonusLeadersWeekly3rd.gameObject.SetActive(true);
				break;
			}
			break;
		case 5:
			objUserChips.SetActive(false);
			objBonus.SetActive(true);
			labelBonusMsg.gameObject.SetActive(true);
			// Category 5 displays `msg` as free text instead of treating it as a rank.
			labelBonusMsg.text = messageItem.userInfo.msg;
			break;
		}

		labelGiftChips.text	= Utils.ConvertChipsStringToString(messageItem.userInfo.amt, 3);

		// A bonus rate of "-1" leaves the VIP label empty; any other rate, such as "2", shows as
		// "x 2".
		if (messageItem.userInfo.bonusRate == "-1") {
			this.labelVipAdvantage.text = string.Empty;
		} else {
			this.labelVipAdvantage.text = "x " + messageItem.userInfo.bonusRate;
		}

		labelChipResult.text	= Utils.ConvertChipsStringToString(messageItem.userInfo.totalAmt, 3);
	}


	public void OnClickCollect () {
		JsonObject postData = new JsonObject();
		postData.Add("mailId", mailId);
		postData.Add("rcv", true);
		// Sends the mail id with `rcv` set to true. The reply's "result" counts as false when it
		// is missing or null.
		PumpJackManager.socket.request(Config.ROUTE_RCV_MESSAGE, postData, delegate (string obj) {
			object result = false;
			JsonObject responseData = (JsonObject) SimpleJson.SimpleJson.DeserializeObject(obj);
			if (responseData.TryGetValue ("result", out result)) {

			}
			if (result == null) result = false;

			if ((bool)result) {

				objBtnCollcet.SetActive(false);
				objBtnCollected.SetActive(true);

				// The collected state changes the row's buttons, so the grid is laid out again.
				// The lobby info is then refreshed, which is where the collected chips show up.
				PopupMessages.gridCollect.Reposition();
				LobbyManager.RefreshLobbyInfo(true, null);

			} else {

			}
		});
	}

	public void OnClickGiftItem () {
		// Opens the player info popup only for another user; bonus mails without a user id and the
		// player's own id do nothing.
		if (userId != null && !userId.Equals(Config.USER.userId)) {
			PopupPlayerInfo.OpenPopup(userId);
		}
	}
}
