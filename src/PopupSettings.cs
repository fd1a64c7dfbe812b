/*
 * Drives the settings popup. OpenPopup fetches the shared popup component, and SetSettings draws
 * the account buttons, user code, client version and the four on/off toggles from Config. Each
 * toggle handler writes the choice to encrypted prefs as 1 or 0, mirrors it into Config.SETTING,
 * repaints its button pair through SetOnOffBtn, and applies any side effect such as volume, a test
 * vibration or push registration. Connecting Facebook runs the login, then AuthCallback, then
 * AssignFacebookAccount, which links the token on the server, logs out of the game and reloads the
 * loading scene.
 */
using System;
using EasyJSON;
using SimpleJson;
using UnityEngine;
using Facebook.Unity;
using AvoEx;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class PopupSettings : MonoBehaviour {
	public delegate void MyEventListener();
	public MyEventListener eventListener;

	CommonPopupScript comm;

	public GameObject objFbConnect;
	public GameObject objFbLogout;
	public GameObject objBtnPromoCode;

	public UISprite spriteSoundsOn;
	public UISprite spriteSoundsOff;
	public UISprite spriteVibrateOn;
	public UISprite spriteVibrateOff;
	public UISprite spriteChatOn;
	public UISprite spriteChatOff;
	public UISprite spriteNotiOn;
	public UISprite spriteNotiOff;

	public UILabel labelSoundsOn;
	public UILabel labelSoundsOff;
	public UILabel labelVibrateOn;
	public UILabel labelVibrateOff;
	public UILabel labelChatOn;
	public UILabel labelChatOff;
	public UILabel labelNotiOn;
	public UILabel labelNotiOff;

	public UILabel labelUserId;
	public UILabel labelVersion;

	public PopupLanguages PopupLanguages;
	public PopupPromoCode PopupPromoCode;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

	public void OpenPopup () {
		comm = GetComponent<CommonPopupScript> ();
		comm.OpenPopup ();

		SetSettings ();
	}

	public void ClosePopup () {
		comm.ClosePopup ();
	}

	/// <summary>
	/// A present Facebook id selects the logout button, otherwise the connect button, and the promo
	/// button follows isPromoVisible. The game-table check runs last, so it overrides both and
	/// hides all three buttons there.
	/// </summary>
	public void SetSettings () {
		if (Config.USER.fbId != null) {
			objFbLogout.SetActive (true);
			objFbConnect.SetActive (false);
		} else {
			objFbConnect.SetActive (true);
			objFbLogout.SetActive (false);
		}

		if (Config.USER.isPromoVisible) {
			objBtnPromoCode.SetActive (true);
		} else {
			objBtnPromoCode.SetActive (false);
		}

		if (SceneManager.GetActiveScene ().name.Equals ("Scene2_GameTable")) {
			objFbConnect.SetActive (false);
			objFbLogout.SetActive (false);
			objBtnPromoCode.SetActive (false);
		}

		labelUserId.text = Config.USER.userCode;
		labelVersion.text = Config.CLIENT_VERSION;

		SetOnOffBtn (Config.SETTING.SOUND, spriteSoundsOn, labelSoundsOn, spriteSoundsOff, labelSoundsOff);
		SetOnOffBtn (Config.SETTING.VIBRATE, spriteVibrateOn, labelVibrateOn, spriteVibrateOff, labelVibrateOff);
		SetOnOffBtn (Config.SETTING.CHAT, spriteChatOn, labelChatOn, spriteChatOff, labelChatOff);
		SetOnOffBtn (Config.SETTING.NOTIFICATION, spriteNotiOn, labelNotiOn, spriteNotiOff, labelNotiOff);
	}

	/// <summary>
	/// After a successful Facebook login, links the account at once if the socket is connected and
	/// a user is loaded. Otherwise it sets doExUserLogin and stores the link call in
	/// afterLoginAction.
	/// </summary>
	void AuthCallback (ILoginResult result) {
		if (FB.IsLoggedIn) {
			if (PumpJackManager.socket != null && PumpJackManager.socket.isConnected && Config.USER != null) {
				AssignFacebookAccount ();
			} else {
				PumpJackManager.doExUserLogin = true;
				PumpJackManager.afterLoginAction = delegate {
					AssignFacebookAccount ();
				};
			}
		} else {
			
		}
	}

	void AssignFacebookAccount () {
		if (FB.IsLoggedIn) {
			FB.API("/me?fields=first_name,friends", HttpMethod.GET, delegate(IGraphResult graphResult) {
				IDictionary<string, object> dict = (Dictionary<string, object>) graphResult.ResultDictionary["friends"];
				JsonObject jo = new JsonObject ();
				// Only the current access token string is sent to link the account.
				jo.Add ("fbAccessToken", AccessToken.CurrentAccessToken.TokenString);

				PumpJackManager.socket.request (Config.ROUTE_ASSIGN_FB, jo, delegate(string obj) {
					JsonObject assignReply = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);

					bool assigned = false;

					if(assignReply.TryGetValue("result", out assigned)) {
						
					}

					// The game logout is requested whatever the link result was; the two result
					// flags then choose the outcome.
					PumpJackManager.socket.request (Config.ROUTE_LOGOUT_GAME, null, delegate(string logoutObj) {
						JsonObject jsonObject = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(logoutObj);

						bool loggedOut = false;

						if(jsonObject.TryGetValue("result", out loggedOut)) {
							
						}

						// If linked and logged out, reload the loading scene. If only logged out,
						// user data is parsed from the link reply and its id and access token are
						// saved before the same reload. If not logged out, nothing follows.
						if (assigned && loggedOut) {
							SceneManager.LoadSceneAsync ("Scene0_Loading");
						} else if (loggedOut) {
							Config.USER = Serializer.Deserialize<JsonClass.UserInfo> (obj);
							EncryptPrefs.SetString ("UserId", Config.USER.userId);
							EncryptPrefs.SetString ("AccessToken", Config.USER.accessToken);
							SceneManager.LoadSceneAsync ("Scene0_Loading");
						} else {
							
						}
					});
				});
			}, (IDictionary<string, string>)null);
		} else {

		}
	}

	public void OnClickFbConnect () {
		if (FB.IsInitialized) {
			List<string> perms = new List<string>() {"public_profile", "email", "user_friends"};
			FB.LogInWithReadPermissions(perms, AuthCallback);
		} else {

		}
	}

	/// <summary>
	/// Clears the saved id and token only after the server answers the logout, signs out of
	/// Facebook if signed in, then reloads the loading scene.
	/// </summary>
	public void OnClickFbLogout () {
		PumpJackManager.socket.request (Config.ROUTE_LOGOUT_GAME, null, delegate(string obj) {
			EncryptPrefs.SetString ("UserId", string.Empty);
			EncryptPrefs.SetString ("AccessToken", string.Empty);
			
			if (FB.IsLoggedIn) {
				FB.LogOut ();
			}
			
			SceneManager.LoadSceneAsync ("Scene0_Loading");
		});
	}

	public void OnClickTutorial () {
		Application.OpenURL("http://www.poker-site.example/poker_tutorial");
	}

	public void OnClickLanguage () {
		PopupLanguages.OpenPopup ();
	}

	public void OnClickContact () {
		Application.OpenURL("http://poker-site.example/index.php");
	}

	public void OnClickCommunity () {
		Application.OpenURL("https://www.facebook.com/examplepage/");
	}

	public void OnClickPromoCode () {
		PopupPromoCode.OpenPopup ();
	}

	public void OnClickTermsAndPrivacy () {
		Application.OpenURL("http://www.poker-site.example/service");
	}

	/// <summary>
	/// Config is updated before SetVolume reads Config.SETTING.SOUND, so the sound manager receives
	/// the new value; the same holds for the off handler.
	/// </summary>
	public void OnClickSoundOn () {
		EncryptPrefs.SetInt ("SOUND", 1);
		Config.SETTING.SOUND = true;
		SetOnOffBtn (true, spriteSoundsOn, labelSoundsOn, spriteSoundsOff, labelSoundsOff);
		GameObject.Find("SoundsManager").GetComponent<SoundsManager>().SetVolume (Config.SETTING.SOUND);
	}

	public void OnClickSoundOff () {
		EncryptPrefs.SetInt ("SOUND", 0);
		Config.SETTING.SOUND = false;
		SetOnOffBtn (false, spriteSoundsOn, labelSoundsOn, spriteSoundsOff, labelSoundsOff);
		GameObject.Find("SoundsManager").GetComponent<SoundsManager>().SetVolume (Config.SETTING.SOUND);
	}

	public void OnClickVibrateOn () {
		EncryptPrefs.SetInt ("VIBRATE", 1);
		Config.SETTING.VIBRATE = true;
		SetOnOffBtn (true, spriteVibrateOn, labelVibrateOn, spriteVibrateOff, labelVibrateOff);
		// Enabling vibration gives one vibration as feedback; the off handler has none.
		Utils.Vibrate ();
	}

	public void OnClickVibrateOff () {
		EncryptPrefs.SetInt ("VIBRATE", 0);
		Config.SETTING.VIBRATE = false;
		SetOnOffBtn (false, spriteVibrateOn, labelVibrateOn, spriteVibrateOff, labelVibrateOff);
	}

	public void OnClickChatOn () {
		EncryptPrefs.SetInt ("CHAT", 1);
		Config.SETTING.CHAT = true;
		SetOnOffBtn (true, spriteChatOn, labelChatOn, spriteChatOff, labelChatOff);
	}

	public void OnClickChatOff () {
		EncryptPrefs.SetInt ("CHAT", 0);
		Config.SETTING.CHAT = false;
		SetOnOffBtn (false, spriteChatOn, labelChatOn, spriteChatOff, labelChatOff);
	}

	public void OnClickNotiOn () {
		EncryptPrefs.SetInt ("NOTIFICATION", 1);

		Config.SETTING.NOTIFICATION = true;
		SetOnOffBtn (true, spriteNotiOn, labelNotiOn, spriteNotiOff, labelNotiOff);
		// Push registration follows the setting: enabling registers, and disabling unregisters.
		Pushwoosh.Instance.RegisterForPushNotifications ();
	}

	public void OnClickNotiOff () {
		EncryptPrefs.SetInt ("NOTIFICATION", 0);
		Config.SETTING.NOTIFICATION = false;
		SetOnOffBtn (false, spriteNotiOn, labelNotiOn, spriteNotiOff, labelNotiOff);
		Pushwoosh.Instance.UnregisterForPushNotifications ();
	}

	/// <summary>
	/// Highlights the chosen side; tf true highlights On. The active button gets a white gradient
	/// fill with black text, and the other a flat dark fill of 33, 34, 39 out of 255 with white
	/// text.
	/// </summary>
	public void SetOnOffBtn (bool tf, UISprite onBtn, UILabel onLabel, UISprite offBtn, UILabel offLabel) {
		if (tf) {
			onBtn.applyGradient = true;
			onBtn.color = new Color (1f, 1f, 1f);
			onLabel.color = new Color (0f, 0f, 0f);
			offBtn.applyGradient = false;
			offBtn.color = new Color (33f/255f, 34f/255f, 39f/255f);
			offLabel.color = new Color (1f, 1f, 1f);
		} else {
			onBtn.applyGradient = false;
			onBtn.color = new Color (33f/255f, 34f/255f, 39f/255f);
			onLabel.color = new Color (1f, 1f, 1f);
			offBtn.applyGradient = true;
			offBtn.color = new Color (1f, 1f, 1f);
			offLabel.color = new Color (0f, 0f, 0f);
		}
	}
}
