/*
 * Plays the account side of the game through GameTest's helpers. Each test reaches the lobby or a
 * table, taps buttons with player commands and runs frames with WaitUntil until a scene or popup
 * shows. It then checks the frames the server received (Sent), the stored prefs, and the Engine's
 * counters for quits, vibrations and opened URLs. Replies are set before the game asks for them,
 * either as literal JSON or as a replies.json reply edited through Reply. The connection tests
 * drop or stop the server and follow the reconnect, loading and info popups by their names under
 * GroupPopup.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using AvoEx;
using Facebook.Unity;
using UnityEngine;
using Xunit;

// Facebook, log out, reconnect, pause, chip store, settings, language, back key, push.
public class AccountTests : GameTest
{
    // The first reply listed for a route in replies.json, to change before SetReplies.
    static JsonObject Reply(string route)
    {
        // The file is parsed afresh on each call, so editing the returned object changes only this
        // copy. A route absent from the file, or one with no replies, throws here.
        string path = Path.Combine(AppContext.BaseDirectory, "replies.json");
        return JsonNode.Parse(File.ReadAllText(path))["replies"][route][0].AsObject();
    }

    [Fact]
    public void FacebookLoginSendsTheTokenAndOpensTheLobby()
    {
        LoginWith("OnClickLoginFb");

        Assert.True(FB.IsLoggedIn);
        // Single also proves that exactly one Facebook login frame was sent.
        Assert.Equal(AccessToken.CurrentAccessToken.TokenString, (string)Sent(Config.ROUTE_LOGIN_FB).Single()["fbAccessToken"]);
        Assert.Empty(Sent(Config.ROUTE_LOGIN_GUEST));
        Assert.Equal("tok-u1001-fb", EncryptPrefs.GetString("AccessToken"));
        // The level label is filled only after the lobby's data arrives, so frames are run until
        // it reads 12 rather than checked at once.
        WaitUntil(() => Find<LobbyManager>().labelUserLevel.text == "12");
    }

    // A refused login's message is left uncovered.
    [Fact]
    public void FacebookLoginAnswered401LeavesTheUpgradeMessageUncovered()
    {
        // Every Facebook login is now answered with error 401 instead of the replies.json user.
        server.SetReplies(Config.ROUTE_LOGIN_FB, "{\"errorCode\":\"401\"}");
        StartGame();
        Run("tap LoadingManager.OnClickTapToPlay");
        WaitUntil(() => Active<PopupLogin>());
        Run("tap PopupLogin.OnClickLoginFb");
        WaitUntil(() => Active<PopupInfo>());
        // A second of frames lets any later popup change happen before the loading popup is
        // checked as hidden.
        Run("wait 1");
        // Only the message is fixed here; the title part before " / " is left unchecked.
        Assert.EndsWith(" / You have to app upgrade.", PopupInfoText());
        Assert.False(Popup("PopupLoading[41]").activeSelf);
    }

    [Fact]
    public void LinkingFacebookToAGuestLogsOutToTheLoadingScene()
    {
        LoginAsGuest();
        Run("tap LobbyManager.OnClickSetting");
        // A guest account shows the connect button and hides the log-out one.
        Assert.True(Find<PopupSettings>().objFbConnect.activeSelf);
        Assert.False(Find<PopupSettings>().objFbLogout.activeSelf);

        Run("tap PopupSettings.OnClickFbConnect");
        // The scene name changes before the tap-to-play group is shown, so the test waits for
        // both.
        WaitUntil(() => Scene == "Scene0_Loading" && Find<LoadingManager>().objGroupTapToPlay.activeSelf);
        Assert.Equal(AccessToken.CurrentAccessToken.TokenString, (string)Sent(Config.ROUTE_ASSIGN_FB).Single()["fbAccessToken"]);
        Assert.Single(Sent(Config.ROUTE_LOGOUT_GAME));

        // The next tap to play logs in through Facebook.
        Run("tap LoadingManager.OnClickTapToPlay");
        WaitUntil(() => Scene == "Scene1_Lobby");
        Assert.Single(Sent(Config.ROUTE_LOGIN_FB));
    }

    [Fact]
    public void LogOutForgetsTheAccountAndReturnsToLoading()
    {
        // The user info fetched after login is the Facebook login's reply, so the settings popup
        // sees a Facebook account and shows log-out, as asserted below.
        server.SetReplies(Config.ROUTE_GET_MYINFO, Reply(Config.ROUTE_LOGIN_FB).ToJsonString());
        LoginWith("OnClickLoginFb");
        Run("tap LobbyManager.OnClickSetting");
        Assert.True(Find<PopupSettings>().objFbLogout.activeSelf);

        Run("tap PopupSettings.OnClickFbLogout");
        WaitUntil(() => Scene == "Scene0_Loading" && Find<LoadingManager>().objGroupTapToPlay.activeSelf);
        Assert.Single(Sent(Config.ROUTE_LOGOUT_GAME));
        Assert.False(FB.IsLoggedIn);
        // An empty UserId, together with FB.IsLoggedIn false, is why the next tap to play asks how
        // to log in.
        Assert.Equal("", EncryptPrefs.GetString("UserId"));

        Run("tap LoadingManager.OnClickTapToPlay");
        WaitUntil(() => Active<PopupLogin>());
    }

    [Fact]
    public void DroppedConnectionShowsReconnectThenLogsBackIn()
    {
        LoginAsGuest();
        server.DropConnections();
        // The first wait sees the reconnect popup appear; the second waits until the reconnect
        // finishes and it closes.
        WaitUntil(() => Popup("PopupReconnect[42]").activeSelf);
        WaitUntil(() => !Popup("PopupReconnect[42]").activeSelf);

        Assert.True(PumpJackManager.socket.isConnected);
        // The automatic login reuses the guest's stored user id, and is sent exactly once.
        Assert.Equal("u1001", (string)Sent(Config.ROUTE_LOGIN_AUTO).Single()["userId"]);
        Assert.False(Popup("PopupLoading[41]").activeSelf);
        Assert.Equal("Scene1_Lobby", Scene);
        // No lobby refresh here: the socket's listeners belong to the loading scene's PumpJackManager,
        // whose LobbyManager is null (the refresh branch runs after a resume).
    }

    [Fact]
    public void ReconnectWhoseLoginIsAnswered401ShowsTheUpgradeMessageUncovered()
    {
        LoginAsGuest();
        // Only the reconnect's automatic login is refused; the guest login above has already
        // succeeded.
        server.SetReplies(Config.ROUTE_LOGIN_AUTO, "{\"errorCode\":\"401\"}");
        server.DropConnections();
        WaitUntil(() => Popup("PopupReconnect[42]").activeSelf);
        WaitUntil(() => Active<PopupInfo>());
        Run("wait 1");
        // The title is Translation_7, not the title the Facebook login failure shows.
        Assert.Equal(Localization.Get("Translation_7") + " / You have to app upgrade.", PopupInfoText());
        Assert.False(Popup("PopupReconnect[42]").activeSelf);
        Assert.False(Popup("PopupLoading[41]").activeSelf);
    }

    [Fact]
    public void AtTheTableReconnectReloadsTheTableAndAClosedConnectionShowsTranslation10()
    {
        SitAtTable();
        // The location G:vegas in the automatic login's reply puts the player back at a table.
        // That is why the room info is requested a second time below.
        JsonObject user = Reply(Config.ROUTE_LOGIN_AUTO);
        user["location"] = "G:vegas";
        server.SetReplies(Config.ROUTE_LOGIN_AUTO, user.ToJsonString());
        // Closing the game info popup first means its hidden state below comes from the reconnect
        // alone.
        Run("tap PopupGameInfo.ClosePopup", "wait 1");

        server.DropConnections();
        WaitUntil(() => Popup("PopupReconnect[42]").activeSelf);
        // The room info is sent twice: once on sitting down and once after the reconnect.
        WaitUntil(() => Sent(Config.ROUTE_GET_ROOMINFO).Count == 2 && !Popup("PopupReconnect[42]").activeSelf);
        Run("wait 1");
        Assert.Equal("Scene2_GameTable", Scene);
        Assert.Single(Sent(Config.ROUTE_LOGIN_AUTO));
        // GetTableInfo(true): the room info comes back without the game info popup.
        Assert.False(Popup("PopupGameInfo").activeSelf);

        // A server that stays away: the retries fail and the game says it will close.
        server.Stop();
        WaitUntil(() => Active<PopupInfo>());
        // After server.Stop nothing answers, so every reconnect attempt fails before this popup
        // appears.
        Assert.Equal(Localization.Get("Popup_Messages_Title") + " / " + Localization.Get("Translation_10"), PopupInfoText());
        Run("tap PopupInfo.ClosePopup");
        // In the stub, Application.Quit only sets QuitRequested, so the test can check the quit
        // without the process ending.
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void PauseDisconnectsAndResumeLogsBackIn()
    {
        LoginAsGuest();
        // Half a second of frames lets the pause handling close the socket and clear the user.
        Run("pause", "wait 0.5");
        Assert.False(PumpJackManager.socket.isConnected);
        Assert.Null(Config.USER);

        Run("resume");
        // The loading popup covers the screen at once on resume, before any reply arrives.
        Assert.True(Popup("PopupLoading[41]").activeSelf);
        WaitUntil(() => Config.USER != null && !Popup("PopupLoading[41]").activeSelf);
        Assert.True(PumpJackManager.socket.isConnected);
        Assert.Single(Sent(Config.ROUTE_LOGIN_AUTO));
        // GET_MYINFO is sent twice: once at the first login and once after the resume's automatic
        // login.
        Assert.Equal(2, Sent(Config.ROUTE_GET_MYINFO).Count);
    }

    // Also the billing rule: the stand-in answers unpaid; only the test's own call reports a purchase.
    [Fact]
    public void ChipStoreRowsAndOnlyAReportedPurchaseIsGranted()
    {
        LoginAsGuest();
        Run("tap LobbyManager.OnClickGetChips");
        PopupChipStore store = Find<PopupChipStore>();
        // The store rows get their prices only once the billing product list arrives, which takes
        // frames.
        WaitUntil(() => store.listChipStoreItem[0].iapInfo != null);
        // Row 0 holds the dearest product and row 5 holds chips_1.
        Assert.Equal("$ 99.99", store.listChipStoreItem[0].labelPrice.text);
        Assert.Equal("chips_1", store.listChipStoreItem[5].iapInfo.productId);
        Assert.Equal("vip_gold", store.spriteVipLevel.spriteName);

        // The store's screen sends the app to the background and back: the resume's login uncovers the lobby.
        Run("tap PopupChipStore.OnClickIAP listChipStoreItem5");
        Assert.True(Popup("PopupLoading[41]").activeSelf);
        WaitUntil(() => Sent(Config.ROUTE_LOGIN_AUTO).Count == 1 && !Popup("PopupLoading[41]").activeSelf);
        Run("wait 1");
        Assert.Empty(Sent(Config.ROUTE_RCV_GOOGLEIAP));
        Assert.False(Popup("PopupSuccess").activeSelf);

        // The test reports a purchase itself, acting as the billing library's success event. Only
        // this makes the game send the receipt route.
        Prime31.GoogleIAB.ReportPurchaseSucceededForTests(new Prime31.GooglePurchase
        {
            orderId = "GPA.1", productId = "chips_1", originalJson = "{}", signature = "sig",
        });
        WaitUntil(() => Popup("PopupSuccess").activeSelf);
        JsonNode sent = Sent(Config.ROUTE_RCV_GOOGLEIAP).Single();
        Assert.Equal("GPA.1", (string)sent["orderId"]);
        Assert.Equal("chips_1", (string)sent["productId"]);
        PopupSuccess success = Find<PopupSuccess>();
        Assert.Equal(Localization.Get("Text_PurchaseSuccessful"), success.labelTitle.text);
        // The success popup shows the VIP point award, not the chip count.
        Assert.Equal("+1 VIP POINT", success.labelMsg.text);
    }

    [Fact]
    public void SettingsShowTheAccountAndStoreTheToggles()
    {
        LoginAsGuest();
        Run("tap LobbyManager.OnClickSetting");
        PopupSettings settings = Find<PopupSettings>();
        Assert.Equal("PJ-1001", settings.labelUserId.text);
        Assert.Equal(Config.CLIENT_VERSION, settings.labelVersion.text);

        Run("tap PopupSettings.OnClickSoundOff", "tap PopupSettings.OnClickVibrateOn", "tap PopupSettings.OnClickChatOff",
            "tap PopupSettings.OnClickNotiOff", "tap PopupSettings.OnClickTutorial");
        // The default of 1 makes a 0 proof that the sound-off tap stored the setting.
        Assert.Equal(0, EncryptPrefs.GetInt("SOUND", 1));
        Assert.Equal(0f, GameObject.Find("SoundsManager").GetComponent<AudioSource>().volume);
        Assert.Equal(new Color(1f, 1f, 1f), settings.spriteSoundsOff.color);
        // Vibration is counted once, by the vibrate-on tap.
        Assert.Equal(1, Engine.Vibrations);
        Assert.False(Config.SETTING.CHAT);
        Assert.Equal(0, EncryptPrefs.GetInt("NOTIFICATION", 1));
        Assert.Null(Pushwoosh.Instance.PushToken);
        // Exactly one of the taps above opened a URL.
        Assert.Single(Engine.OpenedURLs);

        Run("tap PopupSettings.OnClickNotiOn");
        // Turning notifications back on registers again, so a token appears.
        Assert.NotNull(Pushwoosh.Instance.PushToken);
    }

    [Fact]
    public void ChoosingALanguageStoresIt()
    {
        // Language 3 is stored before login, so English, row 0, starts unhighlighted.
        EncryptPrefs.SetInt("LANGUAGE", 3);
        LoginAsGuest();
        Run("tap LobbyManager.OnClickSetting", "tap PopupSettings.OnClickLanguage");
        PopupLanguages languages = Find<PopupLanguages>();
        Assert.NotEqual(new Color(1f, 1f, 1f), languages.spriteLanguageList[0].color);

        Run("tap PopupLanguages.OnClickLanguage BtnEnglish");
        Assert.Equal("English", Localization.language);
        // A default of 3 means that reading 0 proves the choice was written to the prefs.
        Assert.Equal(0, EncryptPrefs.GetInt("LANGUAGE", 3));
        Assert.Equal(0, Config.SETTING.LANGUAGE);
        Assert.Equal(new Color(1f, 1f, 1f), languages.spriteLanguageList[0].color);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BackKeyAsksThenQuitsOrLeavesTheTable(bool atTable)
    {
        if (atTable)
        {
            SitAtTable();
        }
        else
        {
            LoginAsGuest();
        }
        // The escape key opens the exit popup; half a second of frames lets it show.
        Run("key escape", "wait 0.5");
        PopupExit exit = Find<PopupExit>();
        // The same popup shows a leave label at a table and an exit label in the lobby.
        Assert.Equal(atTable, exit.objLeaveLabel.activeSelf);
        Assert.Equal(!atTable, exit.objExitLabel.activeSelf);

        Run("tap PopupExit.OnClickYes");
        if (atTable)
        {
            WaitUntil(() => Scene == "Scene1_Lobby");
            // At a table, Yes sends one leave-room frame and returns to the lobby instead of
            // quitting.
            Assert.Single(Sent(Config.ROUTE_RCV_LEAVEROOM));
        }
        else
        {
            Assert.True(Engine.QuitRequested);
        }
    }

    [Theory]
    [InlineData(1)]
    [InlineData(0)]
    public void PushTokenRegisteredAndSentAtLoginOnlyWhenNotificationIsOn(int notification)
    {
        // The token is cleared first, so its state below comes only from this test's NOTIFICATION
        // setting.
        Pushwoosh.Instance.UnregisterForPushNotifications();
        EncryptPrefs.SetInt("NOTIFICATION", notification);
        LoginAsGuest();

        JsonObject login = Sent(Config.ROUTE_LOGIN_GUEST).Single().AsObject();
        if (notification == 1)
        {
            Assert.NotNull(Pushwoosh.Instance.PushToken);
            Assert.Equal(Pushwoosh.Instance.PushToken, (string)login["pushToken"]);
        }
        else
        {
            Assert.Null(Pushwoosh.Instance.PushToken);
            // With notifications off, the login body has no pushToken key at all, not a null one.
            Assert.False(login.ContainsKey("pushToken"));
        }
    }
}
