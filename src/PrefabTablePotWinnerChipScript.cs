/*
 * Animates one winner's chip from the pot: SetChips sets the TweenPosition's timing and end point,
 * then StartPotChipAnimatiom plays it and destroys the chip when the tween ends. Only the chip at
 * index 0 lowers objGameManager's TOTAL_POT by chipAmt and fires the winner's effect.
 */
using UnityEngine;
using BestHTTP;
using JsonFx.Json;

public class PrefabTablePotWinnerChipScript : MonoBehaviour
{
	public GameManager objGameManager;
	public string chipAmt;
	public string userId;
	public int chipIdx;

	void Start ()
	{
	}
	
	void Update ()
	{
	}

	public void SetChips(int idx, float duration, float startDelay, float toX, float toY)
	{
		chipIdx = idx;
		gameObject.GetComponent<TweenPosition>().duration = duration;
		gameObject.GetComponent<TweenPosition>().delay = startDelay;
		gameObject.GetComponent<TweenPosition>().to = new Vector3(toX + 66, toY - 106, 0);	// 하드 코딩
	}

	public void StartPotChipAnimatiom()
	{
		// Both amounts are chip strings converted to ulong, e.g. a pot of "1000" and chipAmt "300"
		// give "700".
		string resultChip = (Utils.ConvertChipsStringToUlong(objGameManager.TOTAL_POT) - Utils.ConvertChipsStringToUlong(chipAmt)).ToString();
		if (chipIdx == 0)
		{
			objGameManager.TOTAL_POT = resultChip;
			objGameManager.labelPot.text = "$" + Utils.ConvertChipsStringToString(resultChip, 9);
		}
		
		gameObject.GetComponent<TweenPosition>().SetOnFinished(delegate {
			if (objGameManager.GetUserObject(userId) != null && chipIdx == 0)
			{
				objGameManager.GetUserObject(userId).OnWinnerEffect();
			}
			NGUITools.Destroy(gameObject);
		});

		gameObject.GetComponent<TweenPosition>().PlayForward();
	}

}
