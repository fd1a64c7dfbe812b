/*
 * Fills one row of a friends list and handles the row's buttons. `SetFriendsItem` decides whether
 * the row is a paging control ("more" or "prev") or a friend entry. For a friend entry it sets the
 * avatar, the name and a location label, and enables or disables the join and send buttons. The
 * click handlers then rely on the state it leaves behind: `currentLocation` for joining, `userId`
 * for sending chips, and the active paging group for `OnClickLeaderboardItem`.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using SimpleJson;
using UnityEngine.SceneManagement;

public class PrefabFriendsScript : MonoBehaviour {

	public UITexture	textureUserImage;
	public UILabel		labelUserName;
	public UILabel		labelUserLocation;
	public GameObject	spriteJoin;
	public GameObject	spriteSend;
	public GameObject 	groupLoadMore;
	public GameObject 	groupLoadPrev;
	public GameObject	objOnlineBox;

	public string		userId;
	public string		fbId;
	/// <summary>
	/// Holds the raw location string only when the friend's location starts with "G"; it is null
	/// otherwise, and `OnClickJoin` does nothing while it is null.
	/// </summary>
	public string 		currentLocation;

	public PumpJackManager 	PumpJackManager;

	private PopupFriends	PopupFriends;

	void Start () {}

	void Update () {}


	public void SetFriendsItem (string separator, PumpJackManager pumpJackManager, PopupFriends parentPopup, JsonClass.FriendItem friendItem) {

		PumpJackManager	= pumpJackManager;
		PopupFriends	= parentPopup;

		userId		= friendItem.userId;
		fbId		= friendItem.fbId;
		// Cleared before the location is parsed, so only a "G:" location can make the join button
		// act.
		currentLocation	= null;

		// A "more" or "prev" separator hides every friend widget and shows only the matching
		// paging group; the friend data is still stored but not displayed.
		if (separator.Equals("more")) {

			textureUserImage.gameObject.SetActive(false);
			labelUserName.gameObject.SetActive(false);
			labelUserLocation.gameObject.SetActive(false);
			spriteJoin.gameObject.SetActive(false);
			spriteSend.gameObject.SetActive(false);
			groupLoadMore.gameObject.SetActive(true);
			groupLoadPrev.gameObject.SetActive(false);
			objOnlineBox.SetActive(false);

		} else if (separator.Equals("prev")) {
			
			textureUserImage.gameObject.SetActive(false);
			labelUserName.gameObject.SetActive(false);
			labelUserLocation.gameObject.SetActive(false);
			spriteJoin.gameObject.SetActive(false);
			spriteSend.gameObject.SetActive(false);
			groupLoadMore.gameObject.SetActive(false);
			groupLoadPrev.gameObject.SetActive(true);
			objOnlineBox.SetActive(false);

		} else {

			if (fbId != null) {
				StartCoroutine(Utils.SetFacebookImage(fbId, textureUserImage));
			}
			labelUserName.text = friendItem.nickName;


			// "lobby" and "T:..." count as online but not joinable, and an empty string counts as
			// offline. Only a "G:..." location enables joining; any other prefix leaves the join
			// button and the label as the prefab had them.
			if (friendItem.location.Equals("lobby")) {

				// An alpha of 77/255 (about 0.30) greys the join button, and disabling the
				// collider stops it from receiving clicks.
				spriteJoin.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 77f/255f);
				spriteJoin.GetComponent<BoxCollider2D>().enabled = false;

				labelUserLocation.text = "LOBBY";
				objOnlineBox.SetActive(true);

			} else if (friendItem.location.Equals(string.Empty)) {

				spriteJoin.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 77f/255f);
				spriteJoin.GetComponent<BoxCollider2D>().enabled = false;

				labelUserLocation.text = "";
				objOnlineBox.SetActive(false);

			} else {
				// For "G:holdem" the label shows "HOLDEM", and the full "G:holdem" is kept as the
				// room id that `OnClickJoin` sends.
				string[] location = friendItem.location.Split(':');
				if (location[0].Equals("G")) {

					currentLocation = friendItem.location;
					spriteJoin.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
					spriteJoin.GetComponent<BoxCollider2D>().enabled = true;

					labelUserLocation.text = location[1].ToUpper();
					objOnlineBox.SetActive(true);

				} else if (location[0].Equals("T")) {

					spriteJoin.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 77f/255f);
					spriteJoin.GetComponent<BoxCollider2D>().enabled = false;

					labelUserLocation.text = "TOURNAMENT";
					objOnlineBox.SetActive(true);
				}
			}

			// The send button is only ever disabled here, never re-enabled, so the row relies on
			// the prefab's default enabled state.
			if (!friendItem.canSendChips) {
				spriteSend.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 77f/255f);
				spriteSend.GetComponent<BoxCollider2D>().enabled = false;
			} 
		}
	}

	public void OnClickJoin () {
		if (this.currentLocation != null) {
			
			JsonObject postData = new JsonObject();
			postData.Add("roomId", currentLocation);
			// The callback reads "result" from the server's JSON reply. If it is true, the game
			// table scene loads. If it is false, the "errorCode" string picks the reaction.
			PumpJackManager.socket.request(Config.ROUTE_RCV_JOINROOM, postData, delegate (string obj) {
				object result = false;
				object errorCode = string.Empty;
				JsonObject responseData = (JsonObject) SimpleJson.SimpleJson.DeserializeObject(obj);
				if (responseData.TryGetValue ("result", out result)) {
					if ((bool)result) {
						SceneManager.LoadSceneAsync("Scene2_GameTable");
					} else {
						if (responseData.TryGetValue("errorCode", out errorCode)) {
							
						}
						// A missing "errorCode" leaves the value as null, and this turns it into
						// an empty string so `ToString` can run; an empty code matches no case.
						if (errorCode == null) errorCode = string.Empty;

						switch(errorCode.ToString()) {
							
						// Codes 601 and 603 show a message popup. When that popup is closed, the
						// socket's events are cleared before the lobby scene loads; codes 602, 604
						// and any others do nothing.
						case "601":
							PumpJackManager.OpenPopupInfo(Localization.Get("Popup_Messages_Title"),
								Localization.Get("Translation_4"),
								delegate {
									
									PumpJackManager.socket.ClearEvent();
									SceneManager.LoadSceneAsync("Scene1_Lobby");
								}
							);
							break;
						case "602":
							break;
						case "603":
							PumpJackManager.OpenPopupInfo(Localization.Get("Popup_Messages_Title"),
								Localization.Get("Translation_5"),
								delegate {
									
									PumpJackManager.socket.ClearEvent();
									SceneManager.LoadSceneAsync("Scene1_Lobby");
								}
							);
							break;
						case "604":
							break;
						}
					}
				}else{

				}
			});
		}
	}

	public void OnClickSend () {

		JsonObject postData = new JsonObject();
		postData.Add("friendId", userId);
		// The callback does not inspect the response: any reply greys the send button and reports
		// this friend's `userId` to the parent popup.
		PumpJackManager.socket.request(Config.ROUTE_RCV_CHIPS, postData, delegate (string obj) {

			spriteSend.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 77f/255f);
			spriteSend.GetComponent<BoxCollider2D>().enabled = false;

			PopupFriends.SuccessSendChip(userId);
		});
	}

	public void OnClickLeaderboardItem () {
		// Chooses the action from whichever paging group `SetFriendsItem` activated. Paging goes
		// through the manager's `PopupFriends`, not the parent popup stored on this row, and a
		// plain friend row opens the player info popup.
		if (groupLoadMore.activeSelf) {
			
			PumpJackManager.PopupFriends.LoadMore();

		} else if (groupLoadPrev.activeSelf) {
			
			PumpJackManager.PopupFriends.LoadPrev();

		} else {

			PumpJackManager.PopupPlayerInfo.OpenPopup(userId);
		}
	}
}
