/*
 * Drives the lobby screen. On load it asks the server over PumpJackManager.socket for user info,
 * store items, tournaments and stakes, then fills the lobby labels and popups from the replies and
 * decides whether to show the notice popup. RefreshLobbyInfo reruns the user-info and store
 * requests; with isReloaded true it does not fetch the profile picture again, and it calls its
 * callback once both replies have arrived. Store purchases arrive through onSuccessGoogleIAP,
 * which forwards each one to the server and consumes it only after the server accepts it. Rewarded
 * ads use a two-step exchange: a key is fetched before the ad plays, and after the ad finishes
 * that key is sent back encrypted to claim the reward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Prime31;
using SimpleJson;
using Facebook.Unity;
using System.Security.Cryptography;
using UnityEngine.SceneManagement;
using EasyJSON;
using System.Net.Sockets;
using UnityEngine.Advertisements;

public class LobbyManager : MonoBehaviour {

	/// <summary>
	/// Every server call and popup in this class goes through this object, including the socket and
	/// the store helper.
	/// </summary>
	public PumpJackManager	PumpJackManager;

	public UITexture 		textureUserImage;
	public UILabel 			labelUserLevel;
	public UILabel 			labelUserChips;
	public UILabel 			labelFriendCnt;
	public UILabel 			labelMsgCnt;
	public UISprite 		spriteVipLevel;

	public GameObject		objFriendCntBox;
	public GameObject 		objMsgCntBox;

	public GameObject		objPanelTournament;

	public GameObject 		objBtnAdv;

	/// <summary>
	/// Chip count currently shown in labelUserChips, as a plain integer string. SetLobbyInfo parses
	/// it as the start of the next count-up, so the first refresh counts up from 0.
	/// </summary>
	public string 			chips = "0";

	//프로모션 리스트
	public List<string>		promoList = new List<string>();

	/// <summary>
	/// Unity runs this after Awake and OnEnable. The notice popup opens when NOTICE_TIME is
	/// "0/0/0", or when its year part is before the current year. Failing that, it opens when the
	/// month part is before the current month, and failing that, when the day part is before today.
	/// Each part goes through Convert.ToInt32, so all three must be numeric.
	/// </summary>
	void Start () {
		RefreshLobbyInfo (false, null);
		GetTournamentInfo ();
		GetStakesInfo ();

		//팝업 체크
		if (Config.SETTING.NOTICE_TIME.Equals ("0/0/0")) {
			PumpJackManager.PopupNotice.OpenPopup ();
		} else {
			string[] time = Config.SETTING.NOTICE_TIME.Split ('/');

			if (Convert.ToInt32 (time [0]) < DateTime.Now.Year) {
				PumpJackManager.PopupNotice.OpenPopup ();
			} else {
				if (Convert.ToInt32 (time [1]) < DateTime.Now.Month) {
					PumpJackManager.PopupNotice.OpenPopup ();
				} else {
					if (Convert.ToInt32 (time [2]) < DateTime.Now.Day) {
						PumpJackManager.PopupNotice.OpenPopup ();
					}
				}
			}
		}

		// This needs an active object named SoundsManager in the scene. The same lookup is
		// repeated for each sound call in this class.
		GameObject.Find ("SoundsManager").GetComponent<SoundsManager>().CheckBgm ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// This pairs with OnDisable, so StartEvent and DeleteEvent calls stay balanced as the lobby is
	/// enabled and disabled.
	/// </summary>
	void OnEnable() {
		PumpJackManager.googleIAP.StartEvent ();
	}

	void OnDisable() {
		PumpJackManager.googleIAP.DeleteEvent ();
	}

	/// <summary>
	/// Unity calls Awake before OnEnable, so googleIAP exists and has its purchase listener set
	/// before OnEnable calls StartEvent on it.
	/// </summary>
	void Awake() {
		//구글 인앱 구매 초기화
		PumpJackManager.googleIAP = new GoogleInApp ();
		PumpJackManager.googleIAP.purchaseListener = onSuccessGoogleIAP;
		PumpJackManager.googleIAP.Init ();
	}

	/// <summary>
	/// Sends one request per purchase, carrying its signed data, signature, order id and product
	/// id. While the socket is missing or disconnected nothing is sent, and purchasedList is left
	/// as it is.
	/// </summary>
	public void onSuccessGoogleIAP(List<GooglePurchase> purchasedList) {
		//서버에 결제 전송
		if (PumpJackManager.socket == null || !PumpJackManager.socket.isConnected) {
			return;
		}

		for (int i = 0; i < purchasedList.Count; i++) {
			//JSON 정제, 요청 중.
			JsonObject json = new JsonObject ();
			json.Add ("signed_data", purchasedList [i].originalJson);
			json.Add ("signature", purchasedList [i].signature);
			json.Add ("orderId", purchasedList [i].orderId);
			json.Add ("productId", purchasedList [i].productId);

			//결제 성공 후 요청.
			PumpJackManager.socket.request (Config.ROUTE_RCV_GOOGLEIAP, json, 
				delegate(string obj) {
					JsonObject resultMsg = (JsonObject) SimpleJson.SimpleJson.DeserializeObject (obj);

					bool result = false;
					string rewardChips = string.Empty;
					string bonusRate = string.Empty;
					string totalReward = string.Empty;
					string productId = string.Empty;
					int gainedVipPoint = 0;

					if (Utilities.TryGetValue<bool> (resultMsg, "result", out result)) {}
					if (Utilities.TryGetValue<string> (resultMsg, "rewardChips", out rewardChips)) {}
					if (Utilities.TryGetValue<string> (resultMsg, "bonusRate", out bonusRate)) {}
					if (Utilities.TryGetValue<string> (resultMsg, "totalReward", out totalReward)) {}
					if (Utilities.TryGetValue<string> (resultMsg, "productId", out productId)) {}
					if (Utilities.TryGetValue<int> (resultMsg, "gainedVipPoint", out gainedVipPoint)) {}

					// Missing reply fields keep their defaults, so a reply without result leaves
					// the purchase unconsumed. Consumption uses the productId echoed back by the
					// server.
					if (result) {
						Prime31.GoogleIAB.consumeProduct(productId);
						PumpJackManager.PopupSuccess.OpenPopup ("P", string.Empty, rewardChips, bonusRate, totalReward, gainedVipPoint);
					} else {
					}
				}
			);
		}

		// The list is cleared right after the requests are sent, without waiting for their
		// replies.
		PumpJackManager.googleIAP.purchasedList.Clear ();
	}

	/// <summary>
	/// Both reply handlers capture isMyInfoDone and isIapDone. Each handler sets its own flag and
	/// then checks both, so cb runs once, from whichever reply arrives second; cb may be null.
	/// </summary>
	public void RefreshLobbyInfo(bool isReloaded, Action cb) {
		bool isMyInfoDone = false;
		bool isIapDone = false;

		//광고 확인
		if (Advertisement.IsReady("rewardedVideo")) {
			// The ad button reflects ad readiness only at the moment of this call.
			objBtnAdv.SetActive (true);
		} else {
			objBtnAdv.SetActive (false);
		}


		//프로모션 코드 입력 확인
		FB.GetAppLink(delegate (IAppLinkResult result) {
			if(result != null && result.Url != null && !result.Url.Equals(string.Empty)) {
				Uri myuri = new Uri (result.Url);

				// Links with the mockurl scheme are ignored. Otherwise the promoCode query value
				// is read, and a missing value is treated as empty.
				if (!myuri.Scheme.Equals ("mockurl")) {
					string promoStr = string.Empty;
					promoStr = System.Web.HttpUtility.ParseQueryString (myuri.Query).Get ("promoCode") ?? string.Empty;

					// promoList holds codes this instance has already checked, so repeated
					// refreshes check a code from the app link only once. An empty code is never
					// checked or stored.
					bool isExist = false;

					//중복되는 지 체크
					if (promoList.Count > 0 && promoStr != string.Empty) {
						for (int i = 0; i < promoList.Count; i++) {
							if (promoList [i].Equals (promoStr)) {
								isExist = true;
							}
						}

						//중복되지 않은 프로모 코드는 이벤트 체크.
						if (!isExist) {
							this.PumpJackManager.PopupSettings.PopupPromoCode.CheckPromoCode (promoStr, false);
							promoList.Add (promoStr);
						}
					} else {
						if (promoStr != string.Empty) {
							this.PumpJackManager.PopupSettings.PopupPromoCode.CheckPromoCode (promoStr, false);
							promoList.Add (promoStr);
						}
					}
				}
			}
		});

		PumpJackManager.socket.request (Config.ROUTE_GET_MYINFO, null, delegate(string obj) {
			isMyInfoDone = true;

			// Config.USER is replaced before SetLobbyInfo reads it.
			Config.USER = Serializer.Deserialize<JsonClass.UserInfo>(obj);

			SetLobbyInfo(isReloaded);

			if (isMyInfoDone && isIapDone && cb != null) {
				cb ();
			}

			// labelChipList is indexed by the length of spinRewardList, so it needs at least as
			// many labels as rewards sent by the server.
			for (int i = 0; i < Config.USER.spinRewardList.Length; i++) {
				PumpJackManager.PopupSpin.labelChipList [i].text = "$" + Utils.ConvertChipsStringToString (Config.USER.spinRewardList [i].ToString(), 4);
			}

			// The daily bonus popup opens on every refresh whose reply has attendance.isRcv set to
			// true.
			if (Config.USER.attendance.isRcv) {
				PumpJackManager.PopupDailyBonus.OpenPopup ();
			}
		});

		PumpJackManager.socket.request (Config.ROUTE_GET_IAP, null, delegate(string obj) {
			isIapDone = true;

			JsonClass.IapInfo[] iapInfo = Serializer.Deserialize<JsonClass.IapInfo[]>(obj);

			PumpJackManager.PopupChipStore.SetChipStore(iapInfo);

			if (isMyInfoDone && isIapDone && cb != null) {
				cb ();
			}
		});

		//서버 공지
		PumpJackManager.socket.On (Config.EVT_ON_BROADCAST, delegate(string obj) {
			// msg and time stay empty strings when the broadcast lacks them. time is passed to
			// Convert.ToSingle, so it must be numeric text.
			object message = string.Empty;

			object time = string.Empty;

			JsonObject resultMsg = (JsonObject) SimpleJson.SimpleJson.DeserializeObject (obj);

			if (resultMsg.TryGetValue ("msg", out message)) {

			}

			if (resultMsg.TryGetValue ("time", out time)) {

			}

			GameObject.Find ("SoundsManager").GetComponent<SoundsManager>().PlayAudioRaiseMax ();

			PumpJackManager.OpenLineNotice (message.ToString (), Convert.ToSingle(time.ToString()), 1f);
		});			
	}

	public void GetTournamentInfo() {
		// The reply array goes straight to the tournaments popup; nothing in this class waits on
		// it.
		PumpJackManager.socket.request (Config.ROUTE_GET_TOURNAMENTINFO, null, delegate(string obj) {
			JsonClass.TournamentInfo[] TournamentInfo = Serializer.Deserialize<JsonClass.TournamentInfo[]>(obj);

			PumpJackManager.PopupTournaments.InputTournamentInfo(TournamentInfo);
		});
	}

	public void GetStakesInfo() {
		PumpJackManager.socket.request (Config.ROUTE_GET_STAKESINFO, null, delegate(string obj) {
			JsonClass.StakesInfo[] StakesInfo = Serializer.Deserialize<JsonClass.StakesInfo[]>(obj);

			PumpJackManager.PopupGameSelection.InputStakesInfo(StakesInfo);
		});		
	}


	/// <summary>
	/// Counts the chip label from oldValue to newValue in 20 steps about 0.01 s apart. The step is
	/// diff / 20 with integer division, and the remainder appears only at the last step. For
	/// example, from 0 to 1005 the step is 50, the last step reaches 1000, and the i == 19 branch
	/// sets 1005 in the same frame. Decreasing values work the same way.
	/// </summary>
	public IEnumerator IncrementAnimation(long oldValue, long newValue)
	{
		long diff = (newValue - oldValue);
		long increValue = diff / 20;

		for (int i = 0; i < 20; i++) {
			long value = oldValue + increValue;

			chips = value.ToString ();
			labelUserChips.text = "$" + Utils.ConvertChipsStringToString (chips, 6) + string.Empty;
			oldValue = value;

			if (i == 19) {
				labelUserChips.text = "$" + Utils.ConvertChipsStringToString (newValue.ToString (), 6) + string.Empty;
				chips = newValue.ToString ();
			}

			yield return new WaitForSeconds (0.01f);
		}
	}

	public void SetLobbyInfo( bool isReloaded ) {
		labelUserLevel.text = Config.USER.level + string.Empty;

		if (Config.USER.chips != null) {
			// When Config.USER.chips is null the count-up is skipped and $0 is shown, but chips
			// keeps its old value.
			StartCoroutine (IncrementAnimation (Convert.ToInt64 (chips), Convert.ToInt64 (Config.USER.chips)));
		} else {
			labelUserChips.text = "$0";
		}

		// The badges are hidden when a count is zero; the labels below are set either way.
		if (Config.USER.msgCnt.Equals (0)) {
			objMsgCntBox.SetActive (false);
		} else {
			objMsgCntBox.SetActive (true);
		}

		if (Config.USER.friendCnt.Equals (0)) {
			objFriendCntBox.SetActive (false);
		} else {
			objFriendCntBox.SetActive (true);
		}

		labelMsgCnt.text = Config.USER.msgCnt + string.Empty;
		labelFriendCnt.text = Config.USER.friendCnt + string.Empty;

		// The atlas must contain a sprite named vip_ followed by the lowercased VIP level.
		spriteVipLevel.spriteName = "vip_" + Config.USER.vipLevel.ToLower ();

		//스핀 타이머
		PumpJackManager.PopupSpin.SetSpinTimer(Config.USER.spinRemainedTime);

		// The profile picture is fetched only on a first load and only when fbId is set.
		if (Config.USER.fbId != null && !isReloaded) {
			StartCoroutine (Utils.SetFacebookImage (Config.USER.fbId, this.textureUserImage));
		}

		MoveTournamentPanel ();
	}

	public void MoveTournamentPanel() {
		// Enabling the SpringPanel after setting target and strength makes it move the tournament
		// panel to y = -142.
		objPanelTournament.GetComponent<SpringPanel> ().target = new Vector3 (0, -142, 0);
		objPanelTournament.GetComponent<SpringPanel> ().strength = 5;
		objPanelTournament.GetComponent<SpringPanel> ().enabled = true;
	}

	public void OnClickThumbnail() {
		if (Config.USER.userId != null) {
			PumpJackManager.PopupPlayerInfo.OpenPopup(Config.USER.userId);
		}
	}

	public void OnClickVip() {
		PumpJackManager.PopupVipRewards.OpenPopup ();
	}

	public void OnClickSetting() {
		PumpJackManager.PopupSettings.OpenPopup ();
	}

	public void OnClickMessages() {
		PumpJackManager.PopupMessage.OpenPopup ();
	}

	public void OnClickPlayNow() {
		PumpJackManager.OpenLoading ();

		PumpJackManager.socket.request (Config.ROUTE_RCV_PLAYNOW, null, delegate(string obj) {
			bool result = false;
			object errorCode = string.Empty;
			JsonObject resultMsg = (JsonObject) SimpleJson.SimpleJson.DeserializeObject (obj);

			if (resultMsg.TryGetValue ("errorCode", out errorCode)) {}

			// A reply with no errorCode, or a null one, falls through to the default case.
			if (errorCode == null) {
				errorCode = string.Empty;
			}

			switch (errorCode.ToString()) {
				//칩 부족.
				case "100":
					PumpJackManager.CloseLoading ();					
					PumpJackManager.OpenPopupInfo (Localization.Get("Popup_Messages_Title"), Localization.Get("Translation_9"), null);
				break;
				//안드로이드 내장 결제가 실행되었을 때,또는 네트워크 에러.
				case "601":
					PumpJackManager.CloseLoading ();					
					// After the player confirms, socket event handlers are cleared before the
					// lobby scene reloads.
					PumpJackManager.OpenPopupInfo (Localization.Get("Popup_Messages_Title"), Localization.Get("Translation_4"), delegate() {
						PumpJackManager.socket.ClearEvent();
						SceneManager.LoadSceneAsync("Scene1_Lobby");
					});
				break;
				default:

					// The table scene opens only when result is present and true. Otherwise the
					// loading screen closes.
					if (Utilities.TryGetValue<bool> (resultMsg, "result", out result)) {
						if (result) {
							SceneManager.LoadSceneAsync("Scene2_GameTable");
						} else {
							PumpJackManager.CloseLoading ();
						}
					} else {
						PumpJackManager.CloseLoading ();
					}
					
				break;
			}
		});
	}

	public void OnClickSelectStakes() {
		PumpJackManager.PopupGameSelection.OpenPopup ();
	}

	public void OnClickBetSociety() {
		PumpJackManager.PopupDailyMission.OpenPopup ();
	}

	public void OnClickLeaderboard() {
		PumpJackManager.PopupLeaderboard.OpenPopup ();
	}

	public void OnClickFriends() {
		PumpJackManager.PopupFriends.OpenPopup ();
	}

	public void OnClickGetChips() {
		PumpJackManager.PopupChipStore.OpenPopup ();
	}

 	public void OnClickTournament(GameObject obj) {
		// 7 means no match. Names ObjTournament1 to ObjTournament6 map to 0 to 5; for example,
		// ObjTournament3 leaves "3" and gives position 2. Any other name opens nothing.
		int position = 7;

		switch(obj.name.Replace("ObjTournament", string.Empty)) {
			case "1":
				position = 0;
			break;
			case "2":
				position = 1;
			break;
			case "3":
				position = 2;
			break;
			case "4":
				position = 3;
			break;
			case "5":
				position = 4;
			break;
			case "6":
				position = 5;
			break;
			default:
			break;
		}

		if (position != 7) {
			PumpJackManager.PopupTournaments.OpenPopup (position);	
		}
	}

	#region 광고
	public void OnClickAdv()
	{
		GameObject.Find ("SoundsManager").GetComponent<SoundsManager>().PlayAudioBtn ();

		PumpJackManager.PopupAdv.OpenPopup ();
	}

	/// <summary>
	/// First step of the ad reward: asks the server for a key with isReqKey true, stores it in
	/// advKey, and only then shows the ad. If no rewarded video is ready, nothing happens beyond
	/// closing the popup.
	/// </summary>
	public void OnClickAdvWatch()
	{
		PumpJackManager.PopupAdv.ClosePopup ();

		GameObject.Find ("SoundsManager").GetComponent<SoundsManager>().PlayAudioBtn ();

		if (Advertisement.IsReady("rewardedVideo")) {
			//요청
			JsonObject json = new JsonObject ();

			json.Add("isReqKey", true);
			json.Add ("encKey", string.Empty);

			PumpJackManager.socket.request (Config.ROUTE_RCV_ADV, json, 
				delegate(string obj) {
					JsonObject resultMsg = (JsonObject) SimpleJson.SimpleJson.DeserializeObject (obj);

					string key = string.Empty;

					if (Utilities.TryGetValue<string>(resultMsg, "key", out key)) {
					}
					
					// A reply without key leaves advKey empty.
					advKey = key.ToString();

					var options = new ShowOptions { resultCallback = HandleShowResult };

					Advertisement.Show("rewardedVideo", options);
				}
			);
		}
	}

	/// <summary>
	/// Because this is static, one key is shared by all instances and survives a lobby reload until
	/// RequestAdReward reads it.
	/// </summary>
	private static string advKey = string.Empty;

	/// <summary>
	/// The loading screen closes whatever the outcome. Only a finished ad claims the reward: at
	/// once when the socket is connected and user info is loaded, otherwise later through
	/// afterLoginAction.
	/// </summary>
	void HandleShowResult (ShowResult result)
	{
		PumpJackManager.CloseLoading ();
		switch (result)
		{
		case ShowResult.Finished:
			//success
			if (PumpJackManager.socket != null && PumpJackManager.socket.isConnected && Config.USER != null) {
				RequestAdReward ();
			} else {
				//로그인 중 실행 될 시.
				PumpJackManager.afterLoginAction = RequestAdReward;
			}

			break;
		case ShowResult.Skipped:
			break;
		case ShowResult.Failed:
			break;
		}
	}

	/// <summary>
	/// Second step of the ad reward: sends advKey encrypted with Config.AES_KEY and isReqKey false.
	/// The W success popup shows amt only when result is true.
	/// </summary>
	private void RequestAdReward() {
		//요청
		JsonObject json = new JsonObject ();

		json.Add("isReqKey", false);
		json.Add ("encKey", Utils.AESEncrypt256 (advKey, Config.AES_KEY));

		PumpJackManager.socket.request (Config.ROUTE_RCV_ADV, json, 
			delegate(string obj) {
				JsonObject resultMsg = (JsonObject) SimpleJson.SimpleJson.DeserializeObject (obj);

				bool result = false;
				string amt = string.Empty;

				if (Utilities.TryGetValue<bool>(resultMsg, "result", out result)) {}
				if (Utilities.TryGetValue<string>(resultMsg, "amt", out amt)) {}

				if (result) {
					PumpJackManager.PopupSuccess.OpenPopup ("W", string.Empty, string.Empty, string.Empty, amt, 0);
				}
			}
		);
	}
	#endregion
}
