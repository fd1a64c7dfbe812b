/*
 * Fills a game-info popup with a table's stakes range, buy-in range and speed, then opens or
 * closes it through the CommonPopupScript on the same object.
 */
using UnityEngine;

public class PopupGameInfo : MonoBehaviour {

    private CommonPopupScript comm;

    public UILabel labelStakes;
    public UILabel labelBuyIn;
    public UILabel labelSpeed;
    
	// Use this for initialization
	void Start () {	

    }
	
	// Update is called once per frame
	void Update () {
	}

    #region Member Functions.

    public void OpenPopup(string minStakes, string maxStakes, string minBuyIn, string maxBuyIn, bool isFast)
    {
        // Fetched on every open and close, so comm is set even if the popup is used before Start
        // runs.
        comm = GetComponent<CommonPopupScript>();
        comm.OpenPopup();

        // Each range reads "$min-$max", with both ends formatted by the same chip conversion.
        labelStakes.text = ("$" + Utils.ConvertChipsStringToString(minStakes, 3) + "-$" + Utils.ConvertChipsStringToString(maxStakes, 3));
        labelBuyIn.text = ("$" + Utils.ConvertChipsStringToString(minBuyIn, 3) + "-$" + Utils.ConvertChipsStringToString(maxBuyIn, 3));

        if (isFast)
        {
            labelSpeed.text = "FAST";
        }
        else
        {            
            labelSpeed.text = "NORMAL";    
        }
    }
    public void ClosePopup()
    {
        comm = GetComponent<CommonPopupScript>();
        comm.ClosePopup();
    }

    #endregion


}
