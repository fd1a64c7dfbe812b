using UnityEngine;

public class FramesPerSecond : MonoBehaviour
{
	private Rect fpsRect;
	private GUIStyle style;
	private float fps;

	// Use this for initialization
	void Start()
	{
		fpsRect = new Rect(10, 10, 100, 20);
		style = new GUIStyle();
	}
	
	// Update is called once per frame
	void Update()
	{
		// A frame of no time (paused) keeps the last rate.
		if (Time.deltaTime > 0f)
		{
			fps = 1.0f / Time.deltaTime;
		}
	}

	/// <summary>
	/// Unity may call OnGUI several times per frame, once per GUI event.
	/// </summary>
	void OnGUI()
	{
		GUI.Label(fpsRect, string.Format("{0:0} FPS", fps), style);
	}
}
