/*
 * Shows a player's profile popup. OpenPopup fetches the shared popup component, selects the
 * profile tab, blanks every field with InitUserInfo and then asks the server for the user through
 * GetUserInfo. The reply is stored in currentUser and drawn by SetUserInfo. SetUserInfo splits
 * into two cases: the viewer's own profile, with chip store and nickname editing that are hidden
 * on the game-table scene, and another player's profile, with like, friend and join controls. The
 * like, friend, join and nickname actions send their own socket requests and change labels or
 * tints only when the reply reports success. comm is set only in OpenPopup, so GetUserInfo,
 * OnClickJoin and ClosePopup need that to have run first.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using SimpleJson;
using Facebook.Unity;
using EasyJSON;

public class PopupPlayerInfo : MonoBehaviour {
	public delegate void MyEventListener();
	public MyEventListener eventListener;

	public Texture defaultImage;

	/// <summary>
	/// Shared open/close and loading-overlay helper; it is null until OpenPopup fetches it.
	/// </summary>
	CommonPopupScript comm;

	public CommonTabScript tabProfile;
	public CommonTabScript tabRecord;

	public PrefabMedalScript[] prefabMedalList;

	public UITexture textureUserImage;
	public UILabel labelUserName;
	public UILabel labelUserChips;
	public UILabel labelUserLevel;
	public UILabel labelUserLikes;
	public UILabel labelJoinStatus;

	public GameObject objGroupMe;
	public GameObject objGroupOther;

	public GameObject objBtnGetChips;
	public GameObject objBtnJoin;
	public GameObject objJoinStatus;
	public GameObject objBtnFbSignIn;
	public GameObject objBtnLike;
	public GameObject objBtnFriend;
	public GameObject objBtnEditNickName;

	public UISprite spriteLikeBtn;
	public UISprite spriteFriendBtn;

	public UILabel labelRecord1_Since;
	public UILabel labelRecord2_HandPlayed;
	public UILabel labelRecord3_AvgWinning;
	public UILabel labelRecord4_BiggestWon;
	public UILabel labelRecord5_FlopSeen;
	public UILabel labelRecord6_TournamentWon;
	public UILabel labelRecord7_TournamentInTheMoney;
	public UILabel labelRecord8_BestHand;
	public UISprite[] spriteRecordCardList;

	public PopupVipRewards PopupVipRewards;
	public PopupChipStore PopupChipStore;

	/// <summary>
	/// The last profile received by GetUserInfo. OnClickJoin reads its location, and OnClickLike
	/// and OnClickRequestFriend read its userId, so they rely on that reply having arrived.
	/// </summary>
	public JsonClass.UserInfo currentUser;

	/// <summary>
	/// Set by OnClickEditName and polled in Update; it is cleared after a non-blank submission.
	/// </summary>
	public TouchScreenKeyboard keyboard;
	/// <summary>
	/// These mirror the server's like and friend state for the shown user; once true, the matching
	/// click handler sends nothing.
	/// </summary>
	bool isLiked = false;
	bool isFriended = false;
	/// <summary>
	/// Likes count from the last SetUserInfo. A successful like shows it plus one without
	/// refetching, so 41 becomes "LIKES : 42".
	/// </summary>
	int likedCnt = 0;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Polls the on-screen keyboard every frame until its input is finished.
		if (keyboard != null && keyboard.done) {
			string trimmedName = keyboard.text.Trim ();
			// Blank or whitespace-only input is ignored. The check uses the trimmed text, but the
			// name sent is cut from the untrimmed text.
			if (trimmedName != string.Empty) {
				string nickName;
				// Names are capped at 20 characters: a 25-character entry keeps its first 20, and
				// a 12-character entry is sent whole.
				if( keyboard.text.Length >= 20 )
				{
					nickName = keyboard.text.Substring(0,20);
				}
				else
				{
					nickName = keyboard.text.Substring(0,keyboard.text.Length);
				}

				JsonObject jsonObject_send = new JsonObject ();
				jsonObject_send.Add ("nickName", nickName);

				// Captured by the callback below, which overwrites it with the reply's result
				// field.
				bool result = false;

				PumpJackManager.socket.request (Config.ROUTE_RCV_SETNICKNAME, jsonObject_send, delegate(string obj) {
					JsonObject jsonObject = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);

					// The label changes only on an explicit true result; a false or missing result
					// leaves the old name shown.
					if(jsonObject.TryGetValue("result", out result)) {
						if(result) {
							labelUserName.text = nickName;
						} else {
							
						}
					} else {
						
					}
				});

				// Cleared right after sending so later frames do not send the same name again
				// while the reply is pending.
				keyboard = null;
			} 
		}
	}

	/// <summary>
	/// Shows the loading overlay and requests the profile for userId. In the reply it hides the
	/// overlay, keeps the parsed data in currentUser and draws it.
	/// </summary>
	public void GetUserInfo (string userId){
		comm.PumpJackManager.OpenLoading ();

		JsonObject jsonObject = new JsonObject ();
		jsonObject.Add ("userId", userId);

		PumpJackManager.socket.request (Config.ROUTE_GET_USERINFO, jsonObject, delegate(string obj) {
			comm.PumpJackManager.CloseLoading ();

			currentUser = EasyJSON.Serializer.Deserialize<JsonClass.UserInfo>(obj);
			SetUserInfo (currentUser);
		});
	}

	/// <summary>
	/// Resets every field to a neutral state so nothing from the previously shown player stays
	/// visible while the new request is in flight. It also restores the white tints and enabled
	/// colliders that SetUserInfo may have turned off for an earlier player.
	/// </summary>
	public void InitUserInfo () {
		textureUserImage.mainTexture = defaultImage;

		for (int i = 0; i < prefabMedalList.Length; i++) {
			prefabMedalList [i].SetMedal (0);
		}

		labelUserName.text = string.Empty;
		labelUserChips.text = "$0";
		labelUserLevel.text = "LEVEL : 1";
		labelUserLikes.text = "LIKES : 0";

		likedCnt = 0;

		objGroupMe.SetActive (false);
		objGroupOther.SetActive (false);

		objBtnGetChips.SetActive (false);
		objBtnJoin.SetActive (false);
		objJoinStatus.SetActive (false);
		labelJoinStatus.text = string.Empty;

		isLiked = false;
		isFriended = false;
		spriteLikeBtn.color = new Color (1f, 1f, 1f, 1f);
		spriteFriendBtn.color = new Color (1f, 1f, 1f, 1f);
		objBtnLike.GetComponent<BoxCollider2D> ().enabled = true;
		objBtnFriend.GetComponent<BoxCollider2D> ().enabled = true;

		labelRecord1_Since.text = string.Empty;
		labelRecord2_HandPlayed.text = "0";
		labelRecord3_AvgWinning.text = "$0/hand";
		labelRecord4_BiggestWon.text = "$0";
		labelRecord5_FlopSeen.text = "0%";
		labelRecord6_TournamentWon.text = "0";
		labelRecord7_TournamentInTheMoney.text = "0";
		labelRecord8_BestHand.text = string.Empty;
		for( int i=0; i<spriteRecordCardList.Length; i++ ) {
			spriteRecordCardList [i].spriteName = "card_back";
		}
	}

	/// <summary>
	/// Fills the popup from one parsed profile. It expects InitUserInfo to have run first: it sets
	/// only the medals named in tournamentInfo and can disable the like and friend buttons but
	/// never re-enables them.
	/// </summary>
	public void SetUserInfo (JsonClass.UserInfo userInfo) {

		// Each known tournament name maps to a fixed medal slot from 0 to 5. Unknown names are
		// skipped, and slots not named keep the 0 that InitUserInfo set.
		for (int i = 0; i < userInfo.tournamentInfo.Length; i++) {
			switch (userInfo.tournamentInfo [i].name) {
			case "PUMPJACK_GOLD" :
				prefabMedalList [0].SetMedal (userInfo.tournamentInfo [i].medalCnt);
				break;
			case "HIGH_ROLLER" :
				prefabMedalList [1].SetMedal (userInfo.tournamentInfo [i].medalCnt);
				break;
			case "RAMPAGE" :
				prefabMedalList [2].SetMedal (userInfo.tournamentInfo [i].medalCnt);
				break;
			case "MEGA_STACK" :
				prefabMedalList [3].SetMedal (userInfo.tournamentInfo [i].medalCnt);
				break;
			case "SHARK" :
				prefabMedalList [4].SetMedal (userInfo.tournamentInfo [i].medalCnt);
				break;
			case "PUMPJACK_PRO" :
				prefabMedalList [5].SetMedal (userInfo.tournamentInfo [i].medalCnt);
				break;
			}
		}

		// Without a Facebook id, the default image set by InitUserInfo stays.
		if (userInfo.fbId != null) {
			StartCoroutine (Utils.SetFacebookImage (userInfo.fbId, textureUserImage));
		}

		labelUserName.text = userInfo.nickName;
		labelUserChips.text = Utils.ConvertChipsStringToString (userInfo.chips, 19);
		labelUserLevel.text = "LEVEL : " + userInfo.level;
		labelUserLikes.text = "LIKES : " + userInfo.likesCount;

		// Kept so OnClickLike can show the new count locally.
		likedCnt = userInfo.likesCount;
		isLiked = userInfo.isLike;
		isFriended = userInfo.isFriend;

		// The viewer's own profile is recognised by matching the logged-in user's id; a null
		// userId falls through to the other-player branch.
		if (userInfo.userId != null && userInfo.userId.Equals (Config.USER.userId)) {//내정보일 경우
			objGroupMe.SetActive (true);
			objGroupOther.SetActive (false);

			objBtnFbSignIn.SetActive (false);

			if (SceneManager.GetActiveScene ().name.Equals ("Scene2_GameTable")) {
				objBtnGetChips.SetActive (false);
				objBtnEditNickName.SetActive (false);
			} else {
				objBtnGetChips.SetActive (true);
				objBtnEditNickName.SetActive (true);
			}
		} else {//다른사람일 경우
			objGroupMe.SetActive (false);
			objGroupOther.SetActive (true);

			// An already liked or friended player gets the active tint and a disabled collider, so
			// the button cannot be pressed again.
			if (isLiked) {
				spriteLikeBtn.color = new Color (0f, 0.99215686f, 0.99607843f, 1f);
				objBtnLike.GetComponent<BoxCollider2D> ().enabled = false;
			}
			if (isFriended) {
				spriteFriendBtn.color = new Color (0f, 0.99215686f, 0.99607843f, 1f);
				objBtnFriend.GetComponent<BoxCollider2D> ().enabled = false;
			}

			// location is "lobby", empty, or a colon-separated value whose first part is a type
			// code. For example, "G:table1" shows the join button with status TABLE1, while a "T"
			// prefix shows TOURNAMENT without a join button.
			if (userInfo.location.Equals ("lobby")) {
				objBtnJoin.SetActive (false);
				objJoinStatus.SetActive (true);
				labelJoinStatus.text = "LOBBY";
			} else if (userInfo.location.Equals (string.Empty)) {
				objBtnJoin.SetActive (false);
				objJoinStatus.SetActive (false);
				labelJoinStatus.text = string.Empty;
			} else {
				string[] strLocation = userInfo.location.Split (':');

				// Inside the game-table scene, no join button or status is shown for a player
				// seated elsewhere.
				if (SceneManager.GetActiveScene ().name.Equals ("Scene2_GameTable")) {
					objBtnJoin.SetActive (false);
					objJoinStatus.SetActive (false);
				} else {
					// Any prefix other than G or T leaves the join controls hidden, as
					// InitUserInfo left them.
					if (strLocation [0].Equals ("G")) {
						objBtnJoin.SetActive (true);
						objJoinStatus.SetActive (true);
						labelJoinStatus.text = strLocation [1].ToUpper ();
					} else if (strLocation [0].Equals ("T")) {
						objBtnJoin.SetActive (false);
						objJoinStatus.SetActive (true);
						labelJoinStatus.text = "TOURNAMENT";
					}
				}
			}
		}

		labelRecord1_Since.text = Utils.ConvertTimeStampToString (userInfo.record.playerSince);
		// Appending string.Empty turns the numeric record fields into text.
		labelRecord2_HandPlayed.text = userInfo.record.handPlayed + string.Empty;
		labelRecord3_AvgWinning.text = "$" + Utils.ConvertChipsStringToString (userInfo.record.averageWinningPerHand, 9) + "/hand";
		labelRecord4_BiggestWon.text = "$" + Utils.ConvertChipsStringToString (userInfo.record.biggestWon, 9);
		labelRecord5_FlopSeen.text = userInfo.record.flopSeen + "%";
		labelRecord6_TournamentWon.text = userInfo.record.tournamentWon + string.Empty;
		labelRecord7_TournamentInTheMoney.text = userInfo.record.tournamentInTheMoney + string.Empty;
		labelRecord8_BestHand.text = userInfo.record.bestHandDesc;
		// Only as many card sprites as bestHandCards holds are replaced; any remaining slots keep
		// the card back set by InitUserInfo.
		for( int i=0; i<userInfo.record.bestHandCards.Length; i++ ) {
			spriteRecordCardList [i].spriteName = userInfo.record.bestHandCards [i];
		}
	}

	/// <summary>
	/// Order matters here. comm must be fetched before GetUserInfo uses it, and InitUserInfo must
	/// clear the old player before the reply can draw the new one.
	/// </summary>
	public void OpenPopup (string userId) {
		comm = GetComponent<CommonPopupScript> ();
		comm.OpenPopup ();

		OnClickTabProfile ();
		InitUserInfo ();
		GetUserInfo (userId);
	}

	public void ClosePopup () {
		comm.ClosePopup ();
	}

	public void OnClickTabProfile () {
		tabProfile.OnTab ();
		tabRecord.OffTab ();
	}

	public void OnClickTabRecord () {
		tabProfile.OffTab ();
		tabRecord.OnTab ();
	}

	public void OnClickVipStatus () {
		PopupVipRewards.OpenPopup ();
	}

	/// <summary>
	/// Opens an empty on-screen keyboard; Update picks up the result.
	/// </summary>
	public void OnClickEditName () {
		keyboard = TouchScreenKeyboard.Open (string.Empty, TouchScreenKeyboardType.Default, false, false, false);
	}

	public void OnClickGetChips () {
		PopupChipStore.OpenPopup ();
	}

	public void OnClickFbSignIn () {
	}

	/// <summary>
	/// Asks the server to join the room given by the shown player's whole location string, prefix
	/// included. On success the game-table scene loads with the overlay still up; on failure the
	/// overlay closes and known error codes are handled.
	/// </summary>
	public void OnClickJoin () {
		comm.PumpJackManager.OpenLoading ();

		JsonObject jsonObject_send = new JsonObject ();
		jsonObject_send.Add ("roomId", currentUser.location);

		PumpJackManager.socket.request (Config.ROUTE_RCV_JOINROOM, jsonObject_send, delegate(string obj) {
			bool result = false;
			// Defaults to empty so a reply without errorCode matches no case below.
			object errorCode = string.Empty;

			JsonObject jsonObject = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);

			if (jsonObject.TryGetValue ("result", out result)) {
				if (result) {
					SceneManager.LoadSceneAsync("Scene2_GameTable");
				} else {
					comm.PumpJackManager.CloseLoading ();

					if (jsonObject.TryGetValue ("errorCode", out errorCode)) {

					}	

					// Codes 601 and 603 show a localized message; confirming it clears the socket
					// event handlers and returns to the lobby scene. 602, 604 and any other code
					// do nothing beyond the overlay already closed.
					switch (errorCode.ToString ()) {
						case "601":
						comm.PumpJackManager.OpenPopupInfo (
							Localization.Get("Popup_Messages_Title"), 
							Localization.Get("Translation_4"),
							delegate {
								PumpJackManager.socket.ClearEvent ();
								SceneManager.LoadSceneAsync ("Scene1_Lobby");
							}
						);
						break;
						case "602":

						break;
						case "603":
						comm.PumpJackManager.OpenPopupInfo (
							Localization.Get("Popup_Messages_Title"), 
							Localization.Get("Translation_5"),
							delegate {
								PumpJackManager.socket.ClearEvent ();
								SceneManager.LoadSceneAsync ("Scene1_Lobby");
							}
						);
						break;
						case "604":

						break;
					}
				}
			} else {
				// A reply without a result field only removes the overlay.
				comm.PumpJackManager.CloseLoading ();
			}
		});	
	}

	/// <summary>
	/// Disables and dims the button before sending, which blocks repeat taps while the request is
	/// pending. On success it switches to the liked tint and raises the shown count by one; on a
	/// false or missing result the button stays dim and disabled.
	/// </summary>
	public void OnClickLike () {
		if (!isLiked) {
			objBtnLike.GetComponent<BoxCollider2D> ().enabled = false;
			spriteLikeBtn.color = new Color (0.28627452f, 0.28627452f, 0.28627452f, 1f);

			JsonObject jsonObject_send = new JsonObject ();
			jsonObject_send.Add ("friendId", currentUser.userId);
			
			bool result = false;
			
			PumpJackManager.socket.request (Config.ROUTE_RCV_SETLIKE, jsonObject_send, delegate(string obj) {
				JsonObject jsonObject = (JsonObject)SimpleJson.SimpleJson.DeserializeObject (obj);

				if(jsonObject.TryGetValue("result", out result)) {
					if(result) {
						spriteLikeBtn.color = new Color (0f, 0.99215686f, 0.99607843f, 1f);
						isLiked = true;
						labelUserLikes.text = "LIKES : " + (likedCnt + 1);
					} else {
						
					}
				} else {
					
				}
			});
		}
	}

	/// <summary>
	/// Same flow as OnClickLike but for a friend request: success retints the button and sets
	/// isFriended, and no count changes.
	/// </summary>
	public void OnClickRequestFriend () {
		if (!isFriended) {
			objBtnFriend.GetComponent<BoxCollider2D> ().enabled = false;
			spriteFriendBtn.color = new Color (0.28627452f, 0.28627452f, 0.28627452f, 1f);

			JsonObject jsonObject_send = new JsonObject ();
			jsonObject_send.Add ("friendId", currentUser.userId);
			
			bool result = false;
			
			PumpJackManager.socket.request (Config.ROUTE_RCV_REQFRIEND, jsonObject_send, delegate(string obj) {
				JsonObject jsonObject = (JsonObject)SimpleJson.SimpleJson.DeserializeObject (obj);

				if(jsonObject.TryGetValue("result", out result)) {
					if(result) {
						spriteFriendBtn.color = new Color (0f, 0.99215686f, 0.99607843f, 1f);
						isFriended = true;
					} else {
						
					}
				} else {
					
				}
			});
		}
	}
}
