using UnityEngine;

/// <summary>
/// Tells the table that the blinds went up, shown as "$small/$big".
/// </summary>
public class PopupBlinds : MonoBehaviour
{
	private CommonPopupScript comm;

	public UILabel labelBlinds;

	private EventDelegate.Callback cb;

	public void OpenPopup(string min, string max, EventDelegate.Callback cb)
	{
		comm = GetComponent<CommonPopupScript>();
		comm.OpenPopup();

		labelBlinds.text = "$" + Utils.ConvertChipsStringToString(min, 3) + "/$" + Utils.ConvertChipsStringToString(max, 3);
		this.cb = cb;
	}

	public void ClosePopup()
	{
		// Fetched again so closing works even if OpenPopup never ran.
		comm = GetComponent<CommonPopupScript>();
		comm.ClosePopup();

		// Runs as the close starts; null means no callback.
		if (cb != null)
		{
			cb();
		}
	}
}
