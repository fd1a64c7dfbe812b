/*
 * Confirms leaving. OpenPopup opens the shared popup, plays a button sound, and shows the leave
 * label inside a game or the exit label otherwise. isOpened blocks reopening until ClosePopup
 * runs. Confirming returns to the lobby when the game table scene is active, and quits the app
 * otherwise.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PopupExit : MonoBehaviour {
	
	// Popup
	CommonPopupScript comm;

    /// <summary>
    /// Keeps repeated OpenPopup calls from reopening the popup or replaying the sound until
    /// ClosePopup clears it.
    /// </summary>
    bool isOpened = false;
	
	/* Label & Sprite */
	// Button
	public GameObject objExitLabel;
    public GameObject objLeaveLabel;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	#region STEP 2: [Popup Open]
	public void OpenPopup(bool isIngame) {
        if (!isOpened)
        {
            // Open Popup
            comm = GetComponent<CommonPopupScript>();
            comm.OpenPopup();
            GameObject.Find("SoundsManager").GetComponent<SoundsManager>().PlayAudioBtn();
            isOpened = true;

            // Both labels are hidden first, so exactly one is shown afterwards.
            objExitLabel.SetActive(false);
            objLeaveLabel.SetActive(false);
            if (isIngame)
            {
                objLeaveLabel.SetActive(true);
            }
            else
            {
                objExitLabel.SetActive(true);
            }
        }
	}
	#endregion
	
	#region STEP 3: [Popup Close]
	public void ClosePopup() {
		comm = GetComponent<CommonPopupScript>();
		comm.ClosePopup();
        isOpened = false;
    }
	#endregion
	
	#region STEP 4: [Event Listener]
	public void OnClickYes()
    {
        if (SceneManager.GetActiveScene().name.Equals("Scene2_GameTable"))
        {
            // comm is set only by OpenPopup or ClosePopup, so one of them must have run first.
            comm.PumpJackManager.GameManager.OnClickMenuLobby();
        }
        else
        {
            Application.Quit();
        }
	}
	#endregion
}
