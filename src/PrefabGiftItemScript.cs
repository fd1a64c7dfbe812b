/*
 * Shows one item in the gift shop grid and reports selection to the shop. `SetGiftItem` uses the
 * gift name as the sprite name and formats the price. A click shows the selection marker and
 * passes this component to `PopupGiftShop.SelectItem`, which can later call `DeSelectItem` to hide
 * the marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrefabGiftItemScript : MonoBehaviour {

	public PopupGiftShop 	PopupGiftShop;
	public UISprite		 	spriteGiftImage;
	public UISprite		 	spriteSelectedImage;
	public UILabel	 	 	labelPrice;

	public int				giftId;
	public string			giftName	= "";
	public int				price;

	// Use this for initialization
	void Start () {
		this.spriteSelectedImage.gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update () {
	}

	public void SetGiftItem (int id, string giftName, int price) {
		this.giftId 			= id;
		this.giftName			= giftName;

		// The gift name must match a sprite in the atlas, and `MakePixelPerfect` resizes the
		// sprite to that sprite's native size.
		this.spriteGiftImage.spriteName = giftName;
		this.spriteGiftImage.MakePixelPerfect();
		this.price 				= price;
		this.labelPrice.text	= "$" + Utils.ConvertChipsStringToString(price.ToString(), 6);
	}


	public void OnClickItem () {
		this.spriteSelectedImage.gameObject.SetActive(true);
		// Hands over this same component, so the shop can keep it and call `DeSelectItem` when
		// another item is chosen.
		this.PopupGiftShop.SelectItem(this.gameObject.GetComponent<PrefabGiftItemScript>());
	}

	public void DeSelectItem () {
		this.spriteSelectedImage.gameObject.SetActive(false);
	}
}
