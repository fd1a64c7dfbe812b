/*
 * Drives one seat at the poker table: the player's picture, nickname, level and chips, the betting
 * timer, action marks, the bet box, hole cards, chat bubble, emoticon and the dealer-tip
 * animation. InitUserInfo fills the seat from a JsonClass.PokerUser and activates it, SetBetting
 * and SetMark react to actions, ClearUserInfo clears bets and marks, and DestroyUserInfo returns
 * the seat to an empty, hidden state. userBalance holds the last shown balance as a numeric string
 * so IncrementAnimation can count from it to the next one. userInfo must be set before SetMark
 * handles blind marks, since those read its fold and all-in flags.
 */
using UnityEngine;
using System.Collections;
using BestHTTP;
using System.Collections.Generic;
using JsonFx.Json;
using System;

public class PrefabUserScript : MonoBehaviour
{
	/// <summary>
	/// Picture put back by DestroyUserInfo when the seat is emptied.
	/// </summary>
	public Texture defaultUserImage;
	public UITexture textureUserImage;
	public UILabel labelChips;
	public UILabel labelNickName;
	public UILabel labelLevel;
	public UILabel labelBettingChips;
	public UILabel labelWinDeckInfo;
	public UILabel labelChipsTest;
	public UISprite spriteMedal;
	public UISprite spriteGift;
	public UISprite spriteEmoticon;
	public UISprite spriteMedalEffect;
	/// <summary>
	/// Runs from 1 down to 0 while isBettingTime is true; Update drains it and recolors its
	/// Foreground child.
	/// </summary>
	public UISlider sliderBettingTimer;
	public GameObject objBettingInfo_label;		// 베팅하기 전의 배경
	public GameObject objBettingInfo_Group;		// 베팅 후 배경
	public GameObject objBettingInfo_Raise;		// 올인, 레이즈
	public GameObject objBettingInfo_Check;		// 체크, 콜
	public GameObject objBettingInfo_Dealer;	// 딜러버튼
	public GameObject objGroupCard;
	public GameObject objMark_SmBlind;
	public GameObject objMark_BigBlind;
	public GameObject objMark_Fold;
	public GameObject objMark_Call;
	public GameObject objMark_Bet;
	public GameObject objMark_Check;
	public GameObject objMark_Raise;
	public GameObject objMark_AllIn;
	public GameObject objMark_Winner;
	public GameObject objWinDeckInfo;
	public GameObject spriteWinnerEffect;
	public GameObject objEmoticon;
	public GameObject objTip;					// 딜러버튼 이동 표지
	public PrefabTablePotChipScript objPotChips;
	public PrefabTableCardScript objCard1;
	public PrefabTableCardScript objCard2;
	public GameObject objGroupChat;
	public UILabel labelChat;
	public UILabel labelChatTemp;
	public UISprite spriteChatBox;

	/// <summary>
	/// Last balance shown in labelChips, as a whole-number string that Convert.ToInt64 must be able
	/// to parse; IncrementAnimation counts from it to the next value.
	/// </summary>
	public string userBalance = "0";
	public string userId;
	public bool isBettingTime;
	/// <summary>
	/// True once the profile picture request has started, so InitUserInfo asks for it only once per
	/// occupant; DestroyUserInfo resets it.
	/// </summary>
	public bool isLoaded;
	public bool isActivate;
	public string CARD_DESCRIPTION = string.Empty;
	public string CARD_PLAYINGCARDS = string.Empty;

	public PopupPlayerInfo PopupPlayerInfo;
	public PopupGiftShop PopupGiftShop;
	/// <summary>
	/// Stored by BettingChipsInPot and called with true by FinishedBettingChipsInPot.
	/// </summary>
	private Action<bool> potChipCb;

	public JsonClass.PokerUser userInfo;

	void Start ()
	{
		// The layout is computed once from the seat's current position, so a seat moved later
		// needs SetCardResolution again.
		SetCardResolution();
	}

	/// <summary>
	/// Aims three animations back from this seat: each point is the negated sum of the seat's and
	/// the child's local positions, plus fixed offsets. E.g. a seat at (200, -100) with
	/// objGroupCard at (10, 20) gives both cards a start of (-210, 111).
	/// </summary>
	public void SetCardResolution()
	{
		float posX = gameObject.transform.localPosition.x;
		float posY = gameObject.transform.localPosition.y;

		// Card
		float cardOffsetX = objGroupCard.transform.localPosition.x;
		float cardOffsetY = objGroupCard.transform.localPosition.y;

		float tempPosX = 0;
		float tempPosY = 0;
		tempPosX = posX + cardOffsetX;
		tempPosX *= -1;
		tempPosY = posY + cardOffsetY;
		tempPosY *= -1;
		tempPosY += 31;
		objCard1.GetComponent<PrefabTableCardScript>().tempPosFromX = tempPosX;
		objCard1.GetComponent<PrefabTableCardScript>().tempPosFromY = tempPosY;
		objCard2.GetComponent<PrefabTableCardScript>().tempPosFromX = tempPosX;
		objCard2.GetComponent<PrefabTableCardScript>().tempPosFromY = tempPosY;

		// Chip
		float betPosX = 0;
		float betPosY = 0;
		float chipOffsetX = objBettingInfo_Group.transform.localPosition.x;
		float chipOffsetY = objBettingInfo_Group.transform.localPosition.y;

		betPosX = posX + chipOffsetX;
		betPosX *= -1;
		betPosX -= 66;
		betPosY = posY + chipOffsetY;
		betPosY *= -1;
		betPosY = betPosY + 31 + 75;
		objPotChips.GetComponent<TweenPosition>().to = new Vector2(betPosX, betPosY);

		// DealerMark
		float dealerPosX = 0;
		float dealerPosY = 0;
		float dealerOffsetX = posX;
		float dealerOffsetY = posY;

		dealerPosX = dealerOffsetX;
		dealerPosX *= -1;
		dealerPosY = dealerOffsetY;
		dealerPosY *= -1;
		dealerPosY += 162;
		objTip.GetComponent<TweenPosition>().to = new Vector2(dealerPosX, dealerPosY);
	}

	void Update ()
	{
		if (isBettingTime)
		{
			// Drains the bar over PLAYER_BETTING_TIME seconds; with a 15 second limit each frame
			// removes deltaTime/15.
			sliderBettingTimer.value -= Time.deltaTime / GameManager.PLAYER_BETTING_TIME;

			// 510/255 is 2, so the bar fades from green to yellow above half and from yellow to
			// red below: at 0.6 red is 0.6 with full green, at 0.3 green is 0.4 with full red.
			if (sliderBettingTimer.value > 0.5f)
				sliderBettingTimer.gameObject.transform.FindChild("Foreground").GetComponent<UISprite>().color = new Color((1 - sliderBettingTimer.value - 0.1f) * 510 / 255, 1, 0, 1);
			else
				sliderBettingTimer.gameObject.transform.FindChild("Foreground").GetComponent<UISprite>().color = new Color(1, 510 * (sliderBettingTimer.value - 0.1f) / 255, 0, 1);

			// Ending the turn here also shows the picture again and stops this countdown.
			if (sliderBettingTimer.value <= 0)
				SetBettingTime(false, 0);
		}
	}

	/// <summary>
	/// Counts the chips label from oldValue to newValue in 20 steps 0.01 s apart; the step is
	/// integer-divided, so the last step writes newValue itself. E.g. 0 to 1005 steps by 50 and
	/// would otherwise stop at 1000.
	/// </summary>
	public IEnumerator IncrementAnimation(long oldValue, long newValue)
	{
		long diff = newValue - oldValue;
		long increValue = diff / 20;

		for (int i = 0; i < 20; i++)
		{
			long value = oldValue + increValue;
			labelChips.text = "$" + Utils.ConvertChipsStringToString(value + "", 9) + "";
			oldValue = value;

			if (i == 19)
			{
				labelChips.text = "$" + Utils.ConvertChipsStringToString(newValue + "", 9) + "";
			}

			yield return new WaitForSeconds(0.01f);
		}
	}

	/// <summary>
	/// Plays the tip's scale tween, then chains its 0.7 s position tween; when that ends
	/// FinishedTip resets both and callBack runs. SetOnFinished replaces earlier handlers, so each
	/// call leaves exactly one chain.
	/// </summary>
	public void VisibleTip(EventDelegate.Callback callBack)
	{
		objTip.SetActive(true);

		objTip.GetComponent<TweenScale>().SetOnFinished(delegate {
			objTip.GetComponent<TweenPosition>().duration = 0.7f;
			objTip.GetComponent<TweenPosition>().PlayForward();
		});

		objTip.GetComponent<TweenPosition>().SetOnFinished(delegate {
			FinishedTip();
			callBack();
		});
		
		objTip.GetComponent<TweenScale>().PlayForward();
	}

	public void VisibleChat(string msg)
	{
		// Cancelling first restarts the 4 second timer, so a new message is not hidden early by an
		// older pending call.
		CancelInvoke("InvisibleChat");

		objGroupChat.SetActive(true);
		labelChat.text = msg;
		
		Invoke("InvisibleChat", 4);
	}

	public void InvisibleChat()
	{
		objGroupChat.SetActive(false);		
	}

	public void VisibleEmoticon(int idx)
	{
		CancelInvoke("InvisibleEmoticon");

		// The emoticon takes the picture's place until InvisibleEmoticon swaps them back.
		textureUserImage.gameObject.SetActive(false);

		// Indexes below 10 get a leading zero: 7 gives "emoticon_07", 12 gives "emoticon_12".
		if (idx < 10) spriteEmoticon.spriteName = "emoticon_0" + idx;
		else if (idx > 9) spriteEmoticon.spriteName = "emoticon_" + idx;
		
		spriteEmoticon.MakePixelPerfect();
		objEmoticon.SetActive(true);
		
		Invoke("InvisibleEmoticon", 4);
	}

	public void InvisibleEmoticon()
	{
		objEmoticon.SetActive(false);
		textureUserImage.gameObject.SetActive(true);
	}

	public void OnClickUserImage()
	{
		// An emptied seat has a null userId after DestroyUserInfo, so clicks there do nothing.
		if (userId != null)
			this.PopupPlayerInfo.OpenPopup(userId);
	}

	public void OnClickGift()
	{
		this.PopupGiftShop.OpenPopup(userId, GameManager.myBalance);
	}

	public void SetBettingTime(bool tf, int leftTime)
	{
		if (tf)
		{
			// leftTime is in milliseconds, since Update treats PLAYER_BETTING_TIME as seconds:
			// 7500 with a 15 second limit gives 0.5.
			sliderBettingTimer.value = leftTime / (GameManager.PLAYER_BETTING_TIME * 1000f);
			textureUserImage.gameObject.SetActive(false);
		}
		else
		{
			sliderBettingTimer.value = 0;
			textureUserImage.gameObject.SetActive(true);
		}

		isBettingTime = tf;
	}

	public void BettingChipsInPot(Action<bool> cb)
	{
		// Kept until FinishedBettingChipsInPot calls it, so that method must come after this one.
		potChipCb = cb;
		objPotChips.CollectChips();
	}

	public void FinishedBettingChipsInPot()
	{
		potChipCb(true);
		objPotChips.InitChips();
		objBettingInfo_Group.SetActive(false);
		// After the callback, the chips and bet group are reset and the label box is asked to
		// shrink with its tween.
		SetBettingLabelBox(false, true);
	}

	public void FinishedTip()
	{
		// Empty handlers replace the VisibleTip chain, so replaying either tween later does not
		// rerun the position step or callBack.
		objTip.GetComponent<TweenScale>().SetOnFinished(delegate {
		});

		objTip.GetComponent<TweenPosition>().SetOnFinished(delegate {
		});

		objTip.GetComponent<TweenScale>().ResetToBeginning();
		objTip.GetComponent<TweenScale>().enabled = false;
		objTip.GetComponent<TweenPosition>().ResetToBeginning();
		objTip.GetComponent<TweenPosition>().enabled = false;

		// Clears the shared GameManager flag once the tip is done or discarded.
		GameManager.isDealerMenting = false;
	}

	public void InitUserInfo(JsonClass.PokerUser _userInfo)
	{
		userInfo = _userInfo;

		// Folded players and players outside the hand get the dimmed picture; those outside the
		// hand also have their cards collected.
		if (userInfo.isInGame)
		{
			if (userInfo.isFold)
			{
				textureUserImage.color = new Color(0.3921569f, 0.3921569f, 0.3921569f, 1);
				SetMark(false, "FOLD");
			}
			else if (userInfo.isAllIn)
			{
				textureUserImage.color = new Color(1, 1, 1, 1);
				SetMark(false, "ALLIN");
			}
			else
			{
				textureUserImage.color = new Color(1, 1, 1, 1);
			}
		}
		else
		{
			textureUserImage.color = new Color(0.3921569f, 0.3921569f, 0.3921569f, 1);
			objCard1.CollectCard(true);
			objCard2.CollectCard(true);
		}

		gameObject.SetActive(true);
		isActivate = true;
		userId = userInfo.userId;

		// Loaded only once per occupant, guarded by isLoaded.
		if (userInfo.fbId != null && !isLoaded)
		{
			StartCoroutine(Utils.SetFacebookImage(userInfo.fbId, textureUserImage));
			isLoaded = true;
		}

		// Without an item the default "btn_gift" sprite is shown.
		if (userInfo.itemName != null)
			SetGift(userInfo.itemName);
		else
			SetGift("btn_gift");

		// A null tournament hides the medal and blanks its sprite; an unlisted name keeps the
		// previous sprite.
		if (userInfo.highWinTournament != null)
		{
			spriteMedal.gameObject.SetActive(true);

			switch (userInfo.highWinTournament)
			{
			case "PUMPJACK_GOLD":	spriteMedal.spriteName = "medal_1"; break;
			case "HIGH_ROLLER":		spriteMedal.spriteName = "medal_2"; break;
			case "RAMPAGE":			spriteMedal.spriteName = "medal_3"; break;
			case "MEGA_STACK":		spriteMedal.spriteName = "medal_4"; break;
			case "SHARK":			spriteMedal.spriteName = "medal_5"; break;
			case "PUMPJACK_PRO":	spriteMedal.spriteName = "medal_6"; break;
			}
		}
		else
		{
			spriteMedal.gameObject.SetActive(false);
			spriteMedal.spriteName = string.Empty;
		}

		Utils.SetMedalEffect(spriteMedal, spriteMedalEffect);

		labelNickName.text = userInfo.nickName;
		// The animation starts from the old userBalance, so it must read it before the next line
		// replaces it; buyInChips, not chips, is the balance shown.
		StartCoroutine(IncrementAnimation(Convert.ToInt64(userBalance), Convert.ToInt64(userInfo.buyInChips)));
		userBalance = userInfo.buyInChips;
		labelLevel.text = userInfo.level + "";
		labelChipsTest.text = userInfo.chips + "";
	}

	public void SetUserInfo(string newUserBalance)
	{
		StartCoroutine(IncrementAnimation(Convert.ToInt64(userBalance), Convert.ToInt64(newUserBalance)));
		userBalance = newUserBalance;
	}

	public void SetOpenCard(List<string> cards)
	{
		// cards must hold at least two entries; any extra ones are ignored.
		objCard1.SetCard(cards[0]);
		objCard2.SetCard(cards[1]);
	}

	public void SetValueWinner(List<string> cards, string description, List<string> playingCards)
	{
		// Cleared first, so a null description leaves blank text, empty fields and the cards as
		// they were.
		labelWinDeckInfo.text = string.Empty;
		CARD_DESCRIPTION = string.Empty;
		CARD_PLAYINGCARDS = string.Empty;

		if (description != null)
		{
			CARD_DESCRIPTION = description.ToUpper();

			if (playingCards != null && playingCards.Count > 0)
			{
				for (int i = 0; i < playingCards.Count; i++)
				{
					string card = playingCards[i];
					// Strips every c, h, s and d from the card, so "Kh" becomes "K"; the loop
					// joins the results as "K, Q, J".
					card = card.Replace("c", string.Empty);
					card = card.Replace("h", string.Empty);
					card = card.Replace("s", string.Empty);
					card = card.Replace("d", string.Empty);

					if (i == 0)
					{
						CARD_PLAYINGCARDS += card;
					}
					else
					{
						CARD_PLAYINGCARDS += ", " + card;
					}
				}
			}

			labelWinDeckInfo.text = description.ToUpper();
			objCard1.SetCard(cards[0]);
			objCard2.SetCard(cards[1]);

			// Cards are set for every winner, but showdown state changes only for seats other than
			// the local Config.USER player.
			if (userId != null && !userId.Equals(Config.USER.userId))
			{
				objCard1.SetShowDown(true);
				objCard2.SetShowDown(false);
			}
		}
	}

	public void OnWinnerEffect()
	{
		SetBettingTime(false, 0);

		// The hand box appears only when SetValueWinner left a description in the label.
		if (!labelWinDeckInfo.text.Equals(string.Empty))
			objWinDeckInfo.SetActive(true);

		spriteWinnerEffect.SetActive(true);
		SetMark(false, "WIN");
	}

	public void ClearUserInfo(bool clearAll, bool isAni)
	{
		// clearAll also removes the dealer button and collects the cards, and is passed to SetMark
		// so the fold and all-in marks go too.
		objPotChips.InitChips();

		objBettingInfo_Group.SetActive(false);
		objBettingInfo_Raise.SetActive(false);
		objBettingInfo_Check.SetActive(false);
		
		if (clearAll)
		{
			objBettingInfo_Dealer.SetActive(false);

			objCard1.CollectCard(isAni);
			objCard2.CollectCard(isAni);
		}

		SetMark(clearAll, null);
		spriteWinnerEffect.SetActive(false);
		objWinDeckInfo.SetActive(false);
	}

	public void SetBetting(string amount, string cmd, bool isAni)
	{
		// Any command first undims the picture; "F" dims it again, and an unknown command changes
		// nothing else.
		textureUserImage.color = new Color(1, 1, 1, 1);

		switch (cmd)
		{
		case "D":	// Default
			objBettingInfo_Group.SetActive(true);
			SetBettingLabelBox(true, true);
			labelBettingChips.text = "$ " + Utils.ConvertChipsStringToString(amount, 6);
			break;

		case "C":	// Check
			objBettingInfo_Group.SetActive(true);
			objBettingInfo_Raise.SetActive(false);
			objBettingInfo_Check.SetActive(true);
			SetMark(false, "CHECK");
			break;
		
		case "F":	// Fold
			GameObject.Find("SoundsManager").GetComponent<SoundsManager>().PlayAudioNext();
			textureUserImage.color = new Color(0.3921569f, 0.3921569f, 0.3921569f, 1);
			SetMark(false, "FOLD");
			objCard1.CollectCard(isAni);
			objCard2.CollectCard(isAni);
			break;

		case "L":	// Call
			objBettingInfo_Group.SetActive(true);
			SetBettingLabelBox(true, true);
			objBettingInfo_Raise.SetActive(false);
			objBettingInfo_Check.SetActive(true);
			labelBettingChips.text = "$ " + Utils.ConvertChipsStringToString(amount, 6);
			SetMark(false, "CALL");
			break;

		case "R":	// Raise
			objBettingInfo_Group.SetActive(true);
			SetBettingLabelBox(true, true);
			objBettingInfo_Check.SetActive(false);
			objBettingInfo_Raise.SetActive(true);
			labelBettingChips.text = "$ " + Utils.ConvertChipsStringToString(amount, 6);

			// The same "R" command shows BET or RAISE depending on the shared
			// GameManager.IS_FIRST_RAISE flag.
			if (!GameManager.IS_FIRST_RAISE)
				SetMark(false, "BET");
			else
				SetMark(false, "RAISE");
			break;
		
		case "A":	// All In
			objBettingInfo_Group.SetActive(true);
			SetBettingLabelBox(true, true);
			objBettingInfo_Check.SetActive(false);
			objBettingInfo_Raise.SetActive(true);
			labelBettingChips.text = "$ " + Utils.ConvertChipsStringToString(amount, 6);
			SetMark(false, "ALLIN");
			break;
		}
	}

	public void SetMark(bool isShowdown, string cmd)
	{
		// Fold and all-in marks survive unless isShowdown is true, so they stay up through later
		// calls; WIN hides both, and a null cmd only clears.
		objMark_SmBlind.SetActive(false);
		objMark_BigBlind.SetActive(false);
		if (isShowdown)
			objMark_Fold.SetActive(false);
		objMark_Call.SetActive(false);
		objMark_Bet.SetActive(false);
		objMark_Check.SetActive(false);
		objMark_Raise.SetActive(false);
		if (isShowdown)
			objMark_AllIn.SetActive(false);
		objMark_Winner.SetActive(false);

		switch (cmd)
		{
		// Blind marks read userInfo, so InitUserInfo must run first, and folded or all-in players
		// get none.
		case "BIGBLIND": if (!userInfo.isFold && !userInfo.isAllIn) objMark_BigBlind.SetActive(true); break;
		case "SMALLBLIND": if (!userInfo.isFold && !userInfo.isAllIn) objMark_SmBlind.SetActive(true); break;
		case "FOLD": objMark_Fold.SetActive(true); break;
		case "CALL": objMark_Call.SetActive(true); break;
		case "BET": objMark_Bet.SetActive(true); break;
		case "CHECK": objMark_Check.SetActive(true); break;
		case "RAISE": objMark_Raise.SetActive(true); break;
		case "ALLIN": objMark_AllIn.SetActive(true); break;
		case "WIN": objMark_Fold.SetActive(false); objMark_AllIn.SetActive(false); objMark_Winner.SetActive(true); break;
		}
	}

	public void SetDealer()
	{
		objBettingInfo_Dealer.SetActive(true);
	}

	public void SetGift(string giftName)
	{
		spriteGift.spriteName = giftName;
		spriteGift.MakePixelPerfect();
	}

	public void SetBettingLabelBox(bool tf, bool isAni)
	{
		// Grows the box only from fully closed (x scale 0) and shrinks it only from fully open (x
		// scale 1), so a call mid-tween changes nothing. Without animation, opening still tweens,
		// but over 0.001 s.
		if (tf)
		{
			if (isAni)
			{
				objBettingInfo_label.GetComponent<TweenScale>().duration = 0.2f;
			}
			else
			{
				objBettingInfo_label.GetComponent<TweenScale>().duration = 0.001f;
			}
			
			Vector3 labelScale = objBettingInfo_label.transform.localScale;
			if (labelScale.x.Equals(0))
			{
				objBettingInfo_label.GetComponent<TweenScale>().PlayForward();
			}
		}
		else
		{
			if (isAni)
			{
				objBettingInfo_label.GetComponent<TweenScale>().duration = 0.2f;
	
				Vector3 labelScale = objBettingInfo_label.transform.localScale;
				if (labelScale.x.Equals(1))
				{
					objBettingInfo_label.GetComponent<TweenScale>().PlayReverse();
				}
			}
			else
			{
				// Closing without animation snaps the box shut instead of tweening.
				InitBettingLabelBox();
			}
		}
	}

	public void InitBettingLabelBox()
	{
		objBettingInfo_label.GetComponent<TweenScale>().ResetToBeginning();
		objBettingInfo_label.GetComponent<TweenScale>().enabled = false;
		// Setting the x scale to 0 lets the next SetBettingLabelBox(true, ...) open it again.
		objBettingInfo_label.transform.localScale = new Vector3(0, 1, 1);
	}

	public void DestroyUserInfo()
	{
		// Pending card handlers are run and then cleared, so nothing left over from this seat
		// fires after it is emptied.
		EventDelegate.Execute(objCard1.GetComponent<TweenPosition>().onFinished);
		objCard1.GetComponent<TweenPosition>().onFinished.Clear();
		EventDelegate.Execute(objCard2.GetComponent<TweenPosition>().onFinished);
		objCard2.GetComponent<TweenPosition>().onFinished.Clear();
		FinishedTip();
		ClearUserInfo(true, false);
		userId = null;
		userBalance = "0";
		isBettingTime = false;
		isLoaded = false;
		isActivate = false;
		textureUserImage.mainTexture = defaultUserImage;
		labelChips.text = "$0";
		labelNickName.text = string.Empty;
		labelLevel.text = "0";
		labelBettingChips.text = "$ 0";
		labelWinDeckInfo.text = string.Empty;
		spriteMedal.gameObject.SetActive(false);
		spriteMedal.spriteName = string.Empty;
		spriteGift.spriteName = "btn_gift";
		spriteGift.MakePixelPerfect();
		textureUserImage.color = new Color(0.3921569f, 0.3921569f, 0.3921569f, 1);
		InitBettingLabelBox();
		SetBettingTime(false, 0);
		objBettingInfo_Group.SetActive(false);
		objBettingInfo_Raise.SetActive(false);
		objBettingInfo_Check.SetActive(false);
		objBettingInfo_Dealer.SetActive(false);
		SetMark(true, null);
		spriteWinnerEffect.SetActive(false);
		objWinDeckInfo.SetActive(false);
		// The seat stays hidden until InitUserInfo activates it again.
		gameObject.SetActive(false);
	}
}
