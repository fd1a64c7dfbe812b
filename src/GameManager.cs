/*
 * Runs one poker table scene on the client. Start calls InitTable, which calls GetTableInfo; that
 * clears the socket's handlers, registers one callback per server event and asks for room info.
 * Those callbacks update the seat objects, pot, cards, log and action buttons. Player actions go
 * back as betting requests carrying a one-letter command. Turn state lives in shared string fields
 * (call, raise and all-in amounts, previous max call) and static flags. The start-bet handler
 * reads these to open manual buttons, fire a reserved action or offer reservations, and a ping
 * every five seconds drives the network bars.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EasyJSON;
using SimpleJson;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    #region Const Object

    /// <summary>
    /// Holds the socket used by every request, notify and event handler here, and the popups those
    /// handlers open.
    /// </summary>
    public PumpJackManager PumpJackManager;
    public CardManager CardManager;
    public PotChipManager PotChipManager;
    public MiniGameManager MiniGameManager;

    /// <summary>
    /// Seat display objects. Slot 0 always shows the local user, and the user-list handler rotates
    /// the other seats around it.
    /// </summary>
    public PrefabUserScript[] UserObjList;
    public PrefabTableCommunityCardScript[] CommunityCardList;

    public UILabel labelReserveCallBtn;
    public UILabel labelCallBtn;
    public UILabel labelAllInBtn;
    public UILabel labelBetBtn;
    public UILabel labelRaiseBtn;
    public UILabel labelPot;

    /// <summary>
    /// Custom raise bar; OnClickConfirm sends its currentRaiseBarChips as the raise amount.
    /// </summary>
    public PopupCustomRaiseBarScript PopupCustomRaiseBarScript;
    public PopupBlinds PopupBlinds;
    #endregion

    #region Refer Object
    /// <summary>
    /// Action and reservation buttons, shown and hidden only through OnBtn and OffBtn.
    /// </summary>
    public CommonBottomBtnScript btnFold;
    public CommonBottomBtnScript btnCall;
    public CommonBottomBtnScript btnCheck;
    public CommonBottomBtnScript btnAllIn;
    public CommonBottomBtnScript btnBet;
    public CommonBottomBtnScript btnRaise;
    public CommonBottomBtnScript btnConfirm;
    public CommonBottomBtnScript btnReserveFold;
    public CommonBottomBtnScript btnReserveCheckAndFold;
    public CommonBottomBtnScript btnReserveCheck;
    public CommonBottomBtnScript btnReserveCall;
    public CommonBottomBtnScript btnReserveCallAny;
    public CommonBottomBtnScript btnCustomRaise;
    public CommonBottomBtnScript groupAllIn;
    public CommonBottomBtnScript groupShowdown;

    /// <summary>
    /// Reservation button scripts; the value each OnClickBtn returns is stored in the matching
    /// isReserve flag.
    /// </summary>
    public CommonReserveBtnScript reserveFold;
    public CommonReserveBtnScript reserveCheckAndFold;
    public CommonReserveBtnScript reserveCheck;
    public CommonReserveBtnScript reserveCall;
    public CommonReserveBtnScript reserveCallAny;
    #endregion

    #region Setting Information
    /// <summary>
    /// Latest seat list from the server, indexed by seat, with a null userId for an empty seat.
    /// Each user-list event replaces it whole.
    /// </summary>
    public JsonClass.PokerUser[] pokerUserList;
    public JsonClass.TableInfo tableInfo;
    public JsonClass.ShowDownInfo showDownInfo;
    public JsonClass.RoomInfo roomInfo;
    public JsonClass.ResultCards[] userCardList;

    /// <summary>
    /// Dealing order built by LineUpUser: players after the dealer come first and the dealer comes
    /// last.
    /// </summary>
    public List<JsonClass.PokerUser> cardDealingArray;
    /// <summary>
    /// The local user's hole cards from the latest user-card event.
    /// </summary>
    public List<string> u_card;

    public GameObject prefabGiftItemOnTable;
    public GameObject prefabLikeItemOnTable;

    public GameObject objGroupWordAndEmoticon;

    public GameObject objWord1;
    public GameObject objWord2;

    public GameObject objDealerMent;
    public UILabel labelDealerMent;
    public UILabel labelTipAmt;

    /// <summary>
    /// Hand number written to the side log; it goes up by one after each showdown log.
    /// </summary>
    public int HAND_IDX = 1;
    /// <summary>
    /// Pot value currently on the label, kept so IncrementAnimation can count up from it; it is
    /// parsed as Int64 there.
    /// </summary>
    public string potChips = "0";
    /// <summary>
    /// These static fields belong to the type rather than the scene object, so event handlers
    /// (round, table, user list, table clear) set and reset them instead of Start.
    /// </summary>
    public static int PLAYER_BETTING_TIME = 10;
    public static int totalUserCnt = 1;

    public ParticleSystem particleSystem;
    /// <summary>
    /// Set once any player's betted command is "R" in this round and cleared on the round event.
    /// OnManualBetting uses it to put RAISE_AMT on the Raise button instead of the Bet button.
    /// </summary>
    public static bool IS_FIRST_RAISE = false;
    /// <summary>
    /// Set when the local user's turn starts and when they act with any command but "D"; cleared on
    /// round, table and table-clear events. On other players' turns it picks between the
    /// first-decision reservation logic and the after-acting logic.
    /// </summary>
    public static bool IS_ME_BETTED = false;
    public static bool isMeBigBlinder = false;
    /// <summary>
    /// Reservations. When the local user's turn starts, the first set flag in the order fold,
    /// check-and-fold, check, call, call-any decides the automatic action.
    /// </summary>
    public bool isReserveFold;
    public bool isReserveCheckAndFold;
    public bool isReserveCheck;
    public bool isReserveCall;
    public bool isReserveCallAny;

    /// <summary>
    /// Stake limits from the table event; MAX_CHIPS seeds the custom raise bar.
    /// </summary>
    public string MIN_CHIPS;
    public string MAX_CHIPS;
    /// <summary>
    /// Set on every start-bet event. ALLIN_AMT, CALL_AMT and RAISE_AMT are compared with "-1" to
    /// mean the option is not offered this turn, and MAX_CALL_AMT is parsed as an unsigned number.
    /// </summary>
    public string CALL_AMT;
    public string MAX_CALL_AMT;
    public string RAISE_AMT;
    public string ALLIN_AMT;
    /// <summary>
    /// Pot total from the latest round-betted event, reset to "0" on table clear.
    /// </summary>
    public string TOTAL_POT;

    /// <summary>
    /// Local user's balance, refreshed from the user list and from the tip reply, and passed on to
    /// MiniGameManager.
    /// </summary>
    public static string myBalance = "0";
    public static bool isMeInGame = false;

    /// <summary>
    /// MAX_CALL_AMT as it was at the previous start-bet event. Comparing the two shows whether the
    /// call grew since the last decision; it resets to "0" when round bets move to the pot.
    /// </summary>
    public string PREV_MAX_CALL_AMT = "0";
    /// <summary>
    /// Four network bars indexed 0 to 3, switched by SendPing according to round-trip time.
    /// </summary>
    public UISprite[] spriteNetworkStatueList;

    /// <summary>
    /// On-screen keyboard opened by OnClickChat and checked every frame by Update until it reports
    /// done.
    /// </summary>
    public TouchScreenKeyboard keyboard;
    #endregion

    #region HandEvaluatorManager
    public GameObject objDeckInfo;
    public UILabel labelDeckInfo;
    /// <summary>
    /// Evaluator input rebuilt by SetHandEvaluator from the community cards followed by the hole
    /// cards.
    /// </summary>
    private List<string> deckList;
    private List<string> deckListUCard;
    private List<string> deckListCCard;
    #endregion


    // Use this for initialization
    void Start()
    {
        // Registers every socket handler and requests room info before DisableAllBtn hides the
        // action buttons; buttons then appear only when turn events enable them.
        InitTable();

        // Found by object name, so the scene needs an object called SoundsManager that carries
        // this component.
        SoundsManager = GameObject.Find("SoundsManager").GetComponent<SoundsManager>();
        SoundsManager.CheckBgm();

        DisableAllBtn();
    }

    void Awake()
    {
        // Pings at once and then every 5 seconds for as long as this behaviour runs. SendPing uses
        // PumpJackManager.socket, so that reference must be assigned by the time Awake runs.
        InvokeRepeating("SendPing", 0.0f, 5.0f);
    }
    // Update is called once per frame
    void Update()
    {
		// TouchScreenKeyboard signals completion through its done flag, so it is checked each
		// frame. Setting keyboard to null after done makes each input get handled once.
		if (keyboard != null && keyboard.done) {
			string trimmedText = keyboard.text.Trim ();
			// Input made only of whitespace is dropped, but non-empty text is sent untrimmed.
			if (trimmedText != string.Empty) {
				string textToSend = "";
				// Caps the message at 30 characters. A 45-character text sends its first 30, and a
				// 12-character text is sent whole.
				if (keyboard.text.Length >= 30) {
					textToSend = keyboard.text.Substring (0, 30);
				} else {
					textToSend = keyboard.text.Substring (0, keyboard.text.Length);
				}

				JsonObject param = new JsonObject ();
				param.Add ("src", Config.USER.userId);
				// Type "C" matches the text branch of the chat event handler; "E" there is an
				// emoticon number.
				param.Add ("type", "C");
				param.Add ("msg", textToSend);

				PumpJackManager.socket.notify (Config.ROUTE_RCV_ONCHAT, param);

				keyboard = null;
			} else {

				keyboard = null;
			}
		}
        
    }

    public void SendPing()
    {
        // Records the send time; the reply callback measures the round trip against this single
        // field.
        pingTime = DateTime.Now;
        PumpJackManager.socket.request(Config.ROUTE_RCV_PING, null, (obj) =>
        {

            double gapMilli = (DateTime.Now - this.pingTime).TotalMilliseconds;
            // Under 200 ms lights all four bars, 200 up to 400 ms lights three, and anything
            // slower lights two with the first two tinted red (green and blue at 81/255). For
            // example, a 250 ms reply switches bar 3 off.
            if (gapMilli < 200.0)
            {
                spriteNetworkStatueList[0].gameObject.SetActive(true);
                spriteNetworkStatueList[1].gameObject.SetActive(true);
                spriteNetworkStatueList[2].gameObject.SetActive(true);
                spriteNetworkStatueList[3].gameObject.SetActive(true);
                spriteNetworkStatueList[0].color = new Color(1.0f, 1.0f, 1.0f);
                spriteNetworkStatueList[1].color = new Color(1.0f, 1.0f, 1.0f);
            }
            else if (gapMilli < 400.0)
            {
                spriteNetworkStatueList[0].gameObject.SetActive(true);
                spriteNetworkStatueList[1].gameObject.SetActive(true);
                spriteNetworkStatueList[2].gameObject.SetActive(true);
                spriteNetworkStatueList[3].gameObject.SetActive(false);
                spriteNetworkStatueList[0].color = new Color(1.0f, 1.0f, 1.0f);
                spriteNetworkStatueList[1].color = new Color(1.0f, 1.0f, 1.0f);
            }
            else
            {
                spriteNetworkStatueList[0].gameObject.SetActive(true);
                spriteNetworkStatueList[1].gameObject.SetActive(true);
                spriteNetworkStatueList[2].gameObject.SetActive(false);
                spriteNetworkStatueList[3].gameObject.SetActive(false);
                spriteNetworkStatueList[0].color = new Color(1.0f, 81.0f / 255.0f, 81.0f / 255.0f);
                spriteNetworkStatueList[1].color = new Color(1.0f, 81.0f / 255.0f, 81.0f / 255.0f);
            }

        });
    }


    void OnLevelWasLoaded(int level)
    {
    }

    public void InitTable()
    {
        // Passing false lets the room-info handler open the game-info or tournament-waiting popup
        // on entry.
        GetTableInfo(false);
    }

    DateTime pingTime;

    private SoundsManager SoundsManager;

    /// <summary>
    /// Counts the pot label from oldValue to newValue in 20 steps of diff/20, waiting 0.01 s
    /// between steps. Integer division drops the remainder, so the last step writes newValue
    /// exactly. Example: counting from 0 to 1005 steps by 50, reaches 1000 on step 20, and that
    /// same step then shows 1005. A smaller newValue counts down, because diff is signed.
    /// </summary>
    public IEnumerator IncrementAnimation(long oldValue, long newValue)
    {
        long diff = newValue - oldValue;
        long increValue = diff / 20;

        for (int i = 0; i < 20; i++)
        {
            long value = oldValue + increValue;
            potChips = value.ToString();
            labelPot.text = "$" + Utils.ConvertChipsStringToString(potChips, 9) + "";
            oldValue = value;

            if (i == 19)
            {
                labelPot.text = "$" + Utils.ConvertChipsStringToString(newValue.ToString(), 9) + "";
                potChips = newValue.ToString();
            }
            yield return new WaitForSeconds(0.01f);
        }
    }

    // ## 해당 유저의 정보가 표시될 Object 를 리턴한다.
    public PrefabUserScript GetUserObject(string userId)
    {
        // Linear search over the seat objects. Returns null when no seat carries that id, and also
        // for a null id.
        for (int i = 0; i < UserObjList.Length; i++)
        {
            if (UserObjList[i].userId != null && UserObjList[i].userId.Equals(userId))
            {
                return UserObjList[i];
            }
        }

        return null;
    }
    public JsonClass.PokerUser GetUserInPokerUserList(string userId)
    {
        // Returns null until the first user-list event arrives, or when the user has no seat.
        if (pokerUserList != null)
        {
            for (int i = 0; i < pokerUserList.Length; i++)
            {
                if (pokerUserList[i].userId != null && pokerUserList[i].userId.Equals(userId))
                {
                    return pokerUserList[i];
                }
            }
        }
        return null;
    }

    public void AddHandEvaluatorUserCard(string card1, string card2)
    {
        // Replaces the hole cards rather than adding to them, then re-evaluates with whatever
        // community cards are already stored.
        this.deckListUCard = new List<string>();
        this.deckListUCard.Add(card1);
        this.deckListUCard.Add(card2);
        this.SetHandEvaluator();
    }

    public void AddHandEvaluatorCommCard(List<string> cardList)
    {
        this.deckListCCard = new List<string>();
        // Starts at index 1, so the first element of the server's list never reaches the
        // evaluator, while CardManager.DealingCard receives the whole list.
        for (int i = 1; i < cardList.Count; i++)
        {
            this.deckListCCard.Add(cardList[i]);
        }
        this.SetHandEvaluator();

    }

    public void SetHandEvaluator()
    {
        // Rebuilds the input from scratch each time, community cards first and hole cards after.
        // Either half may still be null and is then skipped.
        this.deckList = new List<string>();
        if (this.deckListCCard != null)
        {
            for (int i = 0; i < this.deckListCCard.Count; i++)
            {
                this.deckList.Add(this.deckListCCard[i]);
            }
        }
        if (this.deckListUCard != null)
        {
            for (int i = 0; i < this.deckListUCard.Count; i++)
            {
                this.deckList.Add(this.deckListUCard[i]);
            }
        }
        HandsEvaluator.HandStrength handSTR = HandsEvaluator.getStrength(this.deckList.ToArray());
        // Shows the strength value's name with each underscore turned into a space.
        this.labelDeckInfo.text = handSTR.ToString().Replace('_', ' ');
    }

    public void VisibleHandEvaluator()
    {
        // Shows the strength label only when the local user is in the game and has not folded. The
        // local user must be in pokerUserList here, because the result is used without a null
        // check.
        if (!GetUserInPokerUserList(Config.USER.userId).isFold && isMeInGame == true)
        {
            objDeckInfo.SetActive(true);
        }
    }

    public void InitHandEvaluator()
    {
        // Called on fold and on table clear, so the next hand starts with empty card lists and a
        // hidden, blank label.
        this.deckListCCard = null;
        this.deckListUCard = null;
        this.deckList = null;
        this.objDeckInfo.SetActive(false);
        this.labelDeckInfo.text = string.Empty;
    }

    // ## 해당 유저의 베팅 시간 타이머와 마크를 없앤다. 
    public void ClearProgress()
    {
        // Stops the timer on every occupied seat; callers then start it again on the one seat
        // whose turn it is.
        for (int i = 0; i < UserObjList.Length; i++)
        {
            if (UserObjList[i].userId != null)
            {
                UserObjList[i].SetBettingTime(false, 0);
            }
        }
    }

    // ## 나의 턴이 되었을때 버튼 제어
    public void OnManualBetting(string userId, int leftTimeToInt, bool showCheck)
    {
        // Builds the manual buttons for the local user's turn. Fold is always offered. After that,
        // exactly one of check, all-in or call appears, in that priority, and an all-in amount
        // wins over a call amount. An offered RAISE_AMT adds Bet or Raise plus custom raise, and
        // it re-seeds the raise bar over the call-based seed.
        SoundsManager soundsManager = GameObject.Find("SoundsManager").GetComponent<SoundsManager>();
        soundsManager.PlayAudioRaiseMax();

        // Clears this seat's mark and every timer, then starts this seat's countdown with the
        // seconds the server sent.
        GetUserObject(userId).SetMark(false, null);
        ClearProgress();
        GetUserObject(userId).SetBettingTime(true, leftTimeToInt);
        btnFold.OnBtn();

        if (showCheck)
        {
            btnCheck.OnBtn();
        }
        else if (ALLIN_AMT.Equals("-1") == false)
        {
            labelAllInBtn.text = "$" + Utils.ConvertChipsStringToString(ALLIN_AMT, 7);
            btnAllIn.OnBtn();
            btnCustomRaise.OffBtn();
        }
        else if (CALL_AMT.Equals("-1") == false)
        {
            labelCallBtn.text = "$" + Utils.ConvertChipsStringToString(CALL_AMT, 7);
            btnCall.OnBtn();
            btnCustomRaise.OnBtn();

            // Seeds the raise bar from MAX_CHIPS, the call amount and the local seat's balance.
            PopupCustomRaiseBarScript.SetRaiseBar(MAX_CHIPS, CALL_AMT, GetUserObject(Config.USER.userId).userBalance);
        }

        if (RAISE_AMT.Equals("-1") == false)
        {
            // Once anyone has raised this round, the amount is labelled on the Raise button;
            // otherwise it goes on the Bet button. The amount is RAISE_AMT either way.
            if (IS_FIRST_RAISE)
            {
                labelRaiseBtn.text = "$" + Utils.ConvertChipsStringToString(RAISE_AMT, 7);
                btnRaise.OnBtn();
            }
            else
            {
                labelBetBtn.text = "$" + Utils.ConvertChipsStringToString(RAISE_AMT, 7);
                btnBet.OnBtn();
            }
            btnCustomRaise.OnBtn();

            PopupCustomRaiseBarScript.SetRaiseBar(MAX_CHIPS, RAISE_AMT, GetUserObject(Config.USER.userId).userBalance);
        }

    }
    
    // ## 테이블 정보를 가지고 있음
    public void GetTableInfo(bool isHomeBtn)
    {
        // Starts from ClearEvent, so every handler below is registered on a cleared socket each
        // time this method runs.
        PumpJackManager.socket.ClearEvent();


        PumpJackManager.socket.On(Config.EVT_ON_BROADCAST, (obj) =>
        {
            // TryGetValue always overwrites its out argument, so the preset empty string does not
            // survive a missing key. The kick handler's null check covers that case.
            object msg = string.Empty;
            object time = string.Empty;
            JsonObject _params = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);
            if (_params.TryGetValue("msg", out msg))
            {
            }
            if (_params.TryGetValue("time", out time))
            {
            }


            SoundsManager soundsManager = GameObject.Find("SoundsManager").GetComponent<SoundsManager>();
            soundsManager.PlayAudioRaiseMax();

            // The time value is parsed with Convert.ToSingle, so it must be a numeric string.
            this.PumpJackManager.OpenLineNotice(msg.ToString(), Convert.ToSingle(time.ToString()), 1.0f);


        });


        PumpJackManager.socket.On(Config.EVT_ON_ROOMINFO, (obj) =>
        {

            // Deserializes before the "{}" test, so an empty object still sets the logo and still
            // sends the joined notify. Only the popups are skipped, and they are also skipped when
            // isHomeBtn is true.
            roomInfo = Serializer.Deserialize<JsonClass.RoomInfo>(obj);

            if (!obj.Equals("{}") && !isHomeBtn)
            {
                //토너먼트 정보 셋팅
                if (roomInfo.isTournament == true)
                {
                    this.PumpJackManager.PopupTournamentWaiting.OpenPopup(roomInfo.tournamentRoomInfo.name);
                    // Passes capacity - 1 as the waiting count, counting the local user as seated.
                    // The user-list handler later resets it to capacity minus the number of
                    // occupied seats.
                    this.PumpJackManager.PopupTournamentWaiting.SetWaitingPopup(roomInfo.capacity - 1);
                }
                else
                {
                    this.PumpJackManager.PopupGameInfo.OpenPopup(roomInfo.betMin, roomInfo.betMax, roomInfo.buyInMin, roomInfo.buyInMax, roomInfo.isFast);
                }
            }

            if (roomInfo.isTournament == true)
            {
                CardManager.SetTableLogo(roomInfo.tournamentRoomInfo.name);
            }
            else
            {
                CardManager.SetTableLogo("NORMAL");
            }

            JsonObject _params = new JsonObject();
            // Sends an empty joined notify after every room-info event.
            PumpJackManager.socket.notify(Config.ROUTE_RCV_ONJOINED, _params);
        });

        PumpJackManager.socket.On(Config.EVT_ON_MISSION, (obj) =>
        {
            object idx = string.Empty;
            JsonObject _params = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);
            if (_params.TryGetValue("idx", out idx))
            {
            }

            SoundsManager soundsManager = GameObject.Find("SoundsManager").GetComponent<SoundsManager>();
            soundsManager.PlayAudioRaiseMax();

            // Passes the mission index on to the side popup alert as text.
            this.PumpJackManager.PopupSidePopup.OpenMissionAlert(idx.ToString());
        });

        // Requests room info once the broadcast, room-info and mission handlers exist; the
        // remaining handlers are attached later in this same call.
        PumpJackManager.socket.notify(Config.ROUTE_GET_ROOMINFO, new JsonObject());




        // Betted 를 받았을때
        PumpJackManager.socket.On(Config.EVT_BETTED, (obj) =>
        {
            // One player's action. It stops all timers and shows the bet on that seat. For the
            // local user it also hides the buttons and records all-in, fold and buyInChips on
            // their PokerUser entry. The codes match what the click handlers send: "F" fold, "L"
            // call, "C" check, "R" raise, "A" all-in.
            SoundsManager soundsManager = GameObject.Find("SoundsManager").GetComponent<SoundsManager>();
            soundsManager.PlayAudioChip();

            object userId = string.Empty;
            object amt = string.Empty;
            object cmd = string.Empty;
            object isAni = string.Empty;
            object buyInChips = string.Empty;
            JsonObject _params = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);
            if (_params.TryGetValue("userId", out userId))
            {
            }
            if (_params.TryGetValue("amt", out amt))
            {
            }
            if (_params.TryGetValue("cmd", out cmd))
            {
            }
            if (_params.TryGetValue("isAni", out isAni))
            {
            }
            if (_params.TryGetValue("buyInChips", out buyInChips))
            {
            }

            ClearProgress();
            GetUserObject(userId.ToString()).SetBettingTime(false, 0);



            // isAni is cast straight to bool, so the message must carry it as a JSON boolean.
            GetUserObject(userId.ToString()).SetBetting(amt.ToString(), cmd.ToString(), (bool)isAni);

            if (null != userId && userId.Equals(Config.USER.userId))
            {
                DisableAllBtn();
                if (cmd.Equals("A"))
                {
                    groupAllIn.OnBtn();
                    GetUserInPokerUserList(Config.USER.userId).isAllIn = true;
                }
                else if (cmd.Equals("F"))
                {
                    GetUserInPokerUserList(Config.USER.userId).isFold = true;
                }

                // Every command except "D" marks the local user as having acted this round.
                if (!cmd.Equals("D"))
                {
                    IS_ME_BETTED = true;
                }

                GetUserInPokerUserList(Config.USER.userId).buyInChips = buyInChips.ToString();
            }

            // The seat's chip display is refreshed for every actor, local or not.
            GetUserObject(userId.ToString()).SetUserInfo(buyInChips.ToString());
            if (cmd.ToString().Equals("R"))
            {
                IS_FIRST_RAISE = true;
            }

            // Runs after every betted event, not only the local user's, and clears the strength
            // display whenever the local user is folded.
            if (GetUserInPokerUserList(Config.USER.userId).isFold == true)
            {
                this.InitHandEvaluator();
            }
        });

        // Start of a player's betting turn
        PumpJackManager.socket.On(Config.EVT_STARTBET, (obj) =>
        {
            // Start of a turn. The message fixes this turn's amounts; the max call, previous max
            // call, local stack and local bet are parsed as unsigned 64-bit values so they can be
            // compared. On the local user's turn, a reserved action fires or manual betting opens;
            // on anyone else's turn, the local user's reservations are offered or adjusted.
            object userId = string.Empty;
            object showCheck = false;
            object allinAmt = string.Empty;
            object callAmt = string.Empty;
            object maxCallAmt = string.Empty;
            object raiseAmt = string.Empty;
            object leftTime = string.Empty;
            object myBettedAmt = string.Empty;
            JsonObject _params = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);
            if (_params.TryGetValue("userId", out userId))
            {
            }
            if (_params.TryGetValue("showCheck", out showCheck))
            {
            }
            if (_params.TryGetValue("allinAmt", out allinAmt))
            {
            }
            if (_params.TryGetValue("callAmt", out callAmt))
            {
            }
            if (_params.TryGetValue("maxCallAmt", out maxCallAmt))
            {
            }
            if (_params.TryGetValue("raiseAmt", out raiseAmt))
            {
            }
            if (_params.TryGetValue("leftTime", out leftTime))
            {
            }
            if (_params.TryGetValue("myBettedAmt", out myBettedAmt))
            {
            }

            int leftTimeToInt = Convert.ToInt32(leftTime.ToString());
            // Stores this turn's amounts in the shared fields read by OnManualBetting,
            // OnClickRaise and the reservation branches.
            ALLIN_AMT = allinAmt.ToString();
            CALL_AMT = callAmt.ToString();
            MAX_CALL_AMT = maxCallAmt.ToString();
            RAISE_AMT = raiseAmt.ToString();

            ulong maxCall = Convert.ToUInt64(MAX_CALL_AMT);
            ulong prevMaxCall = Convert.ToUInt64(PREV_MAX_CALL_AMT);
            // The local stack is read from the seat list, which the user-list handler and the
            // betted handler both update.
            ulong myChips = Convert.ToUInt64(GetUserInPokerUserList(Config.USER.userId).buyInChips);
            ulong myBetted = Convert.ToUInt64(myBettedAmt.ToString());

            // Label for the call reservation: the amount still needed to reach maxCall, or the
            // whole stack when that is short. Example: maxCall 200, 50 already in and a stack of
            // 1000 shows 150; with a stack of 100 it shows 100.
            Action enableReserveCall = () =>
            {
                if (myChips + myBetted >= maxCall)
                {
                    EnableReserveBtn(false, "$" + Utils.ConvertChipsStringToString((maxCall - myBetted).ToString(), 7));
                }
                else
                {
                    EnableReserveBtn(false, "$" + Utils.ConvertChipsStringToString(GetUserInPokerUserList(Config.USER.userId).buyInChips, 7));
                }
            };

            // Local user's turn: buttons are reset and the game-info popup is closed. The first
            // set reservation decides what is sent, and its flag is then passed back to its own
            // OnClickReserve handler.
            if (userId.ToString().Equals(Config.USER.userId))
            {
                DisableAllBtn();
                this.PumpJackManager.PopupGameInfo.ClosePopup();
                IS_ME_BETTED = true;

                if (isReserveFold)
                {
                    OnClickFold();
                    OnClickReserveFold();
                }
                else if (isReserveCheckAndFold)
                {
                    // A check-and-fold reservation checks when checking is allowed and folds
                    // otherwise.
                    if ((bool)showCheck)
                    {
                        OnClickCheck();
                    }
                    else
                    {
                        OnClickFold();
                    }
                    OnClickReserveCheckAndFold();
                }
                else if (isReserveCheck)
                {
                    // A reserved check acts only when checking is allowed; facing a bet it falls
                    // back to the manual buttons.
                    if ((bool)showCheck)
                    {
                        OnClickCheck();
                    }
                    else
                    {
                        OnManualBetting(userId.ToString(), leftTimeToInt, (bool)showCheck);
                    }
                    OnClickReserveCheck();
                }
                else if (isReserveCall)
                {
                    // If the max call grew since the last decision, the call is sent automatically
                    // only when stack plus chips already in is at most the old max. Calling then
                    // commits no more than was reserved. Example: old max 200, new 500, stack 100
                    // plus 50 in gives 150 and calls. A stack of 400 plus 50 opens the manual
                    // buttons.
                    if (maxCall > prevMaxCall)
                    {
                        if (myChips + myBetted <= prevMaxCall)
                        {
                            OnClickCall();
                        }
                        else
                        {
                            OnManualBetting(userId.ToString(), leftTimeToInt, (bool)showCheck);
                        }
                    }
                    else
                    {
                        OnClickCall();
                    }
                    OnClickReserveCall();
                }
                else if (isReserveCallAny)
                {
                    // Call-any uses the same priority as OnManualBetting: check, then all-in, then
                    // call. If none of them is offered, nothing is sent.
                    if ((bool)showCheck)
                    {
                        OnClickCheck();
                    }
                    else if (ALLIN_AMT.Equals("-1") == false)
                    {
                        OnClickAllIn();
                    }
                    else if (CALL_AMT.Equals("-1") == false)
                    {
                        OnClickCall();
                    }
                    OnClickReserveCallAny();
                }
                else
                {
                    OnManualBetting(userId.ToString(), leftTimeToInt, (bool)showCheck);
                }

                // Saved so the next start-bet event can detect a grown call amount.
                PREV_MAX_CALL_AMT = MAX_CALL_AMT;
            }
            else
            {
                JsonClass.PokerUser me = GetUserInPokerUserList(Config.USER.userId);
                // Reservations are touched only while the local user is seated in the hand, not
                // folded and not all-in.
                bool isMeActive = me != null && me.isInGame && !me.isFold && !me.isAllIn;

                if (!IS_ME_BETTED)
                {
                    if (isMeActive)
                    {
                        // Preflop big blind: a matched maxCall gives check-style reservations. If
                        // the max grew instead, each affected reservation is passed to its handler
                        // and the fold and call reservations show the new amount.
                        if (CardManager.CURRENT_COMMUNITYCARD_STATE.Equals("PREFLOP"))
                        {
                            if (tableInfo.bigBlinderId != null && tableInfo.bigBlinderId.Equals(Config.USER.userId))
                            {
                                if (myBetted == maxCall)
                                {
                                    EnableReserveBtn(true, string.Empty);
                                }
                                else if (maxCall > prevMaxCall)
                                {
                                    if (isReserveCheck)
                                    {
                                        OnClickReserveCheck();
                                    }
                                    // Uses the same stack test that blocks the automatic call: the
                                    // call reservation is passed back only when the stack plus
                                    // chips in exceeds the old max.
                                    if (isReserveCall && myChips + myBetted > prevMaxCall)
                                    {
                                        OnClickReserveCall();
                                    }
                                    if (isReserveCheckAndFold)
                                    {
                                        OnClickReserveFold();
                                    }
                                    enableReserveCall();
                                }
                            }
                            else
                            {
                                // Other players preflop always get fold and call reservations,
                                // after the same adjustments for a grown call.
                                if (maxCall > prevMaxCall && isReserveCall && myChips + myBetted > prevMaxCall)
                                {
                                    OnClickReserveCall();
                                }
                                if (isReserveCheckAndFold)
                                {
                                    OnClickReserveFold();
                                }
                                enableReserveCall();
                            }
                        }
                        else if (MAX_CALL_AMT.Equals("0"))
                        {
                            EnableReserveBtn(true, string.Empty);
                        }
                        else
                        {
                            if (maxCall > prevMaxCall && isReserveCall && myChips + myBetted > prevMaxCall)
                            {
                                OnClickReserveCall();
                            }
                            if (isReserveCheckAndFold)
                            {
                                OnClickReserveFold();
                            }
                            enableReserveCall();
                        }
                    }
                }
                else if (isMeActive)
                {
                    if (MAX_CALL_AMT.Equals("0") || myBetted == maxCall)
                    {
                        DisableAllBtn();
                    }
                    else if (maxCall > prevMaxCall)
                    {
                        if (isReserveCall && myChips + myBetted > prevMaxCall)
                        {
                            OnClickReserveCall();
                        }
                        enableReserveCall();
                    }
                }

                // Updated on every turn, not only the local user's, so growth tests always compare
                // against the latest max.
                PREV_MAX_CALL_AMT = MAX_CALL_AMT;
                GetUserObject(userId.ToString()).SetMark(false, null);
                ClearProgress();
                GetUserObject(userId.ToString()).SetBettingTime(true, leftTimeToInt);
            }
        });



        // 유저목록
        PumpJackManager.socket.On(Config.EVT_USERLIST, (obj) =>
        {
            // The seat list is rotated so the local user is always slot 0. A seat i after the
            // local index goes to slot i - index, and earlier seats go, in the second loop, to
            // slot Length - index + i. Example with 9 seats and the local user at seat 3: seat 5
            // lands in slot 2, seat 0 in slot 6 and seat 2 in slot 8.
            this.pokerUserList = Serializer.Deserialize<JsonClass.PokerUser[]>(obj);

            // Starts at 9, above any seat index met before the local user is found. If the local
            // user is absent it stays 9, and with nine seats the second loop then puts seat i in
            // slot i.
            int index = 9;
            int pokerUserCnt = 0;

            for (int i = 0; i < pokerUserList.Length; i++)
            {
                if (pokerUserList[i].userId != null)
                {
                    pokerUserCnt++;
                    if (pokerUserList[i].userId.Equals(Config.USER.userId))
                    {
                        index = i;
                        UserObjList[0].InitUserInfo(pokerUserList[i]);

                        // isMeInGame and myBalance are taken only from the local user's own entry.
                        isMeInGame = pokerUserList[i].isInGame;
                        myBalance = pokerUserList[i].chips;
                        this.MiniGameManager.SetBalance(myBalance);
                    }
                    else
                    {
                        if (i > index)
                        {
                            UserObjList[i - index].InitUserInfo(pokerUserList[i]);
                        }
                    }
                }
                else if (i > index)
                {
                    UserObjList[i - index].isActivate = false;
                }
                else if (i != 0)
                {
                    UserObjList[index - i].isActivate = false;
                }
            }

            // Counts occupied seats, including players who are not in the current hand.
            totalUserCnt = pokerUserCnt;

            for (int i = 0; i < index; i++)
            {
                if (pokerUserList[i].userId != null)
                {
                    UserObjList[pokerUserList.Length - index + i].InitUserInfo(pokerUserList[i]);
                }
                else
                {
                    UserObjList[pokerUserList.Length - index + i].isActivate = false;
                }
            }

            for (int i = 1; i < UserObjList.Length; i++)
            {
                if (!UserObjList[i].isActivate)
                {
                    UserObjList[i].DestroyUserInfo();
                }
            }

            if (this.roomInfo != null && this.roomInfo.isTournament == true)
            {
                // For tournaments the waiting popup shows the free seats: capacity 6 with 4 seated
                // shows 2.
                this.PumpJackManager.PopupTournamentWaiting.SetWaitingPopup(this.roomInfo.capacity - pokerUserCnt);
            }
        });

        // 공유패
        PumpJackManager.socket.On(Config.EVT_C_CARD, (obj) =>
        {
            List<string> cardList = Serializer.Deserialize<List<string>>(obj);
            // The community cards are evaluated only after the deal animation finishes, through
            // CardManager's callback.
            CardManager.DealingCard(cardList, () =>
            {
                this.AddHandEvaluatorCommCard(cardList);
            });
        });

        // 내 카드
        PumpJackManager.socket.On(Config.EVT_U_CARD, (obj) =>
        {
            u_card = Serializer.Deserialize<List<string>>(obj);
            // The list must hold at least two cards; both go to slot 0 and into the evaluator.
            UserObjList[0].objCard1.SetCard(u_card[0]);
            UserObjList[0].objCard2.SetCard(u_card[1]);
            this.AddHandEvaluatorUserCard(u_card[0], u_card[1]);
        });

        //올인 더미에 칩이 날라가는 것
        PumpJackManager.socket.On(Config.EVT_ROUND_BETTED, (obj) =>
        {
            // Round bets moved to the pot: both call baselines go back to "0", so growth tests on
            // the next street start from zero.
            this.MAX_CALL_AMT = "0";
            this.PREV_MAX_CALL_AMT = "0";

            object amt = string.Empty;
            object isAni = string.Empty;
            JsonObject _params = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);
            if (_params.TryGetValue("isAni", out isAni))
            {
            }
            if (_params.TryGetValue("amt", out amt))
            {
            }

            TOTAL_POT = amt.ToString();

            // isPrint makes the pot count-up, pot group and chip sound happen once per event even
            // though every in-game player is animated. With isAni they fire in the first finished
            // chip animation's callback; without it they fire on the first in-game player.
            bool isPrint = false;
            for (int i = 0; i < pokerUserList.Length; i++)
            {
                if (pokerUserList[i].userId != null && pokerUserList[i].isInGame == true)
                {

                    if ((bool)isAni)
                    {
                        GetUserObject(pokerUserList[i].userId).BettingChipsInPot(
                                (obj_) =>
                                {
                                    if (!isPrint)
                                    {
                                        isPrint = true;


                                        this.PotChipManager.VisiblePotGroup();
                                        // Counts from the pot value currently displayed up to the
                                        // new total.
                                        StartCoroutine(IncrementAnimation(Convert.ToInt64(potChips), Convert.ToInt64(amt.ToString())));
                                        this.SoundsManager.PlayAudioChip();
                                    }
                                }
                        );
                    }
                    else
                    {
                        if (!isPrint)
                        {
                            this.PotChipManager.VisiblePotGroup();
                            StartCoroutine(IncrementAnimation(Convert.ToInt64(potChips), Convert.ToInt64(amt.ToString())));
                            this.SoundsManager.PlayAudioChip();

                            isPrint = true;
                        }
                    }
                }
            }
        });


        PumpJackManager.socket.On(Config.EVT_ON_ROUND, (obj) =>
        {
            // New betting round: clears the raise and acted flags, resets each in-game seat's
            // round display and hides all buttons.
            IS_FIRST_RAISE = false;
            IS_ME_BETTED = false;


            if (pokerUserList != null)
            {
                for (int i = 0; i < pokerUserList.Length; i++)
                {

                    // Occupied seats that are not in the hand are left as they are.
                    if (pokerUserList[i].isInGame == true)
                    {
                        GetUserObject(pokerUserList[i].userId).ClearUserInfo(false, true);
                    }

                }
            }
            DisableAllBtn();

        });

        // 테이블에 표시될 정보(블라인드, 딜러, 배팅 시간)
        PumpJackManager.socket.On(Config.EVT_ON_TABLE, (obj) =>
        {
            // An empty object is ignored. Otherwise a new hand begins: buttons are hidden, the
            // acted flag cleared and the betting time and stake limits stored. Then the dealing
            // order is built, the blind and dealer markers are placed and hole cards are dealt
            // seat by seat.
            if (!obj.Equals("{}"))
            {
                DisableAllBtn();
                IS_ME_BETTED = false;
                tableInfo = Serializer.Deserialize<JsonClass.TableInfo>(obj);

                PLAYER_BETTING_TIME = tableInfo.betTime;
                MIN_CHIPS = tableInfo.min;
                MAX_CHIPS = tableInfo.max;

                // Combines the seat list from the last user-list event with the dealer id just
                // received, so a user-list event must have come first.
                LineUpUser(pokerUserList);

                if (tableInfo.smallBlinderId != string.Empty)
                {
                    GetUserObject(tableInfo.smallBlinderId).SetMark(false, "SMALLBLIND");
                }

                if (tableInfo.bigBlinderId != string.Empty)
                {
                    GetUserObject(tableInfo.bigBlinderId).SetMark(false, "BIGBLIND");
                }

                if (tableInfo.dealerId != string.Empty)
                {
                    GetUserObject(tableInfo.dealerId).SetDealer();
                }

                // Starts the two-pass deal at the first player in cardDealingArray.
                recursiveCard1Dealing(0, tableInfo.isAni);
            }
        });

        // 쇼다운(승자에게 이펙트 표시)
        PumpJackManager.socket.On(Config.EVT_ON_OPENCARD, (obj) =>
        {
            userCardList = Serializer.Deserialize<JsonClass.ResultCards[]>(obj);

            // Reveals cards for each listed user; entries without a user id are skipped.
            for (int i = 0; i < userCardList.Length; i++)
            {
                if (userCardList[i].userId != null)
                {
                    GetUserObject(userCardList[i].userId).SetOpenCard(userCardList[i].cards);
                }
            }
        });

        //로그 남기기
        PumpJackManager.socket.On(Config.EVT_ON_SHOWDOWN, (obj) =>
        {
            DisableAllBtn();

            showDownInfo = Serializer.Deserialize<JsonClass.ShowDownInfo>(obj);

            // With more than one result, the showdown group is shown and the all-in group hidden.
            if (showDownInfo.resultCards.Length > 1)
            {
                groupShowdown.OnBtn();
                groupAllIn.OffBtn();
            }

            for (int i = 0; i < UserObjList.Length; i++)
            {
                UserObjList[i].SetMark(false, null);
            }

            for (int i = 0; i < showDownInfo.resultCards.Length; i++)
            {
                //승자가 있을때
                if (showDownInfo.resultCards[i].isWinner)
                {
                    //메인팟 얻었을 때 카드 하이라이트
                    if (showDownInfo.resultCards[i].isMainPotWinner && CardManager.CURRENT_COMMUNITYCARD_STATE.Equals("RIVER"))
                    {
                        if (showDownInfo.resultCards[i].playingCards != null && showDownInfo.resultCards[i].playingCards.Count != 0)
                        {
                            CardManager.HighLightCards(showDownInfo.resultCards[i].playingCards);
                        }
                    }

                    // Winners get the winner display and the other results only reveal their
                    // cards. A local win plays the win sound and vibrates; any other win plays the
                    // other-win sound.
                    GetUserObject(showDownInfo.resultCards[i].userId).SetValueWinner(showDownInfo.resultCards[i].cards, showDownInfo.resultCards[i].description, showDownInfo.resultCards[i].playingCards);

                    if (showDownInfo.resultCards[i].userId != null && showDownInfo.resultCards[i].userId.Equals(Config.USER.userId))
                    {
                        SoundsManager soundsManager = GameObject.Find("SoundsManager").GetComponent<SoundsManager>();
                        soundsManager.PlayAudioWon();

                        Utils.Vibrate();
                    }
                    else
                    {
                        SoundsManager soundsManager = GameObject.Find("SoundsManager").GetComponent<SoundsManager>();
                        soundsManager.PlayAudioAnotherWin();
                    }
                }
                //패배자
                else
                {
                    GetUserObject(showDownInfo.resultCards[i].userId).SetOpenCard(showDownInfo.resultCards[i].cards);
                }
            }

            // Writes the hand log: a blank line and the hand number first. Then, for each winner
            // of each pot: a pot header, the winner's name, the amount (with rake when it is not
            // "0"), the hand description and the played cards. A separator ends the log.
            this.PumpJackManager.PopupSidePopup.InputLog("", "");
            this.PumpJackManager.PopupSidePopup.InputLog("Hand #" + this.HAND_IDX, "");

            // sideIdx goes up after each pot whose last winner entry is not a main pot. Example: a
            // main pot and two side pots log "Main Pot", "Side Pot#1" and "Side Pot#2".
            int sideIdx = 1;


            bool isMainPot = true;
            for (int i = 0; i < showDownInfo.potList.Count; i++)
            {
                for (int j = 0; j < showDownInfo.potList[i].Length; j++)
                {

                    string winNickName = GetUserInPokerUserList(showDownInfo.potList[i][j].userId).nickName;
                    string winChips = "$" + Utils.ConvertChipsStringToString(showDownInfo.potList[i][j].gainAmt, 10);
                    string winRakeFee = "$" + Utils.ConvertChipsStringToString(showDownInfo.potList[i][j].rakeFee, 5);
                    string cardDescription = GetUserObject(showDownInfo.potList[i][j].userId).CARD_DESCRIPTION;

                    if (showDownInfo.potList[i][j].isMainPot)
                    {
                        isMainPot = true;
                        this.PumpJackManager.PopupSidePopup.InputLog("Main Pot", "");
                    }
                    else
                    {
                        isMainPot = false;
                        this.PumpJackManager.PopupSidePopup.InputLog("Side Pot#" + sideIdx, "");
                    }

                    this.PumpJackManager.PopupSidePopup.InputLog(winNickName + " wins pot", winNickName);
                    if (showDownInfo.potList[i][j].rakeFee.Equals("0"))
                    {
                        this.PumpJackManager.PopupSidePopup.InputLog(winChips, winChips);
                    }
                    else
                    {
                        this.PumpJackManager.PopupSidePopup.InputLog(winChips + " (Rake : " + winRakeFee + ")", winChips);
                    }

                    this.PumpJackManager.PopupSidePopup.InputLog(cardDescription, cardDescription);
                    this.PumpJackManager.PopupSidePopup.InputCardLog(GetUserObject(showDownInfo.potList[i][j].userId).CARD_PLAYINGCARDS);
                }

                if (!isMainPot)
                {
                    sideIdx++;
                }

            }

            this.PumpJackManager.PopupSidePopup.InputLog("-------------------------------------------", "");
            this.PumpJackManager.PopupSidePopup.AddLog(false);
            // The hand counter advances once per showdown, before the pot chips are dealt out pot
            // by pot.
            HAND_IDX++;

            this.PotChipManager.DealingPotChips(showDownInfo.potList);

        });

        PumpJackManager.socket.On(Config.EVT_ON_TABLE_CLEAR, (obj) =>
        {
            // End of hand: the pot label, potChips and TOTAL_POT go to zero. Every occupied seat,
            // the evaluator and the board are cleared and the pot group is hidden; isAni picks
            // animated or immediate cleanup.
            isMeBigBlinder = false;
            object isAni = string.Empty;
            JsonObject _params = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);
            if (_params.TryGetValue("isAni", out isAni))
            {
            }

            DisableAllBtn();
            IS_ME_BETTED = false;
            labelPot.text = "$0";
            potChips = "0";
            TOTAL_POT = "0";

            if (pokerUserList != null)
            {
                for (int i = 0; i < pokerUserList.Length; i++)
                {
                    if (pokerUserList[i].userId != null)
                    {
                        GetUserObject(pokerUserList[i].userId).ClearUserInfo(true, (bool)isAni);
                    }
                }
            }



            InitHandEvaluator();

            CardManager.CollectCard((bool)isAni);
            PotChipManager.InvisiblePotGroup();
        });

        // Gift animation: the item is added under the receiver's seat at the sender's offset. It
        // scales up in 0.3 s, flies to the seat origin in 1 s and scales back down; when that
        // final step ends, the seat gets the gift and the item is destroyed.
        PumpJackManager.socket.On(Config.EVT_ON_GIFTITEM, (obj) =>
        {
            float fromX;
            SoundsManager.PlayAudioGift();

            object img = string.Empty;
            object src = string.Empty;
            object dst = string.Empty;
            JsonObject _params = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);
            if (_params.TryGetValue("img", out img))
            {
            }
            if (_params.TryGetValue("src", out src))
            {
            }
            if (_params.TryGetValue("dst", out dst))
            {
            }

            string giftName = img.ToString();
            PrefabUserScript sender = GetUserObject(src.ToString());
            PrefabUserScript receiver = GetUserObject(dst.ToString());

            float fromY = 0;
            // Both branches give sender minus receiver. A sender at x 100 and a receiver at x 300
            // gives -200; swapping them gives 200.
            if (receiver.transform.localPosition.x > sender.transform.localPosition.x)
            {
                fromX = receiver.transform.localPosition.x - sender.transform.localPosition.x;
                fromX = fromX * -1;
            }
            else
            {
                fromX = sender.transform.localPosition.x - receiver.transform.localPosition.x;
            }

            if (receiver.transform.localPosition.y > sender.transform.localPosition.y)
            {
                fromY = receiver.transform.localPosition.y - sender.transform.localPosition.y;
                fromY = fromY * -1;
            }
            else
            {
                fromY = sender.transform.localPosition.y - receiver.transform.localPosition.y;
            }

            GameObject go = NGUITools.AddChild(receiver.gameObject, prefabGiftItemOnTable.gameObject);
            go.transform.localPosition = new Vector3(fromX, fromY);
            go.GetComponent<UISprite>().spriteName = giftName;
            go.GetComponent<TweenScale>().duration = 0.3f;

            //tween 켜지면서
            go.GetComponent<TweenScale>().SetOnFinished(new EventDelegate.Callback(() =>
            {
                go.GetComponent<TweenPosition>().from = new Vector3(fromX, fromY);
                go.GetComponent<TweenPosition>().to = new Vector3(0, 0);
                go.GetComponent<TweenPosition>().duration = 1.0f;
                go.GetComponent<TweenPosition>().PlayForward();
            }));

            //날라가기
            go.GetComponent<TweenPosition>().SetOnFinished(new EventDelegate.Callback(() =>
            {
                // Replacing the scale tween's finish callback before PlayReverse makes the reverse
                // run end in cleanup instead of starting the flight again.
                go.GetComponent<TweenScale>().SetOnFinished(new EventDelegate.Callback(() =>
                {
                    receiver.SetGift(giftName);
                    NGUITools.Destroy(go);
                    SoundsManager.PlayAudioGift();
                }));
                go.GetComponent<TweenScale>().PlayReverse();
            }));

            go.GetComponent<TweenScale>().PlayForward();
        });


        // The same flight as the gift, using the like prefab, with no sprite name and no change to
        // the receiver at the end.
        PumpJackManager.socket.On(Config.EVT_ON_LIKE, (obj) =>
        {
            float fromX;
            SoundsManager.PlayAudioGift();

            object src = string.Empty;
            object dst = string.Empty;
            JsonObject _params = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);
            if (_params.TryGetValue("src", out src))
            {
            }
            if (_params.TryGetValue("dst", out dst))
            {
            }

            PrefabUserScript sender = GetUserObject(src.ToString());
            PrefabUserScript receiver = GetUserObject(dst.ToString());

            float fromY = 0;
            if (receiver.transform.localPosition.x > sender.transform.localPosition.x)
            {
                fromX = receiver.transform.localPosition.x - sender.transform.localPosition.x;
                fromX = fromX * -1;
            }
            else
            {
                fromX = sender.transform.localPosition.x - receiver.transform.localPosition.x;
            }


            if (receiver.transform.localPosition.y > sender.transform.localPosition.y)
            {
                fromY = receiver.transform.localPosition.y - sender.transform.localPosition.y;
                fromY = fromY * -1;
            }
            else
            {
                fromY = sender.transform.localPosition.y - receiver.transform.localPosition.y;
            }

            GameObject go = NGUITools.AddChild(receiver.gameObject, prefabLikeItemOnTable.gameObject);
            go.transform.localPosition = new Vector3(fromX, fromY);
            go.GetComponent<TweenScale>().duration = 0.3f;
            //tween 켜지면서
            go.GetComponent<TweenScale>().SetOnFinished(new EventDelegate.Callback(() =>
            {
                go.GetComponent<TweenPosition>().from = new Vector3(fromX, fromY);
                go.GetComponent<TweenPosition>().to = new Vector3(0, 0);
                go.GetComponent<TweenPosition>().duration = 1.0f;
                go.GetComponent<TweenPosition>().PlayForward();
            }));

            //날라가기
            go.GetComponent<TweenPosition>().SetOnFinished(new EventDelegate.Callback(() =>
            {
                go.GetComponent<TweenScale>().SetOnFinished(new EventDelegate.Callback(() =>
                {
                    NGUITools.Destroy(go);
                    SoundsManager.PlayAudioGift();
                }));
                go.GetComponent<TweenScale>().PlayReverse();
            }));

            go.GetComponent<TweenScale>().PlayForward();
        });

        PumpJackManager.socket.On(Config.EVT_ON_LEVELUP, (obj) => {

            object amt = string.Empty;
            object level = string.Empty;
            object vip = string.Empty;
            JsonObject _params = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);
            if (_params.TryGetValue("amt", out amt))
            {
            }
            if (_params.TryGetValue("level", out level))
            {
            }
            if (_params.TryGetValue("vip", out vip))
            {
            }

            // vip must parse as an integer; level and amount are only shown as text.
            this.PumpJackManager.PopupSuccess.OpenPopup("L", "LEVEL UP! Lv" + level.ToString(), string.Empty, string.Empty, amt.ToString(), Convert.ToInt32(vip.ToString()));
        });


        // Type "E" shows emoticon number msg on the sender's seat. Type "C" text is logged and
        // shown in a bubble only while the chat setting is on; any other type is ignored.
        PumpJackManager.socket.On(Config.EVT_ON_CHAT, (obj) =>
        {
            object src = string.Empty;
            object type = string.Empty;
            object msg = string.Empty;
            JsonObject _params = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);
            if (_params.TryGetValue("src", out src))
            {
            }
            if (_params.TryGetValue("type", out type))
            {
            }
            if (_params.TryGetValue("msg", out msg))
            {
            }

            PrefabUserScript user = GetUserObject(src.ToString());
            if (type.ToString().Equals("E"))
            {
                user.VisibleEmoticon(Convert.ToInt32(msg.ToString()));
            }
            else if (type.ToString().Equals("C"))
            {
                if (Config.SETTING.CHAT == true)
                {
                    this.PumpJackManager.PopupSidePopup.InputChat(user.labelNickName.text + " : " + msg.ToString(), user.labelNickName.text+" : ");
                    this.PumpJackManager.PopupSidePopup.AddLog(true);
                    user.VisibleChat(msg.ToString());
                }
            }
        });

        PumpJackManager.socket.On(Config.EVT_ON_TIP, (obj) =>
        {
            SoundsManager soundsManager = GameObject.Find("SoundsManager").GetComponent<SoundsManager>();
            soundsManager.PlayAudioChip();
            // Blocks new tips from OnClickDealer until DisableDealerMent runs.
            isDealerMenting = true;


            object src = string.Empty;
            object amt = string.Empty;
            JsonObject _params = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);
            if (_params.TryGetValue("src", out src))
            {
            }
            if (_params.TryGetValue("amt", out amt))
            {
            }

            System.Random random = new System.Random();
            // Next(11) returns 0 to 10, which picks one of eleven thank-you lines ending with the
            // tipper's name.
            int i = random.Next(11);
            switch (i)
            {
                case 0:
                    labelDealerMent.text = "Thanks a bunch,\n" + GetUserObject(src.ToString()).labelNickName.text;
                    break;
                case 1:
                    labelDealerMent.text = "You’re so sweet,\n" + GetUserObject(src.ToString()).labelNickName.text;
                    break;
                case 2:
                    labelDealerMent.text = "Wow! Thanks,\n" + GetUserObject(src.ToString()).labelNickName.text;
                    break;
                case 3:
                    labelDealerMent.text = "You’re so kind,\n" + GetUserObject(src.ToString()).labelNickName.text;
                    break;
                case 4:
                    labelDealerMent.text = "So generous,\n" + GetUserObject(src.ToString()).labelNickName.text;
                    break;
                case 5:
                    labelDealerMent.text = "So grateful,\n" + GetUserObject(src.ToString()).labelNickName.text;
                    break;
                case 6:
                    labelDealerMent.text = "So thoughtful,\n" + GetUserObject(src.ToString()).labelNickName.text;
                    break;
                case 7:
                    labelDealerMent.text = "Good luck,\n" + GetUserObject(src.ToString()).labelNickName.text;
                    break;
                case 8:
                    labelDealerMent.text = "Best of luck,\n" + GetUserObject(src.ToString()).labelNickName.text;
                    break;
                case 9:
                    labelDealerMent.text = "You're the best,\n" + GetUserObject(src.ToString()).labelNickName.text;
                    break;
                case 10:
                    labelDealerMent.text = "Cheers,\n" + GetUserObject(src.ToString()).labelNickName.text;
                    break;
            }

            labelTipAmt.text = "$" + Utils.ConvertChipsStringToString(amt.ToString(), 4);

            // The dealer message appears only in the tip animation's callback. Cancelling any
            // pending DisableDealerMent first gives each message its full 4 seconds.
            GetUserObject(src.ToString()).VisibleTip(() =>
            {
                SoundsManager soundsManager2 = GameObject.Find("SoundsManager").GetComponent<SoundsManager>();
                soundsManager2.PlayAudioTipDealer();
                CancelInvoke("DisableDealerMent");
                objDealerMent.SetActive(true);
                Invoke("DisableDealerMent", 4);
            });
        });


        PumpJackManager.socket.On(Config.EVT_ON_CHANGE_STAKE, (obj) => {

            object min = string.Empty;
            object max = string.Empty;
            JsonObject _params = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);
            if (_params.TryGetValue("min", out min))
            {
            }
            if (_params.TryGetValue("max", out max))
            {
            }

            SoundsManager.PlayAudioGift();

            // Shows the new stake values in the blinds popup with no callback.
            this.PopupBlinds.OpenPopup(min.ToString(), max.ToString(), null);

        } );


        PumpJackManager.socket.On(Config.EVT_ON_KICK, (obj) => {

            object errorCode = string.Empty;
            JsonObject _params = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);
            if (_params.TryGetValue("errorCode", out errorCode))
            {
            }

            // A missing errorCode comes back as null from TryGetValue and is turned into an empty
            // string, which matches no case below.
            if (errorCode == null)
            {
                errorCode = string.Empty;
            }

            // Only "700" and "701" act. Each shows its own localized message with a callback that
            // clears the socket handlers and loads the lobby scene.
            switch (errorCode.ToString())
            {
                case "700":
                    this.PumpJackManager.OpenPopupInfo(Localization.Get("Popup_Messages_Title"), Localization.Get("Translation_1"), () => {
                        PumpJackManager.socket.ClearEvent();
                        SceneManager.LoadSceneAsync("Scene1_Lobby");
                    });
                    break;
                case "701":
                    this.PumpJackManager.OpenPopupInfo(Localization.Get("Popup_Messages_Title"), Localization.Get("Translation_2"), () => {
                        PumpJackManager.socket.ClearEvent();
                        SceneManager.LoadSceneAsync("Scene1_Lobby");
                    });
                    break;
            }
        } );


        PumpJackManager.socket.On(Config.EVT_ON_TOURNAMENTRESULT, (obj) => {
            JsonClass.TournamentResult result = Serializer.Deserialize<JsonClass.TournamentResult>(obj);
            // Passes the deserialized tournament result straight to its popup.
            this.PumpJackManager.PopupTournamentResult.OpenPopup(result);
        } );
        
        
    }

    public void recursiveCard1Dealing(int cardNum, bool isAni)
    {
        // Deals first cards one player at a time in cardDealingArray order, each seat's animation
        // callback dealing the next. Seats that are missing, inactive or folded are skipped at
        // once. Past the end, the second-card pass starts.
        if (cardNum < cardDealingArray.Count)
        {
            // The deal sound plays for every index, including skipped seats.
            this.SoundsManager.PlayAudioDealing1();
            PrefabUserScript userObject = GetUserObject(cardDealingArray[cardNum].userId);
            if (userObject != null && userObject.isActivate == true && userObject.userInfo.isFold==false)
            {
                userObject.objCard1.DealingCard(() =>
                {
                    recursiveCard1Dealing(cardNum + 1, isAni);

                }, isAni);
            }
            else
            {
                recursiveCard1Dealing(cardNum + 1, isAni);
            }
        }
        else
        {
            recursiveCard2Dealing(0, isAni);
        }
    }


    public void recursiveCard2Dealing(int cardNum, bool isAni)
    {
        // The second pass runs in the same order. When it ends, the strength label is shown if
        // slot 0, the local user, has not folded.
        if (cardNum < cardDealingArray.Count)
        {
            this.SoundsManager.PlayAudioDealing2();
            PrefabUserScript userObject = GetUserObject(cardDealingArray[cardNum].userId);
            if (userObject != null && userObject.isActivate == true && userObject.userInfo.isFold == false)
            {
                userObject.objCard2.DealingCard(() =>
                {
                    recursiveCard2Dealing(cardNum + 1, isAni);
                }, isAni);
            }
            else
            {
                recursiveCard2Dealing(cardNum + 1, isAni);
            }
        }
        else
        {
            if (UserObjList[0].userInfo.isFold == false)
            {
                this.VisibleHandEvaluator();
            }
        }
    }

    public void LineUpUser(JsonClass.PokerUser[] startedPokerUserList)
    {
        // Builds the dealing order from in-game seats: seats after the dealer's seat first, then
        // seats 0 through the dealer. Example: dealer at seat 2 with players at 0, 2, 4 and 7
        // gives 4, 7, 0, 2.
        cardDealingArray = new List<JsonClass.PokerUser>();
        // Starts at 8, above any seat index met before the dealer, so the first loop adds nobody
        // until the dealer is found.
        int dealIndex = 8;

        for (int i = 0; i < startedPokerUserList.Length; i++)
        {
            if (startedPokerUserList[i].userId != null && startedPokerUserList[i].isInGame==true)
            {
                if (startedPokerUserList[i].userId.Equals(tableInfo.dealerId))
                {
                    dealIndex = i;
                }
                else {
                    if (i > dealIndex)
                    {
                        cardDealingArray.Add(startedPokerUserList[i]);
                    }
                }
            }
        }

        // The inclusive bound puts the dealer last. If no dealer is found, dealIndex stays 8 and
        // seats 0 through 8 are dealt in seat order.
        for (int i = 0; i <= dealIndex; i++)
        {
            if (startedPokerUserList[i].userId != null && startedPokerUserList[i].isInGame==true)
            {
                cardDealingArray.Add(startedPokerUserList[i]);
            }
        }
    }



    // ## Dealer Mention
    public static bool isDealerMenting = false;

    public void DisableDealerMent()
    {
        // Scheduled by the tip handler through Invoke; clearing the flag lets OnClickDealer send
        // another tip.
        isDealerMenting = false;
        this.objDealerMent.SetActive(false);
    }

    // ## 예약 베팅 활성화
    public void EnableReserveBtn(bool isCheckable, string callAmt)
    {
        // Starts from a clean slate. A checkable spot gets check-and-fold and check; otherwise
        // fold and call appear, with callAmt as the call label. Call-any is always shown and
        // custom raise always hidden.
        DisableAllBtn();
        if (isCheckable)
        {
            btnReserveCheckAndFold.OnBtn();
            btnReserveCheck.OnBtn();
        }
        else
        {
            btnReserveFold.OnBtn();
            btnReserveCall.OnBtn();
            labelReserveCallBtn.text = callAmt;
        }
        btnReserveCallAny.OnBtn();
        btnCustomRaise.OffBtn();
    }

    // ## 버튼을 모두 비활성화
    public void DisableAllBtn()
    {
        btnFold.OffBtn();
        btnCall.OffBtn();
        btnCheck.OffBtn();
        btnAllIn.OffBtn();
        btnBet.OffBtn();
        btnRaise.OffBtn();
        btnConfirm.OffBtn();

        btnReserveFold.OffBtn();
        btnReserveCheckAndFold.OffBtn();
        btnReserveCheck.OffBtn();
        btnReserveCall.OffBtn();
        btnReserveCallAny.OffBtn();

        btnCustomRaise.OffBtn();

        // The all-in group stays visible while the local user is marked all-in. It is left
        // unchanged when the local user is not in the seat list.
        if (GetUserInPokerUserList(Config.USER.userId) != null && !GetUserInPokerUserList(Config.USER.userId).isAllIn)
        {
            groupAllIn.OffBtn();
        }

        groupShowdown.OffBtn();

        // Also closes the custom raise popup, so every path that hides the buttons closes it too.
        PopupCustomRaiseBarScript.ClosePopupCustomRaise();
    }

    public void OnClickLog()
    {
        this.PumpJackManager.PopupSidePopup.OpenLog();
    }

    public void OnClickMiniGame()
    {
        this.PumpJackManager.PopupSidePopup.OpenMiniGame();
    }

    public void OnClickMenu()
    {
        this.PumpJackManager.PopupSidePopup.CloseLog();
        this.PumpJackManager.PopupSidePopup.CloseMiniGame();
        this.PumpJackManager.PopupSidePopup.OpenMenu();
    }

    public void OnClickMenuLobby()
    {
        // The scene changes only when the reply carries result true; otherwise the player stays at
        // the table.
        PumpJackManager.socket.request(Config.ROUTE_RCV_LEAVEROOM, null, (obj) =>
        {
            object result = false;
            JsonObject _params = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);
            if (_params.TryGetValue("result", out result))
            {
                if ((bool)result)
                {
                    PumpJackManager.socket.ClearEvent();
                    SceneManager.LoadSceneAsync("Scene1_Lobby");
                }
            }
        });
    }

    public void OnClickMenuOptions()
    {
        this.PumpJackManager.PopupSettings.OpenPopup();
    }

    public void OnClickMenuClose()
    {
        this.PumpJackManager.PopupSidePopup.CloseMenu();
    }

    public void OnClickDealer()
    {
        // A tip request is sent only while no dealer message is showing, and the reply's chip
        // count becomes the local balance.
        if (!isDealerMenting)
        {
            isDealerMenting = true;


            JsonObject _params = new JsonObject();

            PumpJackManager.socket.request(Config.ROUTE_RCV_ONTIP, _params, (obj) =>
            {
                object chips = string.Empty;
                JsonObject reply = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);
                if (reply.TryGetValue("chips", out chips))
                {
                }

                myBalance = chips.ToString();
                this.MiniGameManager.SetBalance(myBalance);
            });
        }
    }

    public void OnClickChat()
    {
        // Update checks this keyboard every frame and sends its text once it is done.
        keyboard =  TouchScreenKeyboard.Open("", TouchScreenKeyboardType.Default, false, false, false);
    }

    public void OnClickEmoticon()
    {
        if (objGroupWordAndEmoticon.activeSelf)
        {
            objGroupWordAndEmoticon.SetActive(false);
        }
        else
        {
            objGroupWordAndEmoticon.SetActive(true);
        }

        // Word buttons work only with chat enabled; otherwise they are greyed to 83/255 and their
        // colliders disabled.
        if (Config.SETTING.CHAT)
        {
            objWord1.GetComponent<UILabel>().color = new Color(1, 1, 1);
            objWord2.GetComponent<UILabel>().color = new Color(1, 1, 1);
            objWord1.GetComponent<BoxCollider2D>().enabled = true;
            objWord2.GetComponent<BoxCollider2D>().enabled = true;
        }
        else
        {
            objWord1.GetComponent<UILabel>().color = new Color(83.0f / 255.0f, 83.0f / 255.0f, 83.0f / 255.0f);
            objWord2.GetComponent<UILabel>().color = new Color(83.0f / 255.0f, 83.0f / 255.0f, 83.0f / 255.0f);
            objWord1.GetComponent<BoxCollider2D>().enabled = false;
            objWord2.GetComponent<BoxCollider2D>().enabled = false;
        }
    }


    public void OnClickFold()
    {
        // Each action click plays the tap sound, hides all buttons at once and sends one betting
        // request, here "F" with an empty amount. The reply callback does nothing.
        SoundsManager.PlayAudioTab();

        DisableAllBtn();
        JsonObject _params = new JsonObject();
        _params.Add("cmd", "F");
        _params.Add("amt", "");

        PumpJackManager.socket.request(Config.ROUTE_RCV_ONBETTING, _params, (obj) =>
        {
        });
    }

    public void OnClickCall()
    {
        SoundsManager.PlayAudioTab();

        DisableAllBtn();
        JsonObject _params = new JsonObject();
        // "L" is the call command; the amount is left empty.
        _params.Add("cmd", "L");
        _params.Add("amt", "");

        PumpJackManager.socket.request(Config.ROUTE_RCV_ONBETTING, _params, (obj) =>
        {
        });
    }

    public void OnClickCheck()
    {
        SoundsManager.PlayAudioTab();

        DisableAllBtn();
        JsonObject _params = new JsonObject();
        // "C" is the check command, with an empty amount.
        _params.Add("cmd", "C");
        _params.Add("amt", "");

        PumpJackManager.socket.request(Config.ROUTE_RCV_ONBETTING, _params, (obj) =>
        {
        });
    }

    public void OnClickRaise()
    {
        SoundsManager.PlayAudioTab();

        DisableAllBtn();
        JsonObject _params = new JsonObject();
        _params.Add("cmd", "R");
        // Sends the RAISE_AMT stored by the last start-bet event.
        _params.Add("amt", RAISE_AMT);

        PumpJackManager.socket.request(Config.ROUTE_RCV_ONBETTING, _params, (obj) =>
        {
        });
    }

    public void OnClickConfirm()
    {
        SoundsManager.PlayAudioTab();

        DisableAllBtn();
        JsonObject _params = new JsonObject();
        _params.Add("cmd", "R");
        // Sends a raise with the custom bar's current amount in place of RAISE_AMT.
        _params.Add("amt", PopupCustomRaiseBarScript.currentRaiseBarChips);

        PumpJackManager.socket.request(Config.ROUTE_RCV_ONBETTING, _params, (obj) =>
        {
        });
    }

    public void OnClickAllIn()
    {
        SoundsManager.PlayAudioTab();

        DisableAllBtn();
        JsonObject _params = new JsonObject();
        _params.Add("cmd", "A");
        _params.Add("amt", "");

        PumpJackManager.socket.request(Config.ROUTE_RCV_ONBETTING, _params, (obj) =>
        {
        });
        // Shows the all-in group right after DisableAllBtn, without waiting for the betted event.
        groupAllIn.OnBtn();
    }


    // # # 예약 베팅 추가
    public void OnClickReserveFold()
    {
        // Each reservation handler refreshes its own flag from its button's OnClickBtn result. It
        // also passes every other flag that is set through that flag's own button and leaves unset
        // ones untouched. The start-bet handler calls these again after firing a reservation.
        isReserveFold = reserveFold.OnClickBtn();
        if (isReserveCheckAndFold)
        {
            isReserveCheckAndFold = reserveCheckAndFold.OnClickBtn();
        }
        if (isReserveCheck)
        {
            isReserveCheck = reserveCheck.OnClickBtn();
        }
        if (isReserveCall)
        {
            isReserveCall = reserveCall.OnClickBtn();
        }
        if (isReserveCallAny)
        {
            isReserveCallAny = reserveCallAny.OnClickBtn();
        }
    }

    public void OnClickReserveCheckAndFold()
    {
        if (isReserveFold)
        {
            isReserveFold = reserveFold.OnClickBtn();
        }
        // Same pattern, with check-and-fold as the chosen reservation.
        isReserveCheckAndFold = reserveCheckAndFold.OnClickBtn();
        if (isReserveCheck)
        {
            isReserveCheck = reserveCheck.OnClickBtn();
        }
        if (isReserveCall)
        {
            isReserveCall = reserveCall.OnClickBtn();
        }
        if (isReserveCallAny)
        {
            isReserveCallAny = reserveCallAny.OnClickBtn();
        }
    }

    public void OnClickReserveCheck()
    {
        if (isReserveFold)
        {
            isReserveFold = reserveFold.OnClickBtn();
        }
        if (isReserveCheckAndFold)
        {
            isReserveCheckAndFold = reserveCheckAndFold.OnClickBtn();
        }
        // Same pattern, with check as the chosen reservation.
        isReserveCheck = reserveCheck.OnClickBtn();
        if (isReserveCall)
        {
            isReserveCall = reserveCall.OnClickBtn();
        }
        if (isReserveCallAny)
        {
            isReserveCallAny = reserveCallAny.OnClickBtn();
        }
    }

    public void OnClickReserveCall()
    {
        if (isReserveFold)
        {
            isReserveFold = reserveFold.OnClickBtn();
        }
        if (isReserveCheckAndFold)
        {
            isReserveCheckAndFold = reserveCheckAndFold.OnClickBtn();
        }
        if (isReserveCheck)
        {
            isReserveCheck = reserveCheck.OnClickBtn();
        }
        // Same pattern, with call as the chosen reservation.
        isReserveCall = reserveCall.OnClickBtn();
        if (isReserveCallAny)
        {
            isReserveCallAny = reserveCallAny.OnClickBtn();
        }
    }

    public void OnClickReserveCallAny()
    {
        if (isReserveFold)
        {
            isReserveFold = reserveFold.OnClickBtn();
        }
        if (isReserveCheckAndFold)
        {
            isReserveCheckAndFold = reserveCheckAndFold.OnClickBtn();
        }
        if (isReserveCheck)
        {
            isReserveCheck = reserveCheck.OnClickBtn();
        }
        if (isReserveCall)
        {
            isReserveCall = reserveCall.OnClickBtn();
        }
        // Same pattern, with call-any as the chosen reservation.
        isReserveCallAny = reserveCallAny.OnClickBtn();
    }

    public void OnClickCustomRaise()
    {
        SoundsManager.PlayAudioTab();

        // The popup reports whether it is now open. Open shows Confirm in place of Bet and Raise;
        // closed brings back Raise or Bet according to IS_FIRST_RAISE.
        bool isOpenCustomRaise = PopupCustomRaiseBarScript.OnClickedCustomRaiseBtn();
        if (isOpenCustomRaise)
        {
            btnBet.OffBtn();
            btnRaise.OffBtn();
            btnConfirm.OnBtn();
        }
        else
        {
            btnConfirm.OffBtn();
            if (IS_FIRST_RAISE)
            {
                btnRaise.OnBtn();
            }
            else
            {
                btnBet.OnBtn();
            }
        }
    }
}
