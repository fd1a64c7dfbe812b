/*
 * Drives the lobby's popups through scripted steps and checks what each popup shows and what it
 * sends to the server. Each test first logs in as a guest or sits at a table, then passes Run a
 * list of steps such as tap, wait, type, slide and push. It reads widgets through Find and Popup
 * and reads requests through Sent, per route. Replies come from the test server, and
 * server.SetReplies overrides one route for a single test. Several checks compare counts of Sent
 * before and after an action, so the order of steps inside a test matters.
 */
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

// The lobby's popups (players, friends, messages, leaderboards, tournaments, rewards, promo codes).
public class LobbyPopupTests : GameTest
{
    public override void Dispose()
    {
        // The app link URL is shared state, so it is cleared after every test; otherwise a link
        // set by AppLinkPromoCode would reach the logins of later tests.
        FB.AppLinkUrl = string.Empty;
        base.Dispose();
    }

    /// <summary>
    /// Counts every child of the grid, so the "more" and "prev" rows of the friends pages are
    /// included in the count along with the data rows.
    /// </summary>
    static int Rows(UIGrid grid)
    {
        return grid.transform.childCount;
    }

    /// <summary>
    /// Colour compared against the like and friend buttons once they are pressed; both tests check
    /// this exact value.
    /// </summary>
    static readonly Color Tinted = new Color(0f, 0.99215686f, 0.99607843f, 1f);

    [Fact]
    public void LikeShowsOneMoreLike()
    {
        LoginAsGuest();
        PopupPlayerInfo info = Popup("PopupPlayerInfo").GetComponent<PopupPlayerInfo>();
        info.OpenPopup("u2002");
        Run("wait 1", "tap PopupPlayerInfo.OnClickLike", "wait 1");

        // The player had 41 likes before the tap, as the profile test reads, so the like adds one.
        Assert.Equal("LIKES : 42", info.labelUserLikes.text);
        Assert.Equal(Tinted, info.spriteLikeBtn.color);
        // Single also shows that the second wait does not send the like again.
        Assert.Equal("u2002", (string)Sent(Config.ROUTE_RCV_SETLIKE).Single()["friendId"]);
    }

    [Fact]
    public void FriendRequestTintsTheButton()
    {
        LoginAsGuest();
        PopupPlayerInfo info = Popup("PopupPlayerInfo").GetComponent<PopupPlayerInfo>();
        info.OpenPopup("u2002");
        Run("wait 1", "tap PopupPlayerInfo.OnClickRequestFriend", "wait 1");

        Assert.Equal(Tinted, info.spriteFriendBtn.color);
        // Besides the tint, the friend button's collider is switched off, so a second request
        // can't be tapped.
        Assert.False(info.objBtnFriend.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal("u2002", (string)Sent(Config.ROUTE_RCV_REQFRIEND).Single()["friendId"]);
    }

    [Fact]
    public void FriendsByLocationInPagesOfTwenty()
    {
        LoginAsGuest();
        Run("tap LobbyManager.OnClickFriends", "wait 1");
        PopupFriends friends = Find<PopupFriends>();

        // 24 friends, those somewhere first: page 1 is rows 0-19, the 20th a "more" row.
        Assert.Equal(20, Rows(friends.gridFriends));
        string[] where = Enumerable.Range(0, 3).Select(i => Find<PrefabFriendsScript>(i).labelUserLocation.text).ToArray();
        Assert.Equal(new[] { "VEGAS", "LOBBY", "TOURNAMENT" }, where);
        // Only the first friend, who is at a table, can be joined; the second is in the lobby and
        // its join collider is off.
        Assert.True(Find<PrefabFriendsScript>(0).spriteJoin.GetComponent<BoxCollider2D>().enabled);
        Assert.False(Find<PrefabFriendsScript>(1).spriteJoin.GetComponent<BoxCollider2D>().enabled);
        // Row 15 is the first friend with no location, so they show with an empty location and no
        // online box.
        PrefabFriendsScript offline = Find<PrefabFriendsScript>(15);
        Assert.Equal(("Carol", ""), (offline.labelUserName.text, offline.labelUserLocation.text));
        Assert.False(offline.objOnlineBox.activeSelf);
        Assert.True(Find<PrefabFriendsScript>(19).groupLoadMore.activeSelf);

        // Sent once: the dimmed button takes no second touch.
        Run("tap PrefabFriendsScript#0.OnClickSend", "wait 1", "tap PrefabFriendsScript#0.OnClickSend", "wait 0.5");
        // The second tap reaches a button whose collider is already off, so the route still holds
        // exactly one request.
        Assert.Equal("u2002", (string)Sent(Config.ROUTE_RCV_CHIPS).Single()["friendId"]);
        Assert.False(Find<PrefabFriendsScript>(0).spriteSend.GetComponent<BoxCollider2D>().enabled);

        Run("tap PrefabFriendsScript#19.OnClickLeaderboardItem", "wait 0.5");
        // Page 2 is one "prev" row plus the last 5 friends (19 + 5 = 24), so it has 6 rows and Uma
        // is in row 5.
        Assert.Equal(6, Rows(friends.gridFriends));
        Assert.True(Find<PrefabFriendsScript>(0).groupLoadPrev.activeSelf);
        Assert.Equal("Uma", Find<PrefabFriendsScript>(5).labelUserName.text);

        Run("tap PopupFriends.OnClickInviteFriends");
        // Inviting goes out as one platform app request, not as a server route.
        Assert.Single(Engine.AppRequests);
    }

    [Fact]
    public void MessagesCollectAcceptIgnoreAndAll()
    {
        LoginAsGuest();
        Run("tap LobbyManager.OnClickMessages", "wait 1");
        PopupMessages messages = Find<PopupMessages>();

        // Gifts of categories 1-5, each row its own look.
        Assert.Equal(5, Rows(messages.gridCollect));
        PrefabGiftScript[] gifts = Enumerable.Range(0, 5).Select(i => Find<PrefabGiftScript>(i)).ToArray();
        Assert.Equal("Alice", gifts[0].labelUserName.text);
        Assert.True(gifts[0].objUserChips.activeSelf);
        Assert.True(gifts[1].labelBonusDaily.gameObject.activeSelf);
        Assert.True(gifts[2].labelBonusLeadersDaily1st.gameObject.activeSelf);
        Assert.True(gifts[3].labelBonusLeadersWeekly3rd.gameObject.activeSelf);
        Assert.Equal("Thanks for playing! Enjoy a bonus.", gifts[4].labelBonusMsg.text);
        // The multiplier label is filled on the friend's gift and left empty on the leaderboard
        // bonus.
        Assert.Equal(("x 2", ""), (gifts[0].labelVipAdvantage.text, gifts[2].labelVipAdvantage.text));
        Assert.True(messages.objCollectAllBtn.activeInHierarchy);
        Assert.False(messages.objAcceptAllBtn.activeInHierarchy || messages.objNoFriendReq.activeInHierarchy);

        // This is the baseline for the refresh count checked at the end of the test.
        int refreshes = Sent(Config.ROUTE_GET_MYINFO).Count;
        Run("tap PrefabGiftScript#0.OnClickCollect", "wait 1");
        // After a single collect, that row swaps its collect button for the collected mark.
        Assert.True(gifts[0].objBtnCollected.activeSelf);
        Assert.False(gifts[0].objBtnCollcet.activeSelf);
        Run("tap PopupMessages.OnClickCollectAll", "wait 1");

        Run("tap PopupMessages.OnClickTabFriendReq", "wait 1");
        Assert.Equal(2, Rows(messages.gridFriendReq));
        // The friend-request tab hides Collect All, and Accept All belongs to this tab.
        Assert.False(messages.objCollectAllBtn.activeInHierarchy);
        Run("tap PrefabFriendReqScript#0.OnClickAccept", "wait 1");
        // Accepting the first request removes its row, so the next request (Eve) moves up to row
        // 0.
        Assert.Equal("Eve", Find<PrefabFriendReqScript>().labelUserName.text);
        Run("tap PrefabFriendReqScript#0.OnClickIgnore", "wait 1");
        Assert.Equal(0, Rows(messages.gridFriendReq));
        Run("tap PopupMessages.OnClickAcceptAll", "wait 1");

        // The single actions are sent per mail: collect and accept send rcv true, ignore sends rcv
        // false. Collect All and Accept All go out on a separate route that carries only the type.
        Assert.Equal(new[] { "m1 True", "m6 True", "m7 False" },
            Sent(Config.ROUTE_RCV_MESSAGE).Select(m => (string)m["mailId"] + " " + (bool)m["rcv"]));
        Assert.Equal(new[] { "chips", "reqFriend" }, Sent(Config.ROUTE_RCV_ALLMESSAGE).Select(m => (string)m["type"]));
        // Each of the five refreshes the lobby.
        Assert.Equal(refreshes + 5, Sent(Config.ROUTE_GET_MYINFO).Count);
    }

    [Fact]
    public void LeaderboardTabsMedalsPrizesAndCountdowns()
    {
        LoginAsGuest();
        Run("tap LobbyManager.OnClickLeaderboard");
        PopupLeaderboard board = Find<PopupLeaderboard>();
        // The daily grid fills after the leaders reply arrives, so the test waits for rows before
        // it checks the countdowns.
        WaitUntil(() => Rows(board.gridDaily) > 0);
        Run("wait 0.5");

        Assert.Equal(8, Rows(board.gridDaily));
        PrefabLeaderboardScript first = Find<PrefabLeaderboardScript>(0), last = Find<PrefabLeaderboardScript>(7);
        // The top ranks get medal sprites, but only some ranks carry a prize: rank 4 has a medal
        // and no prize.
        Assert.Equal("icon_medal_01", first.spriteRankerGrade.spriteName);
        Assert.Equal("$1M", first.labelPrize.text);
        Assert.True(first.objPrize.activeSelf);
        Assert.Equal("icon_medal_04", Find<PrefabLeaderboardScript>(3).spriteRankerGrade.spriteName);
        Assert.False(Find<PrefabLeaderboardScript>(3).objPrize.activeSelf);
        // Past the medals, rows show a numeric rank, and the eighth row reads 12.
        Assert.Equal("12", last.labelNonRankerGrade.text);
        // 3725 s and 95000 s left, one second gone.
        Assert.Equal("01 : 02 : 04", board.labelDailyTime.text);
        Assert.Equal("01 DAY(S) 02 : 23 : 19", board.labelWeeklyDay.text + " " + board.labelWeeklyTime.text);

        Run("tap PopupLeaderboard.OnClickTabPopularity", "wait 0.5");
        Assert.False(board.gridDaily.gameObject.activeSelf);
        PrefabLeaderboardScript liked = Find<PrefabLeaderboardScript>(0);
        Assert.Equal("5,210", liked.labelScore.text);
        Assert.True(liked.objLikeMark.activeSelf);
        // Popularity rows show the like count and like mark in place of a prize.
        Assert.False(liked.labelPrize.gameObject.activeInHierarchy);
        // Switching to the popularity tab reuses the leaders already fetched and does not request
        // them again.
        Assert.Single(Sent(Config.ROUTE_GET_LEADERS));
    }

    // No leaders ("{}") opens the daily tab empty instead of throwing.
    [Fact]
    public void NoLeadersOpensAnEmptyLeaderboard()
    {
        server.SetReplies(Config.ROUTE_GET_LEADERS, "{}");
        LoginAsGuest();
        Run("tap LobbyManager.OnClickLeaderboard", "wait 1");

        PopupLeaderboard board = Find<PopupLeaderboard>();
        // Even with an empty reply, the daily tab is selected and its grid has no rows.
        Assert.True(board.tabDaily.objSelected.activeSelf);
        Assert.Equal(0, Rows(board.gridDaily));
    }

    [Fact]
    public void ChallengeTournamentShowsRingsPrizesLeadersAndPlaysRound2()
    {
        LoginAsGuest();
        Run("tap LobbyManager.OnClickTournament ObjTournament5", "wait 1");
        PopupTournaments t = Find<PopupTournaments>();

        // SHARK: 3 rings of 7, in round 2 on a bet of 3 rings (prizes times 3).
        Assert.Equal(("SHARK TOURNAMENT", "3 / 7"), (t.labelTitle.text, t.labelRingCount.text));
        // A ring counts as lit when its sprite's green channel is 1, which is the same test used
        // for the buy-in rings.
        Assert.Equal(3, t.spriteRingList.Count(r => r.color.g == 1f));
        // At a bet of 3 rings, $4.5M means a base of $1.5M for round 1 and $15M means a base of
        // $5M for round 2.
        Assert.Equal(("$4.5M", "$15M"), (t.labelRound1Prize1.text, t.labelRound2Prize1.text));
        // With rings already held, only the round 2 button is shown.
        Assert.True(t.objRound2Btn.activeSelf);
        Assert.False(t.objRound1Btn.activeSelf);
        Assert.Equal(7, Rows(t.gridTournamentLeaderboard));
        Assert.Equal("SHARK", (string)Sent(Config.ROUTE_GET_TOURNAMENTLEADERS).Single()["city"]);

        Run("tap PopupTournaments.OnClickTournamentLeaderboard", "wait 0.5");
        PopupTournamentLeaderboard full = Find<PopupTournamentLeaderboard>();
        // The full leaderboard shows 9 rows, against 7 in the popup's own grid.
        Assert.Equal(9, Rows(full.gridTournamentLeaderboard));
        Assert.Equal("icon_medal_05", Find<PrefabTournamentLeaderboardScript>(4).spriteRankerGrade.spriteName);
        // The sixth row reads 6.
        Assert.Equal("6", Find<PrefabTournamentLeaderboardScript>(5).labelNonRankerGrade.text);
        Run("tap PopupTournamentLeaderboard.ClosePopup");

        Run("tap PopupTournaments.OnClickRound2BuyIn");
        WaitUntil(() => Scene == "Scene2_GameTable");
        var sent = Sent(Config.ROUTE_RCV_PLAYTOURNAMENT).Single();
        // The round 2 buy-in names the city and round 2, and it moves to the game table.
        Assert.Equal(("SHARK", 2), ((string)sent["tournamentName"], (int)sent["round"]));
    }

    [Fact]
    public void Round1BuyInWithMoreRings()
    {
        LoginAsGuest();
        Run("tap LobbyManager.OnClickTournament ObjTournament1", "wait 1", "tap PopupTournaments.OnClickSliderPlus");
        PopupTournaments t = Find<PopupTournaments>();
        // One plus from the start gives 3 rings for $30K, which is $10K per ring.
        Assert.Equal(("$30K", "YOU'LL GET 3 RING(S)"), (t.labelBuyIn.text, t.labelSliderChangeMent.text));
        Assert.Equal("$150K", t.labelRound1Prize1.text);

        // The slider's right end is the top tier.
        Run("slide PopupTournaments.sliderBuyIn 1");
        // The slider's right end gives 7 rings for $70K at the same $10K a ring.
        Assert.Equal(("$70K", "YOU'LL GET 7 RING(S)"), (t.labelBuyIn.text, t.labelSliderChangeMent.text));
        Assert.Equal(7, t.spriteRingList.Count(r => r.color.g == 1f));

        Run("tap PopupTournaments.OnClickRound1BuyIn");
        WaitUntil(() => Scene == "Scene2_GameTable");
        var sent = Sent(Config.ROUTE_RCV_PLAYTOURNAMENT).Single();
        // The ring count chosen on the slider goes out as betRingCnt.
        Assert.Equal(("PUMPJACK_GOLD", 1, 7), ((string)sent["tournamentName"], (int)sent["round"], (int)sent["betRingCnt"]));
    }

    [Fact]
    public void TournamentWaitingThenResult()
    {
        SitAtTable();
        // The data's first onRoomInfo is SHARK's table for 6; the user list that the join brings seats 4.
        Run("push onRoomInfo");
        WaitUntil(() => Active<PopupTournamentWaiting>());
        PopupTournamentWaiting waiting = Find<PopupTournamentWaiting>();
        Assert.Equal(("SHARK", "medal_5"), (waiting.labelTitle.text, waiting.spriteMedal.spriteName));
        // At first only the user is counted: 6 seats less 1 leaves 5.
        Assert.Equal("Waiting for 5 more players...", waiting.labelMent.text);
        Run("wait 0.5");
        // Once the joined user list arrives, 4 are seated, so 6 less 4 leaves 2.
        Assert.Equal("Waiting for 2 more players...", waiting.labelMent.text);

        // Round 1 placed 2nd, round 2 placed 1st with rings, then the medal.
        Run("push onTournamentResult", "wait 0.5");
        PopupTournamentResult result = Find<PopupTournamentResult>();
        Assert.Equal(("laurel_2nd", "$600,000"), (result.spriteGrade.spriteName, result.labelRound1Prize.text));
        Run("push onTournamentResult", "wait 0.5");
        // Round 2 shows the prize, the rings won and how many rings are still needed for the
        // medal.
        Assert.Equal(("laurel_1st", "$5M", "3RING(S)", "1RING(S) TO MEDAL"), (result.spriteGrade.spriteName,
            result.labelRound2Prize.text, result.labelRound2GetRing.text, result.labelRound2RemainRing.text));
        Run("push onTournamentResult", "wait 0.5");
        Assert.True(result.objGroupMedal.activeSelf);
        Assert.Equal(("medal_5", "$100M"), (result.spriteMedal.spriteName, result.labelMedalPrize.text));
    }

    [Fact]
    public void DailyBonusShowsSevenDaysThenSuccess()
    {
        // The pulse runs while the popup opens: caught there, before LoginAsGuest's wait.
        StartGame();
        // The steps of LoginAsGuest are written out here so the test reaches the daily bonus popup
        // while its tween is still running.
        Run("tap LoadingManager.OnClickTapToPlay");
        WaitUntil(() => Active<PopupLogin>());
        Run("tap PopupLogin.OnClickPlayGuest");
        WaitUntil(() => Active<PopupDailyBonus>());
        PopupDailyBonus bonus = Find<PopupDailyBonus>();

        // The seven day amounts are shown in list order.
        Assert.Equal(new[] { "1K", "2K", "3K", "5K", "7K", "10K", "20K" }, bonus.labelDailyBonusList.Select(l => l.text));
        // Days 1-3 claimed and lit, the others dimmed; day 3 pulses.
        Assert.Equal(new[] { 1f, 1f, 1f, 0.5f, 0.5f, 0.5f, 0.5f }, bonus.spriteDailyBonusList.Select(d => d.GetComponent<UISprite>().alpha));
        // Only index 2, which is day 3, has its TweenScale enabled.
        Assert.Equal(new[] { 2 }, Enumerable.Range(0, 7).Where(i => bonus.spriteDailyBonusList[i].GetComponent<TweenScale>().enabled));

        Run("tap PopupDailyBonus.ClosePopup", "wait 1");
        PopupSuccess success = Find<PopupSuccess>();
        // Closing the popup claims day 3: its $3,000 matches the third amount, 3K.
        Assert.Equal(("Daily bonus: $3,000!", "+$3,000 CHIPS!"), (success.labelTitle.text, success.labelChips.text));
    }

    [Fact]
    public void DailyMissionsCollectAndTableAlert()
    {
        LoginAsGuest();
        Run("tap LobbyManager.OnClickBetSociety", "wait 0.5");
        PopupDailyMission missions = Find<PopupDailyMission>();
        PrefabDailyMissionScript[] rows = missions.prefabDailyMissionList;

        // The daily mission timer shows 11 : 59 : 59, which is a 12 h countdown with its first
        // second gone.
        Assert.Equal("11 : 59 : 59", missions.labelDailyTime.text);
        // Progress 2 of 5 gives a slider value of 2 / 5 = 0.4. While it is unfinished the collect
        // button's collider is off.
        Assert.Equal(("Win 5 hands", "2/5", 0.4f), (rows[1].labelMission.text, rows[1].labelProgress.text, rows[1].sliderProgress.value));
        Assert.False(rows[1].objBtnCollect.GetComponent<BoxCollider2D>().enabled);
        Assert.True(rows[2].objCheck.activeSelf);
        // Row 0 is finished but not yet collected, and row 2 is already checked.
        Assert.True(rows[0].objCollect.activeSelf);

        Run("tap PopupDailyMission.OnClickCollect BtnCollect0", "wait 1");
        // The mission index is sent as a string.
        Assert.Equal("0", (string)Sent(Config.ROUTE_RCV_DAILYMISSION).Single()["idx"]);
        // A successful collect marks the row both collected and checked, and it opens
        // PopupSuccess.
        Assert.True(rows[0].objCollected.activeSelf && rows[0].objCheck.activeSelf);
        Assert.Equal("Mission complete! You earned $5,000", Find<PopupSuccess>().labelTitle.text);

        Run("tap LobbyManager.OnClickPlayNow");
        WaitUntil(() => Scene == "Scene2_GameTable");
        // At the table, pushing onMission shows the side popup's mission alert with the mission's
        // text.
        Run("wait 1", "push onMission");
        PopupSidePopup side = Find<PopupSidePopup>();
        WaitUntil(() => side.objMissionAlert.enabled);
        Assert.Equal("Win 5 hands", side.labelMissionText.text);
    }

    [Fact]
    public void ACollectAnsweredWithoutResultOrAmountLeavesTheMission()
    {
        // An empty reply has neither a result nor an amount.
        server.SetReplies(Config.ROUTE_RCV_DAILYMISSION, "{}");
        LoginAsGuest();
        Run("tap LobbyManager.OnClickBetSociety", "wait 0.5", "tap PopupDailyMission.OnClickCollect BtnCollect0", "wait 1");
        Assert.Single(Sent(Config.ROUTE_RCV_DAILYMISSION));
        // The request still goes out once, but row 0 is not marked collected.
        Assert.False(Find<PopupDailyMission>().prefabDailyMissionList[0].objCollected.activeSelf);
    }

    [Fact]
    public void SpinWheelWhenTheTimerEnds()
    {
        LoginAsGuest();
        PopupSpin spin = Find<PopupSpin>();
        // The spin button is disabled while the timer runs, and tapping OpenPopup does not open
        // the wheel.
        Assert.False(spin.objOpenSpinBtn.GetComponent<BoxCollider2D>().enabled);
        // While the timer runs the wheel doesn't open.
        Run("tap PopupSpin.OpenPopup", "wait 1");
        Assert.False(spin.objSpinLabel.activeSelf);
        // After the timer runs out, the button is enabled and the free spin label is shown.
        Run("wait 4");
        Assert.True(spin.objOpenSpinBtn.GetComponent<BoxCollider2D>().enabled);
        Assert.True(spin.labelFreeSpin.gameObject.activeSelf);

        // OnClickSpin is tapped twice, but Single on the reward route shows that only one spin is
        // requested.
        Run("tap PopupSpin.OpenPopup", "wait 1", "tap PopupSpin.OnClickSpin", "tap PopupSpin.OnClickSpin");
        int refreshes = Sent(Config.ROUTE_GET_MYINFO).Count;
        WaitUntil(() => Active<PopupSuccess>());
        Assert.Single(Sent(Config.ROUTE_GET_SPINREWARD));
        // Ten turns and slot 4.
        Assert.Equal(-3690f, spin.tweenRotSpinBg.to.z);
        PopupSuccess success = Find<PopupSuccess>();
        // The base win is doubled, and the chips label shows the multiplication.
        Assert.Equal(("You won $20,000!", "$10,000 x 2 = $20,000"), (success.labelTitle.text, success.labelChips.text));
        Run("wait 1");
        // A single lobby refresh follows the reward.
        Assert.Equal(refreshes + 1, Sent(Config.ROUTE_GET_MYINFO).Count);
    }

    [Fact]
    public void RewardedVideoSendsTheEncryptedKey()
    {
        LoginAsGuest();
        Run("tap LobbyManager.OnClickAdv");
        Assert.True(Active<PopupAdv>());
        Run("tap LobbyManager.OnClickAdvWatch");
        WaitUntil(() => Active<PopupSuccess>());

        var sent = Sent(Config.ROUTE_RCV_ADV);
        // The first request asks for a key and carries an empty encKey.
        Assert.Equal((true, ""), ((bool)sent[0]["isReqKey"], (string)sent[0]["encKey"]));
        Assert.False((bool)sent[1]["isReqKey"]);
        // The second request carries the key, encrypted with AES under Config.AES_KEY, so
        // decrypting it here gives back the expected plain string.
        Assert.Equal("adv-7f3a9c2e", Utils.AESDecrypt256((string)sent[1]["encKey"], Config.AES_KEY));
        PopupSuccess success = Find<PopupSuccess>();
        Assert.Equal(("Thanks for watching!", "+$3,000 CHIPS!"), (success.labelTitle.text, success.labelChips.text));
    }

    [Fact]
    public void VipChartProgressTabsAndFaq()
    {
        LoginAsGuest();
        Run("tap LobbyManager.OnClickVip", "wait 1");
        PopupVipRewards vip = Find<PopupVipRewards>();

        // GOLD, 3200 points: 1200 of the tier's 3000.
        Assert.Equal(("vip_gold", "vip_platinum"), (vip.spriteCurrentLv.spriteName, vip.spriteNextLv.spriteName));
        // GOLD starts at 2000, so 3200 points is 1200 into a 3000-point tier, which is 40%.
        // Platinum, at 5000, is 1800 away.
        Assert.Equal(("1800", "40%", "1200 / 3000"), (vip.labelVipPointsToReach.text, vip.labelProgressMid.text, vip.labelProgressBottom.text));
        Assert.Equal(0.4f, vip.progressVip.value, 3);
        Assert.Equal(("START", "5000", "x 2.5"), (vip.labelBronzePoint.text, vip.labelPlatinumPoint.text, vip.labelChartPlatinum1.text));

        Assert.True(vip.panelOverview.activeSelf && !vip.panelBenefits.activeSelf);
        Run("tap PopupVipRewards.OnClickTabBenefits", "tap PopupVipRewards.OnClickVipFaq");
        Assert.True(vip.panelBenefits.activeSelf && !vip.panelOverview.activeSelf);
        // The FAQ tap opens the VIP section of the tutorial page.
        Assert.Contains("http://www.cardroom.example/poker_tutorial#vip", Engine.OpenedURLs);
    }

    [Theory]
    [InlineData(null, "Translation_12")]
    [InlineData("501", "Translation_14")]
    [InlineData("502", "Translation_15")]
    [InlineData("503", "Translation_16")]
    public void PromoCodeResult(string errorCode, string message)
    {
        // A null errorCode keeps the default reply, which succeeds with Translation_12. Each error
        // code maps to its own translated message.
        if (errorCode != null)
        {
            server.SetReplies(Config.ROUTE_RCV_PROMOCODE, "{\"result\":false,\"errorCode\":\"" + errorCode + "\"}");
        }
        LoginAsGuest();
        Run("tap LobbyManager.OnClickSetting", "tap PopupSettings.OnClickPromoCode", "tap PopupPromoCode.OnClickEnterCode",
            "type WELCOME", "wait 0.5", "tap PopupPromoCode.OnClickPromoConfirm", "wait 1");

        // The typed code is sent once, whatever the outcome.
        Assert.Equal("WELCOME", (string)Sent(Config.ROUTE_RCV_PROMOCODE).Single()["code"]);
        Assert.Equal(Localization.Get(message), Find<PopupPromoCode>().labelOutput.text);
        // PopupSuccess opens only on success, and it shows +$50,000.
        Assert.Equal(errorCode == null, Popup("PopupSuccess").activeSelf);
        if (errorCode == null)
        {
            Assert.Equal("+$50,000 CHIPS!", Find<PopupSuccess>().labelChips.text);
        }
    }

    // Confirming the untouched prompt sends nothing.
    [Fact]
    public void ConfirmWithoutACodeSendsNothing()
    {
        LoginAsGuest();
        Run("tap LobbyManager.OnClickSetting", "tap PopupSettings.OnClickPromoCode", "tap PopupPromoCode.OnClickPromoConfirm", "wait 1");

        Assert.Empty(Sent(Config.ROUTE_RCV_PROMOCODE));
        // With nothing typed, the input group stays open and no request goes out.
        Assert.True(Find<PopupPromoCode>().objGroupInput.activeSelf);
    }

    // An app link's promoCode is checked once; a link without one is ignored, and
    // the next lobby refresh does not throw.
    [Theory]
    [InlineData("https://pj.example/app?promoCode=SPRING", "SPRING")]
    [InlineData("https://pj.example/app?ref=mail", null)]
    public void AppLinkPromoCode(string url, string code)
    {
        FB.AppLinkUrl = url;
        LoginAsGuest();
        // This second refresh checks that the link's code is not sent again and that a link
        // without a promoCode doesn't throw.
        Find<LobbyManager>().RefreshLobbyInfo(true, null);
        Run("wait 1");

        // The code is sent at most once, and only when the link has a promoCode parameter.
        Assert.Equal(code == null ? new string[0] : new[] { code }, Sent(Config.ROUTE_RCV_PROMOCODE).Select(c => (string)c["code"]));
        Assert.Equal(code != null, Popup("PopupSuccess").activeSelf);
    }
}
