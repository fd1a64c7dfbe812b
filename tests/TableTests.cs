using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// The table, with the hand of replies.json (me Guest1001 at seat 0 and small blind, Alice big
// blind, Bob dealer).
public class TableTests : GameTest
{
    GameManager game;

    // At the table, the players seated, the blinds posted and my cards dealt.
    void Deal()
    {
        SitAtTable();
        game = Find<GameManager>();
        // The two onBetted pushes post the small and big blinds; the waits let the seating and the
        // dealing animations finish.
        Run("push onUserList", "push onTable", "wait 3", "push onBetted", "push onBetted", "push onUCard", "wait 0.5");
    }

    /// <summary>
    /// Amounts go as strings and leftTime as a number, checked against the 15000 default. raiseAmt
    /// is always maxCall + 4000; -1 stands for no call or all-in offer. For example,
    /// StartBet("u1001", 2000, 1000, call: 1000) offers a raise to 6000.
    /// </summary>
    static string StartBet(string userId, int maxCall, int myBetted, bool showCheck = false, int call = -1, int allin = -1, int left = 15000)
    {
        return "{\"userId\":\"" + userId + "\",\"showCheck\":" + (showCheck ? "true" : "false") + ",\"allinAmt\":\"" + allin
            + "\",\"callAmt\":\"" + call + "\",\"maxCallAmt\":\"" + maxCall + "\",\"raiseAmt\":\"" + (maxCall + 4000)
            + "\",\"leftTime\":" + left + ",\"myBettedAmt\":\"" + myBetted + "\"}";
    }

    static bool On(Component c) => c.gameObject.activeSelf;

    static string[] LogRows()
    {
        Transform grid = Find<PopupSidePopup>().gridLog.transform;
        // Rows without a log script are skipped.
        return Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).GetComponent<PrefabLogScript>())
            .Where(l => l != null).Select(l => l.labelWhiteLog.text).ToArray();
    }

    /// <summary>
    /// Null when no bet has been sent yet.
    /// </summary>
    string LastBet() => (string)Sent(Config.ROUTE_RCV_ONBETTING).LastOrDefault()?["cmd"];

    [Fact]
    public void EnteringShowsTheRoomInfoAndTheLogoAndJoins()
    {
        SitAtTable();
        PopupGameInfo info = Find<PopupGameInfo>();
        Assert.Equal("$1K-$2K", info.labelStakes.text);
        Assert.Equal("$40K-$200K", info.labelBuyIn.text);
        Assert.Equal("NORMAL", info.labelSpeed.text);
        CardManager cards = Find<CardManager>();
        Assert.True(cards.objTableLogoList[0].activeSelf);
        Assert.Equal("table_0", cards.spriteTableLeft.spriteName);
        Assert.Single(Sent(Config.ROUTE_GET_ROOMINFO));
        Assert.Single(Sent(Config.ROUTE_RCV_ONJOINED));

        // One ping goes out per 5 seconds at the table.
        int pings = Sent(Config.ROUTE_RCV_PING).Count;
        Run("wait 5");
        Assert.Equal(pings + 1, Sent(Config.ROUTE_RCV_PING).Count);
    }

    // Bars by the ping's reply time: a slow reply is made by holding the frames (real time), so the
    // reply is handled that late.
    [Fact]
    public void NetworkBarsFollowThePingDelay()
    {
        SitAtTable();
        GameManager table = Find<GameManager>();
        // A reply 600 ms late gives 2 red bars, 300 ms gives 3, and on time gives 4.
        foreach ((int late, int bars, bool red) in new[] { (600, 2, true), (300, 3, false), (0, 4, false) })
        {
            table.SendPing();
            // The sleep is real time, taken between the send and the frames that handle the reply.
            Thread.Sleep(late);
            Run("wait 0.3");
            Assert.Equal(bars, table.spriteNetworkStatueList.Count(On));
            // Red is detected by a green channel below 1.
            Assert.Equal(red, table.spriteNetworkStatueList[0].color.g < 1f);
        }
    }

    [Fact]
    public void AHandFromTheDealToTheShowdownAndTheClear()
    {
        Deal();
        PrefabUserScript[] seats = game.UserObjList;
        Assert.Equal(new[] { "Guest1001", "Alice", "Bob", "Carol" }, seats.Where(On).Select(s => s.labelNickName.text));
        Assert.Equal("Bob", seats[3].labelNickName.text);
        Assert.True(seats[3].objBettingInfo_Dealer.activeSelf);
        Assert.True(seats[0].objMark_SmBlind.activeSelf && seats[1].objMark_BigBlind.activeSelf);
        Assert.Equal("$ 2,000", seats[1].labelBettingChips.text);
        Assert.Equal("Ah Kd", seats[0].objCard1.GetComponent<UISprite>().spriteName + " " + seats[0].objCard2.GetComponent<UISprite>().spriteName);
        // Dealt from the deck to full size, the second card beside the first.
        Assert.Equal((1f, 14f), (seats[0].objCard2.transform.localScale.x, seats[0].objCard2.transform.localPosition.x));
        Assert.True(game.objDeckInfo.activeSelf);
        Assert.Equal("High Card", game.labelDeckInfo.text);

        // My turn: fold, call 1,000, bet 6,000, and my timer bar full.
        Run("push onStartBet", "push onBetted", "push onStartBet", "wait 0.5");
        Assert.True(On(game.btnFold) && On(game.btnCall) && On(game.btnBet) && !On(game.btnCheck) && !On(game.btnRaise));
        Assert.Equal("$1,000", game.labelCallBtn.text);
        Assert.Equal("$6,000", game.labelBetBtn.text);
        Assert.True(seats[0].isBettingTime);
        Assert.InRange(seats[0].sliderBettingTimer.value, 0.9f, 1f);
        // The bet button sends its shown amount with cmd R; after acting, the action buttons hide.
        Run("tap GameManager.OnClickRaise", "push onBetted", "wait 0.5");
        Assert.Equal("6000", (string)Sent(Config.ROUTE_RCV_ONBETTING).Single()["amt"]);
        Assert.False(On(game.btnFold));
        Assert.Equal("$ 6,000", seats[0].labelBettingChips.text);
        Assert.True(seats[0].objMark_Bet.activeSelf);

        // The bets go to the pot, which counts up to 12,000 in twentieths.
        Run("push onStartBet", "push onBetted", "push onRoundBetted");
        // The pot counts up in twentieths: the first step of 12,000 / 20 shows $600, and the full
        // sum shows after 2 seconds.
        WaitUntil(() => game.potChips != "0");
        Assert.Equal("$600", game.labelPot.text);
        Run("wait 2");
        Assert.Equal("$12,000", game.labelPot.text);

        // Flop: check; turn: bet 10,000; river: the straight, check.
        Run("push onRound", "push onCCard", "wait 2", "push onStartBet", "wait 0.5");
        Assert.True(On(game.btnCheck));
        Run("tap GameManager.OnClickCheck", "push onBetted", "wait 0.5");
        // My check shows the check mark; the bet box, with the last street's amount, stays scaled away.
        Assert.True(seats[0].objBettingInfo_Check.activeSelf);
        // After a check the bet box keeps last street's amount but is scaled to 0 on x.
        Assert.Equal(0f, seats[0].objBettingInfo_label.transform.localScale.x);
        Run("push onStartBet", "push onBetted", "push onRoundBetted", "wait 2",
            "push onRound", "push onCCard", "wait 2", "push onStartBet", "wait 0.5",
            "tap GameManager.OnClickRaise", "push onBetted", "push onStartBet", "push onBetted", "push onRoundBetted", "wait 2",
            "push onRound", "push onCCard", "wait 2");
        CardManager board = Find<CardManager>();
        Assert.Equal("Qh Jc 2s 7d Ts", string.Join(" ", board.communityCardList.Select(c => c.GetComponent<UISprite>().spriteName)));
        Assert.Equal("Straight", game.labelDeckInfo.text);
        Run("push onStartBet", "wait 0.5", "tap GameManager.OnClickCheck", "push onBetted", "push onStartBet", "push onBetted",
            "push onRoundBetted", "wait 2");
        Assert.Equal(new[] { "R", "C", "R", "C" }, Sent(Config.ROUTE_RCV_ONBETTING).Select(b => (string)b["cmd"]));
        Assert.Equal("10000", (string)Sent(Config.ROUTE_RCV_ONBETTING)[2]["amt"]);
        // The pot totals 12,000 from preflop, plus 10,000 each on the turn, giving 32,000.
        Assert.Equal("$32,000", game.labelPot.text);

        // Showdown: I win with the straight, its board cards lit, Alice's queens shown, the hand logged.
        Run("push onOpenCard", "push onShowdown", "wait 4");
        Assert.True(seats[0].objMark_Winner.activeSelf && seats[0].spriteWinnerEffect.activeSelf);
        Assert.Equal("STRAIGHT", seats[0].labelWinDeckInfo.text);
        Assert.Equal(("Qd", 1f), (seats[1].objCard1.GetComponent<UISprite>().spriteName, seats[1].objCard1.transform.localScale.x));
        // Only the board cards in the straight are lit: Q, J and T; the 2 and the 7 stay dark.
        Assert.Equal(new[] { true, true, false, false, true }, board.communityCardEffectList.Select(e => e.activeSelf));
        Assert.Contains("Guest1001 wins pot", LogRows());

        // A table clear turns every card to its back, empties the pot, hides the hand name and
        // shows the logo again.
        Run("push onTableClear", "wait 3");
        Assert.Equal("$0", game.labelPot.text);
        Assert.All(board.communityCardList, c => Assert.Equal("card_back", c.GetComponent<UISprite>().spriteName));
        Assert.Equal("card_back", seats[0].objCard1.GetComponent<UISprite>().spriteName);
        Assert.False(game.objDeckInfo.activeSelf);
        Assert.True(board.objTableLogoList[0].activeSelf);
    }

    // Half the turn left shows a half-full bar that keeps running.
    [Fact]
    public void SeatTimerBarShowsTheShareOfTheTurnLeft()
    {
        SitAtTable();
        game = Find<GameManager>();
        Run("push onUserList", "push onTable", "wait 3");
        server.Push(Config.EVT_STARTBET, StartBet("u2003", 2000, 1000, left: 7500));
        // MAX_CALL_AMT changing shows that the startBet push was handled.
        WaitUntil(() => game.MAX_CALL_AMT == "2000");
        PrefabUserScript bob = game.UserObjList[3];
        Assert.True(bob.isBettingTime);
        // 7500 left of the 15000 default gives a half-full bar.
        Assert.Equal(0.5f, bob.sliderBettingTimer.value, 0.01f);
    }

    [Fact]
    public void CustomRaiseBarSendsTheChosenAmount()
    {
        Deal();
        Run("push onStartBet", "push onBetted", "push onStartBet", "wait 0.5", "tap GameManager.OnClickCustomRaise", "wait 1");
        PopupCustomRaiseBarScript bar = game.PopupCustomRaiseBarScript;
        // The bar sits at x 0 while open and moves back to 250 after confirm.
        Assert.Equal(0f, bar.transform.localPosition.x);
        Assert.True(On(game.btnConfirm) && !On(game.btnBet));
        Assert.Equal("$6,000", bar.labelRaiseBar.text);

        // The slider tells the bar of each change (a link made in the editor).
        Run("slide PopupCustomRaiseBarScript.sliderCustomRaise 1");
        Assert.Equal("ALL IN", bar.labelRaiseBar.text);
        Assert.False(bar.objBtnPlus.GetComponent<BoxCollider2D>().enabled || bar.objBtnMax.GetComponent<BoxCollider2D>().enabled);
        // Min raise gives 6,000; two pluses and a minus leave 8,000, so one step is 2,000.
        foreach (string click in new[] { "OnClickMinRaise", "OnClickRaisePlus", "OnClickRaisePlus", "OnClickRaiseMinus" })
        {
            Run("tap PopupCustomRaiseBarScript." + click);
        }
        Assert.Equal("$8,000", bar.labelRaiseBar.text);
        Run("tap GameManager.OnClickConfirm", "wait 1");
        Assert.Equal("{\"cmd\":\"R\",\"amt\":\"8000\"}", Sent(Config.ROUTE_RCV_ONBETTING).Single().ToJsonString());
        Assert.Equal(250f, bar.transform.localPosition.x);
    }

    [Fact]
    public void AReservedCallIsSentOnMyTurnAndARaiseCancelsIt()
    {
        Deal();
        Run("push onStartBet", "wait 0.5", "tap GameManager.OnClickReserveCall");
        Assert.True(game.reserveCall.reserveImg.activeSelf);

        // Bob raised to 6,000: the reserved call of 1,000 is dropped and the call now reads 5,000.
        server.Push(Config.EVT_STARTBET, StartBet("u2002", 6000, 1000));
        Run("wait 0.5");
        Assert.False(game.isReserveCall || game.reserveCall.reserveImg.activeSelf);
        Assert.Equal("$5,000", game.labelReserveCallBtn.text);
        // A dropped reservation sends nothing.
        Assert.Null(LastBet());

        Run("tap GameManager.OnClickReserveCall");
        // On my turn with the call matching, the reserved call is sent as L without showing my
        // buttons.
        server.Push(Config.EVT_STARTBET, StartBet("u1001", 6000, 1000, call: 5000));
        Run("wait 0.5");
        Assert.Equal("L", LastBet());
        Assert.False(On(game.btnFold) || game.isReserveCall);
    }

    // Others' turn: owing chips offers fold / call / call any, owing none check & fold / check / call any.
    // My turn then plays the reserved choice, or shows my buttons (null) when it no longer fits.
    [Theory]
    [InlineData("Fold", false, "call", "F")]
    [InlineData("Call", false, "call", "L")]
    [InlineData("Call", false, "raised", null)]
    [InlineData("CallAny", false, "call", "L")]
    [InlineData("CallAny", false, "allin", "A")]
    [InlineData("CheckAndFold", true, "check", "C")]
    [InlineData("CheckAndFold", true, "raised", "F")]
    [InlineData("Check", true, "check", "C")]
    [InlineData("Check", true, "raised", null)]
    [InlineData("CallAny", true, "check", "C")]
    public void ReserveButtonsOfferedAndWhatMyTurnSends(string reserve, bool owesNothing, string myTurn, string sent)
    {
        Deal();
        int maxCall = owesNothing ? 0 : 2000, myBetted = owesNothing ? 0 : 1000;
        if (owesNothing)
        {
            server.Push(Config.EVT_C_CARD, "[\"F\",\"Qh\",\"Jc\",\"2s\"]");
        }
        server.Push(Config.EVT_STARTBET, StartBet("u2003", maxCall, myBetted));
        Run("wait 0.5");
        Assert.Equal(new[] { !owesNothing, owesNothing, owesNothing, !owesNothing, true },
            new[] { game.btnReserveFold, game.btnReserveCheckAndFold, game.btnReserveCheck, game.btnReserveCall, game.btnReserveCallAny }.Select(On));

        Run("tap GameManager.OnClickReserve" + reserve);
        // "raised" asks 4,000 more than before, so a reserved Call or Check no longer fits.
        string turn = myTurn == "check" ? StartBet("u1001", maxCall, myBetted, showCheck: true)
            : myTurn == "call" ? StartBet("u1001", maxCall, myBetted, call: maxCall - myBetted)
            : myTurn == "allin" ? StartBet("u1001", maxCall, myBetted, allin: 199000)
            : StartBet("u1001", maxCall + 4000, myBetted, call: maxCall + 4000 - myBetted);
        server.Push(Config.EVT_STARTBET, turn);
        Run("wait 0.5");
        Assert.Equal(sent, LastBet());
        // My buttons show exactly when no reserved choice was sent.
        Assert.Equal(sent == null, On(game.btnFold));
    }

    [Fact]
    public void BlindsUpShowsTheNewBlinds()
    {
        SitAtTable();
        Run("push onChangeStake", "wait 1");
        Assert.Equal("$2K/$4K", Find<PopupBlinds>().labelBlinds.text);
    }

    [Theory]
    [InlineData("700", "Translation_1")]
    [InlineData("701", "Translation_2")]
    [InlineData("702", null)]
    public void KickedShowsWhyAndGoesBackToTheLobby(string code, string reason)
    {
        SitAtTable();
        server.Push(Config.EVT_ON_KICK, "{\"errorCode\":\"" + code + "\"}");
        Run("wait 1");
        // Code 702 shows no popup and keeps me at the table.
        if (reason == null)
        {
            Assert.False(Active<PopupInfo>());
            Assert.Equal("Scene2_GameTable", Scene);
            return;
        }
        Assert.Equal(Localization.Get("Popup_Messages_Title") + " / " + Localization.Get(reason), PopupInfoText());
        // Only closing the popup returns to the lobby.
        Run("tap PopupInfo.ClosePopup");
        WaitUntil(() => Scene == "Scene1_Lobby" && Active<LobbyManager>());
    }

    // The tap rule: a method is reached only through a button a user could touch. My action buttons
    // are hidden on others' turns, and again once I have acted.
    [Fact]
    public void ATapReachesOnlyAButtonAUserCouldTouch()
    {
        Deal();
        // On Bob's turn my fold button is hidden, so this tap reaches nothing.
        Run("push onStartBet " + StartBet("u2003", 2000, 1000), "wait 0.2", "tap GameManager.OnClickFold");
        Run("push onStartBet " + StartBet("u1001", 2000, 1000, call: 1000), "wait 0.2",
            "tap GameManager.OnClickFold", "tap GameManager.OnClickCall", "wait 0.5");
        Assert.Equal("F", (string)Sent(Config.ROUTE_RCV_ONBETTING).Single()["cmd"]);
    }

    [Theory]
    [InlineData(true, "Scene1_Lobby")]
    [InlineData(false, "Scene2_GameTable")]
    public void LeavingTheTableGoesBackToTheLobby(bool result, string scene)
    {
        SitAtTable();
        // A false result keeps me at the table, though the leave request is still sent.
        server.SetReplies(Config.ROUTE_RCV_LEAVEROOM, "{\"result\":" + (result ? "true" : "false") + "}");
        Run("tap GameManager.OnClickMenuLobby", "wait 1");
        Assert.Single(Sent(Config.ROUTE_RCV_LEAVEROOM));
        Assert.Equal(scene, Scene);
    }

    [Fact]
    public void SidePanelsSlideAndTheLogListsChatsAndHands()
    {
        SitAtTable();
        PopupSidePopup side = Find<PopupSidePopup>();
        TweenPosition[] panels = { side.objGroupMenu, side.objGroupLog, side.objGroupMiniGame };
        // They rest off screen, the menu and the log on the left, the mini-game on the right, and slide in to x 0.
        string Places() => string.Join(" ", panels.Select(p => p.transform.localPosition.x));
        Assert.Equal("-600 -600 600", Places());

        Run("tap GameManager.OnClickLog", "wait 1");
        Assert.Equal("-600 0 600", Places());
        Run("tap GameManager.OnClickMiniGame", "wait 1");
        Assert.Equal("-600 0 0", Places());
        Run("tap GameManager.OnClickMenu", "wait 1");
        Assert.Equal("0 -600 600", Places());
        Assert.True(side.spriteDimmed.activeSelf);
        Run("tap GameManager.OnClickMenuClose", "wait 1");
        Assert.Equal("-600 -600 600", Places());
        Assert.False(side.spriteDimmed.activeSelf);

        Run("push onUserList", "push onChat", "push onShowdown", "wait 1");
        string[] rows = LogRows();
        Assert.Equal("Alice : Nice hand!", rows[0]);
        // The two rows after the chat come before the hand and are skipped.
        Assert.Equal(new[] { "Hand #1", "Main Pot", "Guest1001 wins pot", "$31,680 (Rake : $320)" }, rows.Skip(2).Take(4));

        // Past 17 rows the log scrolls; once cleared, a few new rows don't scroll it.
        Run("push onShowdown", "push onShowdown", "wait 1");
        Assert.True(LogRows().Length > 17);
        Vector3 scrolled = side.springLog.target;
        // Clearing the log must not reset the scroll target; one new row then leaves it where it
        // was.
        Run("tap PopupSidePopup.ClearLog", "wait 0.1", "push onChat {\"src\":\"u2002\",\"type\":\"C\",\"msg\":\"Hi\"}", "wait 1");
        Assert.Single(LogRows());
        Assert.Equal(scrolled, side.springLog.target);
    }
}
