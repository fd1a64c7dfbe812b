/*
 * Shows a title and message through the shared popup script and runs an optional callback once the
 * popup is closed.
 */
using UnityEngine;

public class PopupInfo : MonoBehaviour {

	private CommonPopupScript comm;

	public UILabel labelTitle;
	public UILabel labelConetext;
	
	private EventDelegate.Callback cb;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OpenPopup(string title, string context, EventDelegate.Callback callBack){

		comm = GetComponent<CommonPopupScript>();
		comm.OpenPopup();

		labelTitle.text = title;
		labelConetext.text = context;
		cb = callBack;
	}

	public void ClosePopup(){
		comm = GetComponent<CommonPopupScript>();
		comm.ClosePopup();

		// The callback stays stored, so a later close with no new OpenPopup runs it again.
		if(cb != null){
			cb();
		}
	}
}
