// Stand-in for the NGUI UI toolkit: event delegates, buttons, toggles, sliders, inputs, scroll views, grids and the spring that moves panels.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	public class Parameter
	{
		public object value;
	}

	readonly Callback mCallback;
	readonly MonoBehaviour mTarget;
	readonly string mMethodName;
	MethodInfo mMethod;
	Parameter[] mParameters;

	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	/// <summary>One entry for each parameter of the target method; their values are passed when it is called.</summary>
	public Parameter[] parameters { get { Bind(); return mParameters; } }

	void Bind()
	{
		if (mParameters != null) return;
		for (Type t = mTarget == null ? null : mTarget.GetType(); mMethod == null && t != null; t = t.BaseType)
			mMethod = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == mMethodName);
		mParameters = mMethod == null ? new Parameter[0] : Array.ConvertAll(mMethod.GetParameters(), p => new Parameter());
	}

	/// <summary>Calls the callback or the target's method; false when there is nothing (left) to call.</summary>
	public bool Execute()
	{
		if (mCallback != null) {
			if (mCallback.Target is UnityEngine.Object o && o == null) return false;
			mCallback();
			return true;
		}
		if (mTarget == null) return false;
		Bind();
		if (mMethod == null) return false;
		mMethod.Invoke(mTarget, BindingFlags.DoNotWrapExceptions, null, mParameters.Length == 0 ? null : Array.ConvertAll(mParameters, p => p.value), null);
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray()) d?.Execute();
	}

	public static void Add(List<EventDelegate> list, Callback callback) { Add(list, new EventDelegate(callback)); }

	/// <summary>Adds the delegate unless an equal one is already in the list.</summary>
	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list != null && !list.Contains(ev)) list.Add(ev);
	}

	public override bool Equals(object obj)
	{
		return obj is EventDelegate d && (mCallback != null ? mCallback.Equals(d.mCallback) : d.mCallback == null && mTarget == d.mTarget && mMethodName == d.mMethodName);
	}

	public override int GetHashCode() { return mCallback != null ? mCallback.GetHashCode() : (mMethodName ?? "").GetHashCode(); }
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	bool mEnabled = true;
	string mNormalSprite;

	public bool isEnabled { get { return enabled && mEnabled; } set { mEnabled = value; } }

	/// <summary>The sprite shown in the normal state; setting it also sets the button's UISprite.</summary>
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sprite = GetComponentInChildren<UISprite>();
			if (sprite != null) sprite.spriteName = value;
		}
	}

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> list = new List<UIToggle>();

	/// <summary>Toggles of the same non-zero group are exclusive.</summary>
	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mIsActive;

	public bool value { get { return mIsActive; } set { Set(value); } }

	public void Set(bool state)
	{
		if (state == mIsActive) return;
		if (state && group != 0) {
			foreach (UIToggle t in list.ToArray()) {
				if (t != this && t.group == group) t.Set(false);
			}
		}
		mIsActive = state;
		EventDelegate.Execute(onChange);
	}

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	void OnClick()
	{
		if (enabled && (group == 0 || !mIsActive)) value = !mIsActive;
	}
}

public class UIProgressBar : MonoBehaviour
{
	public delegate void OnDragFinished();

	public OnDragFinished onDragFinished;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			// The stub only clamps, stores and runs onChange, and does nothing when the clamped
			// value is unchanged, such as 1.5 on a full bar. NGUI's bar also redraws its
			// foreground and thumb.
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}
}

/// <summary>
/// This is empty here. NGUI's UISlider also sets the value from presses and drags on its background
/// and foreground, while in this stub the value changes only from code.
/// </summary>
public class UISlider : UIProgressBar
{
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public int characterLimit;
	string mValue = "";
	string mDefaultText = "";

	public string defaultText { get { return mDefaultText; } set { mDefaultText = value; UpdateLabel(); } }

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			if (characterLimit > 0 && mValue.Length > characterLimit) mValue = mValue.Substring(0, characterLimit);
			UpdateLabel();
		}
	}

	void UpdateLabel()
	{
		if (label != null) label.text = mValue.Length == 0 ? mDefaultText : mValue;
	}
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string mValue;

	public string value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			EventDelegate.Execute(onChange);
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public enum ShowCondition { Always, OnlyIfNeeded, WhenDragging }
	public delegate void OnDragNotification();

	public Movement movement;
	public bool disableDragIfFits;
	public bool restrictWithinPanel = true;
	public bool iOSDragEmulation = true;
	public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;
	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;
	public OnDragNotification onStoppedMoving;
	public Vector3 currentMomentum;
	Vector3 mStart;

	void Awake() { mStart = transform.localPosition; }

	/// <summary>Moves the view's content: the panel goes by the amount and its clip region the other way.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset -= new Vector2(relative.x, relative.y);
	}

	/// <summary>Back to the position the view started at.</summary>
	public void ResetPosition()
	{
		// This goes back to the position stored in Awake. NGUI's ResetPosition instead sets the
		// drag amount from the content's bounds.
		currentMomentum = Vector3.zero;
		MoveRelative(mStart - transform.localPosition);
	}
}

/// <summary>
/// This is empty here. NGUI's UIDragScrollView passes presses, drags and scroll-wheel input on its
/// object to a scroll view, while this one passes nothing.
/// </summary>
public class UIDragScrollView : MonoBehaviour
{
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	bool mReposition;

	/// <summary>Repositions the children on the next Update.</summary>
	public bool repositionNow { get { return mReposition; } set { if (value) mReposition = true; } }

	public static int SortByName(Transform a, Transform b) { return string.Compare(a.name, b.name); }

	void Start() { Reposition(); }

	void Update()
	{
		if (mReposition) Reposition();
	}

	/// <summary>Lays the children out in cells, in their order, line after line.</summary>
	public void Reposition()
	{
		mReposition = false;
		int i = 0;
		foreach (Transform t in transform) {
			if (hideInactive && !t.gameObject.activeSelf) continue;
			int x = maxPerLine > 0 ? i % maxPerLine : i;
			int y = maxPerLine > 0 ? i / maxPerLine : 0;
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);
			i++;
		}
	}
}

/// <summary>Springs a panel (scroll view) to a target position over the frames.</summary>
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
		if ((after - target).sqrMagnitude < 0.0001f) {
			after = target;
			enabled = false;
		}
		UIScrollView sv = GetComponent<UIScrollView>();
		if (sv != null) sv.MoveRelative(after - before);
		else transform.localPosition = after;
	}
}
