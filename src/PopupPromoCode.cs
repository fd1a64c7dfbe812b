/*
 * Runs a promo-code popup. OpenPopup shows the input group with a localized prompt,
 * OnClickEnterCode opens the on-screen keyboard, Update copies a non-blank submission into
 * labelCode, and OnClickPromoConfirm sends it through CheckPromoCode. On a manual check, the reply
 * switches to the output group with a success or error message; otherwise it only opens the chip
 * reward popup.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJson;

public class PopupPromoCode : MonoBehaviour {
	public delegate void MyEventListener();
	public MyEventListener eventListener;

	CommonPopupScript comm;

	public GameObject objGroupInput;
	public GameObject objGroupOutput;

	public UILabel labelCode;
	public UILabel labelOutput;

	public TouchScreenKeyboard keyboard;

	public LobbyManager LobbyManager;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (keyboard != null && keyboard.done) {
			string code = keyboard.text.Trim ();
			if (code != string.Empty) {
				// The label keeps the untrimmed text, and that is what gets sent on confirm.
				labelCode.text = keyboard.text;
				keyboard = null;
			} 
		}
	}

	public void OpenPopup () {
		comm = GetComponent<CommonPopupScript> ();
		comm.OpenPopup ();

		// The label first holds a localized prompt; confirming it untouched sends nothing.
		labelCode.text = Localization.Get ("Translation_13");

		objGroupInput.SetActive (true);
		objGroupOutput.SetActive (false);
	}

	public void ClosePopup () {
		comm.ClosePopup ();
	}

	public void OnClickEnterCode () {
		keyboard = TouchScreenKeyboard.Open (string.Empty, TouchScreenKeyboardType.Default, false, false, false);
	}

	public void OnClickPromoConfirm () {
		// A blank label or the untouched prompt are both rejected, so nothing is sent and no
		// loading overlay opens.
		if (!labelCode.text.Equals (string.Empty) && !labelCode.text.Equals (Localization.Get ("Translation_13"))) {
			comm.PumpJackManager.OpenLoading ();

			CheckPromoCode (labelCode.text, true);
		}
	}

	/// <summary>
	/// isManual is true from the confirm button. With false, the reply skips the overlay and
	/// messages and only shows a reward, so it does not depend on comm having been set by
	/// OpenPopup.
	/// </summary>
	public void CheckPromoCode (string promoCode, bool isManual) {
		JsonObject jsonObject_send = new JsonObject ();
		jsonObject_send.Add ("code", promoCode);
		
		PumpJackManager.socket.request (Config.ROUTE_RCV_PROMOCODE, jsonObject_send, delegate(string obj) {
			JsonObject jsonObject = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);
			object result;
			object amount;
			object errorCode;
			jsonObject.TryGetValue("result", out result);
			jsonObject.TryGetValue("errorCode", out errorCode);
			jsonObject.TryGetValue("amt", out amount);
			// A missing key gives null here: no result counts as false, no amt as 0.
			if (result == null) result = false;
			if (errorCode == null) errorCode = string.Empty;
			if (amount == null) amount = "0";

			if (isManual) {
				comm.PumpJackManager.CloseLoading ();
				if((bool)result) {
					objGroupInput.SetActive (false);
					objGroupOutput.SetActive (true);
					labelOutput.text = Localization.Get ("Translation_12");
					// Refreshes the lobby data after a successful redemption.
					comm.PumpJackManager.LobbyManager.RefreshLobbyInfo(true, null);

					string chips = amount.ToString();

					// The reward popup opens only for a non-empty amount other than "0": amt 500
					// shows it, while a missing amt, defaulted to "0", does not.
					if (chips != string.Empty && chips != "0") {
						LobbyManager.PumpJackManager.PopupSuccess.OpenPopup ("C", string.Empty, string.Empty, string.Empty, chips, 0);
					}
				} else {
					labelOutput.text = string.Empty;

					objGroupInput.SetActive (false);
					objGroupOutput.SetActive (true);
					// Codes 501 to 503 each map to their own localized message; any other code
					// leaves the output label empty.
					switch (errorCode.ToString ()) {
					case "501":
						labelOutput.text = Localization.Get ("Translation_14");
						break;
					case "502":
						labelOutput.text = Localization.Get ("Translation_15");
						break;
					case "503":
						labelOutput.text = Localization.Get ("Translation_16");
						break;
					default :
						break;
					}
				}
			}else{
				string chips = amount.ToString();
				
				if (chips != string.Empty && chips != "0") {
					LobbyManager.PumpJackManager.PopupSuccess.OpenPopup ("C", string.Empty, string.Empty, string.Empty, chips, 0);
				}
			}
		});
	}
}
