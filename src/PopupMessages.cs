/*
 * Shows server messages in two tabs, gifts and friend requests, both drawn from one shared list.
 * Every tab switch fetches the whole list again. GetMessage then rebuilds only the grid named by
 * its whoCalled argument, choosing rows by category: 0 for friend requests, anything else for
 * gifts. existGift and existReq record whether the last rebuild added any row, and they decide
 * whether the empty-state or action widgets are shown. The collect-all and accept-all buttons send
 * one bulk request, then fetch the list again and refresh the lobby.
 */
using UnityEngine;

public class PopupMessages : MonoBehaviour
{
    public MyEventListener eventListener;

    CommonPopupScript comm;

    public CommonTabScript tabCollect;
    public CommonTabScript tabFriendReq;

    public UIGrid gridCollect;
    public UIGrid gridFriendReq;

    public GameObject objNoMessage;
    public GameObject objNoFriendReq;
    public GameObject objYouGet;
    public GameObject objCollectAllBtn;
    public GameObject objAcceptAllBtn;

    public UISprite spriteVipLevel;

    public PrefabGiftScript prefabGiftItem;
    public PrefabFriendReqScript prefabFriendReqItem;

    /// <summary>
    /// Last fetched messages of both kinds, or null when the server answered {}.
    /// </summary>
    JsonClass.MessageItem[] messageList;

    // Parent Popup
    public LobbyManager LobbyManager;

    // Child Popup
    public PopupPlayerInfo PopupPlayerInfo;

    /// <summary>
    /// GetMessage resets these before each request, and SetGift or SetFriendReq sets one to true
    /// when it adds at least one row.
    /// </summary>
    bool existGift;
    bool existReq;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// whoCalled picks the grid to rebuild: chipCollect runs SetGift, friendReq runs SetFriendReq,
    /// and any other value only refreshes messageList.
    /// </summary>
    public void GetMessage(string whoCalled)
    {
        existGift = false;
        existReq = false;

        // Relies on comm having been assigned by OpenPopup.
        comm.PumpJackManager.OpenLoading();

        PumpJackManager.socket.request(Config.ROUTE_GET_MESSAGE, null, (obj) => {
            comm.PumpJackManager.CloseLoading();

            if (!obj.Equals("{}"))
            {
                messageList = EasyJSON.Serializer.Deserialize<JsonClass.MessageItem[]>(obj);
            }
            else
            {
                messageList = null;
            }

            if (whoCalled.Equals("chipCollect"))
            {
                SetGift();
            } else if (whoCalled.Equals("friendReq"))
            {
                SetFriendReq();
            }
        });
    }

    public void SetGift()
    {
        Utils.ClearGridList(gridCollect.gameObject);

        if (messageList != null)
        {
            for (int i = 0; i < messageList.Length; i++)
            {
                // Every message whose category does not equal 0 is a gift and SetFriendReq takes
                // the rest, so each message lands in exactly one of the two grids.
                if (!messageList[i].category.Equals(0) )
                {
                    existGift = true;

                    GameObject giftEntry = NGUITools.AddChild(gridCollect.gameObject, prefabGiftItem.gameObject);
                    // mailId is set on the row component before SetGiftItem runs, which hands the
                    // row the lobby, this popup, the player-info popup and the message.
                    giftEntry.GetComponent<PrefabGiftScript>().mailId = messageList[i].mailId;
                    giftEntry.GetComponent<PrefabGiftScript>().SetGiftItem(LobbyManager, 
                                                                           GetComponent<PopupMessages>(),                                
                                                                           PopupPlayerInfo, 
                                                                           messageList[i]);
                    
                }
                
            }

            gridCollect.Reposition();
        }

        // With gifts, the VIP badge uses vip_ plus the lowercased vipLevel (a level of Gold gives
        // vip_gold), and the collect-all button replaces the no-message text. Without gifts, the
        // reverse applies.
        if (existGift)
        {
            spriteVipLevel.spriteName = "vip_" + Config.USER.vipLevel.ToLower();
            spriteVipLevel.gameObject.SetActive(true);

            objYouGet.SetActive(true);
            objNoMessage.SetActive(false);
            objCollectAllBtn.SetActive(true);
        }
        else
        {
            spriteVipLevel.gameObject.SetActive(false);

            objYouGet.SetActive(false);
            objNoMessage.SetActive(true);
            objCollectAllBtn.SetActive(false);
        }
    }

    public void SetFriendReq()
    {
        Utils.ClearGridList(gridFriendReq.gameObject);

        if (messageList != null)
        {
            for (int i = 0; i < messageList.Length; i++)
            {
                // Category 0 entries become friend request rows built from the sender's userInfo.
                if (messageList[i].category.Equals(0))
                {
                    existReq = true;

                    GameObject friendReq = NGUITools.AddChild(gridFriendReq.gameObject, prefabFriendReqItem.gameObject);
                    friendReq.GetComponent<PrefabFriendReqScript>().mailId = messageList[i].mailId;
                    friendReq.GetComponent<PrefabFriendReqScript>().SetFriendReqItem(LobbyManager, 
                                                                                     GetComponent<PopupMessages>(),
                                                                                     PopupPlayerInfo,
                                                                                     messageList[i].userInfo.userId,
                                                                                     messageList[i].userInfo.fbId,
                                                                                     messageList[i].userInfo.nickName);
                    
                }
            }

            gridFriendReq.Reposition();
        }

        // Accept-all is offered only when at least one request row was added.
        if (existReq)
        {
            objNoFriendReq.SetActive(false);
            objAcceptAllBtn.SetActive(true);
        }
        else
        {
            objNoFriendReq.SetActive(true);
            objAcceptAllBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Assigns comm, then opens the collect tab, which starts the first fetch.
    /// </summary>
    public void OpenPopup()
    {
        comm = GetComponent<CommonPopupScript>();
        comm.OpenPopup();

        OnClickTabCollect();
    }

    public void ClosePopup()
    {
        comm.ClosePopup();
    }

    public void OnClickTabCollect()
    {
        tabCollect.OnTab();
        tabFriendReq.OffTab();

        GetMessage("chipCollect");
    }

    public void OnClickTabFriendReq()
    {
        tabCollect.OffTab();
        tabFriendReq.OnTab();

        GetMessage("friendReq");
    }
    
    /// <summary>
    /// Receives all chip gifts in one request; the reply body is not read.
    /// </summary>
    public void OnClickCollectAll()
    {
        SimpleJson.JsonObject data = new SimpleJson.JsonObject();
        data.Add("type", "chips");
        
        PumpJackManager.socket.request(Config.ROUTE_RCV_ALLMESSAGE, data, (obj) =>
        {
            // Fetches the list again so SetGift redraws from the server's data, then refreshes the
            // lobby.
            GetMessage("chipCollect");
            LobbyManager.RefreshLobbyInfo(true, null);

            // The panels are set to the empty state here. When the GetMessage reply reaches
            // SetGift, it sets them again from the returned list.
            existGift = false;

            if (existGift)
            {
                spriteVipLevel.spriteName = "vip_" + Config.USER.vipLevel.ToLower();
                spriteVipLevel.gameObject.SetActive(true);

                objYouGet.SetActive(true);
                objNoMessage.SetActive(false);
                objCollectAllBtn.SetActive(true);
            }
            else
            {
                spriteVipLevel.gameObject.SetActive(false);

                objYouGet.SetActive(false);
                objNoMessage.SetActive(true);
                objCollectAllBtn.SetActive(false);
            }
        });
    }

    /// <summary>
    /// Same flow as OnClickCollectAll, but with type reqFriend for friend requests.
    /// </summary>
    public void OnClickAcceptAll()
    {
        SimpleJson.JsonObject data = new SimpleJson.JsonObject();
        data.Add("type", "reqFriend");

        PumpJackManager.socket.request(Config.ROUTE_RCV_ALLMESSAGE, data, (obj) =>
        {
            GetMessage("friendReq");
            LobbyManager.RefreshLobbyInfo(true, null);

            this.existReq = false;

            if (existReq)
            {
                objNoFriendReq.SetActive(false);
                objAcceptAllBtn.SetActive(true);
            }
            else
            {
                objNoFriendReq.SetActive(true);
                objAcceptAllBtn.SetActive(false);
            }
        });
    }

    public delegate void MyEventListener();
}
