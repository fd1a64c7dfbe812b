using UnityEngine;

/// <summary>
/// A chip of the baccarat mini-game; the chosen one shows its selection mark.
/// </summary>
public class PrefabMiniGameChip : MonoBehaviour
{
	public GameObject objSelected;

	public void SelectChip()
	{
		objSelected.SetActive(true);
	}

	public void DeSelectChip()
	{
		objSelected.SetActive(false);
	}
}
