/*
 * Drives a stakes-selection popup: InputStakesInfo loads the stake tiers and sizes the slider to
 * match them, and slider moves or the plus and minus buttons pick a tier through SetStakes.
 * SetStakes writes the stake and buy-in ranges to the labels and shows the play button only when
 * the user's chips cover the tier's minimum buy-in. The left and right arrows cycle a speed
 * choice. OnClickCustomPlayNow hands the chosen tier and speed code to PopupBuyIn. Stake data must
 * be loaded before any slider change, because SetStakes indexes stakesInfo directly.
 */
using UnityEngine;

public class PopupGameSelection : MonoBehaviour {

	public delegate void MyEventListener();
	public MyEventListener eventListener;

	private CommonPopupScript comm;
	public UILabel labelBuyIn;
	public UILabel labelStakes;
	public UILabel labelSpeed;
	public UILabel labelBalance;
	public UISlider slider;
	public UISprite sliderForeground;
	public GameObject objBtnMinus;
	public GameObject objBtnPlus;
	public GameObject objBtnSlider;
	public GameObject objSliderBg1;
	public GameObject objSliderBg2;
	public GameObject objBtnLeft;
	public GameObject objBtnRight;
	public GameObject objPlayBtn;

	public JsonClass.StakesInfo[] stakesInfo;
	private int currentStep;
	/// <summary>
	/// One-letter speed code sent to PopupBuyIn; "N", "F" or "A", kept in step with labelSpeed by
	/// the arrow handlers.
	/// </summary>
	private string speed = "N";

	public PopupBuyIn PopupBuyIn;
	/// <summary>
	/// Keeps the first OnChangeSlider call silent, so only later slider changes play the progress
	/// sound.
	/// </summary>
	private bool audioLock = true;

	void Start () {
		Init();
	}
	
	void Update () {
		//remove the Slider Focus moving
		slider.ForceUpdate();
	}

	public void Init(){

		// Labels start at "ANY" until a tier is chosen; the balance line is localized text
		// followed by the user's chips formatted with the 14 argument.
		slider.value = 0f;

		labelStakes.text = "ANY";
		labelBuyIn.text = "ANY";
		labelSpeed.text = "NORMAL";
		labelBalance.text = Localization.Get("Translation_8");
		labelBalance.text = labelBalance.text + "$" + Utils.ConvertChipsStringToString(Config.USER.chips, 14);
	}

	public void InputStakesInfo(JsonClass.StakesInfo[] _stakesInfo){

		stakesInfo = _stakesInfo;

		// One slider step per stake tier, so the slider value maps straight to an index into
		// stakesInfo.
		slider.numberOfSteps = stakesInfo.Length;
	}

	public void OpenPopup(){

		//setting
		comm = GetComponent<CommonPopupScript>();

		comm.OpenPopup();

		// The balance is rebuilt on every open so it shows the user's current chips.
		labelBalance.text = Localization.Get("Translation_8");
		labelBalance.text = labelBalance.text + "$" + Utils.ConvertChipsStringToString(Config.USER.chips, 14);
	}

	public void ClosePopup(){
		comm.ClosePopup();
	}

	public void OnClickMinus(){
		// The buttons move one tier and 0.25 of the slider; nothing happens at tier 0 for minus or
		// tier 3 for plus.
		if(currentStep == 0){
			//nothing
		}
		else {
			SetStakes(currentStep - 1);
			slider.value = slider.value - (0.25f);
		}
	}

	public void OnClickPlus(){
		if(currentStep == 3){
			//nothing
		}
		else {
			SetStakes(currentStep + 1);
			slider.value = slider.value + (0.25f);
		}
	}

	public void OnChangeSlider(){

		if(audioLock){
			audioLock = false;	
		}
		else {
			GameObject.Find("SoundsManager").GetComponent<SoundsManager>().PlayAudioProgress();
		}

		// Maps the slider value to a tier index by truncating value × steps; at value 1 this gives
		// steps, one past the end, so 1 is taken off. With 4 steps, 1 gives 3 and 0.5 gives 2.
		int i = 0;
		if(slider.value == 1){
			i = (int)(slider.value * slider.numberOfSteps - 1);
		}
		else {
			i = (int)(slider.value * slider.numberOfSteps);
		}
		
		SetStakes(i);

		// At either end of the slider the button that can go no further is faded to alpha 66/255
		// and its BoxCollider2D is switched off; between the ends both are fully shown and
		// clickable.
		if(slider.value == 1){

			objBtnPlus.GetComponent<UISprite>().color = new Color(192f/255f, 206f/255f, 220f/255f, 66f/255f);
			objBtnPlus.GetComponent<BoxCollider2D>().enabled = false;
			objBtnMinus.GetComponent<UISprite>().color = new Color(192f/255f, 206f/255f, 220f/255f, 1f);
			objBtnMinus.GetComponent<BoxCollider2D>().enabled = true;
			
		}
		else if(slider.value == 0){

			objBtnPlus.GetComponent<UISprite>().color = new Color(192f/255f, 206f/255f, 220f/255f, 1f);
			objBtnPlus.GetComponent<BoxCollider2D>().enabled = true;
			objBtnMinus.GetComponent<UISprite>().color = new Color(192f/255f, 206f/255f, 220f/255f, 66f/255f);
			objBtnMinus.GetComponent<BoxCollider2D>().enabled = false;
		}
		else {
			objBtnPlus.GetComponent<UISprite>().color = new Color(192f/255f, 206f/255f, 220f/255f, 1f);
			objBtnPlus.GetComponent<BoxCollider2D>().enabled = true;
			objBtnMinus.GetComponent<UISprite>().color = new Color(192f/255f, 206f/255f, 220f/255f, 1f);
			objBtnMinus.GetComponent<BoxCollider2D>().enabled = true;
		}
	}

	public void SetStakes(int step){

		currentStep = step;
		
		labelStakes.text = "$" + Utils.ConvertChipsStringToString(stakesInfo[step].stakeMin, 5)
							+ " - " + "$" + Utils.ConvertChipsStringToString(stakesInfo[step].stakeMax, 5);
		labelBuyIn.text = "$" + Utils.ConvertChipsStringToString(stakesInfo[step].buyinMin, 5)
							+ " - " + "$" + Utils.ConvertChipsStringToString(stakesInfo[step].buyinMax, 5);

		// buyin balance compare
		if(Utils.ConvertChipsStringToUlong(Config.USER.chips) < Utils.ConvertChipsStringToUlong(stakesInfo[step].buyinMin)){
			sliderForeground.color = new Color(1.0f, 0f, 0f);
			objPlayBtn.SetActive(false);
		}
		else {
			sliderForeground.color = new Color(0f, 253f/255f, 254f/255f);
			objPlayBtn.SetActive(true);
		}
	}

	public void OnClickLeft(){

		// Left cycles NORMAL → ANY → FAST → NORMAL, and the speed code follows the label.
		if(labelSpeed.text.Equals("ANY")){
			labelSpeed.text = "FAST";
			speed = "F";
		}
		else if(labelSpeed.text.Equals("NORMAL")){
			labelSpeed.text = "ANY";
			speed = "A";
		}
		else if(labelSpeed.text.Equals("FAST")){
			labelSpeed.text = "NORMAL";		
			speed = "N";
		}
	}

	public void OnClickRight(){

		// Right cycles the other way: NORMAL → FAST → ANY → NORMAL.
		if(labelSpeed.text.Equals("ANY")){
			labelSpeed.text = "NORMAL";
			speed = "N";	
		}
		else if(labelSpeed.text.Equals("NORMAL")){
			labelSpeed.text = "FAST";		
			speed = "F";
		}
		else if(labelSpeed.text.Equals("FAST")){
			labelSpeed.text = "ANY";		
			speed = "A";
		}
	}

	public void SetAllDisable(){

		// Fades every control to alpha 77/255 and turns off its 3D BoxCollider, so it can no
		// longer be clicked; SetAllEnable restores full alpha and the colliders.
		objBtnMinus.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 77f/255f);
		objBtnPlus.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 77f/255f);
		objBtnSlider.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 77f/255f);
		objSliderBg1.GetComponent<UISprite>().color = new Color(94f/255f, 94f/255f, 94f/255f, 77f/255f);
		objSliderBg2.GetComponent<UISprite>().color = new Color(0f, 253f/255f, 254f/255f, 77f/255f);
		objBtnLeft.GetComponent<UISprite>().color = new Color(173f/255f, 173f/255f, 173f/255f, 77f/255f);
		objBtnRight.GetComponent<UISprite>().color = new Color(173f/255f, 173f/255f, 173f/255f, 77f/255f);

		objBtnMinus.GetComponent<BoxCollider>().enabled = false;
		objBtnPlus.GetComponent<BoxCollider>().enabled = false;
		objBtnSlider.GetComponent<BoxCollider>().enabled = false;
		objSliderBg1.GetComponent<BoxCollider>().enabled = false;
		objSliderBg2.GetComponent<BoxCollider>().enabled = false;
		objBtnLeft.GetComponent<BoxCollider>().enabled = false;
		objBtnRight.GetComponent<BoxCollider>().enabled = false;
	}

	public void SetAllEnable(){

		objBtnMinus.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
		objBtnPlus.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
		objBtnSlider.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
		objSliderBg1.GetComponent<UISprite>().color = new Color(94f/255f, 94f/255f, 94f/255f, 1f);
		objSliderBg2.GetComponent<UISprite>().color = new Color(0f, 253f/255f, 254f/255f, 1f);
		objBtnLeft.GetComponent<UISprite>().color = new Color(173f/255f, 173f/255f, 173f/255f, 1f);
		objBtnRight.GetComponent<UISprite>().color = new Color(173f/255f, 173f/255f, 173f/255f, 1f);

		objBtnMinus.GetComponent<BoxCollider>().enabled = true;
		objBtnPlus.GetComponent<BoxCollider>().enabled = true;
		objBtnSlider.GetComponent<BoxCollider>().enabled = true;
		objSliderBg1.GetComponent<BoxCollider>().enabled = true;
		objSliderBg2.GetComponent<BoxCollider>().enabled = true;
		objBtnLeft.GetComponent<BoxCollider>().enabled = true;
		objBtnRight.GetComponent<BoxCollider>().enabled = true;
	}

	public void OnClickCustomPlayNow(){

		// Uses the tier last set by SetStakes and the current speed code.
		PopupBuyIn.OpenPopup(stakesInfo[currentStep], speed);
	}




}
