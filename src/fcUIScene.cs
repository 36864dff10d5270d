/*
 * Scene base whose Show also opens a start tab through the ShowStartTabData hook.
 */
using UnityEngine;

public class fcUIScene : fcUIBase
{
    public enum AutoShowFirstToggle
    {
        True,
        False, 
    }

    protected bool _is_first_auto_call_start_toggle_handler = false;

    protected virtual void ShowStartTabData(AutoShowFirstToggle state = AutoShowFirstToggle.True) { }

    public override void Show(System.Enum state = null, object set_data = null, bool is_power_show = false)
    {
        base.Show(state, set_data, is_power_show);

        // base.Show also passes the state to SetData; null or an enum of any other type counts as
        // AutoShowFirstToggle.True.
        if (state is AutoShowFirstToggle)
            this.ShowStartTabData((AutoShowFirstToggle)state);
        else
            this.ShowStartTabData(AutoShowFirstToggle.True);
    }
}
