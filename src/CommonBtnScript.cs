/*
 * Adds a click handler that plays the button sound through the SoundsManager object, which it
 * looks up by name.
 */
using UnityEngine;

public class CommonBtnScript : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(new EventDelegate.Callback(() =>
		{
			GameObject.Find("SoundsManager").GetComponent<SoundsManager>().PlayAudioBtn();
		})));
	}
}
