/*
 * Fetches leaderboard data from the server once, caches it in leaderboardInfo, and fills one of
 * four NGUI grids from that cache as the player switches tabs. Start triggers the fetch. The
 * response handler starts two countdowns and selects the daily tab. Each tab handler turns its own
 * tab on and the other three off, then rebuilds only its grid from the cached data without a new
 * request. The daily and weekly countdowns tick once a second through InvokeRepeating and keep
 * their remaining seconds in fields between ticks. comm is assigned only in OpenPopup, so
 * OpenPopup has to run before GetLeadersInfo reaches it.
 */
using UnityEngine;

public class PopupLeaderboard : MonoBehaviour
{
    public MyEventListener eventListener;

    /// <summary>
    /// Taken from this GameObject in OpenPopup; its PumpJackManager shows and hides the loading
    /// overlay around the request.
    /// </summary>
    CommonPopupScript comm;

    public CommonTabScript tabDaily;
    public CommonTabScript tabWeekly;
    public CommonTabScript tabWorldLeaders;
    public CommonTabScript tabPopularity;

    public UIGrid gridDaily;
    public UIGrid gridWeekly;
    public UIGrid gridWorldLeaders;
    public UIGrid gridPopularity;

    public UILabel labelDailyTime;
    public UILabel labelWeeklyDay;
    public UILabel labelWeeklyTime;

    public PrefabLeaderboardScript prefabLeaderboardItem;

    /// <summary>
    /// Last server response, or a new empty instance when the server returned {}. Every tab handler
    /// rebuilds its grid from this object.
    /// </summary>
    public JsonClass.LeaderboardInfo leaderboardInfo;

    /// <summary>
    /// Daily countdown state: the remaining seconds, plus the hours, minutes and seconds last split
    /// out of it for the label.
    /// </summary>
    int dailyLeaderboardTotalSecond;
    int dailyLeaderboardHour;
    int dailyLeaderboardMinute;
    int dailyLeaderboardSecond;

    /// <summary>
    /// Weekly countdown state, split the same way but with whole days taken out first.
    /// </summary>
    int weeklyLeaderboardTotalSecond;
    int weeklyLeaderboardDay;
    int weeklyLeaderboardHour;
    int weeklyLeaderboardMinute;
    int weeklyLeaderboardSecond;

    // Child Popup
    public PopupPlayerInfo PopupPlayerInfo;

    // Use this for initialization
    void Start()
    {
        GetLeadersInfo();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void GetLeadersInfo()
    {
        // The loading overlay stays up until the response callback closes it.
        comm.PumpJackManager.OpenLoading();

        // The request carries no payload, and obj is the raw JSON text of the reply.
        PumpJackManager.socket.request(Config.ROUTE_GET_LEADERS, null, (obj) => {
            comm.PumpJackManager.CloseLoading();

            // The server answers "{}" when there is no ranking data; leaderboardInfo is then empty.
            if (!obj.Equals("{}"))
            {
                // This is deserialized before the timers start, because both timers read their
                // remaining seconds from this object.
                leaderboardInfo = EasyJSON.Serializer.Deserialize<JsonClass.LeaderboardInfo>(obj);
                
                // Start Timer
                SetDailyLeaderboardTimer(leaderboardInfo.dailyRemainedTime);
                SetWeeklyLeaderboardTimer(leaderboardInfo.weeklyRemainedTime);
            }
            else
            {
                leaderboardInfo = new JsonClass.LeaderboardInfo();
            }

            // Always switches to the daily tab; an empty leaderboardInfo shows no rows.
            OnClickTabDaily();
        });
    }

    /// <summary>
    /// Rebuilds the daily grid: it clears the old rows, adds one prefab instance per entry in
    /// order, then calls Reposition so the grid lays out the new children. If dailyLeaders is null,
    /// the grid is left empty and not repositioned. SetWeekly, SetWorld and SetLikes follow the
    /// same steps for their own arrays and grids.
    /// </summary>
    public void SetDaily()
    {
        Utils.ClearGridList(gridDaily.gameObject);

        if (leaderboardInfo.dailyLeaders != null)
        {
            for (int i = 0; i < leaderboardInfo.dailyLeaders.Length; i++)
            {
                GameObject objLeaderboard = NGUITools.AddChild(gridDaily.gameObject, prefabLeaderboardItem.gameObject);
                // Hands the row the player-info popup, this board's tag string and the leader's
                // fields. SetWeekly, SetWorld and SetLikes pass W, an empty string and P in the
                // same position.
                objLeaderboard.GetComponent<PrefabLeaderboardScript>().SetLeadersItem(
                    PopupPlayerInfo,
                    "D",
                    leaderboardInfo.dailyLeaders[i].userId,
                    leaderboardInfo.dailyLeaders[i].fbId,
                    leaderboardInfo.dailyLeaders[i].grade,
                    leaderboardInfo.dailyLeaders[i].nickName,
                    leaderboardInfo.dailyLeaders[i].level,
                    leaderboardInfo.dailyLeaders[i].score,
                    leaderboardInfo.dailyLeaders[i].tier,
                    leaderboardInfo.dailyLeaders[i].prize);
            }

            gridDaily.Reposition();
        }
    }

    public void SetWeekly()
    {
        Utils.ClearGridList(gridWeekly.gameObject);

        if (leaderboardInfo.weeklyLeaders != null)
        {
            for (int i = 0; i < leaderboardInfo.weeklyLeaders.Length; i++)
            {
                GameObject objLeaderboard = NGUITools.AddChild(gridWeekly.gameObject, prefabLeaderboardItem.gameObject);
                objLeaderboard.GetComponent<PrefabLeaderboardScript>().SetLeadersItem(
                    PopupPlayerInfo,
                    "W",
                    leaderboardInfo.weeklyLeaders[i].userId,
                    leaderboardInfo.weeklyLeaders[i].fbId,
                    leaderboardInfo.weeklyLeaders[i].grade,
                    leaderboardInfo.weeklyLeaders[i].nickName,
                    leaderboardInfo.weeklyLeaders[i].level,
                    leaderboardInfo.weeklyLeaders[i].score,
                    leaderboardInfo.weeklyLeaders[i].tier,
                    leaderboardInfo.weeklyLeaders[i].prize);
            }

            gridWeekly.Reposition();
        }
    }

    public void SetWorld()
    {
        Utils.ClearGridList(gridWorldLeaders.gameObject);

        if (leaderboardInfo.globalLeaders != null)
        {
            for (int i = 0; i < leaderboardInfo.globalLeaders.Length; i++)
            {
                GameObject objLeaderboard = NGUITools.AddChild(gridWorldLeaders.gameObject, prefabLeaderboardItem.gameObject);
                objLeaderboard.GetComponent<PrefabLeaderboardScript>().SetLeadersItem(
                    PopupPlayerInfo,
                    string.Empty,
                    leaderboardInfo.globalLeaders[i].userId,
                    leaderboardInfo.globalLeaders[i].fbId,
                    leaderboardInfo.globalLeaders[i].grade,
                    leaderboardInfo.globalLeaders[i].nickName,
                    leaderboardInfo.globalLeaders[i].level,
                    leaderboardInfo.globalLeaders[i].score,
                    leaderboardInfo.globalLeaders[i].tier,
                    leaderboardInfo.globalLeaders[i].prize);
            }

            gridWorldLeaders.Reposition();
        }
    }

    public void SetLikes()
    {
        Utils.ClearGridList(gridPopularity.gameObject);

        if (leaderboardInfo.likesLeaders != null)
        {
            for (int i = 0; i < leaderboardInfo.likesLeaders.Length; i++)
            {
                GameObject objLeaderboard = NGUITools.AddChild(gridPopularity.gameObject, prefabLeaderboardItem.gameObject);
                objLeaderboard.GetComponent<PrefabLeaderboardScript>().SetLeadersItem(
                    PopupPlayerInfo,
                    "P",
                    leaderboardInfo.likesLeaders[i].userId,
                    leaderboardInfo.likesLeaders[i].fbId,
                    leaderboardInfo.likesLeaders[i].grade,
                    leaderboardInfo.likesLeaders[i].nickName,
                    leaderboardInfo.likesLeaders[i].level,
                    leaderboardInfo.likesLeaders[i].score,
                    leaderboardInfo.likesLeaders[i].tier,
                    leaderboardInfo.likesLeaders[i].prize);
            }

            gridPopularity.Reposition();
        }
    }

    /// <summary>
    /// This must run before anything touches comm, since it is the only place comm is assigned.
    /// </summary>
    public void OpenPopup()
    {
        comm = GetComponent<CommonPopupScript>();
        comm.OpenPopup();
    }

    public void ClosePopup()
    {
        comm.ClosePopup();
    }

    /// <summary>
    /// Tab handlers do not contact the server; they redraw from leaderboardInfo, so the rows shown
    /// come from the last GetLeadersInfo reply.
    /// </summary>
    public void OnClickTabDaily()
    {
        tabDaily.OnTab();
        tabWeekly.OffTab();
        tabWorldLeaders.OffTab();
        tabPopularity.OffTab();

        SetDaily();
    }

    public void OnClickTabWeekly()
    {
        tabDaily.OffTab();
        tabWeekly.OnTab();
        tabWorldLeaders.OffTab();
        tabPopularity.OffTab();
        SetWeekly();
    }

    /// <summary>
    /// Drives the world leaders tab and its grid through SetWorld.
    /// </summary>
    public void OnClickTabAllTime()
    {
        tabDaily.OffTab();
        tabWeekly.OffTab();
        tabWorldLeaders.OnTab();
        tabPopularity.OffTab();

        SetWorld();
    }

    public void OnClickTabPopularity()
    {
        tabDaily.OffTab();
        tabWeekly.OffTab();
        tabWorldLeaders.OffTab();
        tabPopularity.OnTab();

        SetLikes();
    }

    /// <summary>
    /// Empties the daily, weekly and world grids without repositioning them.
    /// </summary>
    public void ClearAllGrid()
    {
        Utils.ClearGridList(gridDaily.gameObject);
        Utils.ClearGridList(gridWeekly.gameObject);
        Utils.ClearGridList(gridWorldLeaders.gameObject);
    }

    /// <summary>
    /// Stores the new remaining time and starts a tick once a second, with no initial delay. The
    /// IsInvoking check stops a second call from adding another repeating invoke, which would make
    /// the countdown run twice as fast. A repeat call only replaces the count.
    /// </summary>
    public void SetDailyLeaderboardTimer(int remainTime)
    {
        dailyLeaderboardTotalSecond = remainTime;

        // IsInvoking and InvokeRepeating find the method by this string, so renaming
        // RefreshDailyLeaderboardTimer without updating both strings stops the timer.
        if (!IsInvoking("RefreshDailyLeaderboardTimer"))
        {
            InvokeRepeating("RefreshDailyLeaderboardTimer", 0f, 1f);
        }
    }

    public void RefreshDailyLeaderboardTimer()
    {
        // At zero the count stays put and the label keeps its last text, while the repeating
        // invoke keeps firing.
        if (dailyLeaderboardTotalSecond == 0)
        {

        }
        else
        {
            // The decrement comes before formatting, so the first tick, which runs at once,
            // already shows one second less than the server sent.
            dailyLeaderboardTotalSecond--;

            // Example: 3725 left becomes 3724, giving hour 3724 / 3600 = 1, minute (3724 - 3600) /
            // 60 = 2 and second 3724 - 3600 - 120 = 4.
            dailyLeaderboardHour = dailyLeaderboardTotalSecond / 3600;
            dailyLeaderboardMinute = (dailyLeaderboardTotalSecond-(dailyLeaderboardHour*3600)) / 60;
            dailyLeaderboardSecond = dailyLeaderboardTotalSecond - (dailyLeaderboardHour * 3600) - (dailyLeaderboardMinute * 60);

            labelDailyTime.text = Utils.GetTwoPositionInteger(dailyLeaderboardHour) + " : " +
                                  Utils.GetTwoPositionInteger(dailyLeaderboardMinute) + " : " +
                                  Utils.GetTwoPositionInteger(dailyLeaderboardSecond);
        }

    }

    /// <summary>
    /// Uses the same start-once pattern as the daily timer, keyed on the
    /// RefreshWeeklyLeaderboardTimer name.
    /// </summary>
    public void SetWeeklyLeaderboardTimer(int remainTime)
    {
        weeklyLeaderboardTotalSecond = remainTime;

        if (!IsInvoking("RefreshWeeklyLeaderboardTimer"))
        {
            InvokeRepeating("RefreshWeeklyLeaderboardTimer", 0f, 1f);
        }
    }

    public void RefreshWeeklyLeaderboardTimer()
    {
        if (weeklyLeaderboardTotalSecond == 0)
        {

        }
        else
        {
            weeklyLeaderboardTotalSecond--;

            // A day is 86400 seconds. Example: 90061 left becomes 90060, giving day 1, hour (90060
            // - 86400) / 3600 = 1, minute (3660 - 3600) / 60 = 1 and second 0, so the day label
            // reads 01 DAY(S).
            weeklyLeaderboardDay = weeklyLeaderboardTotalSecond / (3600*24);
            weeklyLeaderboardHour = (weeklyLeaderboardTotalSecond-weeklyLeaderboardDay*86400) / 3600;
            weeklyLeaderboardMinute = (weeklyLeaderboardTotalSecond - (weeklyLeaderboardDay * 86400) - (weeklyLeaderboardHour*3600)) / 60;
            weeklyLeaderboardSecond = weeklyLeaderboardTotalSecond - (weeklyLeaderboardDay * 86400) - (weeklyLeaderboardHour * 3600) - (weeklyLeaderboardMinute * 60);

            labelWeeklyDay.text = "0" + weeklyLeaderboardDay + " DAY(S)";
            labelWeeklyTime.text = Utils.GetTwoPositionInteger(weeklyLeaderboardHour) + " : " +
                                   Utils.GetTwoPositionInteger(weeklyLeaderboardMinute) + " : " +
                                   Utils.GetTwoPositionInteger(weeklyLeaderboardSecond);
        }

    }

    public delegate void MyEventListener();
}
