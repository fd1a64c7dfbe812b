/*
 * Holds plain data classes, nested inside JsonClass, that carry game data: user profiles and
 * records, table and showdown state, baccarat rounds, tournaments, shop and gift items, mail,
 * friends and leaderboards. None has methods or constructors, only public fields. Several nest one
 * another: UserInfo holds TournamentInfo, UserRecord, DailyMission and Attendance; ShowDownInfo
 * holds ResultCards and Winner; LeaderboardInfo holds LeadersList arrays. Money-like values such
 * as chips, prizes, bets and bonuses are strings, while counts, grades, levels and timers are
 * ints. Any serializer that maps keys by field name depends on these exact names, so renaming a
 * field is not a local change.
 */
using System.Collections.Generic;

public class JsonClass
{
    /// <summary>
    /// record and reward are independent arrays. Nothing here fixes their lengths or makes them
    /// equal, and both stay null until assigned.
    /// </summary>
    public class Attendance
    {
        public bool[] record;
        public int[] reward;
        public bool isRcv;
    }

    /// <summary>
    /// Progress values are ints but amt is a string, so any arithmetic on it needs parsing first.
    /// </summary>
    public class DailyMission
    {
        public int idx;
        public bool isCollected;
        public bool isCollectable;
        public int maxPoint;
        public int currPoint;
        public string amt;

    }

    /// <summary>
    /// Card lists are string arrays and the sums are ints, while chips and gainAmt are strings like
    /// other amounts in this file.
    /// </summary>
    public class BaccaratInfo
    {
        public string[] bankerCards;
        public string[] playerCards;
        public int bankerSum;
        public int playerSum;
        public string chips;
        public string gainAmt;
        public string winner;
        public bool result;
    }
    
    public class Notice
    {
        public string url;
        public string img;
    }

    /// <summary>
    /// Every bonus field is a string, so comparing or adding bonuses needs parsing first.
    /// </summary>
    public class VipRecord
    {
        public string grade;
        public int point;
        public int maxPoint;
        public string coinPurchaseBonus;
        public string dailyBonus;
        public string spinBonus;
        public string friendGiftBonus;
    }

    /// <summary>
    /// Mixes bool flags, int counters and a string prize. Unset ints read as 0, so a missing value
    /// cannot be told apart from zero.
    /// </summary>
    public class TournamentResult
    {
        public bool isMedal;
        public string medalName;
        public int round;
        public int grade;
        public string prize;
        public int getRings;
        public int remainRings;
        public bool isLast;
    }

    public class StakesInfo
    {
        public string name;
        public int grade;
        public string stakeMin;
        public string stakeMax;
        public string buyinMin;
        public string buyinMax;
    }

    /// <summary>
    /// tournamentRoomInfo is a reference field, so it stays null until assigned. Check it before
    /// use, particularly when isTournament is false.
    /// </summary>
    public class RoomInfo
    {
        public string betMin;
        public string betMax;
        public string buyInMin;
        public string buyInMax;
        public bool isFast;
        public bool isTournament;
        public int capacity;
        public TournamentRoomInfo tournamentRoomInfo;
    }

    public class TournamentRoomInfo
    {
        public string name;
        public int round;
        public int betRingCnt;
    }

    /// <summary>
    /// roundInfoList is a list of string arrays, and this type does not fix how many strings each
    /// round's array holds.
    /// </summary>
    public class TournamentInfo
    {
        public string name;
        public int currentRound;
        public int medalCnt;
        public int ringCnt;
        public int betRingCnt;
        public List<string> buyInList;
        public List<string[]> roundInfoList;
    }

    public class IapInfo
    {
        public string productId;
        public string price;
        public int vipPoint;
        public string reward;
        public string totalReward;
        public string bonusRate;
        public string feat;
    }

    public class GiftItem
    {
        public int id;
        public string img;
        public int price;
        public int category;
    }

    /// <summary>
    /// potList is a List of Winner arrays, so each entry groups the Winner values for one slot of
    /// the list. resultCards is a separate array of ResultCards.
    /// </summary>
    public class ShowDownInfo
    {
        public ResultCards[] resultCards;
        public List<Winner[]> potList;
    }

    public class ResultCards
    {
        public string userId;
        public List<string> cards;
        public string description;
        public List<string> playingCards;
        public bool isWinner;
        public bool isMainPotWinner;
    }

    /// <summary>
    /// Amounts are strings while grade is an int. isMainPot marks which entries belong to the main
    /// pot.
    /// </summary>
    public class Winner
    {
        public string userId;
        public string gainAmt;
        public string rakeFee;
        public int grade;
        public bool isMainPot;
    }

    /// <summary>
    /// Dealer and blinds are identified by user id strings rather than by seat numbers.
    /// </summary>
    public class TableInfo
    {
        public string min;
        public string max;
        public string bigBlinderId;
        public string smallBlinderId;
        public string dealerId;
        public int betTime;
        public bool isAni;
    }

    /// <summary>
    /// Chip fields are strings. The three bools default to false when unset.
    /// </summary>
    public class PokerUser
    {
        public string userId;
        public string nickName;
        public string fbId;
        public string chips;
        public string buyInChips;
        public string itemName;
        public string highWinTournament;
        public int level;
        public bool isInGame;
        public bool isFold;
        public bool isAllIn;
    }

    public class UserRecord
    {
        public int playerSince;
        public int handPlayed;
        public string averageWinningPerHand;
        public string biggestWon;
        public int flopSeen;
        public int tournamentWon;
        public int tournamentInTheMoney;
        public string[] bestHandCards;
        public string bestHandDesc;
    }

    /// <summary>
    /// Collects most other types in one object. Reference fields (arrays, record, attendance) are
    /// null until assigned, and ints and bools default to 0 and false, so an absent value reads the
    /// same as a real zero or false.
    /// </summary>
    public class UserInfo
    {
        public string userId;
        public string userCode;
        public string nickName;
        public string fbId;
        public string chips;
        public int level;
        public string vipLevel;
        public int vipPoint;
        public int likesCount;
        public string accessToken;
        public int spinRemainedTime;
        public bool isLike;
        public bool isFriend;
        public string location;
        public bool canJoin;
        public bool canSendChips;
        public string roomId;
        public int friendCnt;
        public int msgCnt;
        public bool isPromoVisible;
        public TournamentInfo[] tournamentInfo;
        public UserRecord record;
        public int[] spinRewardList;
        public DailyMission[] dailyMission;
        public Attendance attendance;
        public int dailyRemainedTime;
    }

    /// <summary>
    /// Sender details live in the nested MessageUserInfo, which is null until assigned. category is
    /// a bare int whose meaning is not defined here.
    /// </summary>
    public class MessageItem
    {
        public string mailId;
        public int category;
        public MessageUserInfo userInfo;

    }

    public class MessageUserInfo
    {
        public string amt;
        public string fbId;
        public string nickName;
        public string userId;
        public string msg;
        public string bonusRate;
        public string totalAmt;
    }

    public class FriendItem
    {
        public string userId;
        public string nickName;
        public string fbId;
        public string chips;
        public bool canSendChips;
        public string location;
    }

    /// <summary>
    /// Four separate leader arrays share the single LeadersList entry type, next to two int timers.
    /// </summary>
    public class LeaderboardInfo
    {
        public int dailyRemainedTime;
        public int weeklyRemainedTime;
        public LeadersList[] dailyLeaders;
        public LeadersList[] weeklyLeaders;
        public LeadersList[] globalLeaders;
        public LeadersList[] likesLeaders;
    }

    /// <summary>
    /// score and prize are strings while grade and level are ints, so ordering by score needs
    /// parsing rather than string comparison.
    /// </summary>
    public class LeadersList
    {
        public string userId;
        public string fbId;
        public int grade;
        public int level;
        public string nickName;
        public string score;
        public string tier;
        public string prize;
    }
}
