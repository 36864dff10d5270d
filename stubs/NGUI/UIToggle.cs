// Stand-in for NGUI's UIToggle: a checkbox or tab whose value setter runs onChange (UIToggle.current set meanwhile);
// turning one on turns off the others of its group. A click turns it on (or flips it when it has no group).
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;

	public int group;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mValue, mStarted;

	// Before Start a value only says how the toggle starts, as startsActive does.
	public bool value
	{
		get { return mStarted ? mValue : startsActive; }
		set { if (mStarted) Set(value); else startsActive = value; }
	}

	public static UIToggle GetActiveToggle(int group)
	{
		foreach (UIToggle t in NGUITools.FindActive<UIToggle>())
			if (t.group == group && t.mValue) return t;
		return null;
	}

	protected void Start()
	{
		mStarted = true;
		if (startsActive && !mValue) Set(true);
	}

	protected void OnClick()
	{
		if (enabled) Set(group == 0 ? !mValue : true);
	}

	void Set(bool state)
	{
		if (mValue == state) return;
		if (state && group != 0)
		{
			foreach (UIToggle t in NGUITools.FindActive<UIToggle>())
				if (t != this && t.group == group && t.mValue) t.Set(false);
		}
		mValue = state;
		UIToggle prev = current;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = prev; }
	}
}
