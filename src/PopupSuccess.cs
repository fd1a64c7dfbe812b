/*
 * Shows a reward-result popup whose title, chip line and footer message depend on a one-letter
 * type code and a VIP point count. OpenPopup activates the object, plays the win sound and the
 * slide-in. When the slide ends, it moves the chip and message boxes in, and the chip box
 * finishing replays the back-light rotation. ClosePopup reverses the slide; when that ends, it
 * hides the object and returns the sub-tweens and back-light alphas to their start so the next
 * opening looks the same.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PopupSuccess : MonoBehaviour {

	public delegate void MyEventListener();
	public MyEventListener eventListener;

	public UILabel labelTitle;
	public UILabel labelChips;
	public UILabel labelMsg;

	public TweenRotation twRotBackLight;
	public TweenAlpha twAlpBackLight1;
	public TweenAlpha twAlpBackLight2;
	public TweenPosition twPosChipBox;
	public TweenPosition twPosMsgBox;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Types P and S show selectedChips x bonusRate = resultChips, while L, W, C, M and D show only
	/// +resultChips. Any other code leaves the title and chip labels as they were. Only P and S use
	/// selectedChips and bonusRate.
	/// </summary>
	public void OpenPopup(string type, string title, string selectedChips, string bonusRate, string resultChips, int vipPoint){
		Utils.Vibrate ();

		GameObject.Find ("SoundsManager").GetComponent<SoundsManager> ().PlayAudioWon ();

		gameObject.SetActive (true);

		GetComponent<TweenPosition> ().SetOnFinished (() => {
			twPosChipBox.SetOnFinished (() => {
				twRotBackLight.PlayForward ();
			});

			twPosChipBox.PlayForward ();
			twPosMsgBox.PlayForward ();
		});
		GetComponent<TweenPosition> ().PlayForward ();
		// Rotation starts now as well; the chip box callback plays it again later.
		twRotBackLight.PlayForward ();

		if (type.Equals ("P")) {
			labelTitle.text = Localization.Get ("Text_PurchaseSuccessful");
			labelChips.text = "$" + Utils.ConvertChipsStringToString (selectedChips, 10) + " x " + bonusRate + " = $" + Utils.ConvertChipsStringToString (resultChips, 10);
		} else if (type.Equals ("L")) {
			labelTitle.text = title;
			labelChips.text =  "+$" + Utils.ConvertChipsStringToString (resultChips, 10);
		} else if(type.Equals("S")){
			labelTitle.text = Localization.Get ("Text_YouWon");
			labelTitle.text = labelTitle.text.Replace ("%n", Utils.ConvertChipsStringToString (resultChips, 10));

			labelChips.text = "$" + Utils.ConvertChipsStringToString (selectedChips, 10) + " x " + bonusRate + " = $" + Utils.ConvertChipsStringToString (resultChips, 10);
		} else if (type.Equals ("W")) {
			labelTitle.text = Localization.Get ("Text_Adv_ThankYouMent");
			labelChips.text =  "+$" + Utils.ConvertChipsStringToString (resultChips, 10) + " CHIPS!";
		} else if(type.Equals("C")){
			labelTitle.text = Localization.Get ("Text_YouWon");
			labelTitle.text = labelTitle.text.Replace ("%n", Utils.ConvertChipsStringToString (resultChips, 10));

			labelChips.text =  "+$" + Utils.ConvertChipsStringToString (resultChips, 10) + " CHIPS!";
		} else if(type.Equals("M")){
			labelTitle.text = Localization.Get ("Text_Mission_Ment");
			labelTitle.text = labelTitle.text.Replace ("%n", Utils.ConvertChipsStringToString (resultChips, 10));

			labelChips.text = "+$" + Utils.ConvertChipsStringToString (resultChips, 10) + " CHIPS!";
		} else if (type.Equals ("D")) {
			labelTitle.text = Localization.Get ("Popup_Messages_DailyBonus");
			labelTitle.text = labelTitle.text.Replace ("%n", Utils.ConvertChipsStringToString (resultChips, 10));

			labelChips.text = "+$" + Utils.ConvertChipsStringToString (resultChips, 10) + " CHIPS!";
		}

		// With no VIP points, W, M and D say chips will arrive, C uses a localized line, and the
		// rest show the user's VIP level. With points, W, C, M and D say chips will arrive, and
		// the rest show the gain; for example, 5 gives "+5 VIP POINT".
		if (vipPoint == 0) {
			if (type.Equals ("W") || type.Equals("M") || type.Equals("D")) {
				labelMsg.text = "CHIPS WILL ARRIVE SHORTLY";
			} else if(type.Equals("C")){
				labelMsg.text = Localization.Get ("Translation_12");
			} else {
				labelMsg.text = Config.USER.vipLevel.ToUpper () + " STATUS BENEFITS";
			}
		} else {

			if (type.Equals ("W") || type.Equals("C") || type.Equals("M") || type.Equals("D")) {
				labelMsg.text = "CHIPS WILL ARRIVE SHORTLY";
			} else {
				labelMsg.text = "+" + vipPoint + " VIP POINT";
			}
		}
	}

	public void ClosePopup(){
		// Skipped when hidden, so closing an inactive popup neither plays a tween nor refreshes
		// the lobby.
		if (gameObject.activeSelf) {
			GetComponent<TweenPosition> ().SetOnFinished (() => {
				gameObject.SetActive (false);
				twPosChipBox.ResetToBeginning();
				twPosMsgBox.ResetToBeginning();
				twAlpBackLight1.ResetToBeginning();
				twAlpBackLight2.ResetToBeginning();
				// The back-light alphas are restored to 1 and 0.6 so the fade starts from them on
				// the next opening.
				twAlpBackLight1.GetComponent<UISprite> ().alpha = 1f;
				twAlpBackLight2.GetComponent<UISprite> ().alpha = 0.6f;

				if (SceneManager.GetActiveScene ().name.Equals ("Scene1_Lobby")) {
					GameObject.Find ("LobbyManager").GetComponent<LobbyManager> ().RefreshLobbyInfo (true, null);
				}
			});
			GetComponent<TweenPosition> ().PlayReverse ();
		}
	}

	public void OnFinishedAnimation(){

	}

	public void OnClickAny(){
		// The rotation is reset before the slide-out starts.
		twRotBackLight.ResetToBeginning();
		ClosePopup ();
	}
}
