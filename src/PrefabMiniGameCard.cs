/*
 * Animates a mini-game card with the NGUI tweens on the same object. `DealingCard` moves and fades
 * the card in after a delay. `SetCard` plays a scale tween and swaps the face sprite when it
 * finishes. `CollectCard` plays the move and fade backwards and then shows the card back. Each
 * method reports completion through an optional callback.
 */
using UnityEngine;
using UnityEngine.UI;


public class PrefabMiniGameCard : MonoBehaviour {

	void Start () {}


	void Update () {}

	public void InitCard () {

	}

	public void SetCard (float duration, string cardName, EventDelegate.Callback cb) {

		GetComponent<TweenScale>().duration = duration;
		// `SetOnFinished` replaces any earlier handler. On finish the scale tween rewinds to its
		// start values and the sprite changes to `cardName`, so the face appears once the
		// animation is done.
		GetComponent<TweenScale>().SetOnFinished(delegate {
		
			GetComponent<TweenScale>().ResetToBeginning();
			GetComponent<UISprite>().spriteName = cardName;

			if (cb != null) cb();
		});		
		GetComponent<TweenScale>().PlayForward();
	}

	public void DealingCard (float delay, EventDelegate.Callback cb) {

		float dealingPrefabCardDuration = 0.2f;

		GetComponent<TweenPosition>().duration = dealingPrefabCardDuration;
		GetComponent<TweenAlpha>().duration = dealingPrefabCardDuration;

		// Both tweens share the same 0.2 s duration and delay, so the card moves and fades
		// together; only the position tween's finish triggers the callback.
		GetComponent<TweenPosition>().delay = delay;
		GetComponent<TweenAlpha>().delay = delay;

		GetComponent<TweenPosition>().SetOnFinished(delegate {

			if (cb != null) cb();
		});

		GetComponent<TweenPosition>().PlayForward();
		GetComponent<TweenAlpha>().PlayForward();
	}

	public void CollectCard (EventDelegate.Callback cb) {

		GetComponent<TweenPosition>().duration = 0.3f;
		GetComponent<TweenAlpha>().duration = 0.3f;

		GetComponent<TweenPosition>().delay = 0f;
		GetComponent<TweenAlpha>().delay = 0f;

		GetComponent<TweenPosition>().SetOnFinished(delegate {
			GetComponent<UISprite>().spriteName = "card_back";
			if (cb != null) cb();
		});

		// Playing in reverse returns the card to the position and alpha the tweens start from,
		// with no delay, before the back sprite is restored.
		GetComponent<TweenPosition>().PlayReverse();
		GetComponent<TweenAlpha>().PlayReverse();
	}
}
