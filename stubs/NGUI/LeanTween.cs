// Stand-in for the LeanTween library: tweens of values, positions, scales and rotations that move over frames
// (stepped by a hidden object created on first use) with easing, delays and loops, and call their callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
	linear, animationCurve, easeShake,
	easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInQuart, easeOutQuart, easeInOutQuart,
	easeInOutQuint, easeInSine, easeOutSine, easeOutExpo, easeInCirc, easeOutCirc, easeInBack, easeOutBack,
	easeOutElastic, easeOutBounce
}

// A Catmull-Rom path through the points; the first and the last point only shape the ends.
public class LTSpline
{
	readonly Vector3[] mPts;

	public LTSpline(Vector3[] pts) { mPts = pts; }

	internal Vector3 Point(float ratio)
	{
		int segments = mPts.Length - 3;
		if (segments < 1) return mPts[mPts.Length - 1];
		float f = Mathf.Clamp01(ratio) * segments;
		int i = Mathf.Min((int)f, segments - 1);
		float t = f - i;
		Vector3 a = mPts[i], b = mPts[i + 1], c = mPts[i + 2], d = mPts[i + 3];
		return (b * 2f + (c - a) * t + (a * 2f - b * 5f + c * 4f - d) * (t * t) + (b * 3f - a - c * 3f + d) * (t * t * t)) * 0.5f;
	}
}

public class LTDescr
{
	internal enum Kind { Value, Call, Position, LocalPosition, Scale, Rotation, LocalRotation, Around, AroundLocal, Spline }

	internal Kind kind;
	internal GameObject go;
	internal bool hasGo, done;
	internal Vector3 from, to, axis;
	internal int singleAxis = -1;
	internal float time;
	internal LTSpline spline;
	internal Action<float> onUpdate;

	bool mStarted, mBack, mPingPong;
	int mPasses = 1;
	float mPassed, mDelay;
	LeanTweenType mEase = LeanTweenType.linear;
	Action mOnComplete;
	Action<Vector2> mOnUpdateVector2;

	public int uniqueId { get; internal set; }

	public LTDescr setEase(LeanTweenType ease) { mEase = ease; return this; }
	public LTDescr setOnComplete(Action onComplete) { mOnComplete = onComplete; return this; }
	public LTDescr setDelay(float delay) { mDelay = delay; return this; }
	public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
	public LTDescr setOnUpdateVector2(Action<Vector2> onUpdate) { mOnUpdateVector2 = onUpdate; return this; }
	public LTDescr setTo(Vector3 to) { this.to = to; return this; }

	// Loop counts are passes (a ping-pong round trip is two); 0 or less loops forever.
	public LTDescr setLoopPingPong() { return setLoopPingPong(0); }
	public LTDescr setLoopPingPong(int loops) { mPingPong = true; mPasses = loops > 0 ? loops * 2 : -1; return this; }
	public LTDescr setLoopCount(int loops) { mPasses = loops > 0 ? loops : -1; return this; }
	public LTDescr setLoopClamp() { mPingPong = false; mPasses = -1; return this; }
	public LTDescr setRepeat(int repeat) { mPasses = repeat > 0 ? repeat : -1; return this; }

	internal void Step(float dt)
	{
		if (hasGo && go == null) { done = true; return; }
		if (mDelay > 0f)
		{
			mDelay -= dt;
			if (mDelay > 0f) return;
			dt = -mDelay;
			mDelay = 0f;
		}
		if (!mStarted) { mStarted = true; Begin(); }
		mPassed += dt;
		float r = time > 0f ? Mathf.Clamp01(mPassed / time) : 1f;
		Apply(Ease(mEase, mBack ? 1f - r : r));
		if (mPassed < time || done) return;
		if (mPasses > 0) --mPasses;
		if (mPasses == 0)
		{
			done = true;
			if (mOnComplete != null) mOnComplete();
			return;
		}
		mPassed = 0f;
		if (mPingPong) mBack = !mBack;
	}

	// Transform tweens start from where the object is when the delay ends.
	void Begin()
	{
		if (!hasGo || kind == Kind.Value || kind == Kind.Call) return;
		Transform t = go.transform;
		switch (kind)
		{
			case Kind.Position: case Kind.Spline: from = t.position; break;
			case Kind.LocalPosition: from = t.localPosition; break;
			case Kind.Scale: from = t.localScale; break;
			case Kind.Rotation: case Kind.Around: from = t.eulerAngles; break;
			case Kind.LocalRotation: case Kind.AroundLocal: from = t.localEulerAngles; break;
		}
	}

	void Apply(float e)
	{
		if (kind == Kind.Value)
		{
			if (onUpdate != null) onUpdate(from.x + (to.x - from.x) * e);
			return;
		}
		if (kind == Kind.Call || !hasGo) return;
		Transform t = go.transform;
		Vector3 v = Vector3.zero;
		switch (kind)
		{
			case Kind.Position: t.position = v = Lerp(t.position, e); break;
			case Kind.LocalPosition: t.localPosition = v = Lerp(t.localPosition, e); break;
			case Kind.Scale: t.localScale = v = Lerp(t.localScale, e); break;
			case Kind.Rotation: t.eulerAngles = v = Lerp(t.eulerAngles, e); break;
			case Kind.LocalRotation: t.localEulerAngles = v = Lerp(t.localEulerAngles, e); break;
			// This adds axis times the angle to the starting Euler angles rather than turning the
			// object about the axis as LeanTween does, so the two agree only for a turn about a
			// single coordinate axis with no other rotation.
			case Kind.Around: t.eulerAngles = v = from + axis * (to.x * e); break;
			case Kind.AroundLocal: t.localEulerAngles = v = from + axis * (to.x * e); break;
			case Kind.Spline: t.position = v = spline.Point(e); break;
		}
		if (mOnUpdateVector2 != null) mOnUpdateVector2(new Vector2(v.x, v.y));
	}

	// Whole vector, or (single-axis tweens) only that axis of the current value, the target being to.x.
	Vector3 Lerp(Vector3 current, float e)
	{
		if (singleAxis < 0) return from + (to - from) * e;
		float a = singleAxis == 0 ? from.x : singleAxis == 1 ? from.y : from.z;
		float v = a + (to.x - a) * e;
		if (singleAxis == 0) current.x = v; else if (singleAxis == 1) current.y = v; else current.z = v;
		return current;
	}

	static float Ease(LeanTweenType type, float r)
	{
		const float c1 = 1.70158f, c3 = c1 + 1f;
		float q = 1f - r;
		switch (type)
		{
			case LeanTweenType.easeShake: return Mathf.Sin(r * Mathf.PI * 4f) * q;
			case LeanTweenType.easeInQuad: return r * r;
			case LeanTweenType.easeOutQuad: return 1f - q * q;
			case LeanTweenType.easeInOutQuad: return r < 0.5f ? 2f * r * r : 1f - Mathf.Pow(2f - 2f * r, 2f) * 0.5f;
			case LeanTweenType.easeInCubic: return r * r * r;
			case LeanTweenType.easeOutCubic: return 1f - q * q * q;
			case LeanTweenType.easeInQuart: return r * r * r * r;
			case LeanTweenType.easeOutQuart: return 1f - q * q * q * q;
			case LeanTweenType.easeInOutQuart: return r < 0.5f ? 8f * Mathf.Pow(r, 4f) : 1f - Mathf.Pow(2f - 2f * r, 4f) * 0.5f;
			case LeanTweenType.easeInOutQuint: return r < 0.5f ? 16f * Mathf.Pow(r, 5f) : 1f - Mathf.Pow(2f - 2f * r, 5f) * 0.5f;
			case LeanTweenType.easeInSine: return 1f - Mathf.Cos(r * Mathf.PI * 0.5f);
			case LeanTweenType.easeOutSine: return Mathf.Sin(r * Mathf.PI * 0.5f);
			case LeanTweenType.easeOutExpo: return r >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * r);
			case LeanTweenType.easeInCirc: return 1f - Mathf.Sqrt(1f - r * r);
			case LeanTweenType.easeOutCirc: return Mathf.Sqrt(1f - q * q);
			case LeanTweenType.easeInBack: return c3 * r * r * r - c1 * r * r;
			case LeanTweenType.easeOutBack: return 1f - c3 * q * q * q + c1 * q * q;
			case LeanTweenType.easeOutElastic:
				return r <= 0f ? 0f : r >= 1f ? 1f : Mathf.Pow(2f, -10f * r) * Mathf.Sin((r * 10f - 0.75f) * Mathf.PI * 2f / 3f) + 1f;
			case LeanTweenType.easeOutBounce:
				if (r < 1f / 2.75f) return 7.5625f * r * r;
				if (r < 2f / 2.75f) { r -= 1.5f / 2.75f; return 7.5625f * r * r + 0.75f; }
				if (r < 2.5f / 2.75f) { r -= 2.25f / 2.75f; return 7.5625f * r * r + 0.9375f; }
				r -= 2.625f / 2.75f;
				return 7.5625f * r * r + 0.984375f;
			// Both linear and animationCurve land here, so an animationCurve tween moves linearly,
			// where LeanTween would follow the tween's curve.
			default: return r;
		}
	}
}

public static class LeanTween
{
	static readonly List<LTDescr> mTweens = new List<LTDescr>();
	static int mLastId;
	static GameObject mDriver;

	class Driver : MonoBehaviour
	{
		void Update() { Step(Time.deltaTime); }
	}

	static void Step(float dt)
	{
		foreach (LTDescr d in mTweens.ToArray())
			if (!d.done) d.Step(dt);
		mTweens.RemoveAll(d => d.done);
	}

	static LTDescr Add(GameObject go, LTDescr.Kind kind, Vector3 to, float time)
	{
		if (mDriver == null)
		{
			mDriver = new GameObject("~LeanTween");
			mDriver.AddComponent<Driver>();
			UnityEngine.Object.DontDestroyOnLoad(mDriver);
		}
		LTDescr d = new LTDescr { kind = kind, go = go, hasGo = go != null, to = to, time = time, uniqueId = ++mLastId };
		mTweens.Add(d);
		return d;
	}

	static LTDescr Axis(GameObject go, LTDescr.Kind kind, int axis, float to, float time)
	{
		LTDescr d = Add(go, kind, new Vector3(to, 0f, 0f), time);
		d.singleAxis = axis;
		return d;
	}

	public static LTDescr value(GameObject go, Action<float> callOnUpdate, float from, float to, float time)
	{
		LTDescr d = value(go, from, to, time);
		d.onUpdate = callOnUpdate;
		return d;
	}

	public static LTDescr value(GameObject go, float from, float to, float time)
	{
		LTDescr d = Add(go, LTDescr.Kind.Value, new Vector3(to, 0f, 0f), time);
		d.from = new Vector3(from, 0f, 0f);
		return d;
	}

	public static LTDescr value(float from, float to, float time) { return value(null, from, to, time); }

	public static LTDescr delayedCall(GameObject go, float delay, Action callback) { return Add(go, LTDescr.Kind.Call, Vector3.zero, delay).setOnComplete(callback); }
	public static LTDescr delayedCall(float delay, Action callback) { return delayedCall(null, delay, callback); }

	public static LTDescr move(GameObject go, Vector3 to, float time) { return Add(go, LTDescr.Kind.Position, to, time); }
	public static LTDescr moveX(GameObject go, float to, float time) { return Axis(go, LTDescr.Kind.Position, 0, to, time); }
	public static LTDescr moveY(GameObject go, float to, float time) { return Axis(go, LTDescr.Kind.Position, 1, to, time); }
	public static LTDescr moveZ(GameObject go, float to, float time) { return Axis(go, LTDescr.Kind.Position, 2, to, time); }
	public static LTDescr moveLocal(GameObject go, Vector3 to, float time) { return Add(go, LTDescr.Kind.LocalPosition, to, time); }
	public static LTDescr moveLocalX(GameObject go, float to, float time) { return Axis(go, LTDescr.Kind.LocalPosition, 0, to, time); }
	public static LTDescr moveLocalY(GameObject go, float to, float time) { return Axis(go, LTDescr.Kind.LocalPosition, 1, to, time); }

	public static LTDescr moveSpline(GameObject go, LTSpline spline, float time)
	{
		LTDescr d = Add(go, LTDescr.Kind.Spline, Vector3.zero, time);
		d.spline = spline;
		return d;
	}

	public static LTDescr scale(GameObject go, Vector3 to, float time) { return Add(go, LTDescr.Kind.Scale, to, time); }
	public static LTDescr scaleY(GameObject go, float to, float time) { return Axis(go, LTDescr.Kind.Scale, 1, to, time); }

	public static LTDescr rotate(GameObject go, Vector3 to, float time) { return Add(go, LTDescr.Kind.Rotation, to, time); }
	public static LTDescr rotateLocal(GameObject go, Vector3 to, float time) { return Add(go, LTDescr.Kind.LocalRotation, to, time); }
	public static LTDescr rotateY(GameObject go, float to, float time) { return Axis(go, LTDescr.Kind.Rotation, 1, to, time); }

	// Turns by add degrees about axis; the angle is the tween's to.x, so setTo can change it while it runs.
	public static LTDescr rotateAround(GameObject go, Vector3 axis, float add, float time)
	{
		LTDescr d = Add(go, LTDescr.Kind.Around, new Vector3(add, 0f, 0f), time);
		d.axis = axis;
		return d;
	}

	public static LTDescr rotateAroundLocal(GameObject go, Vector3 axis, float add, float time)
	{
		LTDescr d = Add(go, LTDescr.Kind.AroundLocal, new Vector3(add, 0f, 0f), time);
		d.axis = axis;
		return d;
	}

	public static void cancel(GameObject go)
	{
		foreach (LTDescr d in mTweens)
			if (d.hasGo && d.go == go) d.done = true;
	}

	public static void cancel(int uniqueId)
	{
		foreach (LTDescr d in mTweens)
			if (d.uniqueId == uniqueId) d.done = true;
	}

	public static bool isTweening(GameObject go)
	{
		foreach (LTDescr d in mTweens)
			if (!d.done && d.hasGo && d.go == go) return true;
		return false;
	}

	public static bool isTweening(int uniqueId)
	{
		foreach (LTDescr d in mTweens)
			if (!d.done && d.uniqueId == uniqueId) return true;
		return false;
	}
}
