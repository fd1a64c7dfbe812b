/*
 * Shows a logged hand of five cards by turning a comma-separated list into the sprite names of
 * five UI sprites.
 */
using UnityEngine;

public class PrefabCardLogScript : MonoBehaviour {
	public UISprite spriteCard1;
	public UISprite spriteCard2;
	public UISprite spriteCard3;
	public UISprite spriteCard4;
	public UISprite spriteCard5;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetCardLog(string cardList)
	{
		// The list needs at least five entries, and any beyond the fifth are ignored; for "H1, S2,
		// D3, C4, H5" the second sprite gets "S2".
		string[] cardArray = cardList.Split(',');
		spriteCard1.spriteName = cardArray[0].Trim();
		spriteCard2.spriteName = cardArray[1].Trim();
		spriteCard3.spriteName = cardArray[2].Trim();
		spriteCard4.spriteName = cardArray[3].Trim();
		spriteCard5.spriteName = cardArray[4].Trim();
	}
}
