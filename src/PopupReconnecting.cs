using UnityEngine;

/// <summary>
/// Notice shown while the connection is restored.
/// </summary>
public class PopupReconnecting : MonoBehaviour {
	CommonPopupScript comm;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OpenPopup () {
		comm = GetComponent<CommonPopupScript> ();
		comm.OpenPopup ();
	}

	public void ClosePopup () {
		// comm is fetched again here so the popup can close even when OpenPopup never ran on this
		// instance.
		comm = GetComponent<CommonPopupScript> ();
		comm.ClosePopup ();
	}
}
