// Stand-in of NGUI's UITextList: keeps the last paragraphs added and shows them, one a line, in its label.
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour
{
	public int paragraphHistory = 100;

	UILabel mLabel;
	readonly List<string> mParagraphs = new List<string>();

	/// <summary>The label showing the paragraphs (the one on this object).</summary>
	public UILabel textLabel
	{
		get { if (mLabel == null) mLabel = GetComponent<UILabel>(); return mLabel; }
		set { mLabel = value; }
	}

	public void Add(string text)
	{
		mParagraphs.Add(text ?? "");
		while (paragraphHistory > 0 && mParagraphs.Count > paragraphHistory) mParagraphs.RemoveAt(0);
		Show();
	}

	public void Clear()
	{
		mParagraphs.Clear();
		Show();
	}

	void Show()
	{
		var l = textLabel;
		if (l != null) l.text = string.Join("\n", mParagraphs);
	}
}
