/*
 * Shows and hides itself by handing each call to the CommonPopupScript on the same object.
 */
using UnityEngine;

public class PopupAdv : MonoBehaviour {
    CommonPopupScript comm;

    void Start () {
	
	}
	
	void Update () {
	
	}

    public void OpenPopup()
    {
        comm = this.GetComponent<CommonPopupScript>();
        comm.OpenPopup();
    }

    public void ClosePopup()
    {
        comm = this.GetComponent<CommonPopupScript>();
        comm.ClosePopup();
    }
}
