/*
 * Shows the attendance reward board. SetBonusPopup writes each day's reward, makes attended days
 * opaque, starts a scale pulse on a day, and keeps the last attended index in lastNo. Closing
 * opens the success popup with that day's reward. OnClickCollect sends a collect request for the
 * index in the button name; on success it marks that daily mission collected in Config.USER, then
 * shows the success popup with the returned amount.
 */
using UnityEngine;
using SimpleJson;

public class PopupDailyBonus : MonoBehaviour {
	
	// Popup
	CommonPopupScript comm;
	
	/* Label & Sprite */
	// Control
    public GameObject[] spriteDailyBonusList;
    public UILabel[] labelDailyBonusList;

    // Success
    public PopupSuccess PopupSuccess;

    /// <summary>
    /// Holds the index of the last attended day found by SetBonusPopup. ClosePopup uses it to pick
    /// the reward it shows.
    /// </summary>
    int lastNo = 0;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetBonusPopup()
    {
        lastNo = 0;
        bool pulseStarted = false;
        // The loop length comes from the label array, so attendance.reward, attendance.record and
        // the sprite array need at least that many entries. Each sprite's tween is reset and its
        // scale set back to 1, so a pulse from an earlier opening does not carry over.
        for(int i = 0; i < labelDailyBonusList.Length; i++)
        {
            labelDailyBonusList[i].text = Utils.ConvertChipsStringToString(Config.USER.attendance.reward[i].ToString(), 2);
            spriteDailyBonusList[i].GetComponent<TweenScale>().ResetToBeginning();
            spriteDailyBonusList[i].transform.localScale = new Vector3(1, 1, 1);
            // 배경
            if (Config.USER.attendance.record[i])
            {
                spriteDailyBonusList[i].GetComponent<UISprite>().alpha = 1;
                lastNo = i;
                // Reaching an attended day at index 6 starts its pulse directly.
                if(lastNo == 6)
                {
                    spriteDailyBonusList[6].GetComponent<TweenScale>().PlayForward();
                    pulseStarted = true;
                }
            }
            else
            {
                // At an unattended day, the pulse goes to the last attended day, or to day 0 if
                // none before has been attended. pulseStarted stops later unattended days from
                // starting another one. For example, records true, true, false give lastNo 1 at i
                // = 2, so day 1 pulses.
                if(lastNo == 0)
                {
                    if (!pulseStarted)
                    {
                        spriteDailyBonusList[0].GetComponent<TweenScale>().PlayForward();
                        pulseStarted = true;
                    }
                }
                else
                {
                    if (!pulseStarted)
                    {
                        spriteDailyBonusList[lastNo].GetComponent<TweenScale>().PlayForward();
                        pulseStarted = true;
                    }
                }
            }
        }
    }

	#region STEP 2: [Popup Open]
	public void OpenPopup() {
		// Open Popup
		comm = GetComponent<CommonPopupScript>();
		comm.OpenPopup();
        SetBonusPopup();
	}
	#endregion
	
	#region STEP 3: [Popup Close]
	public void ClosePopup() {
		comm = GetComponent<CommonPopupScript>();
		comm.ClosePopup();

        // Type "D" is passed with the reward amount of day lastNo.
        PopupSuccess.OpenPopup("D", string.Empty, string.Empty, string.Empty, Config.USER.attendance.reward[lastNo].ToString(), 0);
	}
	#endregion
	
	#region STEP 4: [Event Listener]
	public void OnClickCollect(GameObject objBtn){
		// The index comes from the button name, e.g. "BtnCollect2" gives "2".
		string division = objBtn.name.Replace("BtnCollect", string.Empty);
		
		JsonObject obj1 = new JsonObject();
		obj1.Add("idx", division);
		
		// The reply carries result and amt; a missing key leaves result false and amt 0.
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
                // Only indexes "0" to "3" mark a mission. Any other value, or a false result,
                // changes nothing, but the success popup below still opens with the amount.
                switch (division)
                {
                    case "0":
                        Config.USER.dailyMission[0].isCollected = true;
                        break;
                    case "1":
                        Config.USER.dailyMission[1].isCollected = true;
                        break;
                    case "2":
                        Config.USER.dailyMission[2].isCollected = true;
                        break;
                    case "3":
                        Config.USER.dailyMission[3].isCollected = true;
                        break;
                }
            }
			
			// Success
			PopupSuccess.OpenPopup("M", string.Empty, string.Empty, string.Empty, amount.ToString(), 0);
		});
	}
    #endregion
}
