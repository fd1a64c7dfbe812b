using UnityEngine;

/// <summary>
/// One tab of a popup. It owns its content panel (the grid or page shown under it): OnTab shows
/// the selected look and the panel, OffTab hides both. The popups switch panels only through it.
/// </summary>
public class CommonTabScript : MonoBehaviour
{
    public GameObject objSelected;
    public GameObject objPanel;

    public void OnTab()
    {
        objSelected.SetActive(true);
        objPanel.SetActive(true);
    }

    public void OffTab()
    {
        objSelected.SetActive(false);
        objPanel.SetActive(false);
    }
}
