/*
 * Runs a gift shop popup. On Start it asks the server for the gift list, then fills one of three
 * NGUI grids by category (0, 1 or 2) when a tab is chosen. Picking an item records its id, and
 * greys out and disables any buy button that the shown balance cannot cover. A buy sends the
 * selected id over the socket, either for one target user or with a null target for the whole
 * table, then copies the returned chips into the shared balance and closes the popup. Closing
 * resets the selection and both buttons.
 */
using UnityEngine;

public class PopupGiftShop : MonoBehaviour
{
	private CommonPopupScript comm;
	public CommonTabScript tabEntertainment;
	public CommonTabScript tabFoodAndDrinks;
	public CommonTabScript tabFlags;
	public UIGrid gridEntertainment;
	public UIGrid gridFoodAndDrinks;
	public UIGrid gridFlags;
	public MiniGameManager MiniGameManger;
	public GameObject objBtnBuy;
	public GameObject objBtnBuyForTable;
	public UILabel labelBalance;

	public GameObject prefabGiftItem;
	/// <summary>
	/// A value of -1 means no item is selected; OpenPopup, ClosePopup and SelectItem keep it in
	/// step with selectedGiftItem.
	/// </summary>
	public int selectedGiftId;
	public JsonClass.GiftItem[] giftItemList;
	private PrefabGiftItemScript selectedGiftItem;

	public PrefabUserScript parentObj;
	public string targetUserId = string.Empty;
	public string userBalance = "0";
	/// <summary>
	/// Name of the tab whose grid was last built; because it starts empty, the first tab click
	/// always builds its grid.
	/// </summary>
	private string currentTab = string.Empty;

	void Start() 
	{
		// Start may run before OpenPopup, so comm is taken from the component here too.
		comm = GetComponent<CommonPopupScript>();
		GetGiftItemInfo();
	}

	void Update() 
	{

	}

	// 팝업 켜기
	public void OpenPopup(string userId, string chips)
	{
		comm = GetComponent<CommonPopupScript>();
		comm.OpenPopup();

		// Selection is cleared on every open, so both buy handlers ignore clicks until an item is
		// picked.
		selectedGiftId = -1;
		targetUserId = userId;
		userBalance = chips;
		labelBalance.text = "$" + Utils.ConvertChipsStringToString(userBalance, 9);
	}

	// 팝업 끄기
	public void ClosePopup()
	{
		// selectedGiftItem is only used when an id is set, since it holds the last picked item.
		if(selectedGiftId != -1)
		{
			selectedGiftItem.DeSelectItem();
		}

		// Both buttons go back to white and clickable, so the next open starts unlocked whatever
		// SelectItem left behind.
		objBtnBuy.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
		objBtnBuy.GetComponent<BoxCollider2D>().enabled = true;
		objBtnBuyForTable.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
		objBtnBuyForTable.GetComponent<BoxCollider2D>().enabled = true;

		targetUserId = string.Empty;
		selectedGiftId = -1;
		comm.ClosePopup();
	}

	// 아이템 선택
	public void SelectItem(PrefabGiftItemScript giftItem)
	{
		if(selectedGiftId != -1)
		{
			// Picking the same item again skips the deselect, so its highlight stays.
			if(!giftItem.giftId.Equals(selectedGiftId))
			{
				selectedGiftItem.DeSelectItem();
			}
		}

		selectedGiftId = giftItem.giftId;
		selectedGiftItem = giftItem;

		// The price is turned to text so it goes through the same chip parser as the balance
		// string.
		ulong itemPrice = Utils.ConvertChipsStringToUlong(giftItem.price.ToString());
		ulong balance = Utils.ConvertChipsStringToUlong(userBalance);

		// 일반 아이템 가격 체크(초과시 버튼 잠금)
		if(balance >= itemPrice)
		{
			objBtnBuy.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
			objBtnBuy.GetComponent<BoxCollider2D>().enabled = true;
		}
		else
		{
			objBtnBuy.GetComponent<UISprite>().color = new Color(66f / 255f, 66f / 255f, 66f / 255f);
			objBtnBuy.GetComponent<BoxCollider2D>().enabled = false;
		}

		// 전체 아이템 가격 체크(초과시 버튼 잠금)
		if(balance >= (itemPrice * (ulong)GameManager.totalUserCnt))
		{
			// The table button needs the price once per player: with price 100 and totalUserCnt 4,
			// the balance must be at least 400.
			objBtnBuyForTable.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
			objBtnBuyForTable.GetComponent<BoxCollider2D>().enabled = true;
		}
		else
		{
			objBtnBuyForTable.GetComponent<UISprite>().color = new Color(66f / 255f, 66f / 255f, 66f / 255f);
			objBtnBuyForTable.GetComponent<BoxCollider2D>().enabled = false;
		}
	}

	// 선물아이템 리스트 요청
	public void GetGiftItemInfo()
	{
		comm.PumpJackManager.OpenLoading();

		PumpJackManager.socket.request(Config.ROUTE_GET_GIFTITEM, null, delegate (string obj) {	// 선물아이템 리스트
			comm.PumpJackManager.CloseLoading();
			// The first tab is opened only after the list arrives, because each Set method loops
			// over giftItemList.
			giftItemList = EasyJSON.Serializer.Deserialize<JsonClass.GiftItem[]>(obj);

			OnClickTabEntertainment();
		});
	}

	// 엔터테인먼트 셋팅
	public void SetEntertainment()
	{
		currentTab = "ENTERTAINMENT";

		// Old children are cleared first, so rebuilding a grid does not stack duplicate items.
		Utils.ClearGridList(gridEntertainment.gameObject);
		for(int i=0; i<giftItemList.Length; i++)
		{
			if(giftItemList[i].category.Equals(0))
			{
				GameObject giftItem = NGUITools.AddChild(gridEntertainment.gameObject, prefabGiftItem.gameObject);

				// Each created item gets a reference to this popup.
				giftItem.GetComponent<PrefabGiftItemScript>().PopupGiftShop = gameObject.GetComponent<PopupGiftShop>();
				giftItem.GetComponent<PrefabGiftItemScript>().SetGiftItem(giftItemList[i].id, giftItemList[i].img, giftItemList[i].price);
			}
		}

		gridEntertainment.Reposition();
	}

	// 음식 & 음료 셋팅
	public void SetFoodAndDrinks()
	{
		currentTab = "FOOD";
		
		Utils.ClearGridList(gridFoodAndDrinks.gameObject);
		for(int i=0; i<giftItemList.Length; i++)
		{
			if(giftItemList[i].category.Equals(1))
			{
				GameObject giftItem = NGUITools.AddChild(gridFoodAndDrinks.gameObject, prefabGiftItem.gameObject);

				giftItem.GetComponent<PrefabGiftItemScript>().PopupGiftShop = gameObject.GetComponent<PopupGiftShop>();
				giftItem.GetComponent<PrefabGiftItemScript>().SetGiftItem(giftItemList[i].id, giftItemList[i].img, giftItemList[i].price);
			}
		}
		
		gridFoodAndDrinks.Reposition();
	}

	// 깃발 셋팅
	public void SetFlags(){
		currentTab = "FLAG";
		
		Utils.ClearGridList(gridFlags.gameObject);
		for(int i=0; i<giftItemList.Length; i++)
		{
			if(giftItemList[i].category.Equals(2))
			{
				GameObject giftItem = NGUITools.AddChild(gridFlags.gameObject, prefabGiftItem.gameObject);

				giftItem.GetComponent<PrefabGiftItemScript>().PopupGiftShop = gameObject.GetComponent<PopupGiftShop>();
				giftItem.GetComponent<PrefabGiftItemScript>().SetGiftItem(giftItemList[i].id, giftItemList[i].img, giftItemList[i].price);
			}
		}
		
		gridFlags.Reposition();
	}

	// 바이 버튼 누름
	public void OnClickBuy()
	{
		// With no item picked, the click does nothing and no request is sent.
		if(!selectedGiftId.Equals(-1))
		{
			SimpleJson.JsonObject param = new SimpleJson.JsonObject();
			param.Add("giftId", selectedGiftId);
			param.Add("targetId", targetUserId);

			PumpJackManager.socket.request(Config.ROUTE_RCV_GIFTITEM, param, delegate (string obj) {
				// If "chips" is missing, the balance shown stays as it was.
				object myChip = string.Empty;
				SimpleJson.JsonObject reply = (SimpleJson.JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);
				if(!reply.TryGetValue("chips", out myChip))
				{
					myChip = GameManager.myBalance;
				}

				GameManager.myBalance = myChip.ToString();
				MiniGameManger.SetBalance(GameManager.myBalance);
				
				ClosePopup();
			});
		}
	}

	// 바이 포 테이블 버튼 누름
	public void OnClickBuyForTable()
	{
		if(!selectedGiftId.Equals(-1))
		{
			SimpleJson.JsonObject param = new SimpleJson.JsonObject();
			param.Add("giftId", selectedGiftId);
			// A null target id is what sets a table-wide gift apart from the single-user request
			// in OnClickBuy; the reply is handled the same way.
			param.Add("targetId", null);
			
			PumpJackManager.socket.request(Config.ROUTE_RCV_GIFTITEM, param, delegate (string obj) {
				object myChip = string.Empty;
				SimpleJson.JsonObject reply = (SimpleJson.JsonObject)SimpleJson.SimpleJson.DeserializeObject(obj);
				if(!reply.TryGetValue("chips", out myChip))
				{
					myChip = GameManager.myBalance;
				}

				GameManager.myBalance = myChip.ToString();
				MiniGameManger.SetBalance(GameManager.myBalance);

				ClosePopup();
			});
		}
	}

	// 탭 선택
	public void OnClickTabEntertainment()
	{
		tabEntertainment.OnTab();
		tabFoodAndDrinks.OffTab();
		tabFlags.OffTab();

		// The grid is rebuilt only when coming from another tab, so clicking the open tab again
		// keeps its items and any selection.
		if(!currentTab.Equals("ENTERTAINMENT"))
		{
			SetEntertainment();
		}
	}
	public void OnClickTabFoodAndDrinks()
	{
		tabEntertainment.OffTab();
		tabFoodAndDrinks.OnTab();
		tabFlags.OffTab();

		if(!currentTab.Equals("FOOD"))
		{
			SetFoodAndDrinks();
		}
	}
	public void OnClickTabFlags()
	{
		tabEntertainment.OffTab();
		tabFoodAndDrinks.OffTab();
		tabFlags.OnTab();

		if(!currentTab.Equals("FLAG"))
		{
			SetFlags();
		}
	}
}
