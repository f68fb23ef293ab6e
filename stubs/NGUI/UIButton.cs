// Stand-in of NGUI's UIButtonColor, UIButton and UIToggle: a click on the object runs the button's
// onClick delegates (UIButton.current set meanwhile) or flips the toggle and runs its onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	bool mColorInit;
	Color mDefaultColor = Color.white;

	protected UIWidget TargetWidget
	{
		get { var w = gameObject.GetComponents<UIWidget>(); return w.Length > 0 ? w[0] : null; }
	}

	/// <summary>The colour of the button in its normal state (the widget's colour at first use).</summary>
	public Color defaultColor
	{
		get
		{
			if (!mColorInit) { mColorInit = true; var w = TargetWidget; if (w != null) mDefaultColor = w.color; }
			return mDefaultColor;
		}
		set
		{
			mColorInit = true;
			mDefaultColor = value;
			var w = TargetWidget;
			if (w != null) w.color = value;
		}
	}

	/// <summary>A button is enabled when the component is and its collider (if any) is.</summary>
	public virtual bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			foreach (var c in gameObject.GetComponents<Collider>()) return c.enabled;
			return true;
		}
		set
		{
			if (isEnabled == value) return;
			var cols = gameObject.GetComponents<Collider>();
			if (cols.Length > 0) cols[0].enabled = value;
			else enabled = value;
		}
	}
}

public class UIButton : UIButtonColor
{
	/// <summary>The button whose onClick is running.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	string mNormalSprite;

	/// <summary>Sprite of the normal state: shown by the UISprite of the button.</summary>
	public string normalSprite
	{
		get
		{
			if (mNormalSprite == null) { var s = gameObject.GetComponents<UISprite>(); mNormalSprite = s.Length > 0 ? s[0].spriteName : ""; }
			return mNormalSprite;
		}
		set
		{
			mNormalSprite = value ?? "";
			var s = gameObject.GetComponents<UISprite>();
			if (s.Length > 0) s[0].spriteName = mNormalSprite;
		}
	}

	void Awake() { onClick = EventDelegate.Copy(onClick); }

	void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}

public class UIToggle : MonoBehaviour
{
	/// <summary>The toggle whose onChange is running.</summary>
	public static UIToggle current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mIsActive;

	public bool value { get { return mIsActive; } set { Set(value, true); } }

	void Awake() { onChange = EventDelegate.Copy(onChange); }

	void OnClick() { if (enabled) value = !value; }

	/// <summary>Sets the state; onChange runs when it changed and notify is set.</summary>
	public void Set(bool state, bool notify)
	{
		if (mIsActive == state) return;
		mIsActive = state;
		if (!notify || current != null) return;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = null; }
	}
}
