/*
 * Drives a table card's deal, collect and showdown animations through its position and scale
 * tweens. The `temp*` fields hold the deal path and scale, and `InitAnimation` copies them into
 * the tweens. `DealingCard` and `CollectCard` both call it first, which undoes the values
 * `SetShowDown` writes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrefabTableCardScript : MonoBehaviour {

	public float tempPosFromX = 0;
	public float tempPosFromY = 0;

	public float tempPosToX = 0;
	public float tempPosToY = 0;

	public float tempScaleFromX   = 0;
	public float tempScaleFromY   = 0;

	public float tempScaleToX = 0;
	public float tempScaleToY = 0;

	public bool isDealing = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetCard (string cardName) {
		gameObject.GetComponent<UISprite>().spriteName = cardName;
	}

	public void SetShowDown (bool isFirst) {
		gameObject.GetComponent<TweenScale>().SetOnFinished(delegate {

		});

		gameObject.GetComponent<TweenPosition>().SetOnFinished(delegate {

		});

		// Showdown enlarges the card from scale 1 to 1.3. The first card stays at the origin,
		// while the other slides from x 14 to x 19, so the two enlarged cards sit apart.
		gameObject.GetComponent<TweenScale>().from = new Vector3(1f, 1f);
		gameObject.GetComponent<TweenScale>().to = new Vector3(1.3f, 1.3f);

		if (isFirst) {
			gameObject.GetComponent<TweenPosition>().from = new Vector3(0f, 0f);
			gameObject.GetComponent<TweenPosition>().to = new Vector3(0f, 0f);
		} else {
			gameObject.GetComponent<TweenPosition>().from = new Vector3(14f, 0f);
			gameObject.GetComponent<TweenPosition>().to = new Vector3(19f, 0f);
		}

		gameObject.GetComponent<TweenScale>().PlayForward();
		gameObject.GetComponent<TweenPosition>().PlayForward();
	}
		
	public void InitAnimation () {
		// Resets the tweens to the stored deal path and scale, which any earlier `SetShowDown`
		// overwrote.
		gameObject.GetComponent<TweenPosition>().from = new Vector3(tempPosFromX, tempPosFromY);
		gameObject.GetComponent<TweenPosition>().to = new Vector3(tempPosToX, tempPosToY);

		gameObject.GetComponent<TweenScale>().from = new Vector3(tempScaleFromX, tempScaleFromY);
		gameObject.GetComponent<TweenScale>().to = new Vector3(tempScaleToX, tempScaleToY);
	}
	public void DealingCard (EventDelegate.Callback callBack, bool isAni) {

		InitAnimation ();

		if (isAni) {
			gameObject.GetComponent<TweenPosition>().duration = 0.2f;
			gameObject.GetComponent<TweenScale>().duration = 0.2f;
		}else {
			// Without animation the deal still runs through the tweens at 0.01 s, so the finish
			// callback fires the same way.
			gameObject.GetComponent<TweenPosition>().duration = 0.01f;
			gameObject.GetComponent<TweenScale>().duration = 0.01f;
		}

		EventDelegate ev = new EventDelegate(callBack);
		// A one-shot delegate removes itself after firing, so the callback runs once per deal.
		ev.oneShot = true;

		gameObject.GetComponent<TweenPosition>().SetOnFinished(ev);
		gameObject.GetComponent<TweenScale>().PlayForward();
		gameObject.GetComponent<TweenPosition>().PlayForward();
	}




	public void CollectCard (bool isAni) {

		InitAnimation ();

		if (isAni) {
			gameObject.GetComponent<TweenPosition>().duration = 0.3f;
			gameObject.GetComponent<TweenScale>().duration = 0.3f;

			gameObject.GetComponent<TweenPosition>().SetOnFinished(delegate {
				SetCard("card_back");
			});

			// Plays the deal backwards over 0.3 s, and the card turns face down only after the
			// position tween finishes.
			gameObject.GetComponent<TweenScale>().PlayReverse();
			gameObject.GetComponent<TweenPosition>().PlayReverse();
		} else {
			SetCard("card_back");

			// Replaces the finish handler with an empty one, so a pending handler from an earlier
			// deal does not run on this instant reset.
			gameObject.GetComponent<TweenPosition>().SetOnFinished(delegate {

			});
			
			gameObject.GetComponent<TweenPosition>().duration = 0;
			gameObject.GetComponent<TweenScale>().duration = 0;

			// With zero duration, `ResetToBeginning` snaps both tweens to their start values at
			// once, putting the card back in its dealing origin.
			gameObject.GetComponent<TweenScale>().ResetToBeginning();
			gameObject.GetComponent<TweenPosition>().ResetToBeginning();
		}
	}


}
