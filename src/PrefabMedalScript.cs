using UnityEngine;

/// <summary>
/// One tournament's medal slot in the profile, with the number of medals won there.
/// </summary>
public class PrefabMedalScript : MonoBehaviour
{
	public UISprite spriteMedal;
	public UILabel labelMedalCnt;

	/// <summary>
	/// A slot with no medal yet is dimmed to grey (83/255).
	/// </summary>
	public void SetMedal(int medalCnt)
	{
		if (medalCnt > 0)
		{
			spriteMedal.color = new Color(1f, 1f, 1f);
		}
		else
		{
			spriteMedal.color = new Color(83.0f / 255.0f, 83.0f / 255.0f, 83.0f / 255.0f);
		}
		labelMedalCnt.text = medalCnt.ToString();
	}
}
