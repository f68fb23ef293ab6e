/*
 * Scrolls a credits panel on its own. Start writes a version string into the label through the
 * "Credit_text" format, then each frame scrolls by scrollSpeed times deltaTime. Once the clip
 * offset passes the content plus one panel height, the view resets to its starting position.
 */
using UnityEngine;


internal class CreditScroller : MonoBehaviour
{
	UIScrollView _scrollView;
	UIPanel _myPanel;

	public UIWidget contentWidget;
	public float scrollSpeed = -2f;

	// Use this for initialization
	void Start()
	{
		if (contentWidget is UILabel)
		{
			UILabel lbl = contentWidget as UILabel;
			// The build's major, minor and revision numbers and the patch version are joined with
			// dots.
			string ver = string.Format("Ver {0}.{1}.{2}.{3}", BuildSetting.MajorVersion, BuildSetting.MinorVersion, BuildSetting.RevisionNum, GameGlobal.Instance()._patch_Version);
			lbl.text = StringManager.Instance().GetString("Credit_text", ver);
		}
		_scrollView = GetComponent<UIScrollView>();
		_myPanel = GetComponent<UIPanel>();
		
		ResetScroll();
	}

	// Update is called once per frame
	void Update()
	{
		_scrollView.Scroll(Time.deltaTime * scrollSpeed);
		
		if (contentWidget != null)
		{
			// With content height 1000 and clip height 600, a reset happens when clipOffset.y
			// drops below -1600.
			if (_myPanel.clipOffset.y < -contentWidget.height - _myPanel.baseClipRegion.w)
			{
				ResetScroll();
			}
		}
	}

	void ResetScroll()
	{
		_scrollView.ResetPosition();
	}
}
