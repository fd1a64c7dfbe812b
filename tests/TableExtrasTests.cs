using System.Linq;
using UnityEngine;
using Xunit;

// Chat, tips, gifts and likes, the baccarat mini-game, level up, the frame-rate overlay.
public class TableExtrasTests : GameTest
{
    GameManager table;

    // At the table with the user list in (pushed on joining): me (u1001) on seat 0, Alice (u2002)
    // on 1, Bob (u2003) on 3.
    void Seated()
    {
        SitAtTable();
        table = Find<GameManager>();
        // The user list arrives by push after joining, so Bob on seat 3 is the last sign it was
        // handled; seat 2 stays empty.
        WaitUntil(() => Seat(3).userId == "u2003");
    }

    PrefabUserScript Seat(int i) => table.UserObjList[i];

    [Fact]
    public void ChatAndEmoticonAreSentAndShowOnTheSendersSeatFor4s()
    {
        Seated();
        // 29 'a's plus "bcd" make 32 characters. The short wait keeps the chat and the emoticon as
        // two separate frames.
        Run("tap GameManager.OnClickChat", "type " + new string('a', 29) + "bcd", "wait 0.2",
            "tap GameManager.OnClickEmoticon", "tap PopupEmoticon.OnClickEmoticon BtnEmoticon3");
        WaitUntil(() => Sent(Config.ROUTE_RCV_ONCHAT).Count == 2);
        // Typed text is cut to 30 characters.
        Assert.Equal(new[] { "u1001 C " + new string('a', 29) + "b", "u1001 E 3" },
            Sent(Config.ROUTE_RCV_ONCHAT).Select(b => b["src"] + " " + b["type"] + " " + b["msg"]));
        // The table echoes both back to my seat.
        WaitUntil(() => Seat(0).objEmoticon.activeSelf);
        Assert.True(Seat(0).objGroupChat.activeSelf);
        Assert.Equal(new string('a', 29) + "b", Seat(0).labelChat.text);

        // Pushes from others show on their own seats, found by src.
        server.Push(Config.EVT_ON_CHAT, "{\"src\":\"u2002\",\"type\":\"C\",\"msg\":\"Nice hand!\"}");
        server.Push(Config.EVT_ON_CHAT, "{\"src\":\"u2003\",\"type\":\"E\",\"msg\":\"3\"}");
        WaitUntil(() => Seat(3).objEmoticon.activeSelf);
        Assert.True(Seat(1).objGroupChat.activeSelf);
        Assert.Equal("Nice hand!", Seat(1).labelChat.text);
        // An emoticon number maps to a two-digit sprite name: "3" gives emoticon_03 and "12" gives
        // emoticon_12.
        Assert.Equal("emoticon_03", Seat(3).spriteEmoticon.spriteName);
        Transform log = Find<PopupSidePopup>().gridLog.transform;
        // The log row names the sender by nickname, not by userId.
        Assert.Equal("Alice : Nice hand!", log.GetChild(log.childCount - 1).GetComponent<PrefabLogScript>().labelWhiteLog.text);

        // Chat bubbles and emoticons are gone after 4 seconds.
        Run("wait 4");
        Assert.False(Seat(1).objGroupChat.activeSelf);
        Assert.False(Seat(3).objEmoticon.activeSelf);
    }

    [Fact]
    public void ASeatOpensItsPlayersProfile()
    {
        Seated();
        // #2 reaches Bob's seat here, as the name and the requested userId show.
        Run("tap PrefabUserScript#2.OnClickUserImage");
        PopupPlayerInfo info = Find<PopupPlayerInfo>();
        WaitUntil(() => info.labelUserName.text == "Bob");
        Assert.Equal("u2003", (string)Sent(Config.ROUTE_GET_USERINFO).Single()["userId"]);
        // Another player's profile shows the other-player group and no join button.
        Assert.True(info.objGroupOther.activeSelf);
        Assert.False(info.objBtnJoin.activeSelf);
    }

    // A quick word goes out with my userId, so the table's echo shows it on my seat.
    [Fact]
    public void QuickWordIsSentWithMyUserIdAndShowsOnMySeat()
    {
        Seated();
        Run("tap GameManager.OnClickEmoticon", "tap PopupEmoticon.OnClickChat objWord1");
        WaitUntil(() => Seat(0).objGroupChat.activeSelf);
        var word = Sent(Config.ROUTE_RCV_ONCHAT).Single();
        Assert.Equal("u1001", (string)word["src"]);
        Assert.Equal((string)word["msg"], Seat(0).labelChat.text);
        // A quick word sends the text of its label on the table.
        Assert.Equal(table.objWord1.GetComponent<UILabel>().text, Seat(0).labelChat.text);
        Assert.NotEmpty(Seat(0).labelChat.text);
    }

    // With chat off both words are grey and neither takes a touch; others' chat
    // doesn't show, their emoticons still do.
    [Fact]
    public void WithChatOffTheWordsAreInertAndChatIsHidden()
    {
        // The chat setting is saved before sitting, so the table reads it on entry.
        AvoEx.EncryptPrefs.SetInt("CHAT", 0);
        Seated();
        Run("tap GameManager.OnClickEmoticon", "tap PopupEmoticon.OnClickChat objWord2", "tap PopupEmoticon.OnClickChat objWord1",
            "tap PopupEmoticon.OnClickEmoticon BtnEmoticon5");
        // A greyed word has a red channel of 83/255, checked to 3 decimals.
        Assert.Equal(83f / 255f, table.objWord2.GetComponent<UILabel>().color.r, 3);
        // Frames go out in order: had a word gone, it would be there before the emoticon.
        WaitUntil(() => Sent(Config.ROUTE_RCV_ONCHAT).Count > 0);
        Assert.Equal("E", (string)Sent(Config.ROUTE_RCV_ONCHAT)[0]["type"]);

        server.Push(Config.EVT_ON_CHAT, "{\"src\":\"u2002\",\"type\":\"C\",\"msg\":\"Nice hand!\"}");
        server.Push(Config.EVT_ON_CHAT, "{\"src\":\"u2003\",\"type\":\"E\",\"msg\":\"12\"}");
        WaitUntil(() => Seat(3).objEmoticon.activeSelf);
        Assert.Equal("emoticon_12", Seat(3).spriteEmoticon.spriteName);
        Assert.False(Seat(1).objGroupChat.activeSelf);
    }

    [Fact]
    public void TipTheDealerPaysAndTheDealerThanksTheSender()
    {
        Seated();
        // Two taps send only one tip. The balance is 2,300,000 - 1,000 = 2,299,000.
        Run("tap GameManager.OnClickDealer", "tap GameManager.OnClickDealer");
        WaitUntil(() => table.objDealerMent.activeSelf);
        Assert.Single(Sent(Config.ROUTE_RCV_ONTIP));
        Assert.Equal("$2,299,000", Find<MiniGameManager>().labelBalance.text);
        // The dealer's thanks end with the sender's nickname.
        Assert.EndsWith(",\nGuest1001", table.labelDealerMent.text);
        Assert.Equal("$1,000", table.labelTipAmt.text);

        // The thanks hide after 4 seconds.
        Run("wait 4");
        Assert.False(table.objDealerMent.activeSelf);
    }

    [Fact]
    public void GiftShopSellsWhatTheBalanceAffordsAndTheGiftFliesToTheSeat()
    {
        Seated();
        Run("tap PrefabUserScript#1.OnClickGift");
        PopupGiftShop shop = Find<PopupGiftShop>();
        // The list is filled from a reply, so the test waits for its three items.
        WaitUntil(() => shop.gridEntertainment.transform.childCount == 3);
        Assert.Equal("$2,300,000", shop.labelBalance.text);
        // Millions are shortened, so 5,000,000 reads "$5M".
        Assert.Equal(new[] { "$500", "$5,000", "$5M" },
            Enumerable.Range(0, 3).Select(i => shop.gridEntertainment.transform.GetChild(i).GetComponent<PrefabGiftItemScript>().labelPrice.text));
        Run("tap PopupGiftShop.OnClickTabFlags");
        Assert.Equal(3, shop.gridFlags.transform.childCount);

        // Too dear: Buy takes no touch.
        Run("tap PopupGiftShop.OnClickTabEntertainment", "tap PrefabGiftItemScript#2.OnClickItem", "tap PopupGiftShop.OnClickBuy");
        // Item #2 costs $5M, more than the 2,300,000 balance, so Buy's collider is off.
        Assert.False(shop.objBtnBuy.GetComponent<BoxCollider2D>().enabled);
        Run("tap PrefabGiftItemScript#0.OnClickItem", "tap PopupGiftShop.OnClickBuy");
        Assert.True(shop.objBtnBuy.GetComponent<BoxCollider2D>().enabled);

        // The reply's onGiftItem push: from my seat to Alice's, starting at my seat's offset from hers.
        WaitUntil(() => Seat(1).transform.FindChild("prefabGiftItemOnTable") != null);
        Assert.Equal("{\"giftId\":1,\"targetId\":\"u2002\"}", Sent(Config.ROUTE_RCV_GIFTITEM).Single().ToJsonString());
        Transform gift = Seat(1).transform.FindChild("prefabGiftItemOnTable");
        Vector3 me = Seat(0).transform.localPosition, alice = Seat(1).transform.localPosition;
        // The gift is parented to Alice's seat, so its local start is my seat's position minus
        // hers. The non-zero check below makes sure the two seats differ.
        Assert.Equal(new Vector3(me.x - alice.x, me.y - alice.y, 0f), gift.localPosition);
        Assert.NotEqual(new Vector3(0f, 0f, 0f), gift.localPosition);
        // After 2 seconds the flying gift is gone and its sprite stays on the seat. The balance is
        // 2,300,000 - 500 = 2,299,500.
        Run("wait 2");
        Assert.Null(Seat(1).transform.FindChild("prefabGiftItemOnTable"));
        Assert.Equal("gift_rose", Seat(1).spriteGift.spriteName);
        Assert.Equal("$2,299,500", Find<MiniGameManager>().labelBalance.text);
        Assert.False(Active<PopupGiftShop>());
    }

    [Fact]
    public void BuyForTableSendsToEveryone()
    {
        Seated();
        Run("tap PrefabUserScript#1.OnClickGift");
        WaitUntil(() => Find<PopupGiftShop>().gridEntertainment.transform.childCount == 3);
        Run("tap PopupGiftShop.OnClickTabFoodAndDrinks",
            "tap PrefabGiftItemScript#0.OnClickItem", "tap PopupGiftShop.OnClickBuyForTable");
        WaitUntil(() => !Active<PopupGiftShop>());
        // Buying for the table sends a null targetId.
        Assert.Equal("{\"giftId\":4,\"targetId\":null}", Sent(Config.ROUTE_RCV_GIFTITEM).Single().ToJsonString());
    }

    // A reply without chips keeps the balance and closes the shop.
    [Theory]
    [InlineData("OnClickBuy")]
    [InlineData("OnClickBuyForTable")]
    public void AGiftAnsweredWithoutChipsKeepsTheBalance(string buy)
    {
        // An empty reply carries no chips, so the shown balance must not change.
        server.SetReplies(Config.ROUTE_RCV_GIFTITEM, "{}");
        Seated();
        Run("tap PrefabUserScript#1.OnClickGift");
        WaitUntil(() => Find<PopupGiftShop>().gridEntertainment.transform.childCount == 3);
        Run("tap PrefabGiftItemScript#0.OnClickItem", "tap PopupGiftShop." + buy);
        WaitUntil(() => !Active<PopupGiftShop>());
        Assert.Equal("$2,300,000", Find<MiniGameManager>().labelBalance.text);
    }

    [Fact]
    public void LikeFliesBetweenSeats()
    {
        Seated();
        Run("push onLike");
        WaitUntil(() => Seat(0).transform.FindChild("prefabLikeItemOnTable") != null);
        Transform like = Seat(0).transform.FindChild("prefabLikeItemOnTable");
        Vector3 me = Seat(0).transform.localPosition, alice = Seat(1).transform.localPosition;
        // A like from Alice starts at her seat's offset from mine, the reverse of a gift's.
        Assert.Equal(new Vector3(alice.x - me.x, alice.y - me.y, 0f), like.localPosition);
        Run("wait 2");
        Assert.Null(Seat(0).transform.FindChild("prefabLikeItemOnTable"));
    }

    [Fact]
    public void BaccaratDealsScoresAndPaysTheWinner()
    {
        Seated();
        MiniGameManager mini = Find<MiniGameManager>();
        // Three 1K bets are cleared, then 1K on player and 1K on tie remain: 2,300,000 - 2,000 =
        // 2,298,000.
        Run("tap GameManager.OnClickMiniGame", "tap MiniGameManager.OnClickedChip SpriteChip1k",
            "tap MiniGameManager.OnClickPlayer", "tap MiniGameManager.OnClickTie", "tap MiniGameManager.OnClickBanker",
            "tap MiniGameManager.OnClickClear", "tap MiniGameManager.OnClickPlayer", "tap MiniGameManager.OnClickTie", "wait 1");
        Assert.Equal("$2,298,000", mini.labelBalance.text);
        Assert.Equal("$2K", mini.labelWager.text);

        // A second deal during the deal takes no touch.
        Run("tap MiniGameManager.OnClickDeal", "tap MiniGameManager.OnClickDeal");
        WaitUntil(() => mini.objPlayerWin.activeSelf);
        // Only the bet sides are sent, with their amounts.
        Assert.Equal("{\"T\":1000,\"P\":1000}", Sent(Config.ROUTE_RCV_BACCARAT).Single().ToJsonString());
        Assert.Equal("4d", mini.objPlayerCardList[2].GetComponent<UISprite>().spriteName);
        Assert.Equal("Qd", mini.objBankerCardList[1].GetComponent<UISprite>().spriteName);
        // Player 9 beats banker 7, so the player bet wins.
        Assert.Equal("9", mini.labelPlayerScore.text);
        Assert.Equal("7", mini.labelBankerScore.text);
        Assert.Equal("You won $2,000!", mini.labelMent.text);

        // The balance and the "place your bets" prompt come back only after the result is shown.
        WaitUntil(() => mini.labelBalance.text == "$2,302,000" && mini.labelMent.text == "PLACE YOUR BETS");
    }

    // A switch from player to banker that fits the balance is taken; a bet
    // beyond the balance shakes the balance.
    [Fact]
    public void SwitchingSidesWithinTheBalanceIsTakenTooMuchShakes()
    {
        Seated();
        MiniGameManager mini = Find<MiniGameManager>();
        Run("tap MiniGameManager.OnClickedChip SpriteChip1m", "tap MiniGameManager.OnClickPlayer",
            "tap MiniGameManager.OnClickPlayer", "tap MiniGameManager.OnClickBanker", "wait 1");
        // Only one 1M bet stands, on the banker: 2,300,000 - 1,000,000 = 1,300,000. The player
        // label falls back to its name.
        Assert.Equal("1M", mini.labelBanker.text);
        Assert.Equal("PLAYER", mini.labelPlayer.text);
        Assert.Equal("$1,300,000", mini.labelBalance.text);

        // The first 1M tie bet fits the 1,300,000 balance. The second would need more than the
        // 300,000 left, so the balance turns red and shakes.
        Run("tap MiniGameManager.OnClickTie", "tap MiniGameManager.OnClickTie", "wait 0.1");
        Assert.Equal("1M", mini.labelTie.text);
        Assert.Equal(new Color(1f, 0f, 0f), mini.labelBalance.color);
        Assert.True(mini.objBalance.GetComponent<TweenPosition>().enabled);
    }

    [Fact]
    public void LevelUpShowsPopupSuccess()
    {
        Seated();
        // amt comes as a string and is shown formatted as "+$50,000".
        Run("push onLevelUp {\"amt\":\"50000\",\"level\":13,\"vip\":20}");
        WaitUntil(() => Active<PopupSuccess>());
        PopupSuccess success = Find<PopupSuccess>();
        Assert.Equal("LEVEL UP! Lv13", success.labelTitle.text);
        Assert.Equal("+$50,000", success.labelChips.text);
    }

    [Fact]
    public void FramesPerSecondIsMeasuredAndDrawn()
    {
        StartGame();
        // One step of 0.05 s measures 1 / 0.05 = 20 frames per second.
        Engine.Step(0.05f);
        Assert.Contains("20 FPS", Engine.GuiLabels);
    }
}
