/*
 * Draws one daily mission row: the reward, the localized description and one of three states,
 * which are collected, ready to collect or in progress.
 */
using UnityEngine;

public class PrefabDailyMissionScript : MonoBehaviour {
	public UISprite spriteBg;
	public GameObject objCheck;
	public GameObject objCollect;
	public GameObject objCollected;
	public GameObject objBtnCollect;
	public UILabel labelProgress;
	public UILabel labelReward;
	public UILabel labelMission;
	public UISlider sliderProgress;

	/// <summary>
	/// idx picks the description text, and its %n threshold comes from Config.USER.dailyMission at
	/// that index, not from the mission argument. An idx outside 0–2 leaves labelMission unchanged.
	/// </summary>
	public void SetMission(int idx, JsonClass.DailyMission mission){
		labelReward.text = "$"+Utils.ConvertChipsStringToString(mission.amt, 4);
		switch(idx){
		case 0:
			labelMission.text = Localization.Get("Popup_DailyMission_Mission_1");
			// The %n placeholder becomes the mission target: a maxPoint of 10 turns "%n" into
			// "10".
			labelMission.text = labelMission.text.Replace("%n", Config.USER.dailyMission[0].maxPoint+"");
			break;
		case 1:
			labelMission.text = Localization.Get("Popup_DailyMission_Mission_2");
			labelMission.text = labelMission.text.Replace("%n", Config.USER.dailyMission[1].maxPoint+"");
			break;
		case 2:
			labelMission.text = Localization.Get("Popup_DailyMission_Mission_3");
			labelMission.text = labelMission.text.Replace("%n", Config.USER.dailyMission[2].maxPoint+"");
			break;
		}
		// A collected mission gets a purple gradient, the check and collected marks, and a hidden
		// slider. The button's pulse stops with its scale reset to 1, since the tween may have
		// left it mid-scale, and its collider is disabled to block further clicks.
		if(mission.isCollected){
			spriteBg.gradientTop = new Color(54f/255f,35f/255f,81f/255f);
			spriteBg.gradientBottom = new Color(93f/255f,49f/255f,118f/255f);
			objCheck.SetActive(true);
			objCollect.SetActive(false);
			objCollected.SetActive(true);
			objBtnCollect.GetComponent<TweenScale>().enabled = false;
			objBtnCollect.transform.localScale = new Vector3(1,1,1);
			sliderProgress.gameObject.SetActive(false);
			objBtnCollect.GetComponent<BoxCollider2D>().enabled = false;
		}else{
			spriteBg.gradientTop = new Color(46f/255f,46f/255f,46f/255f);
			spriteBg.gradientBottom = new Color(70f/255f,70f/255f,70f/255f);
			// The casts avoid integer division: 3 of 10 points gives 0.3, not 0.
			sliderProgress.value = (float)mission.currPoint / (float)mission.maxPoint;
			labelProgress.text = mission.currPoint+"/"+mission.maxPoint;
			objCheck.SetActive(false);
			// A mission whose own idx is 3 hides the slider even though the progress text is still
			// set.
			if(mission.idx!=3){
				sliderProgress.gameObject.SetActive(true);
			}else{
				sliderProgress.gameObject.SetActive(false);
			}
			// A collectable mission enables clicks on the button and its pulsing tween. Otherwise
			// the button stays inert and no status mark is shown.
			if(mission.isCollectable){
				objBtnCollect.GetComponent<BoxCollider2D>().enabled = true;
				objCollect.SetActive(true);
				objCollected.SetActive(false);
				objBtnCollect.GetComponent<TweenScale>().enabled = true;
			}else{
				objBtnCollect.GetComponent<BoxCollider2D>().enabled = false;
				objCollect.SetActive(false);
				objCollected.SetActive(false);
				objBtnCollect.GetComponent<TweenScale>().enabled = false;
			}
		}
	}
}
