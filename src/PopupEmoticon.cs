/*
 * Sends chat from the emoticon panel. Each handler posts a one-way chat notify with the sender's
 * user id, a type flag ("E" for an emoticon, "C" for typed text) and the message, then closes the
 * emoticon side panel.
 */
using UnityEngine;
using SimpleJson;

public class PopupEmoticon : MonoBehaviour {
	
	/* Label & Sprite */
	// Button
	public GameObject objGroupWordAndEmoticon;

    public PopupSidePopup PopupSidePopup;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
    #region STEP 3: [Event Listener]
    public void OnClickEmoticon(GameObject obj)
    {
        JsonObject obj1 = new JsonObject();
        obj1.Add("src", Config.USER.userId);
        obj1.Add("type", "E");
        // The message is the button name without "BtnEmoticon", e.g. "BtnEmoticon3" gives "3".
        obj1.Add("msg", obj.name.Replace("BtnEmoticon", string.Empty));

        PumpJackManager.socket.notify(Config.ROUTE_RCV_ONCHAT, obj1);

        PopupSidePopup.CloseEmoticon();
    }
	
	public void OnClickChat(UILabel labelChat)
    {
		JsonObject obj1 = new JsonObject();
        obj1.Add("src", Config.USER.userId);
        obj1.Add("type", "C");
		obj1.Add("msg", labelChat.text);
		
		PumpJackManager.socket.notify(Config.ROUTE_RCV_ONCHAT, obj1);

        PopupSidePopup.CloseEmoticon();
    }
	#endregion
}
