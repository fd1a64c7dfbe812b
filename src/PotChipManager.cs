/*
 * Animates chips flying from the pot to the winners. VisiblePotGroup and InvisiblePotGroup show
 * and hide the pot box with a scale tween, clearing any chips under the grid. DealingPotChips
 * spawns ten chips per winner entry, gives each one the amount, the user and the winner's seat
 * position from GetUserObject, then starts every animation in one pass, so the per-chip delays
 * create the staggered motion.
 */
using UnityEngine;
using System.Collections.Generic;

public class PotChipManager : MonoBehaviour {
	public GameManager GameManager;
	public UIGrid gridPot;
	public PrefabTablePotWinnerChipScript prafabPotWinnerChip;
	public List<GameObject> potChipList;
	public PrefabUserScript[] UserObjList;
	public GameObject objPot;
	public TweenScale objPotBox;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void VisiblePotGroup(){
		if(!objPot.activeSelf){
			NGUITools.DestroyChildren(gridPot.transform);
			objPot.SetActive(true);
			// The empty handler replaces the hide-and-clear callback that InvisiblePotGroup may
			// have installed, so finishing the forward tween does not hide the pot again.
			objPotBox.SetOnFinished(()=>{
				
			});
			objPotBox.PlayForward();
		}
	}

	public void InvisiblePotGroup(){
		if(objPot.activeSelf){
			// Deactivating and clearing wait until the reverse tween finishes, so the box visibly
			// shrinks first.
			objPotBox.SetOnFinished(()=>{
				objPot.SetActive(false);
				NGUITools.DestroyChildren(gridPot.transform);
			});
			objPotBox.PlayReverse();
		}
	}

	/// <summary>
	/// Each pot in potList starts 0.5 s after the one before it. Every winner in a pot starts at
	/// the same offset, and that winner's ten chips are 0.1 s apart. For the second pot, a winner's
	/// chips get delays 0.5, 0.6 … 1.4.
	/// </summary>
	public void DealingPotChips(List<JsonClass.Winner[]> potList){
		potChipList = new List<GameObject>();
		float moveSpeed = 0.7f;
		float intervalSec = 0f;
		float seqIntervalSec = 0.5f;
		int maxIdx = 10;
		for(int i=0; i<potList.Count; i++){
			for(int m=0; m<potList[i].Length; m++){
				List<GameObject> winnerChips = new List<GameObject>();
				float chipIntervalSec = intervalSec;
				for(int j=0; j<maxIdx; j++){
					winnerChips.Add(NGUITools.AddChild(gridPot.gameObject, prafabPotWinnerChip.gameObject));
					winnerChips[j].GetComponent<PrefabTablePotWinnerChipScript>().objGameManager = GameManager;
					winnerChips[j].GetComponent<PrefabTablePotWinnerChipScript>().chipAmt = potList[i][m].gainAmt;
					winnerChips[j].GetComponent<PrefabTablePotWinnerChipScript>().userId = potList[i][m].userId;
					if(potList[i][m].isMainPot){//메인팟일때
						// Both branches pass the same arguments, aiming at the winner's seat
						// position. A winner missing from UserObjList makes GetUserObject return
						// null here.
						winnerChips[j].GetComponent<PrefabTablePotWinnerChipScript>().SetChips(j, moveSpeed, chipIntervalSec, GetUserObject(potList[i][m].userId).gameObject.transform.localPosition.x, GetUserObject(potList[i][m].userId).gameObject.transform.localPosition.y);
					}else{
						winnerChips[j].GetComponent<PrefabTablePotWinnerChipScript>().SetChips(j, moveSpeed, chipIntervalSec, GetUserObject(potList[i][m].userId).gameObject.transform.localPosition.x, GetUserObject(potList[i][m].userId).gameObject.transform.localPosition.y);
					}
					chipIntervalSec += 0.1f;
					potChipList.Add(winnerChips[j]);
				}
			}
			intervalSec += seqIntervalSec;
		}
		for(int i=0; i<potChipList.Count; i++){
			// Plays one chip sound for each spawned chip.
			GameObject.Find("SoundsManager").GetComponent<SoundsManager>().PlayAudioChip();
			potChipList[i].GetComponent<PrefabTablePotWinnerChipScript>().StartPotChipAnimatiom();
		}
	}

	/// <summary>
	/// Linear search that skips seats with a null userId and returns the first match, or null when
	/// there is none.
	/// </summary>
	public PrefabUserScript GetUserObject(string userId){
		for(int i=0; i<UserObjList.Length; i++){
			if(UserObjList[i].userId != null && UserObjList[i].userId.Equals(userId)){
				return UserObjList[i];
			}
		}
		return null;
	}
}
