/*
 * Base for one-shot actions that report completion through a callback. A caller passes parameters
 * and an end callback to SetParam, then calls Excute, which clears _isDone. A subclass finishes by
 * calling Dispose, which turns the never-sleep setting off, sets _isDone and passes
 * _actionResultParam to the callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseAction
{
    public bool _isDone = false;

    protected ActionSetParam _actionSetParam;
    protected ActionResultParam _actionResultParam;

    protected System.Action<ActionResultParam> _actionEndCallback;

    public class ActionSetParam
    {

    }

    public class ActionResultParam
    {

    }

    public BaseAction()
	{

	}

    public void SetParam(ActionSetParam actionSetParam, System.Action<ActionResultParam> endCallback)
    {
        _actionSetParam = actionSetParam;
        _actionEndCallback = endCallback;
    }

    public virtual void Excute()
    {
        _isDone = false;
    }

    /// <summary>
    /// Subclasses call this on every finishing path so that the end callback runs.
    /// </summary>
    protected virtual void Dispose()
    {
        fcSystemConfig.UseNeverSleep(false);
        _isDone = true;
        

        if(_actionEndCallback != null)
        {
            _actionEndCallback(_actionResultParam);
        }
    }

    IEnumerator FinalProc()
    {
        yield return null;
        _isDone = true;

        if(_actionEndCallback != null)
        {
            _actionEndCallback(_actionResultParam);
        }
    }

    protected virtual void InActionLog(string infoMgs)
    {

    }

    protected virtual void OnException(string errorMsg)
    {
      
    }

    string GetThisName()
    {
        string[] s = this.GetType().ToString().Split('.');
        // Takes the text after the last dot and drops its first two characters, so
        // "fcAction_Start_Battle" becomes "Action_Start_Battle".
        return s[s.Length- 1].Substring(2);
    }
}
