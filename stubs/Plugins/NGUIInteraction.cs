// Stand-in for NGUI 2.x (with the game's local additions): buttons, drag panel and spring, grid, table, scroll bar, slider, popup list, sprite animation.
using System;
using System.Collections.Generic;
using UnityEngine;

static class NGUIFind
{
	// Component lookup that never adds one (the engine's GetComponent makes absent NGUI parts).
	public static T Peek<T>(GameObject go) where T : Component
	{
		T[] found = go.GetComponents<T>();
		return found.Length > 0 ? found[0] : null;
	}

	// Sends a message to the object and each of its parents: stands in for a receiver the scene would
	// have wired to the owning panel.
	public static void SendUpwards(GameObject go, string message, object value)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
			t.gameObject.SendMessage(message, value);
	}

	public static List<Transform> ChildrenByName(Transform parent, bool activeOnly)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform c = parent.GetChild(i);
			if (!activeOnly || c.gameObject.activeSelf)
				list.Add(c);
		}
		list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return list;
	}
}

public class UIButton : MonoBehaviour
{
	private bool mIsEnabled = true;

	// A disabled button takes no clicks: its collider is switched with it, as in NGUI.
	public bool isEnabled
	{
		get
		{
			Collider c = NGUIFind.Peek<Collider>(gameObject);
			return c != null ? c.enabled : mIsEnabled;
		}
		set
		{
			mIsEnabled = value;
			Collider c = NGUIFind.Peek<Collider>(gameObject);
			if (c != null)
				c.enabled = value;
		}
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	private GameObject mTarget;
	private string mTargetName;	// prefabs.txt: a live object named as the target (UIMng ...), found at the click
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	public GameObject target
	{
		get { return mTarget; }
		set { mTarget = value; }
	}

	// The click: when this component is enabled, its object active and its collider (if any) enabled,
	// sends functionName to target (or to this object when target is null) with this object as argument.
	public void OnClick()
	{
		if (trigger == Trigger.OnClick)
			Send();
	}

	void OnPress(bool isPressed)
	{
		if (trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease))
			Send();
	}

	void OnDoubleClick()
	{
		if (trigger == Trigger.OnDoubleClick)
			Send();
	}

	void Send()
	{
		if (!enabled || !gameObject.activeInHierarchy || string.IsNullOrEmpty(functionName))
			return;
		Collider c = NGUIFind.Peek<Collider>(gameObject);
		if (c != null && !c.enabled)
			return;
		if (mTarget == null && !string.IsNullOrEmpty(mTargetName))
			mTarget = GameObject.Find(mTargetName);
		GameObject receiver = mTarget != null ? mTarget : gameObject;
		receiver.SendMessage(functionName, gameObject);
	}
}

// The touch screen, for the host and the tests: a tap on an object is what NGUI's camera sends to the object
// under the finger (press, release, click), unless the button is disabled (a disabled UIButton or collider).
// The finger is over the object (Input.mousePosition) as its camera shows it: the camera of its UIRoot, else
// the first camera outside a UIRoot (the world's).
public static class TouchScreen
{
	public static bool Tap(GameObject go)
	{
		if (!Press(go, true))
			return false;
		Press(go, false);
		go.SendMessage("OnClick");
		return true;
	}

	// The finger put down on the object (true), or lifted (false): a hold or a drag is a press, frames, a release.
	public static bool Press(GameObject go, bool pressed)
	{
		Collider c = NGUIFind.Peek<Collider>(go);
		UIButton b = NGUIFind.Peek<UIButton>(go);
		if (pressed && (!go.activeInHierarchy || (c != null && !c.enabled) || (b != null && !b.isEnabled)))
			return false;
		if (pressed)
		{
			Camera cam = null;
			foreach (Camera k in Camera.allCameras)
				if (k.transform.root == go.transform.root || (cam == null && NGUIFind.Peek<UIRoot>(k.transform.root.gameObject) == null))
					cam = k;
			if (cam != null)
				Input.mousePosition = cam.WorldToScreenPoint(go.transform.position);
		}
		go.SendMessage("OnPress", pressed);
		return true;
	}
}

public class UIButtonScale : MonoBehaviour
{
}

public class UIButtonSound : MonoBehaviour
{
}

public class UIDraggableCamera : MonoBehaviour
{
}

public class UIDragCamera : MonoBehaviour
{
	private UIDraggableCamera mDraggableCamera;

	public UIDraggableCamera draggableCamera
	{
		get { return mDraggableCamera; }
		set { mDraggableCamera = value; }
	}
}

public class UIDragPanelContents : MonoBehaviour
{
	private UIDraggablePanel mDraggablePanel;

	public UIDraggablePanel draggablePanel
	{
		get { return mDraggablePanel; }
		set { mDraggablePanel = value; }
	}

	// Touch press on a row, forwarded to its panel (NGUI's event message).
	void OnPress(bool pressed)
	{
		if (enabled && mDraggablePanel != null)
			mDraggablePanel.Press(pressed);
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring,
	}

	public delegate void OnPressDown();
	public delegate void OnPressUp();

	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public OnPressDown onPressDown;
	public OnPressUp onPressUp;

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected Bounds mBounds;
	protected bool mCalculatedBounds;
	protected Vector3 mMomentum = Vector3.zero;
	protected float mScroll;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null)
				mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	public virtual void Awake()
	{
		mTrans = transform;
		mPanel = GetComponent<UIPanel>();
	}

	public virtual void Start()
	{
	}

	// Bounds of the content in the panel's space.
	public virtual Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans);
			}
			return mBounds;
		}
	}

	public void DisableSpring()
	{
		SpringPanel sp = NGUIFind.Peek<SpringPanel>(gameObject);
		if (sp != null)
			sp.enabled = false;
	}

	public virtual bool RestrictWithinBounds(bool instant)
	{
		Bounds b = bounds;
		Vector3 offset = panel.CalculateConstrainOffset(b.min, b.max);
		if (offset.magnitude <= 0.001f)
			return false;
		if (!instant && dragEffect == DragEffect.MomentumAndSpring)
		{
			SpringPanel.Begin(panel.gameObject, mTrans.localPosition + offset, 13f);
		}
		else
		{
			MoveRelative(offset);
			mMomentum = Vector3.zero;
			mScroll = 0f;
		}
		return true;
	}

	// Puts the clip area at x, y (0..1) between the content's two ends, on each axis where the content
	// is larger than the area.
	public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		DisableSpring();
		Bounds b = bounds;
		Vector4 clip = panel.clipRange;
		Vector3 move = Vector3.zero;
		if (b.size.x > clip.z)
		{
			float left = b.min.x + clip.z * 0.5f;
			float right = b.max.x - clip.z * 0.5f;
			move.x = clip.x - (left + (right - left) * x);
		}
		if (b.size.y > clip.w)
		{
			float top = b.max.y - clip.w * 0.5f;
			float bottom = b.min.y + clip.w * 0.5f;
			move.y = clip.y - (top + (bottom - top) * y);
		}
		MoveRelative(move);
	}

	// Moves the content; the clip area moves the other way so it stays put on screen.
	public virtual void MoveRelative(Vector3 relative)
	{
		mTrans.localPosition = mTrans.localPosition + relative;
		Vector4 clip = panel.clipRange;
		clip.x -= relative.x;
		clip.y -= relative.y;
		panel.clipRange = clip;
	}

	public void Press(bool pressed)
	{
		if (pressed)
		{
			mMomentum = Vector3.zero;
			mScroll = 0f;
			DisableSpring();
			if (onPressDown != null)
				onPressDown();
		}
		else
		{
			if (onPressUp != null)
				onPressUp();
			if (dragEffect == DragEffect.MomentumAndSpring)
				RestrictWithinBounds(false);
		}
	}
}

// Springs a panel's content toward target, shifting its clip area with it.
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();
	public delegate void OnDeltaMove();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	private OnDeltaMove mOnDeltaMove;
	private float mDelta;
	private float mMoved;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = NGUIFind.Peek<SpringPanel>(go);
		if (sp == null)
			sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.mOnDeltaMove = null;
		sp.mDelta = 0f;
		sp.mMoved = 0f;
		sp.enabled = true;
		return sp;
	}

	// Local addition: with a callback when the spring comes to rest.
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength, OnFinished onFinished)
	{
		SpringPanel sp = Begin(go, pos, strength);
		sp.onFinished = onFinished;
		return sp;
	}

	// Local addition: onDeltaMove is called each time the content has moved another `delta` units.
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength, float delta, OnDeltaMove onDeltaMove, OnFinished onFinished)
	{
		SpringPanel sp = Begin(go, pos, strength);
		sp.mDelta = delta;
		sp.mOnDeltaMove = onDeltaMove;
		sp.onFinished = onFinished;
		return sp;
	}

	protected void Update()
	{
		Transform t = transform;
		Vector3 before = t.localPosition;
		float f = 1f - (float)Math.Exp(-strength * Time.deltaTime);
		Vector3 after = before + (target - before) * f;
		bool done = (target - after).magnitude < 0.01f;
		if (done)
			after = target;
		t.localPosition = after;

		Vector3 moved = after - before;
		UIPanel p = NGUIFind.Peek<UIPanel>(gameObject);
		if (p != null)
		{
			Vector4 clip = p.clipRange;
			clip.x -= moved.x;
			clip.y -= moved.y;
			p.clipRange = clip;
		}

		if (mDelta > 0f && mOnDeltaMove != null)
		{
			mMoved += moved.magnitude;
			if (mMoved >= mDelta)
			{
				mMoved = 0f;
				mOnDeltaMove();
			}
		}

		if (done)
		{
			enabled = false;
			if (onFinished != null)
				onFinished();
		}
	}
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;

	protected void Start()
	{
		Reposition();
	}

	protected void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	// Lays the active children out in name order, one cell each, along the arrangement.
	public void Reposition()
	{
		int x = 0;
		int y = 0;
		foreach (Transform t in NGUIFind.ChildrenByName(transform, true))
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

public class UITable : MonoBehaviour
{
	public enum Direction
	{
		Down,
		Up,
	}

	public int columns;
	public Direction direction = Direction.Down;
	public Vector2 padding = Vector2.zero;
	public bool repositionNow;

	protected void Start()
	{
		Reposition();
	}

	protected void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	// Lays the active children out in name order in rows of `columns` (0: one row), each cell as large
	// as its widgets; columns as wide and rows as high as their largest cell.
	public void Reposition()
	{
		List<Transform> children = NGUIFind.ChildrenByName(transform, true);
		int cols = columns > 0 ? columns : Math.Max(children.Count, 1);
		int rows = (children.Count + cols - 1) / cols;
		Bounds[] cell = new Bounds[children.Count];
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[Math.Max(rows, 1)];
		for (int i = 0; i < children.Count; i++)
		{
			Transform t = children[i];
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);
			Vector3 s = t.localScale;
			b = new Bounds(Vector3.Scale(b.center, s), Vector3.Scale(b.size, s));
			cell[i] = b;
			colWidth[i % cols] = Math.Max(colWidth[i % cols], b.size.x + padding.x * 2f);
			rowHeight[i / cols] = Math.Max(rowHeight[i / cols], b.size.y + padding.y * 2f);
		}
		float y = 0f;
		for (int r = 0; r < rows; r++)
		{
			float x = 0f;
			for (int c = 0; c < cols && r * cols + c < children.Count; c++)
			{
				int i = r * cols + c;
				Transform t = children[i];
				Bounds b = cell[i];
				float px = x - b.min.x + padding.x;
				float py = direction == Direction.Down ? -y - b.max.y - padding.y : y - b.min.y + padding.y;
				t.localPosition = new Vector3(px, py, t.localPosition.z);
				x += colWidth[c];
			}
			y += rowHeight[r];
		}
	}
}

public class UIScrollBar : MonoBehaviour
{
	private float mScroll;
	private UISprite mBG;

	public float scrollValue
	{
		get { return mScroll; }
		set { mScroll = Mathf.Clamp01(value); }
	}

	// The bar's background sprite, the child named "Background" unless one was set.
	public UISprite background
	{
		get
		{
			if (mBG == null)
			{
				Transform t = transform.Find("Background");
				if (t != null)
					mBG = t.GetComponent<UISprite>();
			}
			return mBG;
		}
		set { mBG = value; }
	}
}

public class UISlider : MonoBehaviour
{
	private float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public UILabel textLabel;
	public string functionName = "OnSelectionChange";

	private string mSelection;
	private GameObject mEventReceiver;
	private bool mEventReceiverSet;

	// When the code never set a receiver, the message goes up from this object to the panel that owns it.
	public GameObject eventReceiver
	{
		get { return mEventReceiver; }
		set { mEventReceiver = value; mEventReceiverSet = true; }
	}

	// A new selection shows in textLabel and is announced by functionName with the selection as argument.
	public string selection
	{
		get { return mSelection; }
		set
		{
			if (mSelection == value)
				return;
			mSelection = value;
			if (textLabel != null)
				textLabel.text = value;
			if (string.IsNullOrEmpty(functionName))
				return;
			if (mEventReceiverSet)
			{
				if (mEventReceiver != null)
					mEventReceiver.SendMessage(functionName, value);
			}
			else
			{
				NGUIFind.SendUpwards(gameObject, functionName, value);
			}
		}
	}

	// Local addition: after the items were refilled, selects the first one again.
	public void Init()
	{
		mSelection = null;
		if (items.Count > 0)
			selection = items[0];
		else if (textLabel != null)
			textLabel.text = "";
	}
}

// Plays the atlas sprites whose names start with namePrefix, in name order, on this object's sprite.
public class UISpriteAnimation : MonoBehaviour
{
	private int mFPS = 30;
	private string mPrefix = "";
	private bool mLoop = true;
	private bool mActive = true;
	private int mIndex;
	private float mDelta;

	public int framesPerSecond
	{
		get { return mFPS; }
		set { mFPS = value; }
	}

	public string namePrefix
	{
		get { return mPrefix; }
		set { mPrefix = value ?? ""; mIndex = 0; }
	}

	public bool loop
	{
		get { return mLoop; }
		set { mLoop = value; }
	}

	public bool isPlaying
	{
		get { return mActive; }
	}

	public void Reset()
	{
		mActive = true;
		mIndex = 0;
		mDelta = 0f;
		List<string> frames = Frames();
		UISprite sprite = NGUIFind.Peek<UISprite>(gameObject);
		if (sprite != null && frames.Count > 0)
			sprite.spriteName = frames[0];
	}

	protected void Update()
	{
		if (!mActive || mFPS <= 0)
			return;
		List<string> frames = Frames();
		UISprite sprite = NGUIFind.Peek<UISprite>(gameObject);
		if (sprite == null || frames.Count == 0)
			return;
		mDelta += Time.deltaTime;
		float rate = 1f / mFPS;
		while (mDelta >= rate && mActive)
		{
			mDelta -= rate;
			if (++mIndex >= frames.Count)
			{
				mIndex = 0;
				mActive = mLoop;
			}
		}
		if (mActive)
			sprite.spriteName = frames[mIndex];
	}

	List<string> Frames()
	{
		List<string> frames = new List<string>();
		UISprite sprite = NGUIFind.Peek<UISprite>(gameObject);
		if (sprite == null || sprite.atlas == null)
			return frames;
		foreach (string n in sprite.atlas.spriteNames)
			if (n.StartsWith(mPrefix, StringComparison.Ordinal))
				frames.Add(n);
		frames.Sort(string.CompareOrdinal);
		return frames;
	}
}
