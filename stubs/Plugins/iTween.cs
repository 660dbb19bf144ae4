// Stand-in for iTween: MoveTo and ColorTo run over frames as a component on the target, then send "oncomplete".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only seven ease types are kept here; iTween also offers many more, such as spring, bounce
	/// and elastic curves.
	/// </summary>
	public enum EaseType
	{
		linear,
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		easeInCubic,
		easeOutCubic,
		easeInOutCubic,
	}

	/// <summary>
	/// Declared only: Launch never reads a "looptype" argument, so every tween here runs once,
	/// while iTween loops or ping-pongs on request.
	/// </summary>
	public enum LoopType
	{
		none,
		loop,
		pingPong,
	}

	private string mKind;
	private Hashtable mArgs;
	private float mTime;
	private float mDelay;
	private float mElapsed;
	private EaseType mEase;
	private bool mLocal;
	private Vector3 mFromPos;
	private Vector3 mToPos;
	private Color[] mFromColors;
	private Color mToColor;
	private bool mBegun;

	// Alternating key, value pairs.
	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[args[i]] = args[i + 1];
		return h;
	}

	// Moves to "position" (Vector3 or Transform) or to "x"/"y"/"z" (unnamed axes stay), in local space when
	// "isLocal" is true.
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, "move", args);
	}

	// Fades the colour of the object's widgets (and those below it) to "color".
	public static void ColorTo(GameObject target, Hashtable args)
	{
		Launch(target, "color", args);
	}

	static void Launch(GameObject target, string kind, Hashtable args)
	{
		// A new tween of a kind replaces the one running on the object.
		foreach (iTween old in target.GetComponents<iTween>())
			if (old.mKind == kind)
				UnityEngine.Object.Destroy(old);
		iTween tw = target.AddComponent<iTween>();
		tw.mKind = kind;
		tw.mArgs = args;
		tw.mTime = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tw.mDelay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		tw.mLocal = args.ContainsKey("isLocal") && Convert.ToBoolean(args["isLocal"]);
		object ease = args["easeType"] ?? args["easetype"];
		// With no ease given the curve is easeOutQuad, whereas iTween defaults to easeOutExpo; a
		// name that does not parse leaves linear, the enum's first value.
		if (ease is EaseType)
			tw.mEase = (EaseType)ease;
		else if (ease is string)
			Enum.TryParse((string)ease, true, out tw.mEase);
		else
			tw.mEase = EaseType.easeOutQuad;
	}

	void Begin()
	{
		mBegun = true;
		Transform t = transform;
		if (mKind == "move")
		{
			mFromPos = mLocal ? t.localPosition : t.position;
			Vector3 to = mFromPos;
			object pos = mArgs["position"];
			if (pos is Transform)
				to = mLocal ? ((Transform)pos).localPosition : ((Transform)pos).position;
			else if (pos is Vector3)
				to = (Vector3)pos;
			if (mArgs.ContainsKey("x")) to.x = Convert.ToSingle(mArgs["x"]);
			if (mArgs.ContainsKey("y")) to.y = Convert.ToSingle(mArgs["y"]);
			if (mArgs.ContainsKey("z")) to.z = Convert.ToSingle(mArgs["z"]);
			mToPos = to;
		}
		else
		{
			UIWidget[] ws = GetComponentsInChildren<UIWidget>();
			mFromColors = new Color[ws.Length];
			for (int i = 0; i < ws.Length; i++)
				mFromColors[i] = ws[i].color;
			mToColor = mArgs["color"] is Color ? (Color)mArgs["color"] : Color.white;
		}
	}

	protected void Update()
	{
		mElapsed += Time.deltaTime;
		if (mElapsed < mDelay)
			return;
		if (!mBegun)
			Begin();
		float f = mTime > 0f ? Math.Min((mElapsed - mDelay) / mTime, 1f) : 1f;
		Apply(Ease(f));
		if (f < 1f)
			return;
		UnityEngine.Object.Destroy(this);
		object name = mArgs["oncomplete"];
		if (name is string && ((string)name).Length > 0)
		{
			GameObject to = mArgs["oncompletetarget"] as GameObject;
			(to != null ? to : gameObject).SendMessage((string)name, mArgs["oncompleteparams"]);
		}
	}

	void Apply(float f)
	{
		if (mKind == "move")
		{
			Vector3 p = new Vector3(mFromPos.x + (mToPos.x - mFromPos.x) * f, mFromPos.y + (mToPos.y - mFromPos.y) * f, mFromPos.z + (mToPos.z - mFromPos.z) * f);
			if (mLocal)
				transform.localPosition = p;
			else
				transform.position = p;
			return;
		}
		UIWidget[] ws = GetComponentsInChildren<UIWidget>();
		for (int i = 0; i < ws.Length && i < mFromColors.Length; i++)
		{
			Color a = mFromColors[i];
			ws[i].color = new Color(a.r + (mToColor.r - a.r) * f, a.g + (mToColor.g - a.g) * f, a.b + (mToColor.b - a.b) * f, a.a + (mToColor.a - a.a) * f);
		}
	}

	float Ease(float f)
	{
		switch (mEase)
		{
			case EaseType.linear: return f;
			case EaseType.easeInQuad: return f * f;
			case EaseType.easeOutQuad: return f * (2f - f);
			case EaseType.easeInOutQuad: return f < 0.5f ? 2f * f * f : 1f - 2f * (1f - f) * (1f - f);
			case EaseType.easeInCubic: return f * f * f;
			case EaseType.easeOutCubic: return 1f - (1f - f) * (1f - f) * (1f - f);
			default: return f < 0.5f ? 4f * f * f * f : 1f - 4f * (1f - f) * (1f - f) * (1f - f);
		}
	}
}
