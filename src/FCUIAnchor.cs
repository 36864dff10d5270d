/*
 * Places this object at one of nine screen anchor points plus an offset. It converts that screen
 * point to world space through the camera found under "UI Root Global". The component also runs in
 * edit mode and repositions in Start and on every OnGUI call, so the placement follows resolution
 * changes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class fcUIAnchor : MonoBehaviour
{
	#region STATIC_MEMBER

	public enum Anchor
	{
        Top_Left,
        Top,
        Top_Right,

        Center_Left,
        Center,
        Center_Right,

        Bottom_Left,
        Bottom,
        Bottom_Right,
    }

	#endregion

	#region MEMBER_VALIABLE
    public int _offset_x;
    public int _offset_y;
    public Anchor _anchor = Anchor.Center;
    private UIRoot _root_go = null;
    private Camera _ui_cam = null;
    #endregion

    #region UNITY_FRAMEWORK

    void Start()
    {
        ResetPosition();
    }

    void OnGUI()
    {
        ResetPosition();
    }
    #endregion

    #region FUNTION
    public void ResetPosition()
    {
        int x = 0;
        int y = 0;

        switch (_anchor)
        {
            case Anchor.Top_Left:
            case Anchor.Top:
            case Anchor.Top_Right:
                // Unity screen y runs upward from the bottom, so the top row uses Screen.height.
                y = Screen.height;
                break;
            case Anchor.Center_Left:
            case Anchor.Center:
            case Anchor.Center_Right:
                y = Screen.height / 2;
                break;
            case Anchor.Bottom_Left:
            case Anchor.Bottom:
            case Anchor.Bottom_Right:
                y = 0;
                break;
        }

        switch (_anchor)
        {
            case Anchor.Top_Left:
            case Anchor.Center_Left:
            case Anchor.Bottom_Left:
                x = 0;
                break;
            case Anchor.Top:
            case Anchor.Center:
            case Anchor.Bottom:
                x = Screen.width / 2;
                break;
            case Anchor.Top_Right:
            case Anchor.Center_Right:
            case Anchor.Bottom_Right:
                x = Screen.width;
                break;
        }

        // Offsets are scaled for a 1280-wide layout: on a 1920-wide screen, an offset of 10
        // becomes CeilToInt(15) = 15. The y offset is also scaled by width.
        x += Mathf.CeilToInt(_offset_x * (Screen.width / 1280f));
        y += Mathf.CeilToInt(_offset_y * (Screen.width / 1280f));


        // If the root is found but has no Camera, the position is left unchanged.
        if (GetUICam() != null)
        {
            Vector3 local_anchor_pos = GetUICam().ScreenToWorldPoint(new Vector3(x, y, 0));
            transform.position = local_anchor_pos;
        }
    }

    private UIRoot GetUIRoot()
    {
        if (_root_go == null)
        {
            _root_go = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();
        }

        return _root_go;
    }

    private Camera GetUICam()
    {
        if (_ui_cam == null)
        {
            // The camera is cached after the first successful lookup. While the cache is null, the
            // name lookup repeats on every call.
            _ui_cam = GameObject.Find( "UI Root Global" ).GetComponentInChildren<Camera>();
        }

        return _ui_cam;
    }
    #endregion
}
