using System.Linq;
using Xunit;

// Start, connection and sign-in.
public class StartTests : GameTest
{
    [Fact]
    public void StartConnectsAndOffersTapToPlay()
    {
        // The sound setting is saved before start, so the game must read it from prefs at launch;
        // the startup sound still plays with it off.
        AvoEx.EncryptPrefs.SetInt("SOUND", 0);
        StartGame();

        LoadingManager loading = Find<LoadingManager>();
        Assert.False(loading.objGroupLoading.activeSelf);
        Assert.True(PumpJackManager.socket.isConnected);
        Assert.False(Config.SETTING.SOUND);
        Assert.Contains("play SoundsManager", UnityEngine.Engine.Sounds);
    }

    [Fact]
    public void GateUnderMaintenanceOrUnreachableShowsPopupInfo()
    {
        // With the gate in maintenance the tap-to-play group stays hidden and only the popup is
        // shown.
        server.Maintenance = true;
        Scenes.Load("Scene0_Loading");
        WaitUntil(() => Active<PopupInfo>());
        Assert.False(Find<LoadingManager>().objGroupTapToPlay.activeSelf);
        Assert.Equal(Localization.Get("Popup_Messages_Title") + " / " + Localization.Get("Translation_9"), PopupInfoText());

        // The server stopped and no host give a connection that cannot be made; here tap-to-play
        // does show, under a different popup.
        server.Stop();
        Config.SERVER_HOST = null;
        Scenes.Load("Scene0_Loading");
        WaitUntil(() => Find<LoadingManager>().objGroupTapToPlay.activeSelf && PopupInfoText().Contains(Localization.Get("Translation_6")));
        Assert.Equal(Localization.Get("Translation_7") + " / " + Localization.Get("Translation_6"), PopupInfoText());
    }

    [Fact]
    public void TapToPlayWithoutAnAccountOpensLogin()
    {
        StartGame();
        Run("tap LoadingManager.OnClickTapToPlay");
        WaitUntil(() => Active<PopupLogin>());
        // With no saved account, tap-to-play must not try the auto-login route.
        Assert.Empty(Sent(Config.ROUTE_LOGIN_AUTO));
    }

    [Fact]
    public void TapToPlayLogsInWithTheSavedAccount()
    {
        // Both the id and the token are saved before start, which is what makes tap-to-play use
        // auto-login.
        AvoEx.EncryptPrefs.SetString("UserId", "u1001");
        AvoEx.EncryptPrefs.SetString("AccessToken", "token");
        StartGame();
        Run("tap LoadingManager.OnClickTapToPlay");
        WaitUntil(() => Scene == "Scene1_Lobby");
        Assert.Equal("u1001", (string)Sent(Config.ROUTE_LOGIN_AUTO).Single()["userId"]);
    }

    [Theory]
    [InlineData("401")]
    [InlineData("400")]
    public void LoginErrorCodes(string errorCode)
    {
        AvoEx.EncryptPrefs.SetString("UserId", "u1001");
        AvoEx.EncryptPrefs.SetString("AccessToken", "token");
        server.SetReplies(Config.ROUTE_LOGIN_AUTO, "{\"errorCode\":\"" + errorCode + "\"}");
        StartGame();
        // The wait lets the error reply be handled before the checks.
        Run("tap LoadingManager.OnClickTapToPlay", "wait 1");

        if (errorCode == "401")
        {
            // A 401 keeps the saved account and asks for an app upgrade.
            Assert.EndsWith("You have to app upgrade.", PopupInfoText());
            Assert.Equal("u1001", AvoEx.EncryptPrefs.GetString("UserId"));
        }
        else
        {
            // Any other code forgets the account and asks to log in again.
            Assert.True(Active<PopupLogin>());
            Assert.Equal("", AvoEx.EncryptPrefs.GetString("UserId"));
        }
        // Neither error leaves the loading scene.
        Assert.Equal("Scene0_Loading", Scene);
    }

    [Fact]
    public void GuestLoginSavesTheAccountAndOpensTheLobby()
    {
        LoginAsGuest();
        Assert.Equal(Config.USER.userId, AvoEx.EncryptPrefs.GetString("UserId"));
        Assert.Equal(Config.USER.accessToken, AvoEx.EncryptPrefs.GetString("AccessToken"));
        Assert.Single(Sent(Config.ROUTE_LOGIN_GUEST));
    }
}
