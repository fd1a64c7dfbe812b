/*
 * Runs a baccarat side game: the user picks a chip value, stacks it on tie and on either banker or
 * player, and deals. Bet clicks only change local totals and the shown balance. OnClickDeal sends
 * the non-zero bets to the server, stores the reply in baccaratInfo, and chains card animations
 * that score each hand through CalcHands. After the last card, Update blinks the winning box for
 * eight toggles and then calls InitMiniGame(false), which re-enables the buttons and shows the
 * server's new balance. Every SetBalance call shares prevBalance, so each balance animation starts
 * from the last value shown.
 */
using SimpleJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MiniGameManager : MonoBehaviour {
    public UILabel labelBalance;
    public UILabel labelPlayerScore;
    public UILabel labelBankerScore;
    public UILabel labelTie;
    public UILabel labelBanker;
    public UILabel labelPlayer;
    public UILabel labelWager;
    public UILabel labelMent;

    public UISprite spritePlayerBox;
    public UISprite spriteBankerBox;
    public UISprite spriteTieBettingBoxL;
    public UISprite spriteTieBettingBoxR;
    public UISprite spriteBankerBettingBoxL;
    public UISprite spriteBankerBettingBoxR;
    public UISprite spritePlayerBettingBoxL;
    public UISprite spritePlayerBettingBoxR;

    public GameObject objPlayerWin;
    public GameObject objBankerWin;
    public GameObject objTieWin;

    public GameObject objBtnClear;
    public GameObject objBtnDeal;
    public GameObject objBtnTie;
    public GameObject objBtnBanker;
    public GameObject objBtnPlayer;

    public GameObject objBalance;

    public PrefabMiniGameChip[] objChipList;
    public PrefabMiniGameCard[] objPlayerCardList;
    public PrefabMiniGameCard[] objBankerCardList;

   
    /// <summary>
    /// Value of the chip currently chosen; 0 means none, and the bet handlers then ignore clicks.
    /// </summary>
    public ulong selectedChip = 0; //ulong
    /// <summary>
    /// Running bet totals per box, reset by InitMiniGame and OnClickClear and sent by OnClickDeal.
    /// </summary>
    ulong bettedTie = 0;
    ulong bettedBanker = 0;
    ulong bettedPlayer = 0;

    /// <summary>
    /// Last server reply from OnClickDeal; Update reads its winner and InitMiniGame(false) reads
    /// its chips, so both need a completed deal first.
    /// </summary>
    JsonClass.BaccaratInfo baccaratInfo;


    /// <summary>
    /// Blink state for the winning box: isHighLight switches it on, highLightCnt counts frames
    /// between toggles, numberOfHighLight counts toggles, and highLightFlag says whether the next
    /// toggle paints white or the highlight colour.
    /// </summary>
    bool isHighLight;
    int highLightCnt;
    int numberOfHighLight;
    bool highLightFlag = false;


    /// <summary>
    /// Amount the balance label currently shows, used as the start of the next count animation.
    /// </summary>
    public long prevBalance = 0;

    /// <summary>
    /// Running hand points, each kept in 0–9 by CalcHands.
    /// </summary>
    public int playerSum = 0;
    public int bankerSum = 0;

    void Start () {
        // Passes true so the balance comes from GameManager.myBalance, since no server reply
        // exists yet.
        InitMiniGame(true);
    }

    void Update () {
        // A toggle happens once the frame counter passes 20, so the box alternates between the
        // highlight colour and white about every 21 frames.
        if (isHighLight)
        {
            if (highLightCnt > 20)
            {
                highLightCnt = 0;

                // Only the box named by the server's winner code changes; any other code changes
                // nothing, but the toggle is still counted.
                switch (baccaratInfo.winner)
                {
                    case "P":
                        // The first toggle of a round finds highLightFlag false and paints the
                        // highlight colour; the flag then alternates.
                        if (highLightFlag)
                        {
                            highLightFlag = false;
                            objPlayerWin.SetActive(true);
                            spritePlayerBox.color = new Color(1f, 1f, 1f);
                            spritePlayerBettingBoxL.color = new Color(1f, 1f, 1f);
                            spritePlayerBettingBoxR.color = new Color(1f, 1f, 1f);
                        }
                        else
                        {
                            highLightFlag = true;
                            objPlayerWin.SetActive(true);
                            spritePlayerBox.color = new Color(1.0f, 0.28627452f, 0.003921569f);
                            spritePlayerBettingBoxL.color = new Color(1.0f, 0.28627452f, 0.003921569f);
                            spritePlayerBettingBoxR.color = new Color(1.0f, 0.28627452f, 0.003921569f);
                        }
                        break;
                    case "B":
                        if (highLightFlag)
                        {
                            highLightFlag = false;
                            objBankerWin.SetActive(true);
                            spriteBankerBox.color = new Color(1f, 1f, 1f);
                            spriteBankerBettingBoxL.color = new Color(1f, 1f, 1f);
                            spriteBankerBettingBoxR.color = new Color(1f, 1f, 1f);
                        }
                        else
                        {
                            highLightFlag = true;
                            objBankerWin.SetActive(true);
                            spriteBankerBox.color = new Color(1.0f, 0.28627452f, 0.003921569f);
                            spriteBankerBettingBoxL.color = new Color(1.0f, 0.28627452f, 0.003921569f);
                            spriteBankerBettingBoxR.color = new Color(1.0f, 0.28627452f, 0.003921569f);
                        }
                        break;
                    case "T":
                        if (highLightFlag)
                        {
                            highLightFlag = false;
                            objTieWin.SetActive(true);
                            spriteTieBettingBoxL.color = new Color(1f, 1f, 1f);
                            spriteTieBettingBoxR.color = new Color(1f, 1f, 1f);
                        }
                        else
                        {
                            highLightFlag = true;
                            objTieWin.SetActive(true);
                            spriteTieBettingBoxL.color = new Color(1.0f, 0.28627452f, 0.003921569f);
                            spriteTieBettingBoxR.color = new Color(1.0f, 0.28627452f, 0.003921569f);
                        }
                        break;
                }

                // numberOfHighLight climbs from 0 to 7 over the first seven toggles; the eighth
                // finds it at 7, ends the blink and resets the table through InitMiniGame(false),
                // which also re-enables the buttons OnClickDeal turned off.
                if (numberOfHighLight > 6)
                {
                    isHighLight = false;
                    numberOfHighLight = 0;
                    InitMiniGame(false);
                }
                else
                {
                    numberOfHighLight += 1;
                }
                
            }
            // Counted after the reset above, so later toggles come 21 frames apart.
            highLightCnt += 1;
        }
    }


    /**
        * MiniGame init
        */
    public void InitMiniGame(bool isStart)
    {
        SetButton(true);

        labelMent.text = Localization.Get("MiniGame_Title");
        // true takes the balance from GameManager.myBalance; false takes the chips from the last
        // server reply after a round ends.
        if (isStart)
        {
            SetBalance(GameManager.myBalance);
        }
        else
        {
            SetBalance(baccaratInfo.chips);
        }

        highLightFlag = false;
        
        labelTie.text = Localization.Get("MiniGame_Text_Tie");
        labelBanker.text = Localization.Get("MiniGame_Text_Banker");
        labelPlayer.text = Localization.Get("MiniGame_Text_Player");

        labelWager.text = "$0";

        // Clears the chip choice too, so bet clicks do nothing until a chip is picked again.
        selectedChip = 0;
        bettedTie = 0;
        bettedBanker = 0;
        bettedPlayer = 0;

        labelPlayerScore.text = "0";
        labelBankerScore.text = "0";

        playerSum = 0;
        bankerSum = 0;

        InitBettingBox();

        objTieWin.SetActive(false);
        objBankerWin.SetActive(false);
        objPlayerWin.SetActive(false);

        // The banker list is indexed with the player list's length, so it must hold at least as
        // many cards.
        for (int i = 0; i < objPlayerCardList.Length; i++)
        {
            objPlayerCardList[i].CollectCard(null);
            objBankerCardList[i].CollectCard(null);
        }

        for(int i=0; i< objChipList.Length; i++)
        {
            objChipList[i].DeSelectChip();
        }

        objBtnClear.GetComponent<BoxCollider2D>().enabled = true;
        objBtnDeal.GetComponent<BoxCollider2D>().enabled = true;
    }


    public void InitBettingBox()
    {
        spritePlayerBox.color = new Color(1f, 1f, 1f);
        spriteBankerBox.color = new Color(1f, 1f, 1f);
        spriteTieBettingBoxL.color = new Color(1f, 1f, 1f);
        spriteTieBettingBoxR.color = new Color(1f, 1f, 1f);
        spritePlayerBettingBoxL.color = new Color(1f, 1f, 1f);
        spritePlayerBettingBoxR.color = new Color(1f, 1f, 1f);
        spriteBankerBettingBoxL.color = new Color(1f, 1f, 1f);
        spriteBankerBettingBoxR.color = new Color(1f, 1f, 1f);
    }

    /**
     * Set Balance
     */
    public void SetBalance(string balance)
    {
        // The balance must be plain integer text, since Convert.ToInt64 throws otherwise.
        // prevBalance moves to the new value so the next call starts where this one ends. Each
        // call starts its own coroutine without stopping earlier ones.
        StartCoroutine(IncrementAnimation(prevBalance, Convert.ToInt64(balance), labelBalance, 9));
        prevBalance = Convert.ToInt64(balance);
    }


    /**
     * Set wager
     */
    public void SetWager()
    {
        // Shows the sum of all three boxes, the same amount the bet handlers subtract from the
        // shown balance.
        labelWager.text = "$" + Utils.ConvertChipsStringToString((bettedTie + bettedBanker + bettedPlayer).ToString(), 3);
    }

    /**
     * Set Winner
     */
    public void SetWinner(string tbp)
    {
        // Hides all markers first so at most one shows; a code other than T, B or P leaves all
        // hidden.
        objPlayerWin.SetActive(false);
        objBankerWin.SetActive(false);
        objTieWin.SetActive(false);
        switch(tbp)
        {
            case "T":
                objTieWin.SetActive(true);
                break;
            case "B":
                objBankerWin.SetActive(true);
                break;
            case "P":
                objPlayerWin.SetActive(true);
                break;
        }
        
    }

    /**
    * Not Enough Chips animation
    */
    public void SetNotEnoughChips()
    {
        labelBalance.color = new Color(1f, 0f, 0f);
        // The finish handler restores white and rewinds the tween, so the next call plays forward
        // from the start again.
        objBalance.GetComponent<TweenPosition>().SetOnFinished(() =>
        {
            labelBalance.color = new Color(1f, 1f, 1f);
            objBalance.GetComponent<TweenPosition>().ResetToBeginning();
        });
        objBalance.GetComponent<TweenPosition>().PlayForward();
        return;
    }

    public void OnClickTie()
    {
        // Ignored until a chip is picked.
        if (selectedChip != 0)
        {
            // Tie can sit alongside banker or player, so every box counts here. For example,
            // balance 5000 with 1000 on banker and a 1000 chip passes at 2000.
            if (Utils.ConvertChipsStringToUlong(GameManager.myBalance) >= (bettedTie + bettedBanker + bettedPlayer + selectedChip))
            {
                bettedTie += selectedChip;
                labelTie.text = Utils.ConvertChipsStringToString(bettedTie.ToString(), 4);

                spriteTieBettingBoxL.color = new Color(1.0f, 0.28627452f, 0.003921569f);
                spriteTieBettingBoxR.color = new Color(1.0f, 0.28627452f, 0.003921569f);

                // For display only: GameManager.myBalance stays unchanged until the deal reply. In
                // the example, 5000 − 2000 shows 3000, and the check above keeps this from going
                // below zero.
                var balance = Utils.ConvertChipsStringToUlong(GameManager.myBalance) - (bettedTie + bettedBanker + bettedPlayer);
                SetBalance(balance.ToString());
                SetWager();
            }
            else
            {
                SetNotEnoughChips();
            }
        }
    }

    public void OnClickBanker()
    {
        if (selectedChip != 0)
        {
            // For example, balance 5000 with 3000 on player and a 3000 chip: 0 + 3000 ≤ 5000
            // passes, and the player bet is dropped.
            if (Utils.ConvertChipsStringToUlong(GameManager.myBalance) >= (bettedTie + bettedBanker + selectedChip))
            {

                // Dropping the player bet frees its amount again, so the check above leaves it out.
                labelPlayer.text = Localization.Get("MiniGame_Text_Player");
                // Banker and player bets exclude each other, so a banker bet clears any player bet
                // and whitens its box.
                bettedPlayer = 0;

                bettedBanker += selectedChip;
                labelBanker.text = Utils.ConvertChipsStringToString(bettedBanker.ToString(), 4);

                spriteBankerBettingBoxL.color = new Color(1.0f, 0.28627452f, 0.003921569f);
                spriteBankerBettingBoxR.color = new Color(1.0f, 0.28627452f, 0.003921569f);

                spritePlayerBettingBoxL.color = new Color(1f, 1f, 1f);
                spritePlayerBettingBoxR.color = new Color(1f, 1f, 1f);


                var balance = Utils.ConvertChipsStringToUlong(GameManager.myBalance) - (bettedTie + bettedBanker + bettedPlayer);
                SetBalance(balance.ToString());
                SetWager();
            }
            else
            {
                SetNotEnoughChips();
            }
        }
    }

    public void OnClickPlayer()
    {
        if (selectedChip != 0) {
            // Mirror of OnClickBanker: the banker bet is left out of the check because it is
            // dropped next.
            if (Utils.ConvertChipsStringToUlong(GameManager.myBalance) >= (bettedTie + bettedPlayer + selectedChip)) {
                labelBanker.text = Localization.Get("MiniGame_Text_Banker");
                bettedBanker = 0;
                bettedPlayer += selectedChip;
                labelPlayer.text = Utils.ConvertChipsStringToString(bettedPlayer.ToString(), 4);


                spritePlayerBettingBoxL.color = new Color(1.0f, 0.28627452f, 0.003921569f);
                spritePlayerBettingBoxR.color = new Color(1.0f, 0.28627452f, 0.003921569f);

                spriteBankerBettingBoxL.color = new Color(1f, 1f, 1f);
                spriteBankerBettingBoxR.color = new Color(1f, 1f, 1f);

                var balance = Utils.ConvertChipsStringToUlong(GameManager.myBalance) - (bettedTie + bettedBanker + bettedPlayer);
                SetBalance(balance.ToString());
                SetWager();
            }
            else
            {
                SetNotEnoughChips();
            }
        }
    }

    /**
     * Set Button 
     */
    public void SetButton(bool tf)
    {
        // Disabling the colliders stops these buttons taking clicks; OnClickDeal turns them off
        // for the whole round.
        objBtnClear.GetComponent<BoxCollider2D>().enabled = tf;
        objBtnDeal.GetComponent<BoxCollider2D>().enabled = tf;
        objBtnTie.GetComponent<BoxCollider2D>().enabled = tf;
        objBtnBanker.GetComponent<BoxCollider2D>().enabled = tf;
        objBtnPlayer.GetComponent<BoxCollider2D>().enabled = tf;
    }

    public void OnClickClear()
    {
        
        // Drops all bets without deducting anything and animates the shown balance back to
        // GameManager.myBalance; the chosen chip and the hand scores are kept.
        labelMent.text = Localization.Get("MiniGame_Title");
        labelTie.text = Localization.Get("MiniGame_Text_Tie");
        labelBanker.text = Localization.Get("MiniGame_Text_Banker");
        labelPlayer.text = Localization.Get("MiniGame_Text_Player");
        
        labelWager.text = "$0";

        bettedTie = 0;
        bettedBanker = 0;
        bettedPlayer = 0;
        
        
        spriteTieBettingBoxL.color = new Color(1f, 1f, 1f);
        spriteTieBettingBoxR.color = new Color(1f, 1f, 1f);
        spritePlayerBettingBoxL.color = new Color(1f, 1f, 1f);
        spritePlayerBettingBoxR.color = new Color(1f, 1f, 1f);
        spriteBankerBettingBoxL.color = new Color(1f, 1f, 1f);
        spriteBankerBettingBoxR.color = new Color(1f, 1f, 1f);

        SetBalance(GameManager.myBalance);
        SetWager();
    }
    /**
     * Click Deal
     */
    public void OnClickDeal()
    {
        // Buttons stay off until a refused reply, an empty bet, or InitMiniGame at the end of the
        // blink turns them back on.
        SetButton(false);
        labelMent.text = string.Empty;
        if ((bettedTie != 0) || (bettedBanker != 0) || (bettedPlayer != 0))
        {
            // Only non-zero boxes are sent, keyed T, B and P.
            JsonObject json = new JsonObject();
            if (bettedTie != 0)
            {
                json.Add("T", bettedTie);
            }

            if(bettedBanker != 0)
            {
                json.Add("B", bettedBanker);
            }

            if(bettedPlayer != 0)
            {
                json.Add("P", bettedPlayer);
            }


            PumpJackManager.socket.request(Config.ROUTE_RCV_BACCARAT, json, (response) =>
            {
                // Stored in the field because Update and InitMiniGame read this reply after the
                // animations end.
                baccaratInfo = EasyJSON.Serializer.Deserialize<JsonClass.BaccaratInfo>(response);

                // The chain below deals four cards one after another in player, banker, player,
                // banker order, then SetCard gives each its value in the same order, and each
                // reveal adds its points through CalcHands.
                float delayDuration = 0.5f;

                // A false result keeps the bets in place and only plays the not-enough-chips
                // shake.
                if (baccaratInfo.result)
                {
                    /** Card Dealing Animation */
                    objPlayerCardList[0].DealingCard(0.0f, () => {
                        objBankerCardList[0].DealingCard(0.0f, () => {
                        objPlayerCardList[1].DealingCard(0.0f, () => {

                            objBankerCardList[1].DealingCard(0.0f, () => {

                                objPlayerCardList[0].SetCard(delayDuration, baccaratInfo.playerCards[0], () => {
                                        CalcHands("P", baccaratInfo.playerCards[0]);

                                        objBankerCardList[0].SetCard(delayDuration, baccaratInfo.bankerCards[0], () => {
                                            CalcHands("B", baccaratInfo.bankerCards[0]);

                                            objPlayerCardList[1].SetCard(delayDuration, baccaratInfo.playerCards[1], () => {
                                                CalcHands("P", baccaratInfo.playerCards[1]);

                                                //PlayerCard2

                                                objBankerCardList[1].SetCard(delayDuration, baccaratInfo.bankerCards[1], () => {
                                                    //BankerCard2
                                                    CalcHands("B", baccaratInfo.bankerCards[1]);

                                                    //옆에 카드 있는경우

                                                    if ((baccaratInfo.playerCards.Length > 2) && (baccaratInfo.bankerCards.Length > 2))
                                                    {
                                                        //PlayerCard3
                                                        objPlayerCardList[2].DealingCard(2.0f, () => {

                                                            // With third cards on both sides, the banker's third
                                                            // card is dealt while the player's is being
                                                            // revealed, and the round ends after the banker's
                                                            // reveal.
                                                            objPlayerCardList[2].SetCard(delayDuration, baccaratInfo.playerCards[2], () => {
                                                                CalcHands("P", baccaratInfo.playerCards[2]);
                                                            });

                                                            //BankerCard3
                                                            objBankerCardList[2].DealingCard(2.0f, () => {

                                                                objBankerCardList[2].SetCard(delayDuration, baccaratInfo.bankerCards[2], () => {
                                                                    CalcHands("B", baccaratInfo.bankerCards[2]);

                                                                    // End of round, the same in every branch: boxes go
                                                                    // white, Update starts the winner blink, and a
                                                                    // non-zero win is announced.
                                                                    InitBettingBox();
                                                                    isHighLight = true;
                                                                    SetYouWon(baccaratInfo.gainAmt);
                                                                });
                                                            });
                                                        });
                                                    }
                                                    else if (baccaratInfo.playerCards.Length > 2)
                                                    {
                                                        //PlayerCard3
                                                        objPlayerCardList[2].DealingCard(2.0f, () => {

                                                            objPlayerCardList[2].SetCard(delayDuration, baccaratInfo.playerCards[2], () => {
                                                                CalcHands("P", baccaratInfo.playerCards[2]);

                                                                InitBettingBox();
                                                                isHighLight = true;
                                                                SetYouWon(baccaratInfo.gainAmt);
                                                            });
                                                        });
                                                    }
                                                    else if (baccaratInfo.bankerCards.Length > 2)
                                                    {
                                                        //BankerCard3
                                                        objBankerCardList[2].DealingCard(2.0f, () => {

                                                            objBankerCardList[2].SetCard(delayDuration, baccaratInfo.bankerCards[2], () => {
                                                                CalcHands("B", baccaratInfo.bankerCards[2]);

                                                                InitBettingBox();
                                                                isHighLight = true;
                                                                SetYouWon(baccaratInfo.gainAmt);
                                                            });
                                                        });
                                                    }
                                                    //옆에 카드 없는경우
                                                    else
                                                    {
                                                        // Neither side drew a third card, so the round ends
                                                        // right after the fourth reveal.
                                                        InitBettingBox();
                                                        isHighLight = true;
                                                        SetYouWon(baccaratInfo.gainAmt);
                                                    }
                                                });
                                            });
                                        });
                                });
                            });
                        });
                    });
                    });
                    
                    // Set right after the first DealingCard call returns, not from the
                    // end-of-round callbacks; the balance label only catches up in
                    // InitMiniGame(false).
                    GameManager.myBalance = baccaratInfo.chips;
                    Config.USER.chips = baccaratInfo.chips;
                }
                else
                {
                    // Refused by the server: the shake plays and the buttons come back with the
                    // bets still placed.
                    SetNotEnoughChips();
                    labelMent.text = Localization.Get("MiniGame_Title");
                    SetButton(true); //미니게임 버튼 활성화
                }
            });
        }
        else
        {
            // Nothing was bet, so no request is sent.
            labelMent.text = Localization.Get("MiniGame_Title");
            SetButton(true); //미니게임 버튼 활성화
        }
    }

    public void SetYouWon(string amt)
    {
        // A win of exactly "0" leaves labelMent empty, as OnClickDeal set it; otherwise %n in the
        // localized text is replaced by the formatted amount.
        if (!amt.Equals("0"))
        {
            labelMent.text = Localization.Get("Text_YouWon");
            labelMent.text = labelMent.text.Replace("%n", Utils.ConvertChipsStringToString(amt, 10));
        }
    }


    public void CalcHands(string division, string card)
    {
        int cardPoint = 0;

        // Only the first character of the card code counts: A is 1, 2–9 are face value, T, J, Q
        // and K are 0, and any other character adds 0. An empty card string throws here.
        switch (card.Substring(0, 1))
        {
            case "A":
                cardPoint = 1;
                break;
            case "2":
                cardPoint = 2;
                break;
            case "3":
                cardPoint = 3;
                break;
            case "4":
                cardPoint = 4;
                break;
            case "5":
                cardPoint = 5;
                break;
            case "6":
                cardPoint = 6;
                break;
            case "7":
                cardPoint = 7;
                break;
            case "8":
                cardPoint = 8;
                break;
            case "9":
                cardPoint = 9;
                break;
            case "T":
                cardPoint = 0;
                break;
            case "J":
                cardPoint = 0;
                break;
            case "Q":
                cardPoint = 0;
                break;
            case "K":
                cardPoint = 0;
                break;
        }


        // A hand keeps only the last digit of its sum; for example, 7 then 8 gives 15 and shows 5.
        // A division other than P or B is ignored.
        switch (division)
        {
            case "P":
                playerSum += cardPoint;
                playerSum = playerSum % 10;
                labelPlayerScore.text = playerSum.ToString();
                break;
            case "B":
                bankerSum += cardPoint;
                bankerSum = bankerSum % 10;
                labelBankerScore.text = bankerSum.ToString();
                break;
        }
    }

    public void OnClickedChip(GameObject objChip)
    {
        // Deselects every chip first so only the clicked one stays marked.
        for(int i=0; i< objChipList.Length; i++)
        {
            objChipList[i].DeSelectChip();
        }

        // The value comes from the clicked object's name; a name outside these five keeps the
        // previous value but still marks the chip selected.
        switch (objChip.name)
        {
            case "SpriteChip100":
                selectedChip = 100;
                break;
            case "SpriteChip1k":
                selectedChip = 1000;
                break;
            case "SpriteChip10k":
                selectedChip = 10000;
                break;
            case "SpriteChip100k":
                selectedChip = 100000;
                break;
            case "SpriteChip1m":
                selectedChip = 1000000;
                break;
        }

        objChip.GetComponent<PrefabMiniGameChip>().SelectChip();
    }

    public IEnumerator IncrementAnimation(long oldValue, long newValue, UILabel labelChips, int digitNum)
    {

        string chips = "0";
        // Moves the label in 20 equal integer steps with a 0.01 s wait after each. Integer
        // division truncates, so the last step writes newValue exactly. For example, 1000 to 1055
        // steps by 2 to reach 1038 after 19 steps, and the 20th shows 1055; a drop counts down the
        // same way.
        long diff = newValue - oldValue;
        long increValue = diff / 20;

        for (int i = 0; i < 20; i++) 
        {
            var value = oldValue + increValue;
            chips = value.ToString();
            labelChips.text = "$" + Utils.ConvertChipsStringToString(chips, digitNum) + string.Empty;

            oldValue = value;

            if (i == 19)
            {
                labelChips.text = "$" + Utils.ConvertChipsStringToString(newValue.ToString(), digitNum) + string.Empty;
                chips = newValue.ToString();
            }

            yield return new WaitForSeconds(0.01f);
        }
    }

}
