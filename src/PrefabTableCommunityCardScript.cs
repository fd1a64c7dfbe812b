using System.Collections;
using UnityEngine;

/// <summary>
/// One board card, moved by its own TweenPosition. cardName is the face shown ("card_back" is face
/// down). A hidden card keeps its place with alpha 0, so its tweens and delays still run.
/// </summary>
public class PrefabTableCommunityCardScript : MonoBehaviour
{
	public string cardName = "card_back";
	public bool isHighlight = false;

	/// <summary>
	/// A new face also ends the highlight of the last showdown, at full brightness.
	/// </summary>
	public void SetCard(string cardName)
	{
		this.cardName = cardName;
		GetComponent<UISprite>().spriteName = cardName;
		isHighlight = false;
		BrightenCard();
	}

	/// <summary>
	/// Places the card at once; a move still running is stopped so it can't carry the card off.
	/// </summary>
	public void SetCardWithPositioning(string cardName, float x, float y, bool isVisible)
	{
		SetCard(cardName);
		GetComponent<TweenPosition>().enabled = false;
		transform.localPosition = new Vector3(x, y);
		GetComponent<UISprite>().alpha = isVisible ? 1f : 0f;
	}

	public void MoveCard(float duration, float fromX, float fromY, float toX, float toY, EventDelegate.Callback cb)
	{
		PlayMove(duration, fromX, fromY, toX, toY, cb);
	}

	/// <summary>
	/// Shows the card, then moves it.
	/// </summary>
	public void VisibleCard(float duration, float fromX, float fromY, float toX, float toY, EventDelegate.Callback cb)
	{
		GetComponent<UISprite>().alpha = 1f;
		PlayMove(duration, fromX, fromY, toX, toY, cb);
	}

	/// <summary>
	/// Moves the card, then hides it before cb runs.
	/// </summary>
	public void InvisibleCard(float duration, float fromX, float fromY, float toX, float toY, EventDelegate.Callback cb)
	{
		PlayMove(duration, fromX, fromY, toX, toY, delegate {
			GetComponent<UISprite>().alpha = 0f;
			if (cb != null) cb();
		});
	}

	public void DelayCard(float delay, EventDelegate.Callback cb)
	{
		StartCoroutine(Delay(delay, cb));
	}

	public void DarkenCard()
	{
		SetShade(0.5f);
	}

	public void BrightenCard()
	{
		SetShade(1f);
	}

	// The alpha is kept, since a hidden card is one with alpha 0.
	void SetShade(float shade)
	{
		UISprite sprite = GetComponent<UISprite>();
		sprite.color = new Color(shade, shade, shade, sprite.alpha);
	}

	IEnumerator Delay(float delay, EventDelegate.Callback cb)
	{
		yield return new WaitForSeconds(delay);
		if (cb != null) cb();
	}

	/// <summary>
	/// The tween is rewound to from before it plays, since a finished tween would end at once. The
	/// handler is one-shot and replaces the last one, so an earlier cb never runs twice.
	/// </summary>
	void PlayMove(float duration, float fromX, float fromY, float toX, float toY, EventDelegate.Callback cb)
	{
		TweenPosition tween = GetComponent<TweenPosition>();
		tween.from = new Vector3(fromX, fromY);
		tween.to = new Vector3(toX, toY);
		tween.duration = duration;
		tween.delay = 0f;

		EventDelegate ev = new EventDelegate(delegate {
			if (cb != null) cb();
		});
		ev.oneShot = true;
		tween.SetOnFinished(ev);

		tween.ResetToBeginning();
		tween.PlayForward();
	}
}
