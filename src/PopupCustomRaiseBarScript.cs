/*
 * Drives a slide-out slider for picking a raise between a minimum and a maximum in fixed chip
 * steps. SetRaiseBar parses the limits and the step, sets the slider's step count, and shows the
 * minimum. Each slider change maps the slider value back to a chip amount in currentRaiseBarChips,
 * then updates the label, plays a sound and dims the buttons that cannot move further. The plus
 * and minus buttons move the slider one step; the min and max buttons jump to the ends.
 */
using System;
using UnityEngine;

public class PopupCustomRaiseBarScript : MonoBehaviour {
	public UISlider sliderCustomRaise;
	public UILabel labelRaiseBar;
	public GameObject objBtnMin;
	public GameObject objBtnMax;
	public GameObject objBtnMinus;
	public GameObject objBtnPlus;
	public ulong stepValue = 0;
	public ulong minValue = 0;
	public ulong maxValue = 0;
	
	public string currentRaiseBarChips = "0";
	/// <summary>
	/// While set, this skips the progress sound on the next change below the maximum and is then
	/// cleared. ClosePopupCustomRaise sets it again.
	/// </summary>
	private bool audioLock = true;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public bool OnClickedCustomRaiseBtn() {
		
		// At local x 250 the panel resets the slider to the minimum and plays its tween forward,
		// returning true. At any other x it plays the tween back and returns false.
		if (transform.localPosition.x.Equals(250f)) {
			sliderCustomRaise.value = 0;
			GetComponent<TweenPosition>().PlayForward();
			return true;
		}
		else {
			GetComponent<TweenPosition>().PlayReverse();
			return false;
		}
	}
	public void OnClickMaxRaise() {
		
		sliderCustomRaise.value = 1;
	}
	public void OnClickMinRaise() {
		
		sliderCustomRaise.value = 0;
	}
	public void OnClickRaisePlus() {
		// One step is 1/numberOfSteps of the slider range, e.g. 4 steps gives +0.25. Results past
		// 1 are clamped to 1.
		float temp = sliderCustomRaise.value + (float)1 / (float)sliderCustomRaise.numberOfSteps;
		if (temp > 1) {
			sliderCustomRaise.value = 1;
		}
		else {
			sliderCustomRaise.value = temp;
		}
	}
	public void OnClickRaiseMinus() {
		// Mirrors the plus button, clamping at 0.
		float temp = sliderCustomRaise.value - (float)1 / (float)sliderCustomRaise.numberOfSteps;
		if (temp < 0) {
			sliderCustomRaise.value = 0;
		}
		else {
			sliderCustomRaise.value = temp;
		}
	}
	
	public void ClosePopupCustomRaise() {
		
		GetComponent<TweenPosition>().PlayReverse();
		audioLock = true;
	}
	
	public void SetRaiseBar(string raiseStep, string minRaiseChips, string maxRaiseChips) {
		
		stepValue = Utils.ConvertChipsStringToUlong(raiseStep);
		
		minValue = Utils.ConvertChipsStringToUlong(minRaiseChips);
		maxValue = Utils.ConvertChipsStringToUlong(maxRaiseChips);
		
		if (maxValue > minValue) {
			// The step count is the number of whole steps in the range. For example, min 100, max
			// 1000 and step 200 give 900/200 = 4. A range smaller than one step, or a max not
			// above min, falls back to 2 steps.
			int num = (int)((maxValue - minValue) / stepValue);
			if (num == 0) {
				sliderCustomRaise.numberOfSteps = 2;
			}
			else {
				sliderCustomRaise.numberOfSteps = num;
			}
		}
		else {
			sliderCustomRaise.numberOfSteps = 2;
		}
		
		// The label starts at the minimum, formatted by the shared chip formatter.
		currentRaiseBarChips = minValue.ToString();
		labelRaiseBar.text = "$" + Utils.ConvertChipsStringToString(currentRaiseBarChips, 5);
	}
	
	public void OnChangeCustomRaiseBar() {
		int num = 0;
		// At the top of the slider the amount is the full maximum and the label reads "ALL IN",
		// whether or not the maximum lies on the step grid.
		if (sliderCustomRaise.value == 1) {
			num = (int)(sliderCustomRaise.value * sliderCustomRaise.numberOfSteps - 1);
			currentRaiseBarChips = maxValue.ToString();
			labelRaiseBar.text = "ALL IN";
			GameObject.Find("SoundsManager").GetComponent<SoundsManager>().PlayAudioRaiseMax();
		}
		else {
			// The slider value times the step count gives the step index. For example, value 0.5
			// with 4 steps gives num 2, so the amount is min + 2 × step, e.g. 100 + 400 = 500.
			num = (int)(sliderCustomRaise.value * sliderCustomRaise.numberOfSteps);
			currentRaiseBarChips = (minValue + stepValue * Convert.ToUInt64(num)).ToString();
			labelRaiseBar.text = "$" + Utils.ConvertChipsStringToString(currentRaiseBarChips, 5);
			
			if (audioLock) {
				audioLock = false;
			}
			else {
				GameObject.Find("SoundsManager").GetComponent<SoundsManager>().PlayAudioProgress();
			}
		}

		// At the maximum, plus and max are dimmed to alpha about 0.26 and their colliders turned
		// off. At the minimum, minus and min are dimmed and disabled. Anywhere between, all four
		// stay active.
		if (sliderCustomRaise.value == 1) {
			objBtnPlus.GetComponent<UISprite>().color = new Color(1, 1, 1, 0.25882354f);
			objBtnPlus.GetComponent<BoxCollider2D>().enabled = false;
			objBtnMinus.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
			objBtnMinus.GetComponent<BoxCollider2D>().enabled = true;
			objBtnMax.GetComponent<UISprite>().color = new Color(1, 1, 1, 0.25882354f);
			objBtnMax.GetComponent<BoxCollider2D>().enabled = false;
			objBtnMin.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
			objBtnMin.GetComponent<BoxCollider2D>().enabled = true;
		}
		else if (sliderCustomRaise.value == 0) {
			objBtnPlus.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
			objBtnPlus.GetComponent<BoxCollider2D>().enabled = true;
			objBtnMinus.GetComponent<UISprite>().color = new Color(1, 1, 1, 0.25882354f);
			objBtnMinus.GetComponent<BoxCollider2D>().enabled = false;
			objBtnMax.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
			objBtnMax.GetComponent<BoxCollider2D>().enabled = true;
			objBtnMin.GetComponent<UISprite>().color = new Color(1, 1, 1, 0.25882354f);
			objBtnMin.GetComponent<BoxCollider2D>().enabled = false;
		}
		else {
			objBtnPlus.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
			objBtnPlus.GetComponent<BoxCollider2D>().enabled = true;
			objBtnMinus.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
			objBtnMinus.GetComponent<BoxCollider2D>().enabled = true;
			objBtnMax.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
			objBtnMax.GetComponent<BoxCollider2D>().enabled = true;
			objBtnMin.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
			objBtnMin.GetComponent<BoxCollider2D>().enabled = true;
		}
	}
}
