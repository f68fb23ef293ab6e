using UnityEngine;

/// <summary>
/// The studio's text list for chat: NGUI's UITextList (paragraphs shown in the label of its object) with a scroll
/// value counted from the newest line: 0 keeps the newest lines in view, 1 is the oldest line.
/// </summary>
public class UITextListEx : UITextList
{
	float _scrollValue;

	public float scrollValue
	{
		get { return _scrollValue; }
		set { _scrollValue = Mathf.Clamp01(value); }
	}
}
