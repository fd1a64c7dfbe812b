// Stands in for Unity's scene files and the scene editor: when SceneManager loads Scene0_Loading,
// Scene1_Lobby or Scene2_GameTable, the engine calls Build (Engine.SceneBuilder), which makes the
// scene's objects in code. A reflection walk over the scripts' public fields makes the child objects
// and links the editor would make; the tables below hold what reflection can't know.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    // Root objects named after their script, in creation (and so Start) order.
    static readonly Dictionary<string, string> Managers = new Dictionary<string, string>
    {
        { "Scene0_Loading", "PumpJackManager LoadingManager FramesPerSecond" },
        { "Scene1_Lobby", "PumpJackManager LobbyManager FramesPerSecond" },
        { "Scene2_GameTable", "PumpJackManager GameManager CardManager PotChipManager MiniGameManager FramesPerSecond" },
    };

    // Popups under GroupPopup, named after their script (but for the two the code finds by name).
    const string Common = "PopupInfo PopupReconnecting PopupLogin PopupExit ";
    static readonly Dictionary<string, string> Popups = new Dictionary<string, string>
    {
        { "Scene0_Loading", Common },
        { "Scene1_Lobby", Common + "PopupAdv PopupGameSelection PopupBuyIn PopupTournaments PopupTournamentLeaderboard "
            + "PopupMessages PopupLeaderboard PopupFriends PopupPlayerInfo PopupVipRewards PopupChipStore PopupSettings "
            + "PopupLanguages PopupPromoCode PopupSuccess PopupSpin PopupNotice PopupDailyMission PopupDailyBonus" },
        { "Scene2_GameTable", Common + "PopupSidePopup PopupEmoticon PopupCustomRaiseBarScript PopupBlinds PopupGameInfo "
            + "PopupTournamentWaiting PopupTournamentResult PopupSettings PopupLanguages PopupPromoCode PopupPlayerInfo "
            + "PopupVipRewards PopupChipStore PopupGiftShop PopupSuccess" },
    };
    static readonly Dictionary<string, string> PopupNames = new Dictionary<string, string>
    {
        { "PopupInfo", "PopupInfo[40]" }, { "PopupReconnecting", "PopupReconnect[42]" },
    };

    // Popups that slide on their own TweenPosition instead of CommonPopupScript; popups start hidden
    // but for the panels that stay on screen and slide in and out.
    static readonly string[] Sliding = { "PopupSpin", "PopupSidePopup", "PopupCustomRaiseBarScript", "PopupSuccess", "PopupEmoticon" };
    static readonly string[] Shown = { "PopupSpin", "PopupSidePopup", "PopupCustomRaiseBarScript" };

    // Components an object carries beside the field's own type: by script type, then by field key
    // ("Type.field", or a field name, '*' ending a prefix).
    static readonly Dictionary<string, string> Carries = new Dictionary<string, string>
    {
        { "SoundsManager", "AudioSource" },
        { "PopupSuccess", "TweenPosition" }, { "PopupSpin", "TweenPosition" },
        { "PopupCustomRaiseBarScript", "TweenPosition" }, { "PopupEmoticon", "TweenPosition" },
        { "PrefabTableCardScript", "UISprite TweenPosition TweenScale" },
        { "PrefabTableCommunityCardScript", "UISprite TweenPosition" },
        { "PrefabMiniGameCard", "UISprite TweenPosition TweenScale TweenAlpha" },
        { "PrefabTablePotWinnerChipScript", "UISprite TweenPosition" },
        { "PrefabTablePotChipScript", "TweenPosition" },
        { "PrefabMiniGameChip", "UISprite BoxCollider2D" },
        { "CommonBottomBtnScript", "BoxCollider2D" },
        { "objBtn*", "UISprite BoxCollider2D BoxCollider" },
        { "objBtnCollect", "UISprite BoxCollider2D TweenScale" },
        { "objOpenSpinBtn", "BoxCollider2D TweenScale" }, { "objSpinBtn", "BoxCollider2D" },
        { "objSliderBg1", "UISprite BoxCollider" }, { "objSliderBg2", "UISprite BoxCollider" },
        { "spriteJoin", "UISprite BoxCollider2D" }, { "spriteSend", "UISprite BoxCollider2D" },
        { "objWord1", "UILabel BoxCollider2D" }, { "objWord2", "UILabel BoxCollider2D" },
        { "objBalance", "TweenPosition" },
        { "objTip", "TweenScale TweenPosition" },
        { "objBettingInfo_label", "TweenScale" },
        { "objPanelTournament", "SpringPanel" }, { "PopupFriends.objPanel", "SpringPanel" },
        { "spriteDailyBonusList", "UISprite TweenScale" },
        { "objEdgeLabel", "UILabel UILocalize" },
        { "twAlpBackLight1", "UISprite" }, { "twAlpBackLight2", "UISprite" },
        { "prefabGiftItemOnTable", "UISprite TweenScale TweenPosition" },
        { "prefabLikeItemOnTable", "UISprite TweenScale TweenPosition" },
        { "PopupGiftShop.prefabGiftItem", "PrefabGiftItemScript" },
        { "prefabLogItem", "PrefabLogScript" }, { "prefabCardLogItem", "PrefabCardLogScript" },
    };

    // Array sizes, from the code that indexes them (others get none).
    static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>
    {
        { "GameManager.UserObjList", 9 }, { "GameManager.spriteNetworkStatueList", 4 },
        { "CardManager.objTableLogoList", 7 }, { "CardManager.communityCardList", 5 }, { "CardManager.communityCardEffectList", 5 },
        { "MiniGameManager.objChipList", 5 }, { "MiniGameManager.objPlayerCardList", 3 }, { "MiniGameManager.objBankerCardList", 3 },
        { "PopupTournaments.spriteRingList", 7 }, { "PopupPlayerInfo.prefabMedalList", 6 }, { "PopupPlayerInfo.spriteRecordCardList", 5 },
        { "PopupDailyBonus.spriteDailyBonusList", 7 }, { "PopupDailyBonus.labelDailyBonusList", 7 },
        { "PopupDailyMission.prefabDailyMissionList", 4 }, { "PopupChipStore.listChipStoreItem", 6 },
        { "PopupLanguages.spriteLanguageList", 8 }, { "PopupLanguages.labelLanguageList", 8 },
        { "PopupNotice.textureNoticeList", 4 }, { "PopupSpin.labelChipList", 16 },
    };

    // Object names the code parses: '|' lists one per element; {0} element index, {1} element
    // index + 1, {2} the index of the owner in its own array. Others are named after the field.
    static readonly Dictionary<string, string> Names = new Dictionary<string, string>
    {
        { "GameManager.btnReserveFold", "BtnReserveFold" }, { "GameManager.btnReserveCheckAndFold", "BtnReserveCheckAndFold" },
        { "GameManager.btnReserveCheck", "BtnReserveCheck" }, { "GameManager.btnReserveCall", "BtnReserveCall" },
        { "GameManager.btnReserveCallAny", "BtnReserveCallAny" },
        { "MiniGameManager.objChipList", "SpriteChip100|SpriteChip1k|SpriteChip10k|SpriteChip100k|SpriteChip1m" },
        { "PopupLanguages.spriteLanguageList", "BtnEnglish|BtnRussian|BtnPortuguese|BtnIndonesian|BtnThai|BtnSpanish|BtnItalian|BtnGerman" },
        { "PopupNotice.textureNoticeList", "TextureNotice{1}" },
        { "PrefabDailyMissionScript.objBtnCollect", "BtnCollect{2}" },
    };

    // Buttons that are no field, only a name the code parses: under the object of that key.
    static readonly Dictionary<string, (string name, int count)> Buttons = new Dictionary<string, (string, int)>
    {
        { "LobbyManager.objPanelTournament", ("ObjTournament{1}", 6) },
        { "PopupEmoticon", ("BtnEmoticon{1}", 12) },
    };

    // Fields that reach an object made elsewhere: "Type" (that script's object, or a component of
    // the field's type on it) or "Type.field[.field]" (what that field holds).
    static readonly Dictionary<string, string> Shared = new Dictionary<string, string>
    {
        { "PotChipManager.UserObjList", "GameManager.UserObjList" },
        { "GameManager.CommunityCardList", "CardManager.communityCardList" },
        { "GameManager.objGroupWordAndEmoticon", "PopupEmoticon" }, { "PopupEmoticon.objGroupWordAndEmoticon", "PopupEmoticon" },
        { "PopupSidePopup.objGroupEmoticon", "PopupEmoticon" },
        { "GameManager.reserveFold", "GameManager.btnReserveFold" }, { "GameManager.reserveCheckAndFold", "GameManager.btnReserveCheckAndFold" },
        { "GameManager.reserveCheck", "GameManager.btnReserveCheck" }, { "GameManager.reserveCall", "GameManager.btnReserveCall" },
        { "GameManager.reserveCallAny", "GameManager.btnReserveCallAny" },
        { "PopupLeaderboard.tabDaily.objPanel", "PopupLeaderboard.gridDaily" }, { "PopupLeaderboard.tabWeekly.objPanel", "PopupLeaderboard.gridWeekly" },
        { "PopupLeaderboard.tabWorldLeaders.objPanel", "PopupLeaderboard.gridWorldLeaders" },
        { "PopupLeaderboard.tabPopularity.objPanel", "PopupLeaderboard.gridPopularity" },
        { "PopupPlayerInfo.spriteLikeBtn", "PopupPlayerInfo.objBtnLike" }, { "PopupPlayerInfo.spriteFriendBtn", "PopupPlayerInfo.objBtnFriend" },
        { "PopupGiftShop.tabEntertainment.objPanel", "PopupGiftShop.gridEntertainment" },
        { "PopupGiftShop.tabFoodAndDrinks.objPanel", "PopupGiftShop.gridFoodAndDrinks" }, { "PopupGiftShop.tabFlags.objPanel", "PopupGiftShop.gridFlags" },
        { "PopupVipRewards.tabOverview.objPanel", "PopupVipRewards.panelOverview" }, { "PopupVipRewards.tabBenefits.objPanel", "PopupVipRewards.panelBenefits" },
    };

    // Objects that sit under another object than their script's, so that they show and hide with it:
    // "Type.field" as above, ".field" another field of the same script (of an array: the same index).
    static readonly Dictionary<string, string> Under = new Dictionary<string, string>
    {
        { "PrefabUserScript.labelBettingChips", ".objBettingInfo_label" }, { "PrefabUserScript.labelWinDeckInfo", ".objWinDeckInfo" },
        { "PrefabUserScript.labelChat", ".objGroupChat" }, { "PrefabUserScript.labelChatTemp", ".objGroupChat" },
        { "PrefabUserScript.spriteChatBox", ".objGroupChat" }, { "PrefabUserScript.spriteEmoticon", ".objEmoticon" },
        { "PrefabUserScript.objCard*", ".objGroupCard" },
        { "GameManager.labelDealerMent", ".objDealerMent" }, { "GameManager.labelTipAmt", ".objDealerMent" },
        { "GameManager.labelDeckInfo", ".objDeckInfo" }, { "GameManager.labelPot", "PotChipManager.objPot" },
        { "PopupSidePopup.labelMissionText", ".objMissionAlert" }, { "PopupLanguages.labelLanguageList", ".spriteLanguageList" },
        { "GameManager.labelCallBtn", "GameManager.btnCall" }, { "GameManager.labelAllInBtn", "GameManager.btnAllIn" },
        { "GameManager.labelBetBtn", "GameManager.btnBet" }, { "GameManager.labelRaiseBtn", "GameManager.btnRaise" },
        { "GameManager.labelReserveCallBtn", "GameManager.btnReserveCall" },
        { "GameManager.objWord1", "PopupEmoticon" }, { "GameManager.objWord2", "PopupEmoticon" },
        { "LobbyManager.labelMsgCnt", ".objMsgCntBox" }, { "LobbyManager.labelFriendCnt", ".objFriendCntBox" },
        { "PopupPlayerInfo.objBtnGetChips", ".objGroupMe" }, { "PopupPlayerInfo.objBtnEditNickName", ".objGroupMe" },
        { "PopupPlayerInfo.objBtnFbSignIn", ".objGroupMe" }, { "PopupPlayerInfo.objBtnLike", ".objGroupOther" },
        { "PopupPlayerInfo.objBtnFriend", ".objGroupOther" }, { "PopupPlayerInfo.objBtnJoin", ".objGroupOther" },
        { "PopupPlayerInfo.objJoinStatus", ".objGroupOther" }, { "PopupPlayerInfo.labelJoinStatus", ".objJoinStatus" },
        { "PopupPlayerInfo.spriteRecordCardList", "PopupPlayerInfo.tabRecord.objPanel" },
        { "PopupPlayerInfo.labelRecord*", "PopupPlayerInfo.tabRecord.objPanel" },
        { "PrefabLeaderboardScript.labelGrade", ".objPrize" }, { "PrefabLeaderboardScript.labelPrize", ".objPrize" },
        { "PrefabLeaderboardScript.spritePrizeBox", ".objPrize" }, { "PrefabLeaderboardScript.spritePrizeInnerBox", ".objPrize" },
        { "PopupMessages.gridCollect", "PopupMessages.tabCollect.objPanel" }, { "PopupMessages.objYouGet", "PopupMessages.tabCollect.objPanel" },
        { "PopupMessages.objCollectAllBtn", "PopupMessages.tabCollect.objPanel" },
        { "PopupMessages.objNoMessage", "PopupMessages.tabCollect.objPanel" }, { "PopupMessages.spriteVipLevel", "PopupMessages.tabCollect.objPanel" },
        { "PopupMessages.gridFriendReq", "PopupMessages.tabFriendReq.objPanel" },
        { "PopupMessages.objAcceptAllBtn", "PopupMessages.tabFriendReq.objPanel" },
        { "PopupMessages.objNoFriendReq", "PopupMessages.tabFriendReq.objPanel" },
        { "PopupTournaments.labelMedalCount", ".objMedalCntBox" }, { "PrefabChipStoreScript.objEdgeLabel", ".objEdge" },
        { "PopupVipRewards.labelChart*", ".panelBenefits" }, { "PrefabGiftScript.labelUserName", ".objUserChips" },
    };

    // What the scene sets on an object beyond its defaults: a label's text, a slider's steps and
    // value (the ring slider on step 1 of 0-4; the others at 0, their steps set by code), a widget's
    // alpha (the daily bonus' days are dimmed until claimed), a box's hidden scale (its TweenScale
    // pops it in from there), the places of an array's objects (the seats, mine at the bottom), where a
    // hole card comes to rest (dealt to scale 1; it starts collected, face down and scaled to 0).
    static readonly Dictionary<string, object> Values = new Dictionary<string, object>
    {
        { "GameManager.objWord1", "Good luck!" }, { "GameManager.objWord2", "Nice hand!" },
        { "PopupTournaments.sliderBuyIn", (5, 0.25f) }, { "PopupBuyIn.slider", (0, 0f) }, { "PopupGameSelection.slider", (0, 0f) },
        { "PopupCustomRaiseBarScript.sliderCustomRaise", (0, 0f) }, { "PopupDailyBonus.spriteDailyBonusList", 0.5f },
        { "PrefabUserScript.objBettingInfo_label", new Vector3(0f, 1f, 1f) },
        { "PrefabUserScript.objCard1", new Vector2(0f, 0f) }, { "PrefabUserScript.objCard2", new Vector2(14f, 0f) },
        { "GameManager.UserObjList", new[] {
            new Vector3(0f, -230f), new Vector3(-330f, -200f), new Vector3(-480f, -40f), new Vector3(-400f, 150f), new Vector3(-150f, 220f),
            new Vector3(150f, 220f), new Vector3(400f, 150f), new Vector3(480f, -40f), new Vector3(330f, -200f) } },
    };

    // Panels that slide on a TweenPosition to x, y = 0 from off screen, as the raise bar is closed at
    // x = 250 (PopupCustomRaiseBarScript). One shown from the start waits off screen; one that the
    // code shows by activating it (the emoticons) stands in place and slides out.
    static readonly Dictionary<string, Vector3> Offscreen = new Dictionary<string, Vector3>
    {
        { "PopupCustomRaiseBarScript", new Vector3(250f, 0f, 0f) }, { "PopupEmoticon", new Vector3(0f, -400f, 0f) },
        { "PopupSidePopup.objGroupMenu", new Vector3(-600f, 0f, 0f) }, { "PopupSidePopup.objGroupLog", new Vector3(-600f, 0f, 0f) },
        { "PopupSidePopup.objGroupMiniGame", new Vector3(600f, 0f, 0f) }, { "PopupSidePopup.objMissionAlert", new Vector3(0f, 300f, 0f) },
    };

    // The buttons whose onClick calls a method, where the code hides, greys or switches them off:
    // "Type.Method" and the fields that hold its buttons. A tap reaches the method only through one.
    public static readonly Dictionary<string, string> Clicks = new Dictionary<string, string>
    {
        { "GameManager.OnClickFold", "btnFold" }, { "GameManager.OnClickCall", "btnCall" }, { "GameManager.OnClickCheck", "btnCheck" },
        { "GameManager.OnClickAllIn", "btnAllIn" }, { "GameManager.OnClickRaise", "btnRaise btnBet" },
        { "GameManager.OnClickConfirm", "btnConfirm" }, { "GameManager.OnClickCustomRaise", "btnCustomRaise" },
        { "GameManager.OnClickReserveFold", "btnReserveFold" }, { "GameManager.OnClickReserveCheckAndFold", "btnReserveCheckAndFold" },
        { "GameManager.OnClickReserveCheck", "btnReserveCheck" }, { "GameManager.OnClickReserveCall", "btnReserveCall" },
        { "GameManager.OnClickReserveCallAny", "btnReserveCallAny" },
        { "PopupCustomRaiseBarScript.OnClickRaisePlus", "objBtnPlus" }, { "PopupCustomRaiseBarScript.OnClickRaiseMinus", "objBtnMinus" },
        { "PopupCustomRaiseBarScript.OnClickMaxRaise", "objBtnMax" }, { "PopupCustomRaiseBarScript.OnClickMinRaise", "objBtnMin" },
        { "MiniGameManager.OnClickDeal", "objBtnDeal" }, { "MiniGameManager.OnClickClear", "objBtnClear" },
        { "MiniGameManager.OnClickTie", "objBtnTie" }, { "MiniGameManager.OnClickBanker", "objBtnBanker" },
        { "MiniGameManager.OnClickPlayer", "objBtnPlayer" },
        { "PopupGiftShop.OnClickBuy", "objBtnBuy" }, { "PopupGiftShop.OnClickBuyForTable", "objBtnBuyForTable" },
        { "PopupSpin.OpenPopup", "objOpenSpinBtn" }, { "PopupSpin.OnClickSpin", "objSpinBtn" },
        { "PopupGameSelection.OnClickCustomPlayNow", "objPlayBtn" }, { "PopupGameSelection.OnClickMinus", "objBtnMinus" },
        { "PopupGameSelection.OnClickPlus", "objBtnPlus" },
        { "PopupBuyIn.OnClickBuyIn", "objBuyInBtn" }, { "PopupBuyIn.OnClickMinus", "objBtnMinus" }, { "PopupBuyIn.OnClickPlus", "objBtnPlus" },
        { "PopupTournaments.OnClickSliderMinus", "objBtnMinus" }, { "PopupTournaments.OnClickSliderPlus", "objBtnPlus" },
        { "PopupTournaments.OnClickRound1BuyIn", "objRound1Btn" }, { "PopupTournaments.OnClickRound2BuyIn", "objRound2Btn" },
        { "PrefabFriendsScript.OnClickJoin", "spriteJoin" }, { "PrefabFriendsScript.OnClickSend", "spriteSend" },
        { "PopupPlayerInfo.OnClickJoin", "objBtnJoin" }, { "PopupPlayerInfo.OnClickLike", "objBtnLike" },
        { "PopupPlayerInfo.OnClickRequestFriend", "objBtnFriend" }, { "PopupPlayerInfo.OnClickEditName", "objBtnEditNickName" },
        { "PopupPlayerInfo.OnClickGetChips", "objBtnGetChips" },
    };

    // Objects that start hidden, as in the scenes ('*' ends a prefix).
    static readonly string[] Hidden =
    {
        "UserObjList", "objGroupTapToPlay", "objTip", "objGroupLaurel", "objGroupLose", "objGroupMedal", "objGroupWin*",
        "objCheckBtn", "objMiniGameTutorial", "objPot", "reserveImg", "spriteDimmed", "objDealerMent", "objDeckInfo",
        "objPopupTutorial", "objSpinLabel", "objEmoticon", "objGroupChat", "objMark_*", "objWinDeckInfo", "spriteWinnerEffect",
        "objBettingInfo_Group", "objBettingInfo_Raise", "objBettingInfo_Check", "objBettingInfo_Dealer",
        "objPlayerWin", "objBankerWin", "objTieWin", "communityCardEffectList", "objTableLogoList", "labelBonus*",
        "groupLoadMore", "groupLoadPrev", "objNonRanker", "objPrize", "objLikeMark", "objBtnCollected",
    };

    // Never linked: unused, and no seat of its own.
    static readonly string[] Unlinked = { "PopupGiftShop.parentObj" };
    // The sliders a player moves: the editor links each to its script's OnChange… method.
    static readonly string[] Moved = { "PopupBuyIn.slider", "PopupGameSelection.slider", "PopupTournaments.sliderBuyIn", "PopupCustomRaiseBarScript.sliderCustomRaise" };

    static readonly Assembly game = typeof(PumpJackManager).Assembly;
    static Dictionary<Type, Component> scripts;
    static GameObject prefabs;
    static List<Component> unwalked;
    static List<Action> late;

    // Loads a scene through SceneManager with this builder, as the player and the tests start.
    public static AsyncOperation Load(string scene)
    {
        Engine.SceneBuilder = Build;
        return SceneManager.LoadSceneAsync(scene);
    }

    public static void Build(string scene)
    {
        scripts = new Dictionary<Type, Component>();
        unwalked = new List<Component>();
        late = new List<Action>();
        var tops = new List<Component>();

        // SoundsManager keeps itself across scenes (DontDestroyOnLoad): made once.
        if (!Engine.Roots.Any(r => r.name == "SoundsManager"))
        {
            tops.Add(Add(new GameObject("SoundsManager"), typeof(SoundsManager)));
        }
        foreach (string name in Managers[scene].Split(' '))
        {
            tops.Add(Add(new GameObject(name), TypeOf(name)));
        }

        // Templates stay active under a hidden holder: out of sight and asleep, while their copies
        // (NGUITools.AddChild keeps the template's own state) come out active, as copies of a prefab do.
        prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);

        GameObject group = new GameObject("GroupPopup");
        Child(group, "PopupLoading[41]").SetActive(false);
        GameObject notice = Child(group, "PopupLineNotice[42]");
        Add(notice, typeof(TweenAlpha));
        Add(Child(notice, "Label"), typeof(UILabel));
        notice.SetActive(false);
        foreach (string name in Popups[scene].Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            GameObject go = Child(group, PopupNames.TryGetValue(name, out string n) ? n : name);
            tops.Add(Add(go, TypeOf(name)));
            if (!Shown.Contains(name))
            {
                go.SetActive(false);
            }
        }
        foreach (Component top in tops)
        {
            scripts[top.GetType()] = top;
        }

        // The walk needs every script of the scene made first, for the links between them.
        for (int i = 0; i < unwalked.Count; i++)
        {
            Walk(unwalked[i], unwalked[i].GetType().Name, -1);
        }
        foreach (Component top in tops)
        {
            MakeButtons(top.gameObject, top.GetType().Name);
        }
        for (int i = 0; i < late.Count; i++)
        {
            late[i]();
        }

        foreach (var panel in Offscreen)
        {
            TweenPosition slide = (TweenPosition)Resolve(panel.Key, typeof(TweenPosition));
            if (slide != null)
            {
                slide.from = panel.Value;
                slide.transform.localPosition = slide.gameObject.activeSelf ? panel.Value : slide.to;
            }
        }
    }

    // Adds a component with what it carries, and walks a game script's fields.
    static Component Add(GameObject go, Type type, string key = null, int index = -1)
    {
        Component c = go.GetComponent(type);
        if (c != null)
        {
            return c;
        }
        c = go.AddComponent(type);
        if (type.Name.StartsWith("Tween"))
        {
            ((Behaviour)c).enabled = false;
        }
        if (c is UISlider)
        {
            Add(Child(go, "Foreground"), typeof(UISprite));
        }
        string name = type.Name;
        if (name.StartsWith("Popup") && !Sliding.Contains(name))
        {
            Add(go, typeof(CommonPopupScript), key, index);
            Add(go, typeof(TweenScale));
        }
        foreach (string extra in Carried(name))
        {
            Add(go, TypeOf(extra), key, index);
        }
        if (type.Assembly == game)
        {
            // Scripts made before the walk are walked once the scene's scripts are all there.
            if (key == null)
            {
                unwalked.Add(c);
            }
            else
            {
                Walk(c, key, index);
            }
        }
        return c;
    }

    static void Walk(Component c, string path, int index)
    {
        Type type = c.GetType();
        foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type ft = f.FieldType;
            string key = path + "." + f.Name, typeKey = type.Name + "." + f.Name;
            if (f.DeclaringType.Assembly != game || Unlinked.Contains(typeKey))
            {
                continue;
            }
            string shared = Look(Shared, key, typeKey);
            if (shared != null)
            {
                late.Add(() => f.SetValue(c, Resolve(shared, ft)));
            }
            else if (ft == typeof(AudioClip))
            {
                // Clips named after the fields: the engine records a one-shot by its clip's name.
                AudioClip clip = (AudioClip)Activator.CreateInstance(ft, true);
                clip.name = f.Name;
                f.SetValue(c, clip);
            }
            else if (ft.IsArray && IsObject(ft.GetElementType()))
            {
                Sizes.TryGetValue(typeKey, out int size);
                Array items = Array.CreateInstance(ft.GetElementType(), size);
                for (int i = 0; i < size; i++)
                {
                    items.SetValue(Make(c, f.Name, ft.GetElementType(), key, typeKey, i, index), i);
                }
                f.SetValue(c, items);
            }
            else if (ft.Assembly == game && (ft.Name.EndsWith("Manager") || ft.Name.StartsWith("Popup")))
            {
                // A manager or popup field gets the scene's one, or stays null where the scene has none.
                f.SetValue(c, scripts.TryGetValue(ft, out Component one) ? one : null);
            }
            else if (IsObject(ft))
            {
                // A script field of a type an ancestor carries is that ancestor (a seat's chips → the seat).
                Component owner = null;
                for (Transform t = c.transform; t != null && owner == null && ft.Assembly == game; t = t.parent)
                {
                    owner = t.gameObject.GetComponent(ft);
                }
                f.SetValue(c, owner ?? Make(c, f.Name, ft, key, typeKey, -1, index));
            }
            if (Moved.Contains(typeKey))
            {
                MethodInfo change = type.GetMethods().First(m => m.Name.StartsWith("OnChange"));
                ((UIProgressBar)f.GetValue(c)).onChange.Add(new EventDelegate(() => change.Invoke(c, null)));
            }
        }
    }

    // A new child object named after the field (or the Names table) carrying the field's type.
    static object Make(Component script, string field, Type type, string key, string typeKey, int i, int owner)
    {
        string name = Look(Names, key, typeKey) ?? (i < 0 ? field : field + i);
        name = name.Contains('|') ? name.Split('|')[i] : string.Format(name, i, i + 1, owner);
        bool template = i < 0 && field.StartsWith("pr", StringComparison.OrdinalIgnoreCase) && field.ToLower().Contains("fab");
        GameObject go = Child(template ? prefabs : script.gameObject, name);
        object made = type == typeof(GameObject) ? go : Add(go, type, key, i < 0 ? owner : i);
        foreach (string extra in Carried(key, typeKey, field))
        {
            Add(go, TypeOf(extra), key, i < 0 ? owner : i);
        }
        MakeButtons(go, key);
        object value = Look(Values, key, typeKey);
        if (value is string text)
        {
            go.GetComponent<UILabel>().text = text;
        }
        else if (value is ValueTuple<int, float> slider)
        {
            go.GetComponent<UIProgressBar>().numberOfSteps = slider.Item1;
            go.GetComponent<UIProgressBar>().value = slider.Item2;
        }
        else if (value is float alpha)
        {
            go.GetComponent<UIWidget>().alpha = alpha;
        }
        else if (value is Vector3 hidden)
        {
            go.transform.localScale = go.GetComponent<TweenScale>().from = hidden;
        }
        else if (value is Vector2 rest)
        {
            PrefabTableCardScript card = go.GetComponent<PrefabTableCardScript>();
            card.tempPosToX = rest.x;
            card.tempPosToY = rest.y;
            card.tempScaleToX = card.tempScaleToY = 1f;
            card.SetCard("card_back");
            go.transform.localScale = new Vector3(0f, 0f, 0f);
        }
        else if (value is Vector3[] places)
        {
            go.transform.localPosition = places[i];
        }
        if (Hidden.Any(h => h == field || h.EndsWith("*") && field.StartsWith(h.TrimEnd('*'))))
        {
            go.SetActive(false);
        }
        string under = Look(Under, key, typeKey);
        if (under != null)
        {
            late.Add(() =>
            {
                object to = under.StartsWith(".") ? script.GetType().GetField(under.Substring(1)).GetValue(script) : Resolve(under, typeof(GameObject));
                to = to is Array items ? items.GetValue(i) : to;
                go.transform.SetParent((to as GameObject ?? ((Component)to).gameObject).transform);
            });
        }
        return made;
    }

    static void MakeButtons(GameObject go, string key)
    {
        if (Buttons.TryGetValue(key, out var buttons))
        {
            for (int i = 0; i < buttons.count; i++)
            {
                GameObject button = Child(go, string.Format(buttons.name, i, i + 1));
                Add(button, typeof(UISprite));
                Add(button, typeof(BoxCollider2D));
            }
        }
    }

    static object Resolve(string source, Type type)
    {
        string[] parts = source.Split('.');
        if (!scripts.TryGetValue(TypeOf(parts[0]), out Component script))
        {
            return null;
        }
        object value = script;
        foreach (string field in parts.Skip(1))
        {
            value = value?.GetType().GetField(field).GetValue(value);
        }
        if (value == null || value is Array)
        {
            return value;
        }
        GameObject go = value as GameObject ?? ((Component)value).gameObject;
        return type == typeof(GameObject) ? go : Add(go, type, source);
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    static bool IsObject(Type t)
    {
        return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
    }

    static Type TypeOf(string name)
    {
        return game.GetType(name) ?? typeof(UILabel).Assembly.GetType(name) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + name);
    }

    // The first key found; a key ending in '*' matches by prefix on the last one (the field name).
    static T Look<T>(Dictionary<string, T> table, params string[] keys)
    {
        foreach (string k in keys)
        {
            if (table.TryGetValue(k, out T v))
            {
                return v;
            }
        }
        string last = keys[keys.Length - 1];
        foreach (var pair in table)
        {
            if (pair.Key.EndsWith("*") && last.StartsWith(pair.Key.TrimEnd('*')))
            {
                return pair.Value;
            }
        }
        return default(T);
    }

    static string[] Carried(params string[] keys)
    {
        return Look(Carries, keys)?.Split(' ') ?? new string[0];
    }
}
