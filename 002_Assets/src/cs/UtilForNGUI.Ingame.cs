using UnityEngine;

/// <summary>Helpers that fill NGUI widgets, the ones the ingame screens use: sprites named with their atlas, bars by value.</summary>
public static partial class UtilForNGUI
{
	/// <summary>
	/// Sets the sprite named "atlas/sprite" (the atlas under Atlas/ and the sprite in it) on the widget;
	/// a bare sprite name keeps the widget's atlas.
	/// </summary>
	public static void SetSprite2(UISprite sprite, string spriteName)
	{
		if (sprite == null || string.IsNullOrEmpty(spriteName))
			return;

		string[] marks = spriteName.Split('/');
		if (marks.Length >= 2)
		{
			UIAtlas atlas = ResourceManager.Load(string.Format("Atlas/{0}", marks[0]), typeof(UIAtlas)) as UIAtlas;
			if (atlas != null)
				sprite.atlas = atlas;
			sprite.spriteName = marks[1];
		}
		else
		{
			sprite.spriteName = marks[0];
		}
	}

	/// <summary>Fills the bar to value out of maxValue (clamped to empty .. full).</summary>
	public static void SetSliderValue(UIProgressBar bar, float value, float maxValue = 1f)
	{
		if (bar == null)
			return;

		float rate = (maxValue > 0f) ? value / maxValue : 0f;
		bar.value = Mathf.Clamp01(rate);
	}
}
