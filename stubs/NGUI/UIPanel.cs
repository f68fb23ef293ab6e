// Stand-in of NGUI's UIPanel, UIRoot, UIAnchor and UIDragDropRoot: the panel keeps its alpha, depth
// and clipping region; the root its height limits; nothing is drawn or laid out on screen.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	[SerializeField] Vector2 mClipOffset = Vector2.zero;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	/// <summary>Offset of the clipping region (moved by scroll views).</summary>
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
	/// <summary>Clipping region: centre x, centre y, width (z), height (w).</summary>
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }

	/// <summary>Rebuilds the panel's draw calls: nothing to draw here.</summary>
	public void Refresh() { }
}

public class UIRoot : MonoBehaviour
{
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
}

public class UIAnchor : MonoBehaviour
{
	/// <summary>The camera the anchor is placed against.</summary>
	public Camera uiCamera;
}

/// <summary>Where dragged UIDragDropItems are moved to while they are dragged.</summary>
public class UIDragDropRoot : MonoBehaviour
{
	public static Transform root;

	void OnEnable() { root = transform; }
	void OnDisable() { if (root == transform) root = null; }
}
