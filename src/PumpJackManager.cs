/*
 * Drives the client's connection and login against a Pomelo game server, then routes the player to
 * the right scene. ConnectGateServer first asks the gate over HTTPS for a host and port, which are
 * cached in Config so later calls skip the gate. ConnectServer then opens the shared static
 * socket. When the socket opens, it either shows tap-to-play on the loading scene or runs doLogin,
 * whose result feeds doAfterLoginProc. The static afterLoginAction and doExUserLogin let other
 * code steer the next login. Pausing disconnects and clears Config.USER, and resuming reconnects
 * through the same chain.
 */
using System;
using SimpleJson;
using P31RestKit;
using System.Security.Cryptography;
using UnityEngine;
using BestHTTP;
using UnityEngine.SceneManagement;
using System.Text;
using pomeloUnityClient;
using EasyJSON;
using UnityEngine.Advertisements;

public class PumpJackManager : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every instance and by other code. ConnectServer assigns it from
    /// PomeloClient.getInstance(), and it stays null until the first connect.
    /// </summary>
    public static PomeloClient socket = null;

    public LoadingManager LoadingManager;
    public LobbyManager LobbyManager;
    public GameManager GameManager;
    public bool isPause = false;
    public PopupLogin PopupLogin;
    public PopupAdv PopupAdv;
    public PopupGameSelection PopupGameSelection;
    public PopupBuyIn PopupBuyIn;
    public PopupTournaments PopupTournaments;
    public PopupMessages PopupMessage;
    public PopupLeaderboard PopupLeaderboard;
    public PopupFriends PopupFriends;
    public PopupPlayerInfo PopupPlayerInfo;
    public PopupVipRewards PopupVipRewards;
    public PopupChipStore PopupChipStore;
    public PopupSettings PopupSettings;
    public PopupSuccess PopupSuccess;
    public PopupSpin PopupSpin;
    public PopupNotice PopupNotice;
    public PopupDailyMission PopupDailyMission;
    public PopupDailyBonus PopupDailyBonus;
    public PopupSidePopup PopupSidePopup;
    public PopupGameInfo PopupGameInfo;
    public PopupTournamentWaiting PopupTournamentWaiting;
    public PopupTournamentResult PopupTournamentResult;
    public PopupExit PopupExit;

    /// <summary>
    /// Static, so its purchasedList outlives scene changes. After a lobby refresh that follows
    /// login, any entries are handed to LobbyManager.onSuccessGoogleIAP.
    /// </summary>
    public static GoogleInApp googleIAP;
    /// <summary>
    /// When true, the next doLogin uses the auto-login route even if Facebook is logged in. Every
    /// login response resets it to false.
    /// </summary>
    public static bool doExUserLogin = false;

    /// <summary>
    /// One-shot hook: after a successful login, doAfterLoginProc runs it instead of the usual scene
    /// routing, then clears it.
    /// </summary>
    public static Action afterLoginAction = null;

    // 초기화
    void Start()
    {
        // Keeps the device screen from dimming or locking while the app runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void Update()
    {
        // On Android the back button arrives as Escape. The exit popup is told whether the player
        // is at the game table.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            if (SceneManager.GetActiveScene().name.Equals("Scene2_GameTable"))
            {
                PopupExit.OpenPopup(true);
            }
            else
            {
                PopupExit.OpenPopup(false);
            }
        }
    }

    /// <summary>
    /// Stores a numeric language code from 0 to 7 in encrypted prefs and sets Localization.language
    /// to the matching enum name. Any system language without a case, English included, falls to
    /// code 0 and English.
    /// </summary>
    public void SetLanguage()
    {
        // Determine which system language is using
        switch (Application.systemLanguage)
        {
            // in case of Russian
            case SystemLanguage.Russian:
                AvoEx.EncryptPrefs.SetInt("LANGUAGE", 1);
                Localization.language = SystemLanguage.Russian.ToString();
                break;

            // in case of Portuguese
            case SystemLanguage.Portuguese:
                AvoEx.EncryptPrefs.SetInt("LANGUAGE", 2);
                Localization.language = SystemLanguage.Portuguese.ToString();
                break;

            // in case of Indonesian
            case SystemLanguage.Indonesian:
                AvoEx.EncryptPrefs.SetInt("LANGUAGE", 3);
                Localization.language = SystemLanguage.Indonesian.ToString();
                break;

            // in case of Thai
            case SystemLanguage.Thai:
                AvoEx.EncryptPrefs.SetInt("LANGUAGE", 4);
                Localization.language = SystemLanguage.Thai.ToString();
                break;

            // in case of Spanish
            case SystemLanguage.Spanish:
                AvoEx.EncryptPrefs.SetInt("LANGUAGE", 5);
                Localization.language = SystemLanguage.Spanish.ToString();
                break;

            // in case of Italian
            case SystemLanguage.Italian:
                AvoEx.EncryptPrefs.SetInt("LANGUAGE", 6);
                Localization.language = SystemLanguage.Italian.ToString();
                break;

            // in case of German
            case SystemLanguage.German:
                AvoEx.EncryptPrefs.SetInt("LANGUAGE", 7);
                Localization.language = SystemLanguage.German.ToString();
                break;

            // for other cases (in case of English)
            default:
                AvoEx.EncryptPrefs.SetInt("LANGUAGE", 0);
                Localization.language = SystemLanguage.English.ToString();
                break;
        }
    }

    // 서버 중개 프로세스 연결
    public void ConnectGateServer(Action<bool> cb, bool doAutoLogin = true)
    {
        // The loading scene has its own loading and tap-to-play groups, so the overlay is shown
        // only in other scenes.
        if (!SceneManager.GetActiveScene().name.Equals("Scene0_Loading"))
        {
            OpenLoading();
        }

        // 서버점검중인지 확인하기 위한 테스트 접속
        if (Config.SERVER_HOST == null)
        {
            // The gate is asked only while Config.SERVER_HOST is null. Once it supplies a host,
            // later calls go straight to ConnectServer.
            HTTPRequest request = new HTTPRequest(new Uri("https://" + Config.GATE_SERVER_HOST + ":" + Config.GATE_SERVER_PORT), (originalRequest, response) =>
            {
                // On a failed or missing response cb is never called. On the loading scene
                // tap-to-play is shown again so the player can retry; elsewhere the overlay is
                // closed before the error popup.
                if (response == null || !response.IsSuccess)
                {
                    if (SceneManager.GetActiveScene().name.Equals("Scene0_Loading"))
                    {
                        LoadingManager.objGroupLoading.SetActive(false);
                        LoadingManager.objGroupTapToPlay.SetActive(true);
                    }
                    else
                    {
                        CloseLoading();
                    }
                    OpenPopupInfo(Localization.Get("Translation_7"), Localization.Get("Translation_6"), null);
                    return;
                }

                JsonObject jsonObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(response.DataAsText);
                object host = null;
                object port = 0;
                object errorCode = string.Empty;
                jsonObj.TryGetValue("errorCode", out errorCode);
                // TryGetValue leaves null both when the key is absent and when the JSON value is
                // null. Mapping that to an empty string lets ToString run and sends the response
                // to the default case.
                if (errorCode == null) errorCode = string.Empty;
                switch (errorCode.ToString())
                {
                    // 서버 점검 중일때
                    case "100":
                        if (!SceneManager.GetActiveScene().name.Equals("Scene0_Loading"))
                        {
                            CloseLoading();
                        }
                        // As with a failed request, cb is not called here.
                        OpenPopupInfo(Localization.Get("Popup_Messages_Title"), Localization.Get("Translation_9"), null);
                        break;
                    default:
                        jsonObj.TryGetValue("host", out host);
                        jsonObj.TryGetValue("port", out port);
                        Config.SERVER_HOST = host.ToString();
                        // The port may arrive as a JSON number or a string. Converting through
                        // ToString accepts either: 3014 and "3014" both become 3014.
                        Config.SERVER_PORT = Convert.ToInt32(port.ToString());

                        // 서버접속
                        ConnectServer(cb, doAutoLogin);
                        break;
                }

            });
            request.Send();
        }
        else
        {
            // 서버접속
            ConnectServer(cb, doAutoLogin);
        }
    }

    // 서버 연결
    public void ConnectServer(Action<bool> cb, bool doAutoLogin = true)
    {
        if (!SceneManager.GetActiveScene().name.Equals("Scene0_Loading"))
        {
            OpenLoading();
        }

        // 서버 접속
        socket = PomeloClient.getInstance();

        // Reconnect attempts and errors both show the reconnect overlay, but only while the socket
        // reports it is not connected.
        socket.setReconnectAttemptEventListener((str) =>
        {
            if (!socket.isConnected)
            {
                OpenReconnect();
            }
        });
        socket.setErrorEventListener((str) =>
        {
            if (!socket.isConnected)
            {
                OpenReconnect();
            }
        });
        // A closed connection ends the session: the overlays are cleared and the popup's callback
        // quits the app.
        socket.setCloseEventListener((str) =>
        {
            CloseLoading();
            CloseReconnect();
            OpenPopupInfo(Localization.Get("Popup_Messages_Title"), Localization.Get("Translation_10"), () =>
            {
                Application.Quit();
            });
        });
        socket.setOpenEventListener((str) =>
        {
            if (SceneManager.GetActiveScene().name.Equals("Scene0_Loading"))
            {
                // On the loading scene login waits for the player's tap, so auto-login is switched
                // off whatever the argument was.
                doAutoLogin = false;
            }

            if (!doAutoLogin)
            {
                if (SceneManager.GetActiveScene().name.Equals("Scene0_Loading"))
                {
                    LoadingManager.objGroupLoading.SetActive(false);
                    LoadingManager.objGroupTapToPlay.SetActive(true);
                }
                else
                {
                    CloseLoading();
                }               
                CloseReconnect();
                cb(true);
                // doAutoLogin is the captured parameter, so restoring it to true makes any later
                // open event through this listener log in automatically. cb is called only on this
                // branch; the auto-login path reports through doAfterLoginProc instead.
                doAutoLogin = true;
                return;
            }

            doLogin((loginResult) =>
            {
                doAfterLoginProc(loginResult);
            });
        });
        socket.init("https://" + Config.SERVER_HOST + ":" + Config.SERVER_PORT);

        socket.On("onTest", (obj) =>
        {
        });
    }

    /// <summary>
    /// Sends the saved UserId and AccessToken to the server. cb(true) means Config.USER now holds
    /// the user. cb(false) means the login popup has taken over, and it calls
    /// doAfterLoginProc(true) once it finishes.
    /// </summary>
    public void doLogin(Action<bool> cb)
    {
        string userId = AvoEx.EncryptPrefs.GetString("UserId", string.Empty);
        string accessToken = AvoEx.EncryptPrefs.GetString("AccessToken", string.Empty);

        // With no saved credentials, nothing is sent to the server.
        if (userId == string.Empty || userId == null || accessToken == string.Empty || accessToken == null)
        {
            CloseLoading();
            PopupLogin.OpenPopup(() =>
            {
                doAfterLoginProc(true);
            });
            cb(false);
        }
        else
        {
            JsonObject jsonObj = new JsonObject();
            jsonObj.Add("userId", userId);
            jsonObj.Add("accessToken", accessToken);
            jsonObj.Add("platform", Config.CLIENT_PLATFORM);
            jsonObj.Add("appVersion", Config.CLIENT_VERSION);
            if (Facebook.Unity.FB.IsLoggedIn)
            {
                jsonObj.Add("fbAccessToken", Facebook.Unity.AccessToken.CurrentAccessToken.TokenString);
            }
            // NOTIFICATION defaults to 1, so the push token is sent unless 0 has been stored.
            var pushStatus = AvoEx.EncryptPrefs.GetInt("NOTIFICATION", 1) == 0 ? false : true;
            if(pushStatus == true)
            {
                jsonObj.Add("pushToken", Pushwoosh.Instance.PushToken);
            }

            // The auto route is chosen in the macOS editor, when Facebook is not logged in, or
            // when doExUserLogin is set. Otherwise the Facebook route is used.
            socket.request((Application.platform == RuntimePlatform.OSXEditor || !Facebook.Unity.FB.IsLoggedIn || doExUserLogin) ? Config.ROUTE_LOGIN_AUTO : Config.ROUTE_LOGIN_FB, jsonObj, (obj) =>
            {
                doExUserLogin = false;

                JsonObject jso = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);
                object errorCode = 0;
                jso.TryGetValue("errorCode", out errorCode);
                // Any errorCode in the reply counts as failure. 400 gets the same handling as
                // other codes without an extra popup: prefs are cleared and the login popup is
                // shown. 401 stops early with an upgrade message, leaving prefs intact and cb
                // uncalled.
                if (errorCode != null)
                {
                    if (errorCode.ToString().Equals("400"))
                    {
                        // no popup
                    }
                    else if (errorCode.ToString().Equals("401"))
                    {
                        CloseLoading();
                        CloseReconnect();
                        OpenPopupInfo(Localization.Get("Translation_7"), "You have to app upgrade.", null);
                        return;
                    }
                    CloseLoading();
                    CloseReconnect();
                    AvoEx.EncryptPrefs.DeleteAll();
                    PopupLogin.OpenPopup(() =>
                    {
                        doAfterLoginProc(true);
                    });
                    cb(false);
                }
                else
                {
                    // The whole reply is deserialized as the user record. Its accessToken is saved
                    // so the next auto-login sends it.
                    Config.USER = Serializer.Deserialize<JsonClass.UserInfo>(obj);
                    AvoEx.EncryptPrefs.SetString("AccessToken", Config.USER.accessToken);
                    if (cb != null)
                    {
                        cb(true);
                    }
                }
            });
        }
    }

    /// <summary>
    /// Does nothing when loginResult is false. Otherwise a pending afterLoginAction takes
    /// precedence. Without one, Config.USER.location picks the destination: "lobby" goes to
    /// Scene1_Lobby, and any other value goes to Scene2_GameTable.
    /// </summary>
    public void doAfterLoginProc(bool loginResult)
    {
        if (loginResult)
        {
            if (afterLoginAction != null)
            {
                afterLoginAction();
                afterLoginAction = null;
                return;
            }

            if (Config.USER.location.Equals("lobby"))
            {
                // 씬 이동
                if (!SceneManager.GetActiveScene().name.Equals("Scene1_Lobby"))
                {
                    // 로비로 이동
                    SceneManager.LoadSceneAsync("Scene1_Lobby");
                }
                else if (LobbyManager != null)
                {
                    // Already in the lobby: reload its data, then close the overlays and pass any
                    // Google purchases still listed to the lobby.
                    LobbyManager.RefreshLobbyInfo(true, () =>
                    {
                        CloseReconnect();
                        CloseLoading();
                        if (googleIAP != null && googleIAP.purchasedList.Count > 0)
                        {
                            LobbyManager.onSuccessGoogleIAP(googleIAP.purchasedList);
                        }
                    });
                }
                else
                {
                    CloseReconnect();
                    CloseLoading();
                }
            }
            else
            {
                // 게임 씬으로 이동
                CloseLoading();
                CloseReconnect();
                if (!SceneManager.GetActiveScene().name.Equals("Scene2_GameTable"))
                {
                    SceneManager.LoadSceneAsync("Scene2_GameTable");
                }
                else
                {
                    // Already at the table: the scene's GameManager reloads table state instead of
                    // the scene being reloaded.
                    GameObject.Find("GameManager").GetComponent<GameManager>().GetTableInfo(true);
                }
            }
        }
    }

    private void OnApplicationQuit()
    {
        if (socket != null)
        {
            socket.disconnect();
            Config.USER = null;
        }
    }

    void OnApplicationPause(bool _isPause)
    {
        // Pause and resume are both ignored while on the loading scene.
        if (SceneManager.GetActiveScene().name.Equals("Scene0_Loading")) return;

        if (_isPause)
        {
            //진입
            if (socket != null)
            {
                socket.disconnect();
                // Clearing Config.USER on pause means the resume path must log in again to fill
                // it.
                Config.USER = null;
            }
        }
        else
        {
            if (!socket.isConnected)
            {
                OpenLoading();
                // Runs the full gate, connect and auto-login chain, skipping the gate request when
                // SERVER_HOST is already cached. The callback is empty because routing happens in
                // doAfterLoginProc.
                ConnectGateServer((conResult) =>
                {
                });
            }
        }
    }

    /// <summary>
    /// GameObject.Find only sees active objects, so GroupPopup must be active. FindChild then
    /// locates the named child even when it is inactive.
    /// </summary>
    public void OpenLoading()
    {
        GameObject.Find("GroupPopup").transform.FindChild("PopupLoading[41]").gameObject.SetActive(true);
    }

    public void CloseLoading()
    {
        GameObject.Find("GroupPopup").transform.FindChild("PopupLoading[41]").gameObject.SetActive(false);
    }

    public void OpenReconnect()
    {
        GameObject.Find("GroupPopup").transform.FindChild("PopupReconnect[42]").gameObject.GetComponent<PopupReconnecting>().OpenPopup();
    }

    public void CloseReconnect()
    {
        GameObject.Find("GroupPopup").transform.FindChild("PopupReconnect[42]").gameObject.GetComponent<PopupReconnecting>().ClosePopup();
    }

    public void OpenLineNotice(string msg, float activeDuration, float deActiveDuration)
    {
        GameObject PopupLineNotice = GameObject.Find("GroupPopup").transform.FindChild("PopupLineNotice[42]").gameObject;
        UILabel labelMessage = GameObject.Find("GroupPopup").transform.FindChild("PopupLineNotice[42]").FindChild("Label").GetComponent<UILabel>();

        // If a notice is already showing, it keeps its text and the new message is dropped.
        if (!PopupLineNotice.activeSelf)
        {
            labelMessage.text = msg;
            PopupLineNotice.SetActive(true);
            // The tween's delay keeps the notice at its starting alpha for activeDuration seconds,
            // then alpha animates over deActiveDuration seconds.
            PopupLineNotice.GetComponent<TweenAlpha>().delay = activeDuration;
            PopupLineNotice.GetComponent<TweenAlpha>().duration = deActiveDuration;

            // When the tween finishes, CloseLineNotice hides the notice and rewinds the tween so
            // the next notice starts from the beginning.
            PopupLineNotice.GetComponent<TweenAlpha>().SetOnFinished(() =>
            {
                CloseLineNotice();
            });
            PopupLineNotice.GetComponent<TweenAlpha>().Play();
        }
    }

    public void CloseLineNotice()
    {
        GameObject PopupLineNotice = GameObject.Find("GroupPopup").transform.FindChild("PopupLineNotice[42]").gameObject;

        PopupLineNotice.SetActive(false);
        PopupLineNotice.GetComponent<TweenAlpha>().ResetToBeginning();
    }

    public void OpenPopupInfo(string title, string context, EventDelegate.Callback cb)
    {
        GameObject PopupInfo = GameObject.Find("GroupPopup").transform.FindChild("PopupInfo[40]").gameObject;
        // cb is handed to PopupInfo. The connection code passes null for plain notices and
        // Application.Quit for a closed connection.
        PopupInfo.GetComponent<PopupInfo>().OpenPopup(title, context, cb);
    }
}
