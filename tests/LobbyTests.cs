/*
 * Checks the lobby screen itself: the header, broadcasts and notice banners, seating through play
 * now or chosen stakes with a buy-in, joining a friend's table, and player profiles. Reply loads a
 * stock server reply from replies.json so that a test can change fields before handing it to
 * server.SetReplies. OpenStakes waits for the stakes data before it opens the stakes popup,
 * because the slider steps depend on it. Error paths check the localized PopupInfo text, that the
 * loading overlay closes and which scene is current.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The lobby header, broadcasts, notices, play now, stakes and buy-in, joining, profiles.
public class LobbyTests : GameTest
{
    // The first reply listed for a route in replies.json, to change for one test.
    static JsonObject Reply(string route)
    {
        // The file is read afresh on every call, so edits to the returned object stay within the
        // calling test.
        string data = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "replies.json"));
        return (JsonObject)JsonNode.Parse(data)["replies"][route][0];
    }

    // Opens PopupGameSelection once the lobby has the stakes (a cold first test may wait for them).
    void OpenStakes()
    {
        PopupGameSelection selection = Find<LobbyManager>().PumpJackManager.PopupGameSelection;
        // Until stakesInfo is set the popup has no stakes to map the slider onto.
        WaitUntil(() => selection.stakesInfo != null);
        Run("tap LobbyManager.OnClickSelectStakes", "wait 0.5");
    }

    static string Title(string key)
    {
        // Builds the text PopupInfo is expected to show: the localized messages title, " / ", then
        // the localized message.
        return Localization.Get("Popup_Messages_Title") + " / " + Localization.Get(key);
    }

    [Fact]
    public void LobbyHeaderShowsLevelChipsBadgesVipAndSpinTimer()
    {
        JsonObject me = Reply(Config.ROUTE_GET_MYINFO);
        // msgCnt 0 hides the message badge. The clone differs only in chips, so the second reply
        // drives the refresh count-up.
        me["msgCnt"] = 0;
        me["vipLevel"] = "SILVER";
        me["spinRemainedTime"] = 3725;
        JsonObject richer = (JsonObject)me.DeepClone();
        richer["chips"] = "3000000";
        server.SetReplies(Config.ROUTE_GET_MYINFO, me.ToJsonString(), richer.ToJsonString());
        LoginAsGuest();

        LobbyManager lobby = Find<LobbyManager>();
        // The wait covers both the first reply's chips and the daily bonus popup, so that the
        // lobby has settled before the checks.
        WaitUntil(() => lobby.chips == "2500000" && Active<PopupDailyBonus>());
        Assert.Equal("12", lobby.labelUserLevel.text);
        Assert.Equal("$2.5M", lobby.labelUserChips.text);
        Assert.False(lobby.objMsgCntBox.activeSelf);
        Assert.False(lobby.labelMsgCnt.gameObject.activeInHierarchy);
        Assert.True(lobby.objFriendCntBox.activeSelf);
        Assert.Equal("3", lobby.labelFriendCnt.text);
        Assert.Equal("vip_silver", lobby.spriteVipLevel.spriteName);
        // 3725 s reads 01:02:05 and ticks down, so only the prefix up to the tens digit of the
        // seconds is checked.
        Assert.StartsWith("01:02:0", lobby.PumpJackManager.PopupSpin.labelSpinTimer.text);

        // A refresh counts the chips up from the amount shown, one step a frame.
        lobby.RefreshLobbyInfo(true, null);
        var shown = new List<string>();
        // Every frame's label is recorded until chips reaches 3000000, so that an intermediate
        // amount such as $2.52M can be found.
        WaitUntil(() => { shown.Add(lobby.labelUserChips.text); return lobby.chips == "3000000"; });
        Assert.Contains("$2.52M", shown);
        Assert.Equal("$3M", lobby.labelUserChips.text);
    }

    [Fact]
    public void BroadcastShowsItsMessageThenHides()
    {
        LoginAsGuest();
        // A broadcast's time is 2, and the notice is still shown at 2.5 s but gone by 3.5 s.
        server.Push(Config.EVT_ON_BROADCAST, "{\"msg\":\"Tables close at noon\",\"time\":2}");
        GameObject notice = Popup("PopupLineNotice[42]");
        WaitUntil(() => notice.activeSelf);
        Assert.Equal("Tables close at noon", notice.transform.FindChild("Label").GetComponent<UILabel>().text);
        Run("wait 2.5");
        Assert.True(notice.activeSelf);
        Run("wait 1");
        Assert.False(notice.activeSelf);
    }

    [Fact]
    public void NoticeBannersOpenTheirUrlAndHideForToday()
    {
        LoginAsGuest();
        WaitUntil(() => Active<PopupNotice>());
        Run("tap PopupNotice.OnClickNotice TextureNotice1", "tap PopupNotice.OnClickNotice TextureNotice2",
            "tap PopupNotice.OnClickDoNotShow");

        // The second banner has no URL.
        Assert.Equal(new[] { "https://www.cardroom.example/events/weekend" }, Engine.OpenedURLs);
        DateTime now = DateTime.Now;
        // "Do not show" stores today's date as year/month/day without zero padding, and then shows
        // the check mark.
        Assert.Equal(now.Year + "/" + now.Month + "/" + now.Day, AvoEx.EncryptPrefs.GetString("NOTICE"));
        Assert.True(Find<PopupNotice>().objCheckBtn.activeSelf);
    }

    // The NOTICE pref: "0/0/0" or the number of days before today.
    [Theory]
    [InlineData("0/0/0", true)]
    [InlineData("0", false)]
    [InlineData("1", true)]
    [InlineData("31", true)]
    [InlineData("366", true)]
    public void NoticeOpensUnlessHiddenToday(string stored, bool opens)
    {
        if (!stored.Contains('/'))
        {
            // A number is turned into the date that many days ago, in the same format, so "0"
            // means today and hides the notice.
            DateTime day = DateTime.Now.AddDays(-int.Parse(stored));
            stored = day.Year + "/" + day.Month + "/" + day.Day;
        }
        AvoEx.EncryptPrefs.SetString("NOTICE", stored);
        LoginAsGuest();
        WaitUntil(() => Active<PopupDailyBonus>());
        Run("wait 1");

        Assert.Equal(opens, Active<PopupNotice>());
        // The notice is fetched only when it opens.
        Assert.Equal(opens ? 1 : 0, Sent(Config.ROUTE_GET_NOTICE).Count);
    }

    [Fact]
    public void PlayNowTakesASeat()
    {
        SitAtTable();
        Assert.Equal("Scene2_GameTable", Scene);
        Assert.Single(Sent(Config.ROUTE_RCV_PLAYNOW));
    }

    [Theory]
    [InlineData("100", "Translation_9")]
    [InlineData("601", "Translation_4")]
    public void PlayNowErrorCodesShowPopupInfo(string code, string text)
    {
        server.SetReplies(Config.ROUTE_RCV_PLAYNOW, "{\"errorCode\":\"" + code + "\"}");
        LoginAsGuest();
        Run("tap LobbyManager.OnClickPlayNow");

        WaitUntil(() => Active<PopupInfo>());
        // Each error code maps to its translated message, the loading overlay is closed and the
        // scene stays on the lobby.
        Assert.Equal(Title(text), PopupInfoText());
        Assert.False(Popup("PopupLoading[41]").activeSelf);
        Assert.Equal("Scene1_Lobby", Scene);
    }

    // A seat refused (result false, or no result) closes the loading overlay in the lobby.
    [Theory]
    [InlineData(true, "{\"result\":false}")]
    [InlineData(true, "{}")]
    [InlineData(false, "{\"result\":false}")]
    [InlineData(false, "{}")]
    public void ARefusedSeatClosesTheLoadingOverlay(bool playNow, string reply)
    {
        // The same refused replies are tried on both seating paths: play now and the chosen-stakes
        // buy-in.
        server.SetReplies(playNow ? Config.ROUTE_RCV_PLAYNOW : Config.ROUTE_RCV_SELECTSTAKE, reply);
        LoginAsGuest();
        if (playNow)
        {
            Run("tap LobbyManager.OnClickPlayNow");
        }
        else
        {
            OpenStakes();
            Run("tap PopupGameSelection.OnClickCustomPlayNow", "wait 0.5", "tap PopupBuyIn.OnClickBuyIn");
        }
        // The overlay is shown while the seat request is pending and must close once the refusal
        // arrives.
        Assert.True(Popup("PopupLoading[41]").activeSelf);
        WaitUntil(() => !Popup("PopupLoading[41]").activeSelf);
        Run("wait 1");
        Assert.Equal("Scene1_Lobby", Scene);
    }

    [Fact]
    public void ChooseStakesAndBuyInTakesASeat()
    {
        LoginAsGuest();
        OpenStakes();
        Run("slide PopupGameSelection.slider 0.5", "tap PopupGameSelection.OnClickPlus");
        PopupGameSelection selection = Find<PopupGameSelection>();

        // The VIP stakes need more chips than the balance: red bar, no play button.
        Assert.Equal("$25,000 - $50,000", selection.labelStakes.text);
        Assert.Equal(0f, selection.sliderForeground.color.g);
        Assert.False(selection.objPlayBtn.activeSelf);
        Run("tap PopupGameSelection.OnClickCustomPlayNow");
        Assert.False(Popup("PopupBuyIn").activeSelf);

        Run("tap PopupGameSelection.OnClickMinus", "tap PopupGameSelection.OnClickRight",
            "tap PopupGameSelection.OnClickRight", "tap PopupGameSelection.OnClickLeft");
        // Minus returns to HIGH. Right, right, left lands on FAST, which is sent as "F".
        Assert.Equal("$5,000 - $10,000", selection.labelStakes.text);
        Assert.Equal("FAST", selection.labelSpeed.text);
        Assert.True(selection.objPlayBtn.activeSelf);

        Run("tap PopupGameSelection.OnClickCustomPlayNow", "wait 0.5", "slide PopupBuyIn.slider 0.5", "tap PopupBuyIn.OnClickPlus",
            "tap PopupBuyIn.OnClickAutoReBuy", "tap PopupBuyIn.OnClickAutoTopOff");
        // Buy-in slider 0.5 plus one step is step 51 of 100, and $608,000 fits $200,000 + 51 ×
        // $8,000 on the way to $1,000,000.
        Assert.Equal("$608,000", Find<PopupBuyIn>().labelBuyIn.text);
        Run("tap PopupBuyIn.OnClickBuyIn");
        WaitUntil(() => Scene == "Scene2_GameTable");
        // The JSON is compared as a whole, so field order and types matter. After one tap each,
        // auto rebuy and top off are sent as false.
        Assert.Equal("{\"stakeName\":\"HIGH\",\"speed\":\"F\",\"buyInAmt\":\"608000\",\"isRebuy\":false,\"isTopOff\":false}",
            Sent(Config.ROUTE_RCV_SELECTSTAKE).Single().ToJsonString());
    }

    // Four stakes on the stakes slider (its top end, too dear for the guest, above); 100 steps from
    // buyinMin to buyinMax.
    [Theory]
    [InlineData("0.3", "0", "$1,000 - $2,000", "$40,000")]
    [InlineData("0.5", "1", "$5,000 - $10,000", "$1,000,000")]
    public void SliderStepsMapToStakesAndBuyIn(string stakes, string buyIn, string stakesLabel, string buyInLabel)
    {
        LoginAsGuest();
        OpenStakes();
        Run("slide PopupGameSelection.slider " + stakes, "tap PopupGameSelection.OnClickCustomPlayNow", "wait 0.5",
            "slide PopupBuyIn.slider " + buyIn);

        Assert.Equal(stakesLabel, Find<PopupGameSelection>().labelStakes.text);
        Assert.Equal(buyInLabel, Find<PopupBuyIn>().labelBuyIn.text);
    }

    [Fact]
    public void JoinAFriendsTable()
    {
        LoginAsGuest();
        Run("tap LobbyManager.OnClickFriends");
        WaitUntil(() => Active<PrefabFriendsScript>());
        Run("tap PrefabFriendsScript#0.OnClickJoin");
        WaitUntil(() => Scene == "Scene2_GameTable");
        // Joining sends the friend's room id and moves to the game table.
        Assert.Equal("G:vegas", (string)Sent(Config.ROUTE_RCV_JOINROOM).Single()["roomId"]);
    }

    [Theory]
    [InlineData("601", "Translation_4", false)]
    [InlineData("603", "Translation_5", true)]
    public void JoinErrorsShowPopupInfoThenReloadTheLobby(string code, string text, bool fromProfile)
    {
        server.SetReplies(Config.ROUTE_RCV_JOINROOM, "{\"result\":false,\"errorCode\":\"" + code + "\"}");
        LoginAsGuest();
        LobbyManager lobby = Find<LobbyManager>();
        Run("tap LobbyManager.OnClickFriends");
        WaitUntil(() => Active<PrefabFriendsScript>());
        if (fromProfile)
        {
            Run("tap PrefabFriendsScript#0.OnClickLeaderboardItem");
            WaitUntil(() => Find<PopupPlayerInfo>().labelUserName.text == "Alice");
            // The same join error is reached from the profile's join button as from the friends
            // row.
            Run("tap PopupPlayerInfo.OnClickJoin");
        }
        else
        {
            Run("tap PrefabFriendsScript#0.OnClickJoin");
        }
        WaitUntil(() => Active<PopupInfo>());
        Assert.Equal(Title(text), PopupInfoText());

        Run("tap PopupInfo.ClosePopup");
        // Closing PopupInfo reloads the lobby, which shows as a new LobbyManager instance.
        WaitUntil(() => Active<LobbyManager>() && Find<LobbyManager>() != lobby);
        Assert.Equal("Scene1_Lobby", Scene);
    }

    [Fact]
    public void ProfileShowsNameChipsMedalsLocationAndBestHand()
    {
        LoginAsGuest();
        Run("tap LobbyManager.OnClickFriends");
        WaitUntil(() => Active<PrefabFriendsScript>());
        Run("tap PrefabFriendsScript#0.OnClickLeaderboardItem");
        PopupPlayerInfo info = Find<PopupPlayerInfo>();
        WaitUntil(() => info.labelUserName.text == "Alice");

        // Opening the profile asks for that user's info by id.
        Assert.Equal("u2002", (string)Sent(Config.ROUTE_GET_USERINFO).Single()["userId"]);
        Assert.Equal("5,400,000", info.labelUserChips.text);
        Assert.Equal("LEVEL : 25", info.labelUserLevel.text);
        Assert.Equal("LIKES : 41", info.labelUserLikes.text);
        Assert.Equal(new[] { "1", "0", "0", "0", "2", "0" }, info.prefabMedalList.Select(m => m.labelMedalCnt.text));
        // A medal with a count of 0 is dimmed by a red channel below 1.
        Assert.True(info.prefabMedalList[1].spriteMedal.color.r < 1f);
        Assert.Equal("VEGAS", info.labelJoinStatus.text);
        Assert.True(info.objBtnJoin.activeInHierarchy);
        Assert.False(info.objBtnEditNickName.activeInHierarchy);
        Run("tap PopupPlayerInfo.OnClickEditName");
        // On another player's profile the edit button is hidden, and tapping edit opens no
        // keyboard.
        Assert.Null(Engine.Keyboard);

        Run("tap PopupPlayerInfo.OnClickTabRecord");
        Assert.True(info.tabRecord.objPanel.activeSelf);
        Assert.Equal("Four of a kind", info.labelRecord8_BestHand.text);
        // The best hand is shown with its name and its five card sprites.
        Assert.Equal(new[] { "9s", "9h", "9d", "9c", "Ks" }, info.spriteRecordCardList.Select(s => s.spriteName));
    }

    [Fact]
    public void TypedNicknameIsSentAndShown()
    {
        LoginAsGuest();
        Run("tap LobbyManager.OnClickThumbnail");
        PopupPlayerInfo info = Find<PopupPlayerInfo>();
        WaitUntil(() => info.labelUserName.text == "Guest1001");
        // On the user's own profile the nickname can be edited and the like button is hidden.
        Assert.True(info.objBtnEditNickName.activeInHierarchy);
        Assert.False(info.objBtnLike.activeInHierarchy);

        // Names are cut to 20 characters.
        Run("tap PopupPlayerInfo.OnClickEditName", "type SamTheVeryLongPokerPlayer");
        // "SamTheVeryLongPokerPlayer" is cut to its first 20 characters, and both the label and
        // the request carry the cut name.
        WaitUntil(() => info.labelUserName.text == "SamTheVeryLongPokerP");
        Assert.Equal("SamTheVeryLongPokerP", (string)Sent(Config.ROUTE_RCV_SETNICKNAME).Single()["nickName"]);
    }
}
