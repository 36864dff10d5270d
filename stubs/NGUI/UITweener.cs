// Stand-in for NGUI's UITweener, TweenScale, TweenPosition and TweenRotation: an enabled tweener moves its factor
// towards 1 (forward) or 0 (reverse) over duration seconds, applies it every frame, then disables itself and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unlike NGUI, whose tweeners by default ignore the time scale and shape the factor with an
/// animation curve, this one advances linearly with the scaled Time.deltaTime.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDirection = 1f;

	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

	protected void Update()
	{
		mFactor += mDirection * (duration > 0f ? Time.deltaTime / duration : 1f);
		bool finished = mDirection > 0f ? mFactor >= 1f : mFactor <= 0f;
		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor, finished);
		if (!finished) return;
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	public void PlayForward() { mDirection = 1f; enabled = true; }

	public void PlayReverse() { mDirection = -1f; enabled = true; }

	public void ResetToBeginning()
	{
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }

	protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { value = Vector3.Lerp(from, to, factor); }
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localEulerAngles = Vector3.Lerp(from, to, factor); }
}
