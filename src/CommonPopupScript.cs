/*
 * Opens and closes a popup through its TweenScale: opening activates the object and plays forward
 * to 0.95 scale, closing plays back and then deactivates.
 */
using UnityEngine;


public class CommonPopupScript : MonoBehaviour {
    public PumpJackManager PumpJackManager;
    void Start () {
	
	}
	
	void Update () {
	
	}

    public void OpenPopup()
    {
        this.gameObject.SetActive(true);
        this.GetComponent<TweenScale>().to = new Vector3(0.95f, 0.95f, 1.0f);
        // Replaces the close handler so finishing the open tween leaves the popup active.
        this.GetComponent<TweenScale>().SetOnFinished(() =>
        {
        });
        this.GetComponent<TweenScale>().PlayForward();
    }

    public void ClosePopup()
    {
        if (this.gameObject.activeSelf)
        {
            this.GetComponent<TweenScale>().SetOnFinished(() =>
            {
                this.gameObject.SetActive(false);
            });
            this.GetComponent<TweenScale>().PlayReverse();
        }
    }
}
