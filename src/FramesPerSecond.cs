using UnityEngine;

public class FramesPerSecond : MonoBehaviour
{
	private Rect fpsRect;
	private GUIStyle style;
	private float fps;

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// Unity may call OnGUI several times per frame, once per GUI event.
	/// </summary>
	void OnGUI()
	{
	}
}
