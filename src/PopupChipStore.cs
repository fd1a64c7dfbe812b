/*
 * Runs the chip store popup. OpenPopup opens it through the shared popup component and resets the
 * scroll view and grid layout. SetChipStore shows the VIP badge and fills each store item from
 * purchase info. OnClickIAP shows loading and starts a Google Play purchase for the clicked item's
 * product id. OpenPopup must run before ClosePopup or OnClickIAP, because it is the only place
 * comm is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Prime31;

public class PopupChipStore : MonoBehaviour {
	
	public MyEventListener eventListener;
	public delegate void MyEventListener();
	
	// Popup
	CommonPopupScript comm;
	
	/* Label & Sprite */	
	// Control
	public UIScrollView scrollViewChipStore;
	public UIGrid gridChipStore;
	public UISprite spriteVipLevel;
	
    // item
	public PrefabChipStoreScript[] listChipStoreItem;	
	
	#region STEP 1: [Initial Settings]
	// Use this for initialization
	void Start () {
		
	}
	// Update is called once per frame
	void Update () {
		
	}
	#endregion
	
	#region STEP 2: [Popup Open]
	public void OpenPopup() {
		// Open Popup
		comm = GetComponent<CommonPopupScript>();
		comm.OpenPopup();
		
		scrollViewChipStore.ResetPosition();
		gridChipStore.Reposition();
	}
	#endregion

    #region STEP 3: [Popup Close]
    public void ClosePopup() {
		comm.ClosePopup();
	}
	#endregion

	#region STEP 4: [Event Listener]
    public void SetChipStore(JsonClass.IapInfo[] iapInfoList)
    {
		// The badge sprite name is "vip_" followed by the user's VIP level in lower case.
		spriteVipLevel.spriteName = "vip_" + Config.USER.vipLevel.ToLower();
		
        for (int i = 0; i < listChipStoreItem.Length; i++)
        {
            // Items are filled in reverse. With 3 items, item 0 gets iapInfoList[2] and item 2
            // gets iapInfoList[0]. iapInfoList needs at least as many entries as there are items.
            listChipStoreItem[i].SetChipStoreItem(iapInfoList[listChipStoreItem.Length-1-i]);
        }
    }

    public void OnClickIAP(GameObject obj)
    {
		comm.PumpJackManager.OpenLoading();
		// PrefabChipStoreScript Component
		GoogleIAB.purchaseProduct(obj.GetComponent<PrefabChipStoreScript>().iapInfo.productId);
	}
	#endregion
}
