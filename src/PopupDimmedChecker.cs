using UnityEngine;

public class PopupDimmedChecker : MonoBehaviour {

    public GameObject[] objPopups;
    public GameObject spriteDimmed;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

        // Polled every frame; any one active popup keeps the backdrop shown, while an empty list
        // hides it.
        for (int i = 0; i < objPopups.Length; i++)
        {
            if (objPopups[i].activeSelf)
            {
                spriteDimmed.SetActive(true);
                return;
            }
        }

        spriteDimmed.SetActive(false);
	
	}
}
