using UnityEngine;

/// <summary>A label whose long text scrolls (GamePlayer's buff texts): SetText puts the text on the label.</summary>
public class ScrollText : MonoBehaviour
{
	UILabel _label;

	public string Text { get { return _label != null ? _label.text : string.Empty; } }

	public void SetText(string text)
	{
		if (_label == null)
			_label = GetComponent<UILabel>() ?? GetComponentInChildren<UILabel>(true);
		if (_label != null)
			_label.text = text;
	}
}
