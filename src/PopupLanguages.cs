/*
 * Shows a list of language buttons and highlights the one whose index matches
 * Config.SETTING.LANGUAGE. A click sets Localization.language from the button's name, stores the
 * matching index in Config.SETTING and in EncryptPrefs under LANGUAGE, then redraws the list.
 */
using UnityEngine;

public class PopupLanguages : MonoBehaviour
{
	public delegate void MyEventListener();
	public MyEventListener eventListener;
	
	private CommonPopupScript comm;
	public UISprite[] spriteLanguageList;
	public UILabel[] labelLanguageList;

	void Start() 
	{

	}

	void Update() 
	{

	}

	// 팝업 켜기
	public void OpenPopup()
	{
		comm = GetComponent<CommonPopupScript>();
		comm.OpenPopup();

		SetLanguageList();
	}
	
	// 팝업 끄기
	public void ClosePopup()
	{
		comm.ClosePopup();
	}

	public void SetLanguageList()
	{
		// labelLanguageList is read with the same index as spriteLanguageList, so it must be at
		// least as long.
		for(int i=0; i<spriteLanguageList.Length; i++)
		{
			if(i.Equals(Config.SETTING.LANGUAGE))
			{
				SetOnOffBtn(true, spriteLanguageList[i], labelLanguageList[i]);
			}
			else
			{
				SetOnOffBtn(false, spriteLanguageList[i], labelLanguageList[i]);
			}

			// Every button after the first is hidden, so only index 0 stays visible whatever is
			// selected.
			if(i > 0)
			{
				spriteLanguageList[i].gameObject.SetActive(false);
			}
		}
	}

	public void OnClickLanguage(GameObject obj)
	{
		// A button named BtnRussian sets Localization.language to Russian and stores index 1. A
		// name outside the cases still sets Localization.language but leaves the stored index as
		// it was.
		switch(Localization.language = obj.name.Replace("Btn", string.Empty))
		{
		case "English":
			AvoEx.EncryptPrefs.SetInt("LANGUAGE", 0);
			Config.SETTING.LANGUAGE = 0;
			break;
		case "Russian":
			AvoEx.EncryptPrefs.SetInt("LANGUAGE", 1);
			Config.SETTING.LANGUAGE = 1;
			break;
		case "Portuguese":
			AvoEx.EncryptPrefs.SetInt("LANGUAGE", 2);
			Config.SETTING.LANGUAGE = 2;
			break;
		case "Indonesian":
			AvoEx.EncryptPrefs.SetInt("LANGUAGE", 3);
			Config.SETTING.LANGUAGE = 3;
			break;
		case "Thai":
			AvoEx.EncryptPrefs.SetInt("LANGUAGE", 4);
			Config.SETTING.LANGUAGE = 4;
			break;
		case "Spanish":
			AvoEx.EncryptPrefs.SetInt("LANGUAGE", 5);
			Config.SETTING.LANGUAGE = 5;
			break;
		case "Italian":
			AvoEx.EncryptPrefs.SetInt("LANGUAGE", 6);
			Config.SETTING.LANGUAGE = 6;
			break;
		case "German":
			AvoEx.EncryptPrefs.SetInt("LANGUAGE", 7);
			Config.SETTING.LANGUAGE = 7;
			break;
		}

		SetLanguageList();
	}

	public void SetOnOffBtn(bool tf, UISprite spriteBtn, UILabel labelLabel)
	{
		if(tf)
		{
			spriteBtn.applyGradient = true;
			spriteBtn.color = new Color(1, 1, 1);
			labelLabel.color = new Color(0, 0, 0);
		}
		else
		{
			spriteBtn.applyGradient = false;
			// Unselected buttons get a dark fill with white text, while the selected one is white
			// with black text.
			spriteBtn.color = new Color(33f / 255f, 34f / 255f, 39f / 255f);
			labelLabel.color = new Color(1, 1, 1);
		}
	}
}
