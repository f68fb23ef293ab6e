// Stand-in of NGUI's UIProgressBar, UISlider and UIScrollBar: a value clamped to 0..1 that runs
// onChange when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	/// <summary>The bar whose onChange is running.</summary>
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	/// <summary>The draggable thumb of the bar.</summary>
	public Transform thumb;

	[SerializeField] float mValue = 1f;

	void Awake() { onChange = EventDelegate.Copy(onChange); }

	public float value
	{
		get { return mValue; }
		set
		{
			value = Mathf.Clamp01(value);
			if (mValue == value) return;
			mValue = value;
			if (current != null) return;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = null; }
		}
	}
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UIProgressBar { }
