// Stand-in for NGUI 2.x tweens: UITweener, TweenPosition, TweenScale, TweenAlpha.
using System;
using UnityEngine;

// Runs while enabled, over scaled Time.deltaTime; at the end of a Once tween calls onFinished and sends
// callWhenFinished (with the tween) to eventReceiver, then disables itself unless a callback replayed it.
public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public bool steeperCurves;
	public float delay;
	public float duration = 1f;
	public string callWhenFinished;
	public OnFinished onFinished;

	private GameObject mEventReceiver;
	private bool mEventReceiverSet;
	private bool mStarted;
	private float mWait;
	private float mFactor;
	private float mDirection = 1f;

	// When the code never set a receiver, the message goes up from this object to the panel that owns it
	// (the scenes wired it there); a receiver set to null sends nothing.
	public GameObject eventReceiver
	{
		get { return mEventReceiver; }
		set { mEventReceiver = value; mEventReceiverSet = true; }
	}

	public float factor
	{
		get { return mFactor; }
	}

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	// Back to the start of the current direction, sampled there; the delay runs again.
	public void Reset()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected void Update()
	{
		float dt = Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mWait = delay;
		}
		if (mWait > 0f)
		{
			mWait -= dt;
			if (mWait > 0f)
				return;
			dt = -mWait;
		}

		float step = duration > 0f ? dt / duration : 1f;
		mFactor += mDirection * step;

		if (style == Style.Loop)
		{
			if (mFactor > 1f)
				mFactor -= (float)Math.Floor(mFactor);
			else if (mFactor < 0f)
				mFactor += (float)Math.Ceiling(-mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 2f - mFactor;
				mDirection = -mDirection;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mDirection = -mDirection;
			}
			mFactor = Mathf.Clamp01(mFactor);
		}

		bool finished = style == Style.Once && ((mFactor >= 1f && mDirection > 0f) || (mFactor <= 0f && mDirection < 0f));
		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor, finished);
		if (!finished)
			return;

		if (onFinished != null)
			onFinished(this);
		if (!string.IsNullOrEmpty(callWhenFinished))
		{
			if (mEventReceiverSet)
			{
				if (mEventReceiver != null)
					mEventReceiver.SendMessage(callWhenFinished, this);
			}
			else
			{
				NGUIFind.SendUpwards(gameObject, callWhenFinished, this);
			}
		}
		// A callback that played it again (Reset/Play) keeps it running.
		if ((mFactor >= 1f && mDirection > 0f) || (mFactor <= 0f && mDirection < 0f))
			enabled = false;
	}

	void Sample(float f, bool isFinished)
	{
		OnUpdate(Ease(f), isFinished);
	}

	float Ease(float f)
	{
		float v = EaseOnce(f);
		return steeperCurves ? EaseOnce(v) : v;
	}

	float EaseOnce(float f)
	{
		switch (method)
		{
			case Method.EaseIn: return 1f - (float)Math.Cos(f * Math.PI * 0.5);
			case Method.EaseOut: return (float)Math.Sin(f * Math.PI * 0.5);
			case Method.EaseInOut: return (1f - (float)Math.Cos(f * Math.PI)) * 0.5f;
			default: return f;
		}
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	protected static Vector3 Lerp(Vector3 a, Vector3 b, float f)
	{
		return new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
	}

	// Starts a fresh forward run of the tween of type T on go (added when absent).
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tw = NGUIFind.Peek<T>(go);
		if (tw == null)
			tw = go.AddComponent<T>();
		tw.duration = duration;
		tw.mDirection = 1f;
		tw.mStarted = false;
		tw.mFactor = 0f;
		tw.enabled = true;
		return tw;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from = Vector3.zero;
	public Vector3 to = Vector3.zero;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = Lerp(from, to, factor);
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tw = Begin<TweenPosition>(go, duration);
		tw.from = go.transform.localPosition;
		tw.to = pos;
		if (duration <= 0f)
		{
			tw.OnUpdate(1f, true);
			tw.enabled = false;
		}
		return tw;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = Lerp(from, to, factor);
	}
}

// Fades the widgets on its object, or, when it has none, the first widget below it.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		float a = from + (to - from) * factor;
		UIWidget[] own = GetComponents<UIWidget>();
		if (own.Length > 0)
		{
			foreach (UIWidget w in own)
				w.alpha = a;
			return;
		}
		UIWidget[] below = GetComponentsInChildren<UIWidget>();
		if (below.Length > 0)
			below[0].alpha = a;
	}
}
