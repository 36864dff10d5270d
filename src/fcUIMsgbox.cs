/*
 * Base for message boxes: the Yes, No and Ignore handlers and the text replacements are empty
 * hooks for subclasses, and InitComponents also caches the UIPanel on this object.
 */
using UnityEngine;

public class fcUIMsgbox : fcUIBase
{
    protected UIPanel _panel;
    protected fcMsgBoxYesNo.MBData _set_data;

    protected fcMsgBox.fcE_Close_Type _close_type;

    public override void InitComponents()
    {
        base.InitComponents();
        _panel = GetComponent<UIPanel>();
    }

    public virtual void Handler_Btn_Yes() { }
    public virtual void Handler_Btn_No() { }
    public virtual void Handler_Btn_Ignore() { }

    public virtual void ReplaceDesc(string new_desc) { }
    public virtual void ReplaceTitle(string new_title) { }

    /// <summary>
    /// Returns 0 while no box data has been set.
    /// </summary>
    public int GetUniqueID()
    {
        if (_set_data == null)
            return 0;
        else
            return _set_data._unique_id;
    }
}
