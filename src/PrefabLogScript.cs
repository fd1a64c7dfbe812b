using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A game log line split into a white part and a yellow part.
/// </summary>
public class PrefabLogScript : MonoBehaviour {

	public UILabel labelWhiteLog;
	public UILabel labelYellowLog;

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetLog (string whiteLog, string yellowLog) {
		this.labelWhiteLog.text		= whiteLog;
		this.labelYellowLog.text	= yellowLog;
	}
}
