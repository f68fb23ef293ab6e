// Stand-in of NGUI's UIScrollView, UIDragScrollView, SpringPanel, SpringPosition and UICenterOnChild:
// a scroll view moves its transform and, the opposite way, its panel's clip offset; springs move
// a panel or an object towards a target over the frames and stop there.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

	public Movement movement = Movement.Horizontal;
	public bool restrictWithinPanel = true;
	/// <summary>Momentum left from a drag (no drags here: it only holds what the code sets).</summary>
	public Vector3 currentMomentum = Vector3.zero;
	/// <summary>The studio's flag: the view shows all its items at once, so it is not reset on resize.</summary>
	public bool seeAllItemInViewSize;

	bool mStartKept;
	Vector3 mStartPos;
	Vector2 mStartClip;

	/// <summary>The panel of the scroll view (same object).</summary>
	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	void Awake() { KeepStart(); }

	void KeepStart()
	{
		if (mStartKept) return;
		mStartKept = true;
		mStartPos = transform.localPosition;
		var p = panel;
		mStartClip = p != null ? p.clipOffset : Vector2.zero;
	}

	/// <summary>Moves the content by the offset: the transform by it, the clip region the other way.</summary>
	internal void MoveRelative(Vector3 offset)
	{
		KeepStart();
		transform.localPosition += offset;
		var p = panel;
		if (p != null) p.clipOffset = p.clipOffset - new Vector2(offset.x, offset.y);
	}

	/// <summary>Puts the content back where it started (top / left).</summary>
	public void ResetPosition()
	{
		KeepStart();
		StopSpring();
		currentMomentum = Vector3.zero;
		MoveRelative(mStartPos - transform.localPosition);
	}

	/// <summary>Keeps the content inside the panel; the content is never out of it here, so nothing moves.</summary>
	public bool RestrictWithinBounds(bool instant) { return false; }

	/// <summary>Scrolls as the mouse wheel does: positive moves the view up (vertical) or left (horizontal).</summary>
	public void Scroll(float delta)
	{
		if (delta == 0f) return;
		if (movement == Movement.Horizontal) MoveRelative(new Vector3(delta, 0f, 0f));
		else MoveRelative(new Vector3(0f, -delta, 0f));
	}

	/// <summary>The studio's paging: springs the view so that item index (of count, cellWidth apart) is shown.</summary>
	public void MoveToIndex_Horizontal(int index, int count, float cellWidth)
	{
		KeepStart();
		if (count <= 0) return;
		index = Mathf.Clamp(index, 0, count - 1);
		var target = new Vector3(mStartPos.x - index * cellWidth, transform.localPosition.y, transform.localPosition.z);
		SpringPanel.Begin(gameObject, target, 8f);
	}

	void StopSpring()
	{
		foreach (var s in gameObject.GetComponents<SpringPanel>()) s.enabled = false;
	}
}

public class UIDragScrollView : MonoBehaviour
{
	/// <summary>The scroll view that drags on this object move (the nearest one above it).</summary>
	public UIScrollView scrollView;

	void OnEnable()
	{
		if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
	}
}

/// <summary>Moves a scroll view's content (transform and clip offset) towards a target, then stops.</summary>
public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		var svs = gameObject.GetComponents<UIScrollView>();
		var sv = svs.Length > 0 ? svs[0] : null;
		var before = transform.localPosition;
		var after = NGUIMath.SpringLerp(before, target, strength, Time.unscaledDeltaTime);
		if ((after - target).sqrMagnitude < 0.01f) { after = target; enabled = false; }
		var offset = after - before;
		if (sv != null) sv.MoveRelative(offset);
		else transform.localPosition = after;
	}

	internal static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		var sp = go.GetComponents<SpringPanel>();
		var s = sp.Length > 0 ? sp[0] : go.AddComponent<SpringPanel>();
		s.target = pos;
		s.strength = strength;
		s.enabled = true;
		return s;
	}
}

/// <summary>Moves its object towards a target position over the frames, then stops.</summary>
public class SpringPosition : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	/// <summary>Whether target is a world position (else a local one).</summary>
	public bool worldSpace;

	void Update()
	{
		var now = worldSpace ? transform.position : transform.localPosition;
		var next = NGUIMath.SpringLerp(now, target, strength, Time.unscaledDeltaTime);
		if ((next - target).sqrMagnitude < 0.0001f) { next = target; enabled = false; }
		if (worldSpace) transform.position = next; else transform.localPosition = next;
	}

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		var sp = go.GetComponents<SpringPosition>();
		var s = sp.Length > 0 ? sp[0] : go.AddComponent<SpringPosition>();
		s.target = pos;
		s.strength = strength;
		s.enabled = true;
		return s;
	}
}

/// <summary>Centres the scroll view above it on the child nearest to the view's centre and reports it.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;
	public GameObject centeredObject { get; private set; }

	void Start() { Recenter(); }

	void Recenter()
	{
		var sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (sv == null) return;
		var p = sv.panel;
		Vector2 centre = p != null ? new Vector2(p.baseClipRegion.x + p.clipOffset.x, p.baseClipRegion.y + p.clipOffset.y) : Vector2.zero;
		Transform best = null;
		float bestDist = float.MaxValue;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeInHierarchy) continue;
			var local = sv.transform.InverseTransformPoint(t.position);
			float d = (new Vector2(local.x, local.y) - centre).sqrMagnitude;
			if (d < bestDist) { bestDist = d; best = t; }
		}
		centeredObject = best != null ? best.gameObject : null;
		if (best != null)
		{
			var local = sv.transform.InverseTransformPoint(best.position);
			var offset = new Vector3(centre.x - local.x, centre.y - local.y, 0f);
			SpringPanel.Begin(sv.gameObject, sv.transform.localPosition + offset, 8f);
		}
		onCenter?.Invoke(centeredObject);
	}
}
