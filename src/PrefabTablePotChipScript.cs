using UnityEngine;

/// <summary>
/// A seat's bet chips. CollectChips flies them to the pot with their TweenPosition (its "to" is set
/// by the seat) and then reports to the seat; InitChips puts them back on the seat's bet box.
/// </summary>
public class PrefabTablePotChipScript : MonoBehaviour
{
	public PrefabUserScript objUser;

	public void CollectChips()
	{
		TweenPosition tween = GetComponent<TweenPosition>();
		tween.SetOnFinished(delegate {
			objUser.FinishedBettingChipsInPot();
		});
		tween.ResetToBeginning();
		tween.PlayForward();
	}

	/// <summary>
	/// An empty handler replaces the collect one, so a later replay does not report again.
	/// </summary>
	public void InitChips()
	{
		TweenPosition tween = GetComponent<TweenPosition>();
		tween.SetOnFinished(delegate {
		});
		tween.ResetToBeginning();
		tween.enabled = false;
	}
}
