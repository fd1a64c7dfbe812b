/*
 * Fetches notices from the server and puts each notice's image into one of the texture slots,
 * keeping its link in urlList at the same index. The popup opens only from the fetch reply, and
 * only when at least one notice fits a slot. A tap on a slot opens that slot's link. The
 * do-not-show checkbox switches between storing today's date and 0/0/0, in both the encrypted
 * prefs and Config.SETTING.NOTICE_TIME.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AvoEx;
using SimpleJson;
public class PopupNotice : MonoBehaviour
{
    CommonPopupScript comm;

    public UITexture[] textureNoticeList;

    // Checkbox
    public GameObject objDoNotShow;
    public GameObject objCheckBtn;

    /// <summary>
    /// One link per displayed notice, in the same order as textureNoticeList; it is rebuilt on
    /// every fetch.
    /// </summary>
    public List<string> urlList;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void GetNotice()
    {
        PumpJackManager.socket.request(Config.ROUTE_GET_NOTICE, null, (obj) => {

            JsonClass.Notice[] notice = EasyJSON.Serializer.Deserialize<JsonClass.Notice[]>(obj);

            urlList = new List<string>();
            if (notice != null)
            {
                // The loop stops at whichever is shorter, the notice array or the texture slots.
                // With no notices nothing opens and urlList stays empty.
                for (int i = 0; i < notice.Length && i < textureNoticeList.Length; i++)
                {
                    // comm is first assigned here, and OpenPopup runs once per displayed notice.
                    comm = GetComponent<CommonPopupScript>();
                    comm.OpenPopup();

                    // Index i goes into textureNoticeList; notices past its slots are not shown.
                    StartCoroutine(Utils.SetImage(notice[i].img, textureNoticeList[i]));
                    urlList.Add(notice[i].url);
                }
            }
        });
    }

    /// <summary>
    /// Only requests the notices; the popup becomes visible in the reply handler.
    /// </summary>
    public void OpenPopup()
    {
        GetNotice();
    }

    public void ClosePopup()
    {
        // Looks up comm again, because GetNotice assigns it only when a notice was shown.
        comm = GetComponent<CommonPopupScript>();
        comm.ClosePopup();
    }

    public void OnClickNotice(GameObject obj)
    {
        // The slot names TextureNotice1 to TextureNotice4 map to urlList indexes 0 to 3. The count
        // check skips slots with no notice; with two notices, a tap on TextureNotice3 does
        // nothing. An empty link is also skipped.
        switch (obj.name)
        {
            case "TextureNotice1":
                if (urlList.Count>0 && urlList[0] != string.Empty)
                {
                    Application.OpenURL(urlList[0]);
                }
                break;

            case "TextureNotice2":
                if (urlList.Count > 1 && urlList[1] != string.Empty)
                {
                    Application.OpenURL(urlList[1]);
                }
                break;

            case "TextureNotice3":
                if (urlList.Count > 2 && urlList[2] != string.Empty)
                {
                    Application.OpenURL(urlList[2]);
                }
                break;

            case "TextureNotice4":
                if (urlList.Count > 3 && urlList[3] != string.Empty)
                {
                    Application.OpenURL(urlList[3]);
                }
                break;
        }

    }

    /// <summary>
    /// objCheckBtn's active state serves as the checkbox. When checked, a click resets the stored
    /// value to 0/0/0 and unchecks it; when unchecked, a click stores today's local date and checks
    /// it.
    /// </summary>
    public void OnClickDoNotShow()
    {
        // uncheck
        if (objCheckBtn.activeSelf)
        {
            EncryptPrefs.SetString("NOTICE", "0/0/0");
            Config.SETTING.NOTICE_TIME = "0/0/0";

            objCheckBtn.SetActive(false);
        }
        // check
        else
        {
            // Local date written as year/month/day with no zero padding.
            string cutOffTime = DateTime.Now.Year + "/" +
                                DateTime.Now.Month + "/" +
                                DateTime.Now.Day;

            EncryptPrefs.SetString("NOTICE", cutOffTime);
            Config.SETTING.NOTICE_TIME = cutOffTime;

            objCheckBtn.SetActive(true);
        }
    }
}
