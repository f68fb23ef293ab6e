using UnityEngine;

/// <summary>UtilForNGUI, outgame part: button events of list items and the state of buttons and sprites.</summary>
public static partial class UtilForNGUI
{
	/// <summary>Sets the click of the button at the path under the component's object (the object itself for an empty path).</summary>
	public static void ButtonEventSet(MonoBehaviour owner, string path, UIEventListener.VoidDelegate onClick)
	{
		if (owner == null)
			return;
		GameObject go = string.IsNullOrEmpty(path) ? owner.gameObject : util.Find(owner.gameObject, path);
		if (go == null)
			return;
		UIEventListener.Get(go).onClick = onClick;
	}

	/// <summary>Makes the buttons clickable or not.</summary>
	public static void SetButtonEnable(UIButton[] buttons, bool enable)
	{
		if (buttons == null)
			return;
		foreach (UIButton button in buttons)
		{
			if (button != null)
				button.isEnabled = enable;
		}
	}

	/// <summary>Shows the sprite of the name on the widget.</summary>
	public static void SetSprite(UISprite sprite, string spriteName)
	{
		if (sprite == null)
			return;
		sprite.spriteName = spriteName;
	}
	/// <summary>Runs onChange whenever the slider's value changes.</summary>
	public static void SetSliderChangeEvent(MonoBehaviour owner, UISlider slider, EventDelegate.Callback onChange)
	{
		if (slider == null || onChange == null)
			return;
		slider.onChange.Add(new EventDelegate(onChange));
	}
}
