// Stand-in for NGUI's UIButtonColor and UIButton: a button runs its onClick list when its object receives the OnClick
// message (UIButton.current is set meanwhile); isEnabled false (or the component disabled) blocks it. No colours are tweened.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;

	bool mInitDone;

	protected void Start() { if (!mInitDone) OnInit(); }

	protected virtual void OnInit() { mInitDone = true; }

	protected virtual void OnPress(bool isPressed) { if (!mInitDone) OnInit(); }

	protected virtual void OnHover(bool isOver) { if (!mInitDone) OnInit(); }

	protected virtual void OnDragOut() { }
}

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	public bool dragHighlight;

	bool mEnabled = true;

	// False while the component is disabled; else follows the object's collider when it has one, as a touch reaches
	// a button only through its collider.
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider c = GetComponent<Collider>();
			return c != null ? c.enabled : mEnabled;
		}
		set
		{
			mEnabled = value;
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
		}
	}

	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}
