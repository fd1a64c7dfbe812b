/*
 * One friend request row in the messages popup. SetFriendReqItem stores the parent references and
 * the requester's identity, and loads the Facebook picture when fbId is present. Ignore and Accept
 * send the same request and differ only in the rcv flag. On a true result, each removes the row,
 * repositions the grid and refreshes the lobby.
 */
using UnityEngine;
using SimpleJson;

public class PrefabFriendReqScript : MonoBehaviour {
	public UITexture textureUserImage;
	public UILabel labelUserName;
	/// <summary>
	/// SetFriendReqItem does not set this, so it must be assigned separately before Ignore or
	/// Accept sends it.
	/// </summary>
	public string mailId;
	public string userId;
	public string fbId;
	private LobbyManager LobbyManager;
	private PopupMessages PopupMessages;
	private PopupPlayerInfo PopupPlayerInfo;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetFriendReqItem(LobbyManager parents, PopupMessages parentsPopup, PopupPlayerInfo childPopup, string userId, string fbId , string nickName){
		this.LobbyManager = parents;
		this.PopupMessages = parentsPopup;
		this.PopupPlayerInfo = childPopup;
		this.userId = userId;
		this.fbId = fbId;
		if(fbId != null){
			StartCoroutine(Utils.SetFacebookImage(fbId, textureUserImage));
		}
		labelUserName.text = nickName;
	}

	public void OnClickIgnore(){
		JsonObject param = new JsonObject();
		param.Add("mailId", mailId);
		param.Add("rcv", false);
		PumpJackManager.socket.request(Config.ROUTE_RCV_MESSAGE, param, (obj) => {
			// result starts as false, and a missing key or a null value also counts as failure. On
			// failure the callback does nothing and the row stays.
			object result=false;
			JsonObject dic = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);
			if(dic.TryGetValue("result", out result)){
			}
			if(result == null) result = false;
			if((bool)result){
				// Reposition then closes the gap left by the removed row.
				NGUITools.Destroy(this.gameObject);
				PopupMessages.gridFriendReq.Reposition();
				LobbyManager.RefreshLobbyInfo(true, null);
			}else{
			}
		});
	}

	public void OnClickAccept(){
		JsonObject param = new JsonObject();
		param.Add("mailId", mailId);
		param.Add("rcv", true);
		PumpJackManager.socket.request(Config.ROUTE_RCV_MESSAGE, param, (obj) => {
			object result=false;
			JsonObject dic = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);
			if(dic.TryGetValue("result", out result)){
			}
			if(result == null) result = false;
			if((bool)result){
				NGUITools.Destroy(this.gameObject);
				PopupMessages.gridFriendReq.Reposition();
				LobbyManager.RefreshLobbyInfo(true, null);
			}else{
			}
		});
	}

	public void OnClickFriendReqItem(){
		// Player info opens only for a row that has a userId.
		if(userId != null){
			PopupPlayerInfo.OpenPopup(userId);
		}
	}
}
