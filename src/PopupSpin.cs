/*
 * Runs a reward-wheel popup and the countdown that gates it. SetSpinTimer and the once-per-second
 * RefreshSpinTimer keep the open button either clickable with a free-spin label or locked behind
 * an hh:mm:ss timer. OpenPopup slides the wheel in. OnClickSpin asks the server for the reward,
 * spins the wheel to the returned index, fades it, then shows the win through PopupSuccess and
 * closes itself. Closing refreshes the lobby when the lobby scene is active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PopupSpin : MonoBehaviour {

	public LobbyManager LobbyManager;
	public UISprite spriteSpinBg;
	public UILabel labelSpinTimer;
	public UILabel labelFreeSpin;
	public GameObject objOpenSpinBtn;
	public GameObject objSpinLabel;
	public GameObject objSpinBtn;

	public TweenRotation tweenRotSpinBg;
	public TweenRotation tweenRotSpinArrow;
	public TweenAlpha tweenAlphaSpinBg;
	public TweenScale tweenScaleSpinBg;
	public TweenScale tweenScaleSpinBtn;

	int spinTotalSecond;
	int spinHour;
	int spinMinute;
	int spinSecond;

	public UILabel[] labelChipList;

	public PopupSuccess PopupSuccess;

	float positionX;
	float positionY;



	// Use this for initialization
	void Start () {
		positionX = objOpenSpinBtn.transform.localPosition.x;
		positionY = objOpenSpinBtn.transform.localPosition.y;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// When true, the button is clickable and pulsing and the free-spin label shows; when false, it
	/// is locked and the countdown label shows.
	/// </summary>
	public void SetOpenSpinBtn(bool tf){
		objOpenSpinBtn.GetComponent<BoxCollider2D> ().enabled = tf;
		objOpenSpinBtn.GetComponent<TweenScale> ().enabled = tf;

		if (tf) {
			labelFreeSpin.gameObject.SetActive (true);
			labelSpinTimer.gameObject.SetActive (false);
		} else {
			labelFreeSpin.gameObject.SetActive (false);
			labelSpinTimer.gameObject.SetActive (true);
		}
	}

	public void OpenPopup(){
		GetComponent<TweenPosition> ().SetOnFinished(() => {
			objSpinLabel.SetActive(true);
		});

		GetComponent<TweenPosition> ().PlayForward ();
		// While the popup is up, the spin button takes clicks and the open button does not.
		objSpinBtn.GetComponent<BoxCollider2D> ().enabled = true;
		objOpenSpinBtn.GetComponent<BoxCollider2D> ().enabled = false;
	}

	public void ClosePopup(){
		objSpinLabel.SetActive(false);

		// The wheel's rotation and fade are reset only after sliding out, so the next opening
		// starts from the first pose.
		GetComponent<TweenPosition> ().SetOnFinished(() => {
			tweenRotSpinBg.ResetToBeginning();
			tweenAlphaSpinBg.ResetToBeginning();
		});
		GetComponent<TweenPosition> ().PlayReverse ();

		if (SceneManager.GetActiveScene ().name.Equals ("Scene1_Lobby")) {
			LobbyManager.RefreshLobbyInfo (true, null);
		}
	}

	public void OnClickSpin(){
		Utils.Vibrate ();

		// The spin button stays off until the next OpenPopup, so one opening allows one spin
		// request.
		objSpinBtn.GetComponent<BoxCollider2D> ().enabled = false;

		PumpJackManager.socket.request(Config.ROUTE_GET_SPINREWARD, null, (obj) => {

			SimpleJson.JsonObject jsonObj = (SimpleJson.JsonObject) SimpleJson.SimpleJson.DeserializeObject(obj);
			object selectedReward,bonusRate,totalReward;
			// A missing key leaves its variable null; the ToString calls in the fade callback rely
			// on the server sending all three reward values.
			if(jsonObj.TryGetValue("selectedReward", out selectedReward)){}
			if(jsonObj.TryGetValue("bonusRate", out bonusRate)){}
			if(jsonObj.TryGetValue("totalReward", out totalReward)){}
			object idx;
			if(jsonObj.TryGetValue("idx", out idx)){}

			// -3600 is ten full turns, and each idx step adds -22.5 degrees, so idx 3 ends at
			// -3667.5.
			tweenRotSpinBg.to = new Vector3 (0, 0, -3600 + System.Convert.ToSingle (idx) * -22.5f);

			// The tweens are chained: when rotation ends, the arrow stops at -90 and the fade
			// starts; when the fade ends, the result is shown and the popup closes.
			tweenRotSpinBg.SetOnFinished(() => {
				tweenRotSpinArrow.enabled = false;
				tweenRotSpinArrow.transform.localRotation = Quaternion.Euler(new Vector3 (0, 0, -90));

				tweenAlphaSpinBg.PlayForward ();
			});

			tweenAlphaSpinBg.SetOnFinished(() => {

				PopupSuccess.OpenPopup ("S", string.Empty, selectedReward.ToString (), bonusRate.ToString (), totalReward.ToString (), 0);

				ClosePopup ();
			});

			tweenRotSpinBg.PlayForward ();
			tweenRotSpinArrow.PlayForward ();

			GameObject.Find ("SoundsManager").GetComponent<SoundsManager> ().PlayAudioSpin ();
		});
	}

	public void SetSpinTimer(int remainTime){
		spinTotalSecond = remainTime;

		// 0 unlocks the button at once.
		if (spinTotalSecond == 0) {
			SetOpenSpinBtn (true);
		} else {
			SetOpenSpinBtn (false);
		}

		// Starting the repeat only when it is not already running keeps a second call from
		// doubling the tick rate.
		if (!IsInvoking ("RefreshSpinTimer")) {
			InvokeRepeating ("RefreshSpinTimer", 0f, 1f);
		}
	}

	public void RefreshSpinTimer(){
		if (spinTotalSecond == 0) {
			CancelInvoke ("RefreshSpinTimer");
			SetOpenSpinBtn (true);
		} else {
			// The count drops before formatting, so the first tick (0 delay) already shows
			// remainTime - 1. For example, 3725 becomes 3724, which is 1 h, 2 min, 4 s.
			spinTotalSecond = spinTotalSecond - 1;

			spinHour = spinTotalSecond / 3600;
			spinMinute = (spinTotalSecond - spinHour * 3600) / 60;
			spinSecond = spinTotalSecond - spinHour * 3600 - spinMinute * 60;

			labelSpinTimer.text = Utils.GetTwoPositionInteger (spinHour) + ":" + Utils.GetTwoPositionInteger (spinMinute) + ":" + Utils.GetTwoPositionInteger (spinSecond);
		}
	}
}
