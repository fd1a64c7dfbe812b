/*
 * Fetches the friend list, orders it, and shows it in pages, with "prev" and "more" rows for
 * moving between them. GetFriendsInfo requests friends behind a loading indicator, moves friends
 * with an empty location to the end, and draws page 0. SetFriends rebuilds the grid for one page.
 * LoadPrev and LoadMore change page and spring the panel back. SuccessSendChip clears canSendChips
 * for a friend. OpenPopup must run first, since it sets comm, which the rest use.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public class PopupFriends : MonoBehaviour {
	
	public MyEventListener eventListener;
	public delegate void MyEventListener();
	
	// Popup
	CommonPopupScript comm;

    /* Label & Sprite */
    public UIGrid gridFriends;
    public GameObject objPanel;
    public GameObject objNoFriends;

    public PrefabFriendsScript prefabFriendsItem;

    // Data
    JsonClass.FriendItem[] friendList;
    JsonClass.FriendItem[] tempFriendList;

    /// <summary>
    /// Decides whether the no-friends object shows. Only GetFriendsInfo resets it; SetFriends sets
    /// it once it adds a row.
    /// </summary>
    bool existFriend = false;

    // page
    int currentPage = 0;

    #region STEP 1: [Initial Settings]
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    #endregion

    #region STEP 2: [Popup Open]
    public void GetFriendsInfo()
    {
        existFriend = false;
        comm.PumpJackManager.OpenLoading();
        PumpJackManager.socket.request(Config.ROUTE_GET_FRIENDS, null, (string obj) =>
        {
            comm.PumpJackManager.CloseLoading();

            // A reply of "{}" means no friends, so friendList is null and the empty state shows.
            if (!obj.Equals("{}"))
            {
                List<JsonClass.FriendItem> noDataList = new List<JsonClass.FriendItem>();

                // Deserializing twice gives friendList its own array of the same length. Reordered
                // entries can then be written into it while tempFriendList is still being read.
                tempFriendList = EasyJSON.Serializer.Deserialize<JsonClass.FriendItem[]>(obj);
                friendList = EasyJSON.Serializer.Deserialize<JsonClass.FriendItem[]>(obj);

                int index = 0;
                // Friends with a location keep their order, and those with an empty one follow in
                // their own order. For example, locations "A", "", "B" give A, B, then the empty
                // one.
                for (int i = 0; i < tempFriendList.Length; i++)
                {
                    if (tempFriendList[i].location.Equals(string.Empty))
                    {
                        noDataList.Add(tempFriendList[i]);
                    }
                    else
                    {
                        friendList[index] = tempFriendList[i];
                        index++;
                    }
                }

                for (int i = 0; i < noDataList.Count; i++)
                {
                    friendList[index] = noDataList[i];
                    index++;
                }
            }
            else
            {
                friendList = null;
            }

            SetFriends(0);
        });
    }
    
    public void SetFriends(int page)
    {
        currentPage = page;
        Utils.ClearGridList(gridFriends.gameObject);
        if (friendList != null)
        {
            // Up to 20 friends fit on one page, with no navigation rows.
            if (friendList.Length <= 20)
            {
                for (int i = 0; i < friendList.Length; i++)
                {
                    existFriend = true;
                    GameObject obj = NGUITools.AddChild(gridFriends.gameObject, prefabFriendsItem.gameObject);
                    obj.GetComponent<PrefabFriendsScript>().SetFriendsItem(string.Empty, comm.PumpJackManager, gameObject.GetComponent<PopupFriends>(), friendList[i]);
                }
            }
            else
            {
                int lastNo = 0;
                // Page p spans indexes 18p to 18p + 19, which is 20 rows, sharing two rows with
                // each neighbour. Page 0 covers 0–19, page 1 covers 18–37 and page 2 covers 36–55.
                // The last page stops at the final friend.
                if (friendList.Length > (page + 1) * 20 - (page * 2 + 1))
                {
                    lastNo = (page + 1) * 20 - (page * 2 + 1);
                }
                else
                {
                    lastNo = friendList.Length - 1;
                }

                int count = 0;
                for (int i = page * 18; i <= lastNo; i++)
                {
                    existFriend = true;
                    GameObject obj = NGUITools.AddChild(gridFriends.gameObject, prefabFriendsItem.gameObject);
                    // The 20th row becomes "more" unless it is the final friend. The first row
                    // becomes "prev" on every page after page 0. With 25 friends, page 0 shows
                    // rows 0–19 with row 19 as "more", and page 1 shows rows 18–24 with row 18 as
                    // "prev".
                    if (count == 19 && i != friendList.Length - 1)
                    {
                        obj.GetComponent<PrefabFriendsScript>().SetFriendsItem("more", comm.PumpJackManager, gameObject.GetComponent<PopupFriends>(), friendList[i]);
                    }
                    else if (count == 0 && i != 0)
                    {
                        obj.GetComponent<PrefabFriendsScript>().SetFriendsItem("prev", comm.PumpJackManager, gameObject.GetComponent<PopupFriends>(), friendList[i]);
                    }
                    else
                    {
                        obj.GetComponent<PrefabFriendsScript>().SetFriendsItem(string.Empty, comm.PumpJackManager, gameObject.GetComponent<PopupFriends>(), friendList[i]);
                    }
                    
                    count++;
                }
            }

            gridFriends.Reposition();
        }

        if (existFriend)
        {
            objNoFriends.SetActive(false);
        }
        else
        {
            objNoFriends.SetActive(true);
        }
    }
	
	// 이전 페이지
	public void LoadPrev() {
        SetFriends(currentPage - 1);
        // After the page changes, the scroll panel springs at strength 8 to a fixed local
        // position.
        objPanel.GetComponent<SpringPanel>().target = new Vector3(-16, 106, 0);
        objPanel.GetComponent<SpringPanel>().strength = 8;
        objPanel.GetComponent<SpringPanel>().enabled = true;
	}
	
	// 이후 페이지
	public void LoadMore() {
        SetFriends(currentPage + 1);
        objPanel.GetComponent<SpringPanel>().target = new Vector3(-16, 106, 0);
        objPanel.GetComponent<SpringPanel>().strength = 8;
        objPanel.GetComponent<SpringPanel>().enabled = true;
	}

	public void OpenPopup() {
		// Open Popup
		comm = GetComponent<CommonPopupScript>();
		comm.OpenPopup();

        GetFriendsInfo();
    }
    #endregion
    #region STEP 3: [Event Listener]
    public void OnClickInviteFriends()
    {
        List<object> filters = new List<object>();
        filters.Add("app_non_users");
        // Sends a Facebook app request limited to people who do not use the app, with no callback.
        FB.AppRequest("PJP", filters: filters, data: "Invite the PJ Poker", title: "PJ Poker Invite", callback: null);
    }
	#endregion
	#region STEP 4: [Popup Close]
	public void ClosePopup() {
		comm.ClosePopup();
	}
	#endregion

	#region STEP 5: [Event Listener]
	public void SuccessSendChip(string userId){
		// Updates every entry with a matching user id. friendList must not be null here.
		for (int i = 0; i < friendList.Length; i++) {
			if(friendList[i].userId.Equals(userId)){
				// 아이템 정보 변경
				friendList[i].canSendChips = false;
			}
		}
	}
	#endregion
}
