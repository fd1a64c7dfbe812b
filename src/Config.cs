/// <summary>
/// Game-wide settings, the signed-in user and the server's route and event names.
/// </summary>
public class Config
{
    // The gate of the game server; the socket's host and port come from the gate's answer.
    public static string GATE_SERVER_HOST = "127.0.0.1";
    /// <summary>
    /// Both gate fields are plain statics rather than constants, so they can be reassigned at run
    /// time before a connection is made.
    /// </summary>
    public static int GATE_SERVER_PORT = 3014;
    /// <summary>
    /// Null and 0 mean not set yet; they hold no usable address until code assigns them.
    /// </summary>
    public static string SERVER_HOST = null;
    public static int SERVER_PORT = 0;

    public static string CLIENT_PLATFORM = "android";
    public static string CLIENT_VERSION = "1.0.0";

    // 32 characters: the ad reward key is AES-256 encrypted with it.
    public static string AES_KEY = "pj7Kc2RmX9vQe4TzL1wNa8HsB5yDf3Gu";

    /// <summary>
    /// Null until assigned. Being static, it is the single user record shared by every script for
    /// the whole run.
    /// </summary>
    public static JsonClass.UserInfo USER;
    /// <summary>
    /// Created when the class is first used, so reads made before any settings are applied get the
    /// C# defaults: LANGUAGE 0, every flag false and NOTICE_TIME null.
    /// </summary>
    public static SettingInfo SETTING = new SettingInfo();

    // In the order the tournaments come from the server.
    public static string[] TOURNAMENTS_INFO_NAME = { "PUMPJACK GOLD", "HIGH ROLLER", "RAMPAGE", "MEGA STACK", "SHARK", "PUMPJACK PRO" };
    /// <summary>
    /// Parallel to TOURNAMENTS_INFO_NAME: index i of each array describes the same tournament, and
    /// both hold six entries. Adding, removing or reordering a tournament means changing both
    /// arrays the same way.
    /// </summary>
    public static string[] TOURNAMENTS_PRIZE = { "WINNER WINS 1M", "WINNER WINS 5M", "WINNER WINS 10M", "WINNER WINS 50M", "WINNER WINS 100M", "WINNER WINS 500M" };

    /// <summary>
    /// A class, not a struct, so SETTING is a reference and a change made through it is seen by
    /// every reader.
    /// </summary>
    public class SettingInfo
    {
        public int LANGUAGE;
        public bool SOUND;
        public bool VIBRATE;
        public bool CHAT;
        public bool NOTIFICATION;
        public bool TUTORIAL;
        /// <summary>
        /// The only setting kept as text; it defaults to null, not to an empty string.
        /// </summary>
        public string NOTICE_TIME;
    }

    // Requests and notifies
    public const string ROUTE_LOGIN_AUTO = "connector.entryHandler.loginAuto";
    /// <summary>
    /// Routes are const, so C# copies their values into each place that uses them; after changing
    /// one, every assembly that reads it must be rebuilt. Each route has three dot-separated parts,
    /// and the first groups them: connector for entry and logout, lobby for menu data, game for the
    /// table.
    /// </summary>
    public const string ROUTE_LOGIN_FB = "connector.entryHandler.loginFb";
    public const string ROUTE_LOGIN_GUEST = "connector.entryHandler.loginGuest";
    public const string ROUTE_ASSIGN_FB = "connector.entryHandler.assignFb";
    public const string ROUTE_LOGOUT_GAME = "connector.entryHandler.logoutGame";

    /// <summary>
    /// Lobby routes share the lobbyHandler prefix, so the handler part must stay the same as the
    /// others in this group.
    /// </summary>
    public const string ROUTE_GET_MYINFO = "lobby.lobbyHandler.getMyInfo";
    public const string ROUTE_GET_USERINFO = "lobby.lobbyHandler.getUserInfo";
    public const string ROUTE_GET_IAP = "lobby.lobbyHandler.getIap";
    public const string ROUTE_GET_TOURNAMENTINFO = "lobby.lobbyHandler.getTournamentInfo";
    public const string ROUTE_GET_TOURNAMENTLEADERS = "lobby.lobbyHandler.getTournamentLeaders";
    public const string ROUTE_GET_STAKESINFO = "lobby.lobbyHandler.getStakesInfo";
    public const string ROUTE_GET_NOTICE = "lobby.lobbyHandler.getNotice";
    public const string ROUTE_GET_LEADERS = "lobby.lobbyHandler.getLeaders";
    public const string ROUTE_GET_FRIENDS = "lobby.lobbyHandler.getFriends";
    public const string ROUTE_GET_MESSAGE = "lobby.lobbyHandler.getMessage";
    public const string ROUTE_GET_VIPRECORD = "lobby.lobbyHandler.getVipRecord";
    public const string ROUTE_GET_SPINREWARD = "lobby.lobbyHandler.getSpinReward";
    public const string ROUTE_GET_GIFTITEM = "lobby.lobbyHandler.getGiftItem";

    /// <summary>
    /// These lobby routes, like the getters above, are sent through lobbyHandler.
    /// </summary>
    public const string ROUTE_RCV_PLAYNOW = "lobby.lobbyHandler.playNow";
    public const string ROUTE_RCV_SELECTSTAKE = "lobby.lobbyHandler.selectStake";
    public const string ROUTE_RCV_JOINROOM = "lobby.lobbyHandler.joinRoom";
    public const string ROUTE_RCV_PLAYTOURNAMENT = "lobby.lobbyHandler.playTournament";
    public const string ROUTE_RCV_CHIPS = "lobby.lobbyHandler.sendChips";
    public const string ROUTE_RCV_SETLIKE = "lobby.lobbyHandler.setLike";
    public const string ROUTE_RCV_REQFRIEND = "lobby.lobbyHandler.reqFriend";
    public const string ROUTE_RCV_SETNICKNAME = "lobby.lobbyHandler.setNickName";
    public const string ROUTE_RCV_MESSAGE = "lobby.lobbyHandler.rcvMessage";
    public const string ROUTE_RCV_ALLMESSAGE = "lobby.lobbyHandler.rcvAllMessage";
    public const string ROUTE_RCV_DAILYMISSION = "lobby.lobbyHandler.rcvDailyMission";
    public const string ROUTE_RCV_PROMOCODE = "lobby.lobbyHandler.rcvPromoCode";
    public const string ROUTE_RCV_ADV = "lobby.lobbyHandler.rcvAdv";
    public const string ROUTE_RCV_GOOGLEIAP = "lobby.lobbyHandler.rcvGoogleIap";

    /// <summary>
    /// Table routes, including ping and the baccarat mini-game, all go through gameHandler.
    /// </summary>
    public const string ROUTE_GET_ROOMINFO = "game.gameHandler.getRoomInfo";
    public const string ROUTE_RCV_ONJOINED = "game.gameHandler.onJoined";
    public const string ROUTE_RCV_ONBETTING = "game.gameHandler.onBetting";
    public const string ROUTE_RCV_ONCHAT = "game.gameHandler.onChat";
    public const string ROUTE_RCV_ONTIP = "game.gameHandler.onTip";
    public const string ROUTE_RCV_GIFTITEM = "game.gameHandler.sendGiftItem";
    public const string ROUTE_RCV_LEAVEROOM = "game.gameHandler.leaveRoom";
    public const string ROUTE_RCV_PING = "game.gameHandler.ping";
    public const string ROUTE_RCV_BACCARAT = "game.gameHandler.playBaccarat";

    // Pushed events
    public const string EVT_ON_BROADCAST = "onBroadcast";
    /// <summary>
    /// Unlike routes, event names are single words with no dots; a pushed event is matched by this
    /// exact string, so case matters.
    /// </summary>
    public const string EVT_ON_ROOMINFO = "onRoomInfo";
    public const string EVT_ON_MISSION = "onMission";
    public const string EVT_USERLIST = "onUserList";
    public const string EVT_ON_TABLE = "onTable";
    public const string EVT_U_CARD = "onUCard";
    public const string EVT_C_CARD = "onCCard";
    public const string EVT_STARTBET = "onStartBet";
    public const string EVT_BETTED = "onBetted";
    public const string EVT_ROUND_BETTED = "onRoundBetted";
    public const string EVT_ON_ROUND = "onRound";
    public const string EVT_ON_OPENCARD = "onOpenCard";
    public const string EVT_ON_SHOWDOWN = "onShowdown";
    /// <summary>
    /// Names are unique within this list, so each event maps to one constant.
    /// </summary>
    public const string EVT_ON_TABLE_CLEAR = "onTableClear";
    public const string EVT_ON_GIFTITEM = "onGiftItem";
    public const string EVT_ON_LIKE = "onLike";
    public const string EVT_ON_LEVELUP = "onLevelUp";
    public const string EVT_ON_CHAT = "onChat";
    public const string EVT_ON_TIP = "onTip";
    public const string EVT_ON_CHANGE_STAKE = "onChangeStake";
    public const string EVT_ON_KICK = "onKick";
    /// <summary>
    /// The last pushed event; a new event needs its own unique name here.
    /// </summary>
    public const string EVT_ON_TOURNAMENTRESULT = "onTournamentResult";
}
