/*
 * Drives a UI side effect shared by every battle state. Enter shows the time-limit UI while battle
 * time is still ahead of the real-time clock, and hides it otherwise. Out only invokes the
 * caller's completion callback if the component still exists.
 */
using UnityEngine;
using System;

public abstract class fcBaseState : MonoBehaviour {
    protected int _param;
    public void SetParam(int param) {
        _param = param;
    }
    public abstract System.Enum GetStateType();
    public virtual void Enter() {

        // Unity's overloaded == makes a destroyed component compare equal to null, so a state that
        // has already been torn down skips the UI singleton work.
        if (this == null) {
            return;
        }

        if (gameObject == null) {
            return;
        }

        var p_time = fcSingleton<fcBattleManager>.Instance.GetBattleTime() - Time.realtimeSinceStartup;
        if (p_time > 0 ) {
            fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.B_Static_TimeLimit, null, null, false );
        }
        else {
            fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.B_Static_TimeLimit );
        }
    }
    public virtual void Out(Action endCallback = null) {
        if (this == null) {
            return;
        }

        if (gameObject == null) {
            return;
        }

        if (endCallback != null) {
            endCallback();
        }
    }
}
