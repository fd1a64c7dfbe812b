/*
 * Lists daily missions and counts down the time until they reset. Start seeds the countdown from
 * Config.USER.dailyRemainedTime, and a once-per-second repeating invoke decrements it and writes
 * hours, minutes and seconds to the label. Opening the popup fills each mission row from
 * Config.USER.dailyMission. Collecting sends a request for the index in the button name; on
 * success it marks that mission collected and redraws its row, then shows the success popup with
 * the returned amount.
 */
using UnityEngine;
using SimpleJson;

public class PopupDailyMission : MonoBehaviour {
	
	// Popup
	CommonPopupScript comm;
	
	/* Label & Sprite */
	// Control
	public PrefabDailyMissionScript[] prefabDailyMissionList;

    // Success
    public PopupSuccess PopupSuccess;
	
	public UILabel labelDailyTime;
    /// <summary>
    /// Seconds left. At 0 the timer stops changing the label.
    /// </summary>
    int dailyMissionTotalSecond;
	int dailyMissionHour;
	int dailyMissionMinute;
	int dailyMissionSecond;
	
	// Use this for initialization
	void Start () {
		SetDailyMissionTimer(Config.USER.dailyRemainedTime);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
    public void SetMissionPopup()
    {
        // The loop length comes from the prefab array, so Config.USER.dailyMission needs at least
        // that many entries.
        for(int i = 0; i < prefabDailyMissionList.Length; i++)
        {
            prefabDailyMissionList[i].SetMission(i, Config.USER.dailyMission[i]);
        }
    }
	
	#region STEP 2: [Popup Open]
	public void OpenPopup() {
		// Open Popup
		comm = GetComponent<CommonPopupScript>();
		comm.OpenPopup();
        SetMissionPopup();
	}
	#endregion
	
	#region STEP 3: [Popup Close]
	public void ClosePopup() {
		comm = GetComponent<CommonPopupScript>();
		comm.ClosePopup();
	}
	#endregion
	
	#region STEP 4: [Event Listener]
	/// <summary>
	/// Replaces the remaining seconds. The repeating call starts only if none is running, so
	/// calling again resets the count without stacking timers. The call is found by its method name
	/// string.
	/// </summary>
	public void SetDailyMissionTimer(int remainTime) {
        dailyMissionTotalSecond = remainTime;
		if(! IsInvoking("RefreshDailyMissionTimer")){
			InvokeRepeating("RefreshDailyMissionTimer",0.0f,1.0f);
		}
	}
	
	public void RefreshDailyMissionTimer()
    {
        // Empty - 유저정보 갱신중일 경우엔, 0으로 들어온다.
        if (dailyMissionTotalSecond == 0)
        {
            return;
        }

        // The label shows the value after the decrement. For example, 3725 becomes 3724: hour 1,
        // minute (3724 − 3600) / 60 = 2, second 3724 − 3600 − 120 = 4. Once 0 is reached, later
        // ticks return early and the label holds its last text.
        dailyMissionTotalSecond--;
		dailyMissionHour = dailyMissionTotalSecond / 3600;
		dailyMissionMinute = (dailyMissionTotalSecond - (dailyMissionHour * 3600)) / 60;
		dailyMissionSecond = dailyMissionTotalSecond - (dailyMissionHour * 3600) - (dailyMissionMinute * 60);
		
		labelDailyTime.text = Utils.GetTwoPositionInteger(dailyMissionHour) + " : " + Utils.GetTwoPositionInteger(dailyMissionMinute) + " : " + Utils.GetTwoPositionInteger(dailyMissionSecond);
	}
	
	public void OnClickCollect(GameObject objBtn){
		string division = objBtn.name.Replace("BtnCollect", string.Empty);
		
		JsonObject obj1 = new JsonObject();
		obj1.Add("idx", division);
		
		PumpJackManager.socket.request(Config.ROUTE_RCV_DAILYMISSION, obj1, (string obj) =>
        {
			object result = false; // result
            object amount = string.Empty; // count
			
			JsonObject dic = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);

			dic.TryGetValue("result", out result);
            dic.TryGetValue("amt", out amount);
            if (result == null) result = false;
            if (amount == null) amount = "0";
			
            if ((bool)result)
            {
                // Unlike the daily bonus popup, this also redraws the collected row straight away.
                // Indexes other than "0" to "3" change nothing.
                switch (division)
                {
                    case "0":
                        Config.USER.dailyMission[0].isCollected = true;
                        prefabDailyMissionList[0].SetMission(0, Config.USER.dailyMission[0]);
                        break;
                    case "1":
                        Config.USER.dailyMission[1].isCollected = true;
                        prefabDailyMissionList[1].SetMission(1, Config.USER.dailyMission[1]);
                        break;
                    case "2":
                        Config.USER.dailyMission[2].isCollected = true;
                        prefabDailyMissionList[2].SetMission(2, Config.USER.dailyMission[2]);
                        break;
                    case "3":
                        Config.USER.dailyMission[3].isCollected = true;
                        prefabDailyMissionList[3].SetMission(3, Config.USER.dailyMission[3]);
                        break;
                }
            }
			
			// Success
			PopupSuccess.OpenPopup("M", string.Empty, string.Empty, string.Empty, amount.ToString(), 0);
		});
	}
	#endregion
}
