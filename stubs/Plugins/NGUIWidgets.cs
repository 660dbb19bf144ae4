// Stand-in for NGUI 2.x (with the game's local additions): widgets, atlas/font, panel, root, NGUIMath, NGUITools.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	private Color mColor = Color.white;
	private int mDepth;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	// Without art there is no pixel size to take: the widget is only snapped to whole units.
	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
	}
}

public class UILabel : UIWidget
{
	private string mText = "";
	private Color mEffectColor = Color.black;
	private UIFont mFont;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { mEffectColor = value; }
	}

	// Every label in the scenes had a font; one without its own uses the shared placeholder font.
	public UIFont font
	{
		get { return mFont ?? UIFont.Default; }
		set { mFont = value; }
	}

	// Local addition: number of lines the text shows (line breaks only; there is no wrapping width).
	public int GetLineCount()
	{
		if (string.IsNullOrEmpty(mText))
			return 0;
		return mText.Split('\n').Length;
	}
}

public class UISprite : UIWidget
{
	private string mSpriteName = "";
	private UIAtlas mAtlas;
	private float mFillAmount = 1f;

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value ?? ""; }
	}

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UISlicedSprite : UISprite
{
}

public class UIFilledSprite : UISprite
{
}

// An atlas asset; the blank placeholders the engine loads have no sprites.
public class UIAtlas : MonoBehaviour
{
	public List<string> spriteNames = new List<string>();
}

// A font asset, measured with a plain metric: every character is `size` units wide and a line `size` high.
public class UIFont
{
	public enum SymbolStyle
	{
		None,
		Uncolored,
		Colored,
	}

	internal static readonly UIFont Default = new UIFont();

	public int size = 20;

	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		if (string.IsNullOrEmpty(text))
			return new Vector2(0f, 0f);
		// With encoding on, colour codes like [ff0000] and [-] are not printed.
		if (encoding)
			text = Regex.Replace(text, @"\[([0-9a-fA-F]{6}|-)\]", "");
		string[] lines = text.Split('\n');
		int longest = 0;
		foreach (string line in lines)
			longest = Math.Max(longest, line.Length);
		return new Vector2(longest * size, lines.Length * size);
	}
}

public class UIPanel : MonoBehaviour
{
	// x, y: centre of the clip area in the panel's space; z, w: its width and height.
	private Vector4 mClipRange = Vector4.zero;

	public Vector4 clipRange
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	// Offset that brings the content rectangle (min, max) back within the clip area; content larger than
	// the area must cover it instead.
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		return new Vector3(
			ConstrainAxis(min.x, max.x, mClipRange.x, mClipRange.z, false, false),
			ConstrainAxis(min.y, max.y, mClipRange.y, mClipRange.w, true, false), 0f);
	}

	// Local addition: as CalculateConstrainOffset, but content smaller than the area is held at its start
	// edge (left, top), the way the game's scroll lists rest.
	public Vector3 CalculateConstrainOffsetEx(Vector2 min, Vector2 max)
	{
		return new Vector3(
			ConstrainAxis(min.x, max.x, mClipRange.x, mClipRange.z, false, true),
			ConstrainAxis(min.y, max.y, mClipRange.y, mClipRange.w, true, true), 0f);
	}

	static float ConstrainAxis(float lo, float hi, float centre, float extent, bool startIsHigh, bool holdAtStart)
	{
		if (extent <= 0f)
			return 0f;
		float areaLo = centre - extent * 0.5f;
		float areaHi = centre + extent * 0.5f;
		if (hi - lo > extent)
		{
			if (lo > areaLo) return areaLo - lo;
			if (hi < areaHi) return areaHi - hi;
			return 0f;
		}
		if (holdAtStart)
			return startIsHigh ? areaHi - hi : areaLo - lo;
		if (lo < areaLo) return areaLo - lo;
		if (hi > areaHi) return areaHi - hi;
		return 0f;
	}
}

public class UIRoot : MonoBehaviour
{
}

public static class NGUIMath
{
	// Bounds of every active widget under trans (itself included), in trans's own space. A widget covers
	// one unit square around its origin, scaled by its transforms (NGUI sizes widgets by their scale).
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		Vector3 min, max;
		if (!WidgetExtents(trans, trans, out min, out max))
			return new Bounds(Vector3.zero, Vector3.zero);
		return FromMinMax(min, max);
	}

	// Local addition: bounds of the widgets under firstItem in root's space, grown by the offsets min and
	// max, so one row stands for a whole virtual list.
	public static Bounds CalculateRelativeWidgetBounds2(Transform root, Transform firstItem, Vector3 min, Vector3 max)
	{
		Vector3 lo, hi;
		if (!WidgetExtents(root, firstItem, out lo, out hi))
		{
			lo = ToSpace(root, firstItem, Vector3.zero);
			hi = lo;
		}
		return FromMinMax(lo + min, hi + max);
	}

	static Bounds FromMinMax(Vector3 min, Vector3 max)
	{
		Vector3 size = max - min;
		return new Bounds(new Vector3(min.x + size.x * 0.5f, min.y + size.y * 0.5f, min.z + size.z * 0.5f), size);
	}

	static bool WidgetExtents(Transform root, Transform under, out Vector3 min, out Vector3 max)
	{
		min = Vector3.zero;
		max = Vector3.zero;
		bool any = false;
		if (under == null)
			return false;
		foreach (UIWidget w in under.GetComponentsInChildren<UIWidget>())
		{
			for (int i = 0; i < 4; i++)
			{
				Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, 0f);
				Vector3 p = ToSpace(root, w.transform, corner);
				if (!any)
				{
					min = p;
					max = p;
					any = true;
				}
				else
				{
					min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
					max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
				}
			}
		}
		return any;
	}

	// A point in t's local space taken up to root's local space (rotation is not used by the UI).
	static Vector3 ToSpace(Transform root, Transform t, Vector3 p)
	{
		while (t != null && t != root)
		{
			p = t.localPosition + Vector3.Scale(t.localScale, p);
			t = t.parent;
		}
		return p;
	}
}

public static class NGUITools
{
	// Clones the prefab under parent, keeping the prefab's local position, rotation and scale; the clone
	// takes the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
			Place(go, parent.transform, prefab.transform, parent.layer);
		return go;
	}

	// Local addition: clones go and puts the clone beside it under the same parent.
	public static GameObject AddClone(GameObject go)
	{
		GameObject clone = UnityEngine.Object.Instantiate(go) as GameObject;
		if (clone != null)
			Place(clone, go.transform.parent, go.transform, go.layer);
		return clone;
	}

	static void Place(GameObject go, Transform parent, Transform like, int layer)
	{
		Vector3 pos = like.localPosition;
		Quaternion rot = like.localRotation;
		Vector3 scale = like.localScale;
		Transform t = go.transform;
		t.parent = parent;
		t.localPosition = pos;
		t.localRotation = rot;
		t.localScale = scale;
		go.layer = layer;
	}

	// A destroyed object leaves its parent at once, so layouts done before the end of the frame skip it.
	public static void Destroy(UnityEngine.Object obj)
	{
		if (obj == null)
			return;
		GameObject go = obj as GameObject;
		if (go != null)
			go.transform.parent = null;
		UnityEngine.Object.Destroy(obj);
	}

	public static void DestroyImmediate(UnityEngine.Object obj)
	{
		if (obj != null)
			UnityEngine.Object.DestroyImmediate(obj);
	}
}
