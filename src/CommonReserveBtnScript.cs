/*
 * Toggles a reserve-action button when clicked: it plays the tab sound, shows or hides the reserve
 * image, recolours the label and line, and returns the new state.
 */
using UnityEngine;

public class CommonReserveBtnScript : MonoBehaviour
{
	public GameObject reserveImg;
	public UILabel labelText;
	public UILabel labelText2;
	public UISprite spriteLine;
	
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{

	}

    public bool OnClickBtn()
    {
		GameObject.Find("SoundsManager").GetComponent<SoundsManager>().PlayAudioTab();
		// Turning off sets the label and line to grey (135 of 255 per channel). Only
		// BtnReserveCall also uses labelText2, so only it greys a second label.
		if (reserveImg.activeSelf)
		{
			reserveImg.SetActive(false);
			labelText.color = new Color(135.0f / 255.0f, 135.0f / 255.0f, 135.0f / 255.0f);
			spriteLine.color = new Color(135.0f / 255.0f, 135.0f / 255.0f, 135.0f / 255.0f);
			if (gameObject.name.Equals("BtnReserveCall"))
			{
				labelText2.color = new Color(135.0f / 255.0f, 135.0f / 255.0f, 135.0f / 255.0f);
			}
		}
		else
		{
			reserveImg.SetActive(true);
			// Turning on picks the colour by the object's name: white for the two fold buttons,
			// green for check, and blue for the two call buttons. A name not listed shows the
			// image but keeps its old colours.
			switch(gameObject.name)
			{
				case "BtnReserveFold":
					labelText.color = new Color(1.0f, 1.0f, 1.0f);
					spriteLine.color = new Color(1.0f, 1.0f, 1.0f);
					break;
				case "BtnReserveCheckAndFold":
					labelText.color = new Color(1.0f, 1.0f, 1.0f);
					spriteLine.color = new Color(1.0f, 1.0f, 1.0f);
					break;
				case "BtnReserveCheck":
					labelText.color = new Color(0f, 189.0f / 255.0f, 4.0f / 255.0f);
					spriteLine.color = new Color(0f, 189.0f / 255.0f, 4.0f / 255.0f);
					break;
				case "BtnReserveCall":
					labelText.color = new Color(0f, 155.0f / 255.0f, 1.0f);
					spriteLine.color = new Color(0f, 155.0f / 255.0f, 1.0f);
					labelText2.color = new Color(1.0f, 1.0f, 1.0f);
					break;
				case "BtnReserveCallAny":
					labelText.color = new Color(0f, 155.0f / 255.0f, 1.0f);
					spriteLine.color = new Color(0f, 155.0f / 255.0f, 1.0f);
					break;
			}
		}
		// Returns true after turning on and false after turning off.
		return reserveImg.activeSelf;
    }
}
