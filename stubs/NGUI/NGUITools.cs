// Replaces NGUI's NGUITools: AddChild copies a template under a parent (name kept, at the parent's
// origin, scale one); Destroy and DestroyChildren take objects out of the tree now and destroy them.
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// A copy of prefab under parent, named as prefab (no "(Clone)"), with prefab's active state.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        go.name = prefab.name;
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = new Vector3(0f, 0f, 0f);
        t.localScale = new Vector3(1f, 1f, 1f);
        return go;
    }

    /// <summary>
    /// A GameObject is deactivated and unparented at once, so it stops updating and its old parent
    /// no longer counts it; the engine destroys it at the end of the frame.
    /// </summary>
    public static void Destroy(UnityEngine.Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        if (go != null)
        {
            go.SetActive(false);
            go.transform.parent = null;
        }
        UnityEngine.Object.Destroy(obj);
    }

    public static void DestroyChildren(this Transform t)
    {
        while (t.childCount > 0)
        {
            Destroy(t.GetChild(0).gameObject);
        }
    }
}
