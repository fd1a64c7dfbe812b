/*
 * Drives a tournament entry popup in which the player chooses a ring buy-in and starts round one
 * or round two. OpenPopup runs the sequence: it clears the view with Init, fills titles, medal,
 * ring progress and prizes from the TournamentInfo array through SetTournamentInfo, then asks the
 * server for leaders. The buy-in slider, its minus and plus buttons and SetRings share
 * currentRingStep and currentRingCnt, which decide the buy-in shown, the prize multiplier and the
 * ring count sent when round one is bought. Buy-in requests load the game table scene when the
 * server reports success.
 */
using UnityEngine;
using System;
using AvoEx;
using UnityEngine.SceneManagement;
using SimpleJson;
using Facebook.Unity;

public class PopupTournaments : MonoBehaviour {
    
    public MyEventListener eventListener;
    public delegate void MyEventListener();

    /// <summary>
    /// Fetched in OpenPopup, so GetLeadersInfo, the buy-in handlers and ClosePopup need OpenPopup
    /// to have run first.
    /// </summary>
    CommonPopupScript comm;

    #region 컴포넌트

    public UISprite spriteMedal;
    public UISprite spriteMedalEffect;
    public UISprite sliderForeground;
    public UISprite[] spriteRingList;

    public UISlider sliderRings;
    public UISlider sliderBuyIn;

    public UILabel labelTitle;
    public UILabel labelTitleWinnerWins;
    public UILabel labelMedalCount;
    public UILabel labelMedalGetMent;
    public UILabel labelRingCount;
    public UILabel labelRingCountMent;
    public UILabel labelBuyIn;
    public UILabel labelSliderChangeMent;
    public UILabel labelRound1Prize1;
    public UILabel labelRound1Prize2;
    public UILabel labelRound1Prize3;
    public UILabel labelRound2Prize1;
    public UILabel labelRound2Prize2;
    public UILabel labelRound2Prize3;
    public UILabel labelRound1Btn;
    public UILabel labelRound2Btn;

    public GameObject objGroupRound1;
    public GameObject objGroupRound2;
    public GameObject objRound1Box;
    public GameObject objRound2Box;
    public GameObject objYouWon;
    public GameObject objRound1Btn;
    public GameObject objRound2Btn;
    public GameObject objLackChipsBtn;

    public GameObject objDeActivate;

    //Info
    public GameObject objDoNotShow;
    public GameObject objCheckBtn;

    public GameObject objBtnMinus;
    public GameObject objBtnPlus;

    public GameObject objRound1_1st;
    public GameObject objRound1_2nd;
    public GameObject objRound1_3rd;

    public GameObject objRound2_1st;
    public GameObject objRound2_2nd;
    public GameObject objRound2_3rd;

    public UIGrid      gridTournamentLeaderboard;

    public PrefabTournamentMiniLeaderboardScript PrefabTournamentMiniLeaderboardItem;

    public PopupPlayerInfo PopupPlayerInfo;
    public PopupTournamentLeaderboard PopupTournamentLeaderboard;

    public GameObject objPopupTutorial;
    public GameObject objMedalCntBox;

    #endregion

    /// <summary>
    /// Supplied through InputTournamentInfo and indexed by tournament index, so it must be filled
    /// before OpenPopup.
    /// </summary>
    JsonClass.TournamentInfo[] tournamentInfo;
    JsonClass.LeadersList[] leadersList;

    /// <summary>
    /// currentRingStep is the slider step from 0 to 4 that the minus and plus buttons move from;
    /// currentRingCnt is the ring count of that step, sent as betRingCnt when round one is bought.
    /// </summary>
    int currentTournamentIdx = 0;
    int currentRingStep = 1;
    int currentRingCnt = 1;

    float initSliderValue;

    // Use this for initialization
    void Start() {
       
    }

    /// <summary>
    /// Stays false until the first OnChangeSlider call, which only sets it and skips SetRings; it
    /// is then set to true and is never reset in this class.
    /// </summary>
    bool isOpened = false;

    /// <summary>
    /// Starts true and is set back to true by ClosePopup, so the first slider change after each
    /// opening plays no progress sound.
    /// </summary>
    bool audioLock = true;

    /// <summary>
    /// Written by SetRings from the chip check and read by SetTournamentInfo to re-hide the round
    /// one button after it has been forced visible.
    /// </summary>
    bool isPlayAvailable = true;

    // Update is called once per frame
    void Update() {
        sliderBuyIn.ForceUpdate();
    }

    #region POPUP

    /// <summary>
    /// Resets every round group, prize row, button and prize label to hidden or empty, and empties
    /// the mini leaderboard grid, so rows from an earlier tournament do not remain when leaders are
    /// added again.
    /// </summary>
    public void Init()
    {
        //Active
        objGroupRound1.SetActive(false);
        objGroupRound2.SetActive(false);

        objRound1Box.SetActive(false);
        objRound2Box.SetActive(false);

        objYouWon.SetActive(false);

        objRound1Btn.SetActive(false);
        objRound2Btn.SetActive(false);
        objLackChipsBtn.SetActive(false);

        objRound1_1st.SetActive(false);
        objRound1_2nd.SetActive(false);
        objRound1_3rd.SetActive(false);

        objRound2_1st.SetActive(false);
        objRound2_2nd.SetActive(false);
        objRound2_3rd.SetActive(false);

        //Text
        labelRound1Prize1.text = string.Empty;
        labelRound1Prize2.text = string.Empty;
        labelRound1Prize3.text = string.Empty;

        labelRound2Prize1.text = string.Empty;
        labelRound2Prize2.text = string.Empty;
        labelRound2Prize3.text = string.Empty;

        labelSliderChangeMent.text = Localization.Get("Translation_11");

        //LeaderBoard
        Utils.ClearGridList(gridTournamentLeaderboard.gameObject);
    }

    #endregion

    #region FUNCTION

    /// <summary>
    /// Keeps the array reference; SetTournamentInfo, SetRings and the buy-in requests all index
    /// into it with currentTournamentIdx.
    /// </summary>
    public void InputTournamentInfo(JsonClass.TournamentInfo[] tournamentInfo_)
    {
        tournamentInfo = tournamentInfo_;
    }

    /// <summary>
    /// Slider change handler: turns the slider value into a ring step for SetRings, then dims and
    /// disables whichever step button has reached its end of the slider.
    /// </summary>
    public void OnChangeSlider()
    {
        // Swallows the progress sound once after each opening or close, then plays it on every
        // later change.
        if (audioLock)
        {
            audioLock = false;
        }
        else
        {
            GameObject.Find("SoundsManager").GetComponent<SoundsManager>().PlayAudioProgress();
        }

        // The first call after the component starts does not touch the rings, because
        // SetTournamentInfo sets them explicitly.
        if (isOpened)
        {
            int ringStep = 1;

            // The value is truncated to a step; with five slider steps, 0.25 gives 1.25 and so
            // step 1, 0.75 gives step 3, and the end value 1 would give 5, so it subtracts one to
            // land on the top step 4.
            if (sliderBuyIn.value == 1)
            {
                ringStep = (int)(sliderBuyIn.value * sliderBuyIn.numberOfSteps - 1);
            } else
            {
                ringStep = (int)(sliderBuyIn.value * sliderBuyIn.numberOfSteps);
            }

            SetRings(ringStep);
        }

        isOpened = true;

        // Alpha 66/255 dims a button and turning off its collider blocks clicks; at value 1 only
        // minus works, at 0 only plus works, and anywhere between both work.
        if (sliderBuyIn.value == 1)
        {
            objBtnPlus.GetComponent<UISprite>().color = new Color(192f / 255f, 206f / 255f, 220f / 255f, 66f / 255f);
            objBtnPlus.GetComponent<BoxCollider2D>().enabled = false;

            objBtnMinus.transform.GetComponent<UISprite>().color = new Color(192f / 255f, 206f / 255f, 220f / 255f, 255f / 255f);
            objBtnMinus.transform.GetComponent<BoxCollider2D>().enabled = true;
        } else if (sliderBuyIn.value == 0)
        {
            objBtnPlus.GetComponent<UISprite>().color = new Color(192f / 255f, 206f / 255f, 220f / 255f, 255f / 255f);
            objBtnPlus.GetComponent<BoxCollider2D>().enabled = true;

            objBtnMinus.transform.GetComponent<UISprite>().color = new Color(192f / 255f, 206f / 255f, 220f / 255f, 66f / 255f);
            objBtnMinus.transform.GetComponent<BoxCollider2D>().enabled = false;
        }
        else
        {
            objBtnPlus.GetComponent<UISprite>().color = new Color(192f / 255f, 206f / 255f, 220f / 255f, 255f / 255f);
            objBtnPlus.GetComponent<BoxCollider2D>().enabled = true;

            objBtnMinus.transform.GetComponent<UISprite>().color = new Color(192f / 255f, 206f / 255f, 220f / 255f, 255f / 255f);
            objBtnMinus.transform.GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    /// <summary>
    /// Maps a slider step to a buy-in tier: step 0 and 1 both use the first buy-in for one ring,
    /// steps 2, 3 and 4 use the next buy-ins for 3, 5 and 7 rings. A step outside 0 to 4 leaves
    /// ringCnt at 0, so every ring is greyed out and every prize shows as zero.
    /// </summary>
    public void SetRings(int ringStep)
    {
        // Saved so the minus and plus buttons can step from the current tier.
        currentRingStep = ringStep;

        string BuyInString = string.Empty;
        int ringCnt = 0;
        
        switch (ringStep)
        {
            case 0:
                ringCnt = 1;
                labelBuyIn.text = "$" + Utils.ConvertChipsStringToString(tournamentInfo[currentTournamentIdx].buyInList[0], 3);
                labelRound1Btn.text = "$" + Utils.ConvertChipsStringToString(tournamentInfo[currentTournamentIdx].buyInList[0], 3);
                currentRingCnt = ringCnt;
                labelSliderChangeMent.text = Localization.Get("Translation_11");
                BuyInString = tournamentInfo[currentTournamentIdx].buyInList[0];
                break;
            case 1:
                ringCnt = 1;
                labelBuyIn.text = "$" + Utils.ConvertChipsStringToString(tournamentInfo[currentTournamentIdx].buyInList[0], 3);
                labelRound1Btn.text = "$" + Utils.ConvertChipsStringToString(tournamentInfo[currentTournamentIdx].buyInList[0], 3);
                currentRingCnt = ringCnt;
                labelSliderChangeMent.text = "YOU'LL GET " + currentRingCnt + " RING(S)";
                BuyInString = tournamentInfo[currentTournamentIdx].buyInList[0];
                break;
            case 2:
                ringCnt = 3;
                labelBuyIn.text = "$" + Utils.ConvertChipsStringToString(tournamentInfo[currentTournamentIdx].buyInList[1], 3);
                labelRound1Btn.text = "$" + Utils.ConvertChipsStringToString(tournamentInfo[currentTournamentIdx].buyInList[1], 3);
                currentRingCnt = ringCnt;
                labelSliderChangeMent.text = "YOU'LL GET " + currentRingCnt + " RING(S)";
                BuyInString = tournamentInfo[currentTournamentIdx].buyInList[1];
                break;
            case 3:
                ringCnt = 5;
                labelBuyIn.text = "$" + Utils.ConvertChipsStringToString(tournamentInfo[currentTournamentIdx].buyInList[2], 3);
                labelRound1Btn.text = "$" + Utils.ConvertChipsStringToString(tournamentInfo[currentTournamentIdx].buyInList[2], 3);
                currentRingCnt = ringCnt;
                labelSliderChangeMent.text = "YOU'LL GET " + currentRingCnt + " RING(S)";
                BuyInString = tournamentInfo[currentTournamentIdx].buyInList[2];
                break;
            case 4:
                ringCnt = 7;
                labelBuyIn.text = "$" + Utils.ConvertChipsStringToString(tournamentInfo[currentTournamentIdx].buyInList[3], 3);
                labelRound1Btn.text = "$" + Utils.ConvertChipsStringToString(tournamentInfo[currentTournamentIdx].buyInList[3], 3);
                currentRingCnt = ringCnt;
                labelSliderChangeMent.text = "YOU'LL GET " + currentRingCnt + " RING(S)";
                BuyInString = tournamentInfo[currentTournamentIdx].buyInList[3];
                break;
        }

        // Lights the first ringCnt of seven ring sprites green and greys the rest, so
        // spriteRingList needs at least seven entries.
        for (int i = 0; i < 7; i++)
        {
            if (ringCnt > i)
            {
                spriteRingList[i].color = new Color(172f / 255f, 1, 65f / 255f);
            } else
            {
                spriteRingList[i].color = new Color(80f / 255f, 80f / 255f, 80f / 255f);
            }
        }

        // Prizes scale with the rings bought; for example a first prize of 1000 chips at step 3 (5
        // rings) shows as 5000.
        ulong chipForSet = Convert.ToUInt64(ringCnt);

        // Only the first three prize entries of round one have rows; each one present turns on its
        // row and writes its scaled amount.
        for (int i = 0; i < tournamentInfo[currentTournamentIdx].roundInfoList[0].Length; i++)
        {
            if (i == 0)
            {
                objRound1_1st.SetActive(true);
                labelRound1Prize1.text = "$" + Utils.ConvertChipsStringToString((Utils.ConvertChipsStringToUlong(tournamentInfo[currentTournamentIdx].roundInfoList[0][0]) * chipForSet).ToString(), 5);
            }
            else if (i == 1)
            {
                objRound1_2nd.SetActive(true);
                labelRound1Prize2.text = "$" + Utils.ConvertChipsStringToString((Utils.ConvertChipsStringToUlong(tournamentInfo[currentTournamentIdx].roundInfoList[0][1]) * chipForSet).ToString(), 5);
            }
            else if (i == 2)
            {
                objRound1_3rd.SetActive(true);
                labelRound1Prize3.text = "$" + Utils.ConvertChipsStringToString((Utils.ConvertChipsStringToUlong(tournamentInfo[currentTournamentIdx].roundInfoList[0][2]) * chipForSet).ToString(), 5);
            }
        }

        // Round two prizes exist only when the tournament has a second round list and use the same
        // ring multiplier.
        if (tournamentInfo[currentTournamentIdx].roundInfoList.Count > 1)
        {
            for (int i = 0; i < tournamentInfo[currentTournamentIdx].roundInfoList[1].Length; i++)
            {
                if (i == 0)
                {
                    objRound2_1st.SetActive(true);
                    labelRound2Prize1.text = "$" + Utils.ConvertChipsStringToString((Utils.ConvertChipsStringToUlong(tournamentInfo[currentTournamentIdx].roundInfoList[1][0]) * chipForSet).ToString(), 5);
                }
                else if (i == 1)
                {
                    objRound2_2nd.SetActive(true);
                    labelRound2Prize2.text = "$" + Utils.ConvertChipsStringToString((Utils.ConvertChipsStringToUlong(tournamentInfo[currentTournamentIdx].roundInfoList[1][1]) * chipForSet).ToString(), 5);
                }
                else if (i == 2)
                {
                    objRound2_3rd.SetActive(true);
                    labelRound2Prize3.text = "$" + Utils.ConvertChipsStringToString((Utils.ConvertChipsStringToUlong(tournamentInfo[currentTournamentIdx].roundInfoList[1][2]) * chipForSet).ToString(), 5);
                }
            }
        }

        // When the player's chips fall below the chosen buy-in, the slider turns red and the play
        // button is swapped for the lack-chips button; otherwise the slider is cyan and play is
        // shown again.
        if (Utils.ConvertChipsStringToUlong(Config.USER.chips) < Utils.ConvertChipsStringToUlong(BuyInString))
        {
            sliderForeground.color = new Color(255 / 255f, 0, 0);

            objRound1Btn.SetActive(false);
            objRound1Box.SetActive(false);
            objLackChipsBtn.SetActive(true);
            isPlayAvailable = false;
        }
        else
        {
            sliderForeground.color = new Color(0, 253 / 255f, 254 / 255f);

            objRound1Btn.SetActive(true);
            objRound1Box.SetActive(true);
            objLackChipsBtn.SetActive(false);
            isPlayAvailable = true;
        }
    }

    /// <summary>
    /// Fills the popup for one tournament and picks the layout: one round list means a normal
    /// tournament, two mean a challenge whose view depends on the round the player is in.
    /// </summary>
    public void SetTournamentInfo(int tournamentIdx)
    {
        currentTournamentIdx = tournamentIdx;
        
        labelTitle.text = Config.TOURNAMENTS_INFO_NAME[tournamentIdx] + " TOURNAMENT";
        labelTitleWinnerWins.text = Config.TOURNAMENTS_PRIZE[tournamentIdx];
        // Medal sprites are numbered from one, so index 0 uses "medal_1".
        spriteMedal.spriteName = "medal_" + (tournamentIdx + 1);
        Utils.SetMedalEffect(spriteMedal, spriteMedalEffect);

        // A zero medal count hides the count box rather than showing 0.
        if (tournamentInfo[tournamentIdx].medalCnt.Equals(0))
        {
            objMedalCntBox.SetActive(false);
        }
        else
        {
            objMedalCntBox.SetActive(true);
            labelMedalCount.text = "" + tournamentInfo[tournamentIdx].medalCnt;
        }

        labelMedalGetMent.text = "WIN 7 RINGS TO GET\n" + Config.TOURNAMENTS_INFO_NAME[tournamentIdx] + " MEDAL";

        labelRingCount.text = tournamentInfo[tournamentIdx].ringCnt + " / 7";
        // Each ring fills one seventh of the progress bar; 3 rings give about 0.43 and 7 give a
        // full bar.
        sliderRings.value = 0.1428571f * tournamentInfo[tournamentIdx].ringCnt;
        labelRingCountMent.text = "YOU HAVE " + tournamentInfo[tournamentIdx].ringCnt + " RING(S)";

        // The round one box and button are turned on before SetRings(1), so the chip check inside
        // SetRings can still hide them.
        if (tournamentInfo[tournamentIdx].roundInfoList.Count.Equals(1)) // Normal tournament
        {
            objGroupRound1.SetActive(true);

            objRound1Box.SetActive(true);

            objRound1Btn.SetActive(true);

            objDeActivate.SetActive(false);

            SetRings(1);
        }
        else if (tournamentInfo[tournamentIdx].roundInfoList.Count.Equals(2)) // Challenge tournament
        {
            objGroupRound1.SetActive(true);

            // In round two the slider is put back on the tier bought in round one, mapping 1, 3, 5
            // and 7 rings to steps 1 to 4 and values 0.25 to 1; another ring count leaves both
            // untouched.
            if (tournamentInfo[tournamentIdx].currentRound.Equals(2))
            {
                switch (tournamentInfo[tournamentIdx].betRingCnt)
                {
                    case 1:
                        SetRings(1);
                        sliderBuyIn.value = 0.25f;
                        break;
                    case 3:
                        SetRings(2);
                        sliderBuyIn.value = 0.5f;
                        break;
                    case 5:
                        SetRings(3);
                        sliderBuyIn.value = 0.75f;
                        break;
                    case 7:
                        SetRings(4);
                        sliderBuyIn.value = 1f;
                        break;
                }

                // These lines come after SetRings because SetRings may have shown the round one
                // button; here round one is covered and only the round two controls remain.
                objDeActivate.SetActive(true);

                objRound1Box.SetActive(false);
                objRound1Btn.SetActive(false);
                objYouWon.SetActive(true);
                objRound2Box.SetActive(true);
                objRound2Btn.SetActive(true);
            }
            else
            {
                // SetRings runs before the round one controls are forced on, so its chip check is
                // repeated below through isPlayAvailable.
                SetRings(1);

                objDeActivate.SetActive(false);

                objRound1Box.SetActive(true);
                objRound1Btn.SetActive(true);

                objYouWon.SetActive(false);
                objRound2Box.SetActive(false);
                objRound2Btn.SetActive(false);

                if (isPlayAvailable == false)
                {
                    objRound1Btn.SetActive(false);
                    objRound1Box.SetActive(false);
                }
            }

            // The round two group shows in both challenge states, either as the playable round or
            // as the next step.
            objGroupRound2.SetActive(true);
        }
    }

    /// <summary>
    /// Requests the leaders of a city, passes the full list to the large leaderboard popup and
    /// builds the mini grid here; loading closes when the reply arrives.
    /// </summary>
    public void GetLeadersInfo(string cityName)
    {
        comm.PumpJackManager.OpenLoading();

        JsonObject requestPacket = new JsonObject();
        requestPacket.Add("city", cityName);

        PumpJackManager.socket.request(Config.ROUTE_GET_TOURNAMENTLEADERS, requestPacket, (obj) =>
        {
            comm.PumpJackManager.CloseLoading();

            leadersList = EasyJSON.Serializer.Deserialize<JsonClass.LeadersList[]>(obj);
            PopupTournamentLeaderboard.InputLeadersInfo(leadersList, cityName);

            // The mini grid shows at most seven rows; a list of ten adds only entries 0 to 6, with
            // the index passed as each row's rank position.
            if (leadersList.Length > 7)
            {
                for (int i = 0; i < 7; i++)
                {
                    GameObject objItem = NGUITools.AddChild(gridTournamentLeaderboard.gameObject, PrefabTournamentMiniLeaderboardItem.gameObject);
                    objItem.GetComponent<PrefabTournamentMiniLeaderboardScript>().SetLeadersItem(PopupPlayerInfo, cityName, leadersList[i].userId, leadersList[i].fbId, i, leadersList[i].nickName, leadersList[i].score);
                }
            }
            else
            {
                for (int i = 0; i < leadersList.Length; i++)
                {
                    GameObject objItem = NGUITools.AddChild(gridTournamentLeaderboard.gameObject, PrefabTournamentMiniLeaderboardItem.gameObject);
                    objItem.GetComponent<PrefabTournamentMiniLeaderboardScript>().SetLeadersItem(PopupPlayerInfo, cityName, leadersList[i].userId, leadersList[i].fbId, i, leadersList[i].nickName, leadersList[i].score);
                }
            }

            // Lays out the newly added rows, which Init cleared beforehand.
            gridTournamentLeaderboard.Reposition();
        });
    }

    /// <summary>
    /// Order matters: comm is needed by the later steps, Init clears the old state,
    /// SetTournamentInfo sets currentTournamentIdx, and the leaders request uses the tournament
    /// name as the city.
    /// </summary>
    public void OpenPopup(int tournamentIdx)
    {
        comm = GetComponent<CommonPopupScript>();
        comm.OpenPopup();

        Init();

        SetTournamentInfo(tournamentIdx);
        GetLeadersInfo(tournamentInfo[tournamentIdx].name);

        // The tutorial opens automatically whenever the TUTORIAL setting is true, with its
        // do-not-show control visible.
        if (Config.SETTING.TUTORIAL)
        {
            OpenTutorial(true);
        }
    }

    /// <summary>
    /// Puts the slider back on the one-ring value and clears the audio and play flags for the next
    /// opening.
    /// </summary>
    public void ClosePopup()
    {
        sliderBuyIn.value = 0.25f;

        comm.ClosePopup();
        audioLock = true;
        isPlayAvailable = true;
    }

    #endregion

    #region Leaderboard ====================

    public void OnClickTournamentLeaderboard()
    {
        PopupTournamentLeaderboard.OpenPopup(tournamentInfo[currentTournamentIdx].name);
    }

    #endregion

    #region BuyIn ==========================

    public void OnClickInfo()
    {
        OpenTutorial(false);
    }

    /// <summary>
    /// Does nothing at step 0; otherwise lowers the tier and moves the slider one quarter down to
    /// match.
    /// </summary>
    public void OnClickSliderMinus()
    {
        if (currentRingStep == 0)
        {
        }
        else
        {
            SetRings(currentRingStep - 1);
            sliderBuyIn.value -= 0.25f;
        }
    }

    /// <summary>
    /// Does nothing at step 4, the seven-ring tier; otherwise raises the tier and moves the slider
    /// one quarter up.
    /// </summary>
    public void OnClickSliderPlus()
    {
        if (currentRingStep == 4)
        {
        }
        else
        {
            SetRings(currentRingStep + 1);
            sliderBuyIn.value += 0.25f;
        }
    }

    /// <summary>
    /// Asks the server to start round one with the current ring count as the bet.
    /// </summary>
    public void OnClickRound1BuyIn()
    {
        comm.PumpJackManager.OpenLoading();
        
        JsonObject requestPacket = new JsonObject();
        requestPacket.Add("tournamentName", tournamentInfo[currentTournamentIdx].name);
        requestPacket.Add("round", 1);
        requestPacket.Add("betRingCnt", currentRingCnt);
        
        PumpJackManager.socket.request(Config.ROUTE_RCV_PLAYTOURNAMENT, requestPacket, (obj) =>
        {
            bool result = false;
            object errorCode = string.Empty;
            JsonObject receivedPacket = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);
            // A missing errorCode leaves the out value null, so it is replaced with an empty
            // string before ToString is called.
            receivedPacket.TryGetValue("errorCode", out errorCode);
            if (errorCode == null)
                errorCode = string.Empty;

            switch (errorCode.ToString())
            {
                // Error code 100 closes loading and shows the Translation_9 message instead of
                // starting play.
                case "100":
                    comm.PumpJackManager.CloseLoading();
                    comm.PumpJackManager.OpenPopupInfo(Localization.Get("Popup_Messages_Title"), Localization.Get("Translation_9"), null);
                    break;
                default:
                    if (Utilities.TryGetValue(receivedPacket, "result", out result))
                    {
                        if (result)
                        {
                            // On success the loading overlay is left open while the game table
                            // scene loads; a false or absent result just closes it.
                            SceneManager.LoadSceneAsync("Scene2_GameTable");
                        }
                        else
                        {
                            comm.PumpJackManager.CloseLoading();
                        }
                    } else
                    {
                        comm.PumpJackManager.CloseLoading();
                    }
                    break;
            }
            return;
        });
    }

    /// <summary>
    /// Round two request carrying only the tournament name and round 2, with the same reply
    /// handling as round one.
    /// </summary>
    public void OnClickRound2BuyIn()
    {
        comm.PumpJackManager.OpenLoading();

        JsonObject requestPacket = new JsonObject();
        requestPacket.Add("tournamentName", tournamentInfo[currentTournamentIdx].name);
        requestPacket.Add("round", 2);
        
        PumpJackManager.socket.request(Config.ROUTE_RCV_PLAYTOURNAMENT, requestPacket, (obj) =>
        {
            bool result = false;
            object errorCode = string.Empty;
            JsonObject receivedPacket = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);
            receivedPacket.TryGetValue("errorCode", out errorCode);
            if (errorCode == null)
                errorCode = string.Empty;

            switch (errorCode.ToString())
            {
                case "100":
                    comm.PumpJackManager.CloseLoading();
                    comm.PumpJackManager.OpenPopupInfo(Localization.Get("Popup_Messages_Title"), Localization.Get("Translation_9"), null);
                    break;
                default:
                    if (Utilities.TryGetValue(receivedPacket, "result", out result))
                    {
                        if (result)
                        {
                            SceneManager.LoadSceneAsync("Scene2_GameTable");
                        }
                        else
                        {
                            comm.PumpJackManager.CloseLoading();
                        }
                    }
                    else
                    {
                        comm.PumpJackManager.CloseLoading();
                    }
                    break;
            }
            return;
        });
    }
    #endregion

    #region Popup Info ======================

    /// <summary>
    /// The do-not-show control is only offered when the tutorial opens automatically; the info
    /// button opens it without that control.
    /// </summary>
    public void OpenTutorial(bool showDoNotShowBtn)
    {
        objDoNotShow.SetActive(showDoNotShowBtn);
        objPopupTutorial.SetActive(true);
    }

    public void CloseTutorial()
    {
        objPopupTutorial.SetActive(false);
    }

    /// <summary>
    /// Flips the stored TUTORIAL preference and the runtime setting together with the check mark: a
    /// visible check stores 1 and true and hides the check, a hidden one stores 0 and false and
    /// shows it.
    /// </summary>
    public void OnClickDoNotShow()
    {
        if(objCheckBtn.activeSelf)
        {
            EncryptPrefs.SetInt("TUTORIAL", 1);
            Config.SETTING.TUTORIAL = true;
            objCheckBtn.SetActive(false);
        }
        else
        {
            EncryptPrefs.SetInt("TUTORIAL", 0);
            Config.SETTING.TUTORIAL = false;
            objCheckBtn.SetActive(true);
        }
    }
    #endregion
}
