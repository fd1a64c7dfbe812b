/*
 * Lets the user choose a buy-in for a stake with a 0–100 step slider and plus and minus buttons,
 * then asks the server to seat them. OpenPopup must run first: it stores the stake and speed and
 * caches the CommonPopupScript that ClosePopup and OnClickBuyIn use. Slider changes and button
 * clicks all go through SetBuyIn, which keeps currentStep, buyInChips and the Buy In button's
 * visibility in step. OnClickBuyIn sends buyInChips with the two auto options, whose checkmarks
 * and flags are toggled together.
 */
using UnityEngine;
using SimpleJson;

public class PopupBuyIn : MonoBehaviour {
    public delegate void MyEventListener();
    public MyEventListener eventListener;

    CommonPopupScript comm;
    public UILabel labelBuyIn;
    public UILabel labelBalance;
    public UISlider slider;
    public UISprite sliderForeground;
    public GameObject objCheckAutoReBuy;
    public GameObject objCheckAutoTopOff;
    public GameObject objBuyInBtn;
    public GameObject objBtnMinus;
    public GameObject objBtnPlus;

    /// <summary>
    /// The toggle handlers flip these flags based on each checkmark's visibility, so flag and
    /// checkmark agree only if both start in the same state.
    /// </summary>
    bool isAutoRebuy = true;
    bool isAutoTopOff = true;

    public JsonClass.StakesInfo stakeInfo;

    string buyInChips;
    private int currentStep;
    string speed;
    /// <summary>
    /// Only the first OnChangeSlider call is silent; nothing in this class sets it back to true.
    /// </summary>
    bool audioLock = true;

	void Start () {
	
	}
	
	void Update () {
        slider.ForceUpdate();
	}

    public void OpenPopup(JsonClass.StakesInfo _stakeInfo, string _speed)
    {
        comm = this.GetComponent<CommonPopupScript>();
        comm.OpenPopup();

        stakeInfo = _stakeInfo;
        speed = _speed;

        slider.numberOfSteps = 100;

        labelBalance.text = Localization.Get("Translation_8");

        labelBalance.text = labelBalance.text + "$" + Utils.ConvertChipsStringToString(Config.USER.chips, 14);

        // Starts at the minimum buy-in; SetBuyIn(0) sets the amount directly instead of relying on
        // the slider event.
        slider.value = 0;
        SetBuyIn(0);
    }

    public void ClosePopup()
    {
        comm.ClosePopup();
    }

    public void OnChangeSlider()
    {
        if(audioLock == true)
        {
            audioLock = false;
        }
        else
        {
            GameObject.Find("SoundsManager").GetComponent<SoundsManager>().PlayAudioProgress();
        }

        int step = 0;

        // Truncates the slider position to a whole step; for example, 0.505 gives 50.
        if(slider.value == 1)
        {
            step = (int)((slider.value) * slider.numberOfSteps);
        }
        else
        {
            step = (int)((slider.value) * slider.numberOfSteps);
        }

        SetBuyIn(step);

        // At either end, the button that would leave the 0–1 range is dimmed to alpha 66/255 and
        // loses its collider; in between, both buttons are active.
        if (slider.value == 1)
        {
            objBtnPlus.GetComponent<UISprite>().color = new Color(192/255f, 206/255f, 220/255f, 66/255f);
            objBtnPlus.GetComponent<BoxCollider2D>().enabled = false;

            objBtnMinus.GetComponent<UISprite>().color = new Color(192 / 255f, 206 / 255f, 220 / 255f, 255 / 255f);
            objBtnMinus.GetComponent<BoxCollider2D>().enabled = true;
        }
        else if(slider.value == 0)
        {
            objBtnPlus.GetComponent<UISprite>().color = new Color(192 / 255f, 206 / 255f, 220 / 255f, 255 / 255f);
            objBtnPlus.GetComponent<BoxCollider2D>().enabled = true;

            objBtnMinus.GetComponent<UISprite>().color = new Color(192 / 255f, 206 / 255f, 220 / 255f, 66 / 255f);
            objBtnMinus.GetComponent<BoxCollider2D>().enabled = false;
        }
        else
        {
            objBtnPlus.GetComponent<UISprite>().color = new Color(192 / 255f, 206 / 255f, 220 / 255f, 255 / 255f);
            objBtnPlus.GetComponent<BoxCollider2D>().enabled = true;

            objBtnMinus.GetComponent<UISprite>().color = new Color(192 / 255f, 206 / 255f, 220 / 255f, 255 / 255f);
            objBtnMinus.GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    public void SetBuyIn(int step)
    {
        // Amount = buyinMin + step × (buyinMax − buyinMin) / 100, using ulong integer division.
        // For example, min 1000 and max 10050 give 5525 at step 50 and the exact max at step 100.
        // A max below the min would wrap around.
        currentStep = step;

        ulong diff = Utils.ConvertChipsStringToUlong(stakeInfo.buyinMax) - Utils.ConvertChipsStringToUlong(stakeInfo.buyinMin);

        buyInChips = (Utils.ConvertChipsStringToUlong(stakeInfo.buyinMin) + (diff * (ulong)step / 100))+"";

        labelBuyIn.text = "$" + Utils.ConvertChipsStringToString(buyInChips, 14);

        // A buy-in above the user's chips turns the bar red and hides the Buy In button, so only
        // an affordable amount can be sent.
        if (Utils.ConvertChipsStringToUlong(Config.USER.chips) < Utils.ConvertChipsStringToUlong(buyInChips))
        {
            sliderForeground.color = new Color(255/255f, 0/255f,0/255f);
            objBuyInBtn.SetActive(false);
        }
        else
        {
            sliderForeground.color = new Color(0 / 255f, 253 / 255f, 254/255f);
            objBuyInBtn.SetActive(true);
        }
    }

    public void OnClickMinus()
    {
        // currentStep, not the slider value, keeps the buttons within 0–100; the slider is nudged
        // by 0.0101 alongside it.
        if (currentStep != 0)
        {
            SetBuyIn(currentStep - 1);
            slider.value = slider.value - 0.0101f;
        }
    }

    public void OnClickPlus()
    {
        if (currentStep != 100)
        {
            SetBuyIn(currentStep + 1);
            slider.value = slider.value + 0.0101f;
        }
    }

    /// <summary>
    /// Flips the checkmark and the flag together, deciding from the checkmark's current visibility.
    /// </summary>
    public void OnClickAutoReBuy()
    {
        if(objCheckAutoReBuy.activeSelf == true)
        {
            objCheckAutoReBuy.SetActive(false);
            isAutoRebuy = false;
        }
        else
        {
            objCheckAutoReBuy.SetActive(true);
            isAutoRebuy = true;
        }
    }

    public void OnClickAutoTopOff()
    {
        if (objCheckAutoTopOff.activeSelf == true)
        {
            objCheckAutoTopOff.SetActive(false);
            isAutoTopOff = false;
        }
        else
        {
            objCheckAutoTopOff.SetActive(true);
            isAutoTopOff = true;
        }
    }

    public void OnClickBuyIn()
    {
        // The loading overlay opened here is closed on every reply path except a successful scene
        // load.
        comm.PumpJackManager.OpenLoading();

        JsonObject param = new JsonObject();
        param.Add("stakeName", stakeInfo.name);
        param.Add("speed", speed);
        param.Add("buyInAmt", buyInChips);
        param.Add("isRebuy", isAutoRebuy);
        param.Add("isTopOff", isAutoTopOff);

        // Error code "100" shows an info popup. Otherwise a true result loads the game table
        // scene. Any other reply closes the loading overlay.
        PumpJackManager.socket.request(Config.ROUTE_RCV_SELECTSTAKE, param, (obj) =>
        {
            object result = false;
            object errorCode = string.Empty;
            // The reply must be a JSON object, or this cast throws.
            JsonObject root = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);

            if (root.TryGetValue("errorCode", out errorCode))
            {
            }
            // A missing or null errorCode is null here, so it becomes empty; ToString below then
            // does not throw, and the reply falls to the default case.
            if (errorCode == null)
            {
                errorCode = string.Empty;
            }


            switch (errorCode.ToString())
            {
                case "100":
                    comm.PumpJackManager.CloseLoading();
                    comm.PumpJackManager.OpenPopupInfo(Localization.Get("Popup_Messages_Title"), Localization.Get("Translation_9"), null);
                    break;
                default:

                    if (root.TryGetValue("result", out result))
                    {

                        // The cast throws if result is present but not a boolean.
                        if ((bool)result == true)
                        {
                            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Scene2_GameTable");
                        }
                        else
                        {
                            comm.PumpJackManager.CloseLoading();
                        }
                    }
                    else
                    {
                        //에러
                        comm.PumpJackManager.CloseLoading();
                    }
                    break;
            }
        });

    }
}
