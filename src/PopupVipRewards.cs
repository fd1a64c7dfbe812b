/*
 * Shows a VIP rewards popup with two tabs. One tab gives the user's current grade and progress
 * toward the next grade. The other is a benefits chart listing each grade's starting points and
 * its four multipliers. OpenPopup caches the CommonPopupScript, opens it, selects the overview tab
 * and then asks the server for the grade table. The response callback hides the loading indicator,
 * stores the records in currentInfo and hands them to SetVipInfo, which mixes them with the user's
 * level, points and chips from Config.USER. Because the callback uses comm, OpenPopup has to run
 * before GetVipInfo.
 */
using UnityEngine;
using SimpleJson;
using EasyJSON;

public class PopupVipRewards : MonoBehaviour {
	public delegate void MyEventListener();
	public MyEventListener eventListener;
	/// <summary>
	/// Assigned only in OpenPopup, and both the GetVipInfo callback and ClosePopup dereference it,
	/// so either one running before OpenPopup hits a null reference.
	/// </summary>
	private CommonPopupScript comm;
	public CommonTabScript tabOverview;
	public CommonTabScript tabBenefits;
	public GameObject panelOverview;
	public GameObject panelBenefits;
	public UISprite spriteCurrentLv;
	public UISprite spriteNextLv;
	public UISlider progressVip;
	public UILabel labelVipLevel;
	public UILabel labelVipPointsEarned;
	public UILabel labelVipPointsToReach;
	public UILabel labelVipBalance;
	public UILabel labelProgressTop;
	public UILabel labelProgressMid;
	public UILabel labelProgressBottom;
	public UILabel labelBronzePoint;
	public UILabel labelSilverPoint;
	public UILabel labelGoldPoint;
	public UILabel labelPlatinumPoint;
	public UILabel labelDiamondPoint;
	public UILabel labelTitaniumPoint;
	public UILabel labelChartBronze1;
	public UILabel labelChartBronze2;
	public UILabel labelChartBronze3;
	public UILabel labelChartBronze4;
	public UILabel labelChartSilver1;
	public UILabel labelChartSilver2;
	public UILabel labelChartSilver3;
	public UILabel labelChartSilver4;
	public UILabel labelChartGold1;
	public UILabel labelChartGold2;
	public UILabel labelChartGold3;
	public UILabel labelChartGold4;
	public UILabel labelChartPlatinum1;
	public UILabel labelChartPlatinum2;
	public UILabel labelChartPlatinum3;
	public UILabel labelChartPlatinum4;
	public UILabel labelChartDiamond1;
	public UILabel labelChartDiamond2;
	public UILabel labelChartDiamond3;
	public UILabel labelChartDiamond4;
	public UILabel labelChartTitanium1;
	public UILabel labelChartTitanium2;
	public UILabel labelChartTitanium3;
	public UILabel labelChartTitanium4;
	public PopupChipStore PopupChipStore;
	/// <summary>
	/// Holds the last grade table received and is replaced by each GetVipInfo response.
	/// </summary>
	public JsonClass.VipRecord[] currentInfo;
    
	// Use this for initialization
	void Start () {
	
	}
    
	// Update is called once per frame
	void Update () {
		
	}

	public void GetVipInfo(){
		// The request carries no parameters. The callback runs when the response arrives, which is
		// after OpenPopup has returned, so the labels fill in later.
		PumpJackManager.socket.request(Config.ROUTE_GET_VIPRECORD, null, (obj) => {
			comm.PumpJackManager.CloseLoading();
			// The response is read as a JSON array of VipRecord, one entry per grade.
			currentInfo= Serializer.Deserialize<JsonClass.VipRecord[]>(obj);
			SetVipInfo(currentInfo);
		});
	}

	/// <summary>
	/// The header labels set before the loop are defaults. Inside the loop, only the record whose
	/// grade equals Config.USER.vipLevel overwrites the progress widgets, so if no record matches,
	/// the points-to-reach label, both sprites and the slider keep their earlier values. Every
	/// recognised grade writes its own chart row, and records with any other grade name are
	/// skipped. If two records share a grade, the later one wins.
	/// </summary>
	public void SetVipInfo(JsonClass.VipRecord[] vipInfo){
		labelVipLevel.text = Config.USER.vipLevel;
		labelProgressTop.text = Config.USER.vipLevel;
		labelVipBalance.text = "$"+Utils.ConvertChipsStringToString(Config.USER.chips,14);
		labelVipPointsEarned.text = Config.USER.vipPoint+"";
		for(int i=0; i<vipInfo.Length; i++){
			switch(vipInfo[i].grade){
				case "BRONZE":
					if(vipInfo[i].grade.Equals(Config.USER.vipLevel)){
						// Points still needed equal the band's maxPoint minus the user's points:
						// maxPoint 5000 and vipPoint 3200 give "1800".
						labelVipPointsToReach.text = (vipInfo[i].maxPoint - Config.USER.vipPoint)+"";
						labelVipPointsEarned.text = Config.USER.vipPoint+"";
						// The sprite name is built from the lower-cased level, so "SILVER" becomes
						// "vip_silver".
						spriteCurrentLv.spriteName = "vip_"+Config.USER.vipLevel.ToLower();
						// The next-grade sprite is fixed in each case, following the chain bronze,
						// silver, gold, platinum, diamond, titanium.
						spriteNextLv.spriteName = "vip_silver";
						labelProgressTop.text = Config.USER.vipLevel;
						// Shows progress inside the current band as (vipPoint − point) / (maxPoint
						// − point) × 100, with the float value left unrounded. With point 1000,
						// maxPoint 5000 and vipPoint 3200 this gives 2200 / 4000 = 0.55, shown as
						// "55%".
						labelProgressMid.text = (((float)(Config.USER.vipPoint-vipInfo[i].point) / (float)(vipInfo[i].maxPoint-vipInfo[i].point)) * 100)+"%";
						// With the same numbers this shows "2200 / 4000".
						labelProgressBottom.text = (Config.USER.vipPoint-vipInfo[i].point)+" / "+(vipInfo[i].maxPoint-vipInfo[i].point);
						// The slider takes the same ratio without the ×100, which is 0.55 in the
						// example.
						progressVip.value = ((float)(Config.USER.vipPoint-vipInfo[i].point) / (float)(vipInfo[i].maxPoint-vipInfo[i].point));
					}
					// Bronze is the entry grade, so its chart cell shows "START" instead of the
					// record's point value.
					labelBronzePoint.text = "START";
					labelChartBronze1.text = "x "+vipInfo[i].coinPurchaseBonus;
					labelChartBronze2.text = "x "+vipInfo[i].dailyBonus;
					labelChartBronze3.text = "x "+vipInfo[i].spinBonus;
					labelChartBronze4.text = "x "+vipInfo[i].friendGiftBonus;
					break;
				case "SILVER":
					// The SILVER through DIAMOND cases repeat the bronze block. Only the
					// next-grade sprite, the threshold label and the chart row they fill are
					// different.
					if(vipInfo[i].grade.Equals(Config.USER.vipLevel)){
						labelVipPointsToReach.text = (vipInfo[i].maxPoint - Config.USER.vipPoint)+"";
						labelVipPointsEarned.text = Config.USER.vipPoint+"";
						spriteCurrentLv.spriteName = "vip_"+Config.USER.vipLevel.ToLower();
						spriteNextLv.spriteName = "vip_gold";
						labelProgressTop.text = Config.USER.vipLevel;
						labelProgressMid.text = (((float)(Config.USER.vipPoint-vipInfo[i].point) / (float)(vipInfo[i].maxPoint-vipInfo[i].point)) * 100)+"%";
						labelProgressBottom.text = (Config.USER.vipPoint-vipInfo[i].point)+" / "+(vipInfo[i].maxPoint-vipInfo[i].point);
						progressVip.value = ((float)(Config.USER.vipPoint-vipInfo[i].point) / (float)(vipInfo[i].maxPoint-vipInfo[i].point));
					}
					labelSilverPoint.text = vipInfo[i].point+"";
					labelChartSilver1.text = "x "+vipInfo[i].coinPurchaseBonus;
					labelChartSilver2.text = "x "+vipInfo[i].dailyBonus;
					labelChartSilver3.text = "x "+vipInfo[i].spinBonus;
					labelChartSilver4.text = "x "+vipInfo[i].friendGiftBonus;
					break;
				case "GOLD":
					if(vipInfo[i].grade.Equals(Config.USER.vipLevel)){
						labelVipPointsToReach.text = (vipInfo[i].maxPoint - Config.USER.vipPoint)+"";
						labelVipPointsEarned.text = Config.USER.vipPoint+"";
						spriteCurrentLv.spriteName = "vip_"+Config.USER.vipLevel.ToLower();
						spriteNextLv.spriteName = "vip_platinum";
						labelProgressTop.text = Config.USER.vipLevel;
						labelProgressMid.text = (((float)(Config.USER.vipPoint-vipInfo[i].point) / (float)(vipInfo[i].maxPoint-vipInfo[i].point)) * 100)+"%";
						labelProgressBottom.text = (Config.USER.vipPoint-vipInfo[i].point)+" / "+(vipInfo[i].maxPoint-vipInfo[i].point);
						progressVip.value = ((float)(Config.USER.vipPoint-vipInfo[i].point) / (float)(vipInfo[i].maxPoint-vipInfo[i].point));
					}
					labelGoldPoint.text = vipInfo[i].point+"";
					labelChartGold1.text = "x "+vipInfo[i].coinPurchaseBonus;
					labelChartGold2.text = "x "+vipInfo[i].dailyBonus;
					labelChartGold3.text = "x "+vipInfo[i].spinBonus;
					labelChartGold4.text = "x "+vipInfo[i].friendGiftBonus;
					break;
				case "PLATINUM":
					if(vipInfo[i].grade.Equals(Config.USER.vipLevel)){
						labelVipPointsToReach.text = (vipInfo[i].maxPoint - Config.USER.vipPoint)+"";
						labelVipPointsEarned.text = Config.USER.vipPoint+"";
						spriteCurrentLv.spriteName = "vip_"+Config.USER.vipLevel.ToLower();
						spriteNextLv.spriteName = "vip_diamond";
						labelProgressTop.text = Config.USER.vipLevel;
						labelProgressMid.text = (((float)(Config.USER.vipPoint-vipInfo[i].point) / (float)(vipInfo[i].maxPoint-vipInfo[i].point)) * 100)+"%";
						labelProgressBottom.text = (Config.USER.vipPoint-vipInfo[i].point)+" / "+(vipInfo[i].maxPoint-vipInfo[i].point);
						progressVip.value = ((float)(Config.USER.vipPoint-vipInfo[i].point) / (float)(vipInfo[i].maxPoint-vipInfo[i].point));
					}
					labelPlatinumPoint.text = vipInfo[i].point+"";
					labelChartPlatinum1.text = "x "+vipInfo[i].coinPurchaseBonus;
					labelChartPlatinum2.text = "x "+vipInfo[i].dailyBonus;
					labelChartPlatinum3.text = "x "+vipInfo[i].spinBonus;
					labelChartPlatinum4.text = "x "+vipInfo[i].friendGiftBonus;
					break;
				case "DIAMOND":
					if(vipInfo[i].grade.Equals(Config.USER.vipLevel)){
						labelVipPointsToReach.text = (vipInfo[i].maxPoint - Config.USER.vipPoint)+"";
						labelVipPointsEarned.text = Config.USER.vipPoint+"";
						spriteCurrentLv.spriteName = "vip_"+Config.USER.vipLevel.ToLower();
						spriteNextLv.spriteName = "vip_titanium";
						labelProgressTop.text = Config.USER.vipLevel;
						labelProgressMid.text = (((float)(Config.USER.vipPoint-vipInfo[i].point) / (float)(vipInfo[i].maxPoint-vipInfo[i].point)) * 100)+"%";
						labelProgressBottom.text = (Config.USER.vipPoint-vipInfo[i].point)+" / "+(vipInfo[i].maxPoint-vipInfo[i].point);
						progressVip.value = ((float)(Config.USER.vipPoint-vipInfo[i].point) / (float)(vipInfo[i].maxPoint-vipInfo[i].point));
					}
					labelDiamondPoint.text = vipInfo[i].point+"";
					labelChartDiamond1.text = "x "+vipInfo[i].coinPurchaseBonus;
					labelChartDiamond2.text = "x "+vipInfo[i].dailyBonus;
					labelChartDiamond3.text = "x "+vipInfo[i].spinBonus;
					labelChartDiamond4.text = "x "+vipInfo[i].friendGiftBonus;
					break;
				case "TITANIUM":
					// Titanium has no next grade. Points-to-reach and the bottom label show "MAX",
					// the bar is pinned full, the next sprite repeats titanium, and maxPoint is
					// not read.
					if(vipInfo[i].grade.Equals(Config.USER.vipLevel)){
						labelVipPointsToReach.text = "MAX";
						labelVipPointsEarned.text = Config.USER.vipPoint+"";
						spriteCurrentLv.spriteName = "vip_"+Config.USER.vipLevel.ToLower();
						spriteNextLv.spriteName = "vip_titanium";
						labelProgressTop.text = Config.USER.vipLevel;
						labelProgressMid.text = "100%";
						labelProgressBottom.text = "MAX";
						progressVip.value = 1;
					}
					labelTitaniumPoint.text = vipInfo[i].point+"";
					labelChartTitanium1.text = "x "+vipInfo[i].coinPurchaseBonus;
					labelChartTitanium2.text = "x "+vipInfo[i].dailyBonus;
					labelChartTitanium3.text = "x "+vipInfo[i].spinBonus;
					labelChartTitanium4.text = "x "+vipInfo[i].friendGiftBonus;
					break;
			}
		}
	}

	/// <summary>
	/// comm must be fetched before GetVipInfo because the response callback uses it. Each opening
	/// resets the view to the overview tab.
	/// </summary>
	public void OpenPopup(){
		comm = GetComponent<CommonPopupScript>();
		comm.OpenPopup();
		OnClickTabOverview();
		GetVipInfo();
	}

	public void ClosePopup(){
		comm.ClosePopup();
	}

	/// <summary>
	/// The two tab handlers turn one tab on and the other off, so exactly one tab looks selected.
	/// </summary>
	public void OnClickTabOverview(){
		tabOverview.OnTab();
		tabBenefits.OffTab();
	}

	public void OnClickTabBenefits(){
		tabOverview.OffTab();
		tabBenefits.OnTab();
	}

	public void OnClickVipFaq(){
		Application.OpenURL("http://www.cardroom.example/poker_tutorial#vip");
	}

	/// <summary>
	/// Opens the chip store popup assigned in the inspector.
	/// </summary>
	public void OnClickGetChips(){
		this.PopupChipStore.OpenPopup();
	}
}
