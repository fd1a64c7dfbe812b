/*
 * Fills one chip store row from an IapInfo record and shows a corner badge when the item is
 * featured.
 */
using UnityEngine;

public class PrefabChipStoreScript : MonoBehaviour {
	public UILabel labelReward;
	public UILabel labelVipAdvantage;
	public UILabel labelTotalReward;
	public UILabel labelVipPoint;
	public UILabel labelPrice;
	public JsonClass.IapInfo iapInfo;
	public GameObject objEdge;
	public GameObject objEdgeLabel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetChipStoreItem(JsonClass.IapInfo iapInfo_){
		iapInfo = iapInfo_;
		labelReward.text = Utils.ConvertChipsStringToString(iapInfo.reward, 4);
		labelVipAdvantage.text = "x "+iapInfo.bonusRate;
		labelTotalReward.text = Utils.ConvertChipsStringToString(iapInfo.totalReward, 4);
		labelVipPoint.text = iapInfo.vipPoint.ToString();
		labelPrice.text = "$ "+iapInfo.price;
		// "B" and "M" pick the badge key. Setting the UILocalize key as well as the text keeps the
		// badge correct if localization is applied again. Any other value, including null, hides
		// the badge.
		switch (iapInfo_.feat) {
		case "B":
			objEdge.SetActive(true);
			objEdgeLabel.GetComponent<UILocalize>().key = "Text_BestDeal";
			objEdgeLabel.GetComponent<UILabel>().text = Localization.Get("Text_BestDeal");
			break;
		case "M":
			objEdge.SetActive(true);
			objEdgeLabel.GetComponent<UILocalize>().key = "Text_MostPopular";
			objEdgeLabel.GetComponent<UILabel>().text = Localization.Get("Text_MostPopular");
			break;
		default:
			objEdge.SetActive(false);
			break;
		}
	}
}
