/*
 * Makes a UI object follow the mouse and carry one child object. Each frame it maps the pointer
 * into viewport space and projects it through the camera that renders its layer. It then snaps the
 * resulting local position to whole units.
 */
using UnityEngine;

public class fcUICursor : fcUI
{
    public override UIType GetUIType()
    {
        return UIType.M_Cursor;
    }

    protected override void Update()
    {
        base.Update();

        Vector3 pos = Input.mousePosition;
        // Dividing by the screen size gives viewport coordinates from 0 to 1, and clamping keeps
        // the cursor on screen when the pointer leaves the window.
        pos.x = Mathf.Clamp01(pos.x / Screen.width);
        pos.y = Mathf.Clamp01(pos.y / Screen.height);
        transform.position = NGUITools.FindCameraForLayer(gameObject.layer).ViewportToWorldPoint(pos);

        Vector3 local_pos = transform.localPosition;
        local_pos.x = Mathf.Round(local_pos.x);
        local_pos.y = Mathf.Round(local_pos.y);
        transform.localPosition = local_pos;
    }

    public GameObject SetObj(GameObject obj)
    {
        return NGUITools.AddChild(gameObject, obj);
    }

    public GameObject GetObj()
    {
        // With no child, returns null. Otherwise returns the first child, which is the object
        // SetObj added unless other children were attached.
        if(transform.childCount == 0)
            return null;

        return transform.GetChild(0).gameObject;
    }

    public void Clear()
    {
        NGUITools.DestroyChildren(transform);
    }
}
