// Stand-in of NGUI's UIInput: holds the typed value (shown by its label, or the default text when empty),
// runs onChange when the value changes and onSubmit on Submit(); focus is UICamera.selectedObject.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	/// <summary>The input whose onSubmit / onChange is running.</summary>
	public static UIInput current;

	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	/// <summary>Most characters that typing accepts (0: no limit).</summary>
	public int characterLimit;

	UILabel mLabel;
	string mValue = "";
	string mDefaultText;

	void Awake()
	{
		onSubmit = EventDelegate.Copy(onSubmit);
		onChange = EventDelegate.Copy(onChange);
	}

	/// <summary>The label that shows the value (the first label of the object or its children).</summary>
	public UILabel label
	{
		get
		{
			if (mLabel == null) mLabel = gameObject.GetComponentInChildren<UILabel>(true);
			return mLabel;
		}
		set { mLabel = value; UpdateLabel(); }
	}

	/// <summary>Text shown while the value is empty: the label's text before anything was typed.</summary>
	public string defaultText
	{
		get
		{
			if (mDefaultText == null) { var l = label; mDefaultText = l != null && string.IsNullOrEmpty(mValue) ? l.text : ""; }
			return mDefaultText;
		}
		set { mDefaultText = value ?? ""; UpdateLabel(); }
	}

	public string value
	{
		get { return mValue; }
		set
		{
			value = value ?? "";
			if (mValue == value) return;
			var unused = defaultText;
			mValue = value;
			UpdateLabel();
			Run(onChange);
		}
	}

	public bool isSelected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			if (value) UICamera.selectedObject = gameObject;
			else if (UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
		}
	}

	public void RemoveFocus() { isSelected = false; }

	/// <summary>Runs onSubmit, as pressing Enter in the field does.</summary>
	public void Submit()
	{
		if (!gameObject.activeInHierarchy) return;
		Run(onSubmit);
	}

	void Run(List<EventDelegate> list)
	{
		if (current != null) return;
		current = this;
		try { EventDelegate.Execute(list); }
		finally { current = null; }
	}

	void UpdateLabel()
	{
		var l = label;
		if (l != null) l.text = string.IsNullOrEmpty(mValue) ? defaultText : mValue;
	}
}
