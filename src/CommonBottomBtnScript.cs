using UnityEngine;

/// <summary>
/// A table button or indicator group of the bottom bar. OffBtn hides it and turns its collider
/// off so it takes no click; OnBtn brings both back. Indicator groups have no collider.
/// </summary>
public class CommonBottomBtnScript : MonoBehaviour
{
    public void OnBtn()
    {
        gameObject.SetActive(true);
        SetCollider(true);
    }

    public void OffBtn()
    {
        gameObject.SetActive(false);
        SetCollider(false);
    }

    void SetCollider(bool tf)
    {
        BoxCollider2D collider = GetComponent<BoxCollider2D>();
        if (collider != null)
        {
            collider.enabled = tf;
        }
    }
}
