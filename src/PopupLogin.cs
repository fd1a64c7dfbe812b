/*
 * Runs the two login paths, Facebook and guest, and on success stores the returned user and calls
 * the callback given to OpenPopup. Both paths send the platform and app version, plus a push token
 * unless the NOTIFICATION preference is 0. The Facebook path first needs a Facebook login and a
 * Graph API call, then adds the access token. Each reply is parsed as a loose JSON object to look
 * for errorCode; when there is none, it is parsed again as the full user record. OpenPopup must
 * run first, because it assigns comm and the callback.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using AvoEx;
using Facebook.Unity;
using SimpleJson;

public class PopupLogin : MonoBehaviour
{
    public MyEventListener eventListener;

    CommonPopupScript comm;

    /// <summary>
    /// Set by OpenPopup and cleared after its first successful use, so one login runs it at most
    /// once.
    /// </summary>
    Action loginCallback;

    // Child Popup
    public PopupInfo PopupInfo;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OpenPopup(Action cb)
    {
        loginCallback = cb;

        comm = GetComponent<CommonPopupScript>();
        comm.OpenPopup();
    }

    public void ClosePopup()
    {
        comm.ClosePopup();
    }

    /// <summary>
    /// Receives the Facebook login result. If the player is not logged in afterwards, nothing
    /// happens and no loading overlay is shown.
    /// </summary>
    private void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            comm.PumpJackManager.OpenLoading();

            // Go Friends
            FB.API("/me?fields=first_name,friends", HttpMethod.GET, delegate (IGraphResult _result) {
                // The server login request is built inside the Graph API callback, so it is sent
                // only after that call completes.
                JsonObject data = new JsonObject();
                data.Add("platform", Config.CLIENT_PLATFORM);
                data.Add("appVersion", Config.CLIENT_VERSION);
                data.Add("fbAccessToken", AccessToken.CurrentAccessToken.TokenString);

                // Notifications count as allowed unless the stored value is exactly 0. With the
                // default of 1 or any other nonzero value the pushToken key is added; otherwise it
                // is left out.
                bool isPushAllow = (EncryptPrefs.GetInt("NOTIFICATION", 1) == 0) ? false : true;
                if (isPushAllow)
                {
                    data.Add("pushToken", Pushwoosh.Instance.PushToken);
                }

                PumpJackManager.socket.request(Config.ROUTE_LOGIN_FB, data, (obj) =>
                {
                    comm.PumpJackManager.CloseLoading();

                    JsonObject jsonObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);
                    // TryGetValue overwrites this 0 with null when the reply has no errorCode key,
                    // so null means success.
                    object errorCode = 0;
                    jsonObj.TryGetValue("errorCode", out errorCode);

                    if (errorCode != null)
                    {
                        // Only code 401 shows a message, telling the player to upgrade the app.
                        // Any other error code shows nothing, and the callback is not called.
                        if (errorCode.ToString().Equals("401"))
                        {
                            PopupInfo.OpenPopup("Pumpjack Poker", "You have to app upgrade.", null);
                        }
                    }
                    else
                    {
                        // The whole reply deserializes into Config.USER, and its userId and
                        // accessToken are then saved to encrypted prefs.
                        Config.USER = EasyJSON.Serializer.Deserialize<JsonClass.UserInfo>(obj);
                        EncryptPrefs.SetString("UserId", Config.USER.userId);
                        EncryptPrefs.SetString("AccessToken", Config.USER.accessToken);

                        if (loginCallback != null)
                        {
                            loginCallback();
                            loginCallback = null;
                        }
                    }


                });
            });
        }
    }

    public void OnClickLoginFb()
    {
        // Does nothing while the Facebook SDK is not initialized.
        if (FB.IsInitialized)
        {
            // Facebook read permissions requested at login; AuthCallback handles the result.
            var perms = new List<string>() { "public_profile", "email", "user_friends" };

            FB.LogInWithReadPermissions(perms, AuthCallback);
        }
    }

    /// <summary>
    /// Guest login sends the same request body without the Facebook token and handles the reply the
    /// same way as AuthCallback.
    /// </summary>
    public void OnClickPlayGuest()
    {
        comm.PumpJackManager.OpenLoading();

        JsonObject data = new JsonObject();
        data.Add("platform", Config.CLIENT_PLATFORM);
        data.Add("appVersion", Config.CLIENT_VERSION);

        bool isPushAllow = (EncryptPrefs.GetInt("NOTIFICATION", 1) == 0) ? false : true;
        if (isPushAllow)
        {
            data.Add("pushToken", Pushwoosh.Instance.PushToken);
        }

        PumpJackManager.socket.request(Config.ROUTE_LOGIN_GUEST, data, (obj) => {
            comm.PumpJackManager.CloseLoading();

            JsonObject jsonObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);
            object errorCode = 0;
            jsonObj.TryGetValue("errorCode", out errorCode);

            if (errorCode != null)
            {
                if (errorCode.ToString().Equals("401"))
                {
                    PopupInfo.OpenPopup("Pumpjack Poker", "You have to app upgrade.", null);
                }
            }
            else
            {
                Config.USER = EasyJSON.Serializer.Deserialize<JsonClass.UserInfo>(obj);
                EncryptPrefs.SetString("UserId", Config.USER.userId);
                EncryptPrefs.SetString("AccessToken", Config.USER.accessToken);

                if (loginCallback != null)
                {
                    loginCallback();
                    loginCallback = null;
                }
            }
        });
    }

    public delegate void MyEventListener();
}
