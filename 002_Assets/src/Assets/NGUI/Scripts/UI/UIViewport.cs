using UnityEngine;

/// <summary>
/// This script makes it possible to see the specified world space objects through the UI panels, as if they were in the same space.
/// Such functionality is used in RPGs and various UIs in order to be able to render 3D objects over the UI.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate()
	{
		if (sourceCamera == null) return;

		if (topLeft != null && bottomRight != null)
		{
			bool visible = topLeft.gameObject.activeInHierarchy;

			if (visible)
			{
				Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
				Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

				// The rect is in 0..1 viewport units, with y measured from the bottom of the
				// screen. That is why x comes from the top-left and y from the bottom-right.
				// Example: on a 1000x500 screen, tl=(100,400) and br=(300,100) give (0.1, 0.2,
				// 0.2, 0.6).
				Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
					(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

				// The orthographic size scales with the viewport's height fraction. A full-height
				// rect gives fullSize.
				float size = fullSize * rect.height;

				// Assigned only on change, to avoid rewriting camera state every frame.
				if (rect != mCam.rect) mCam.rect = rect;
				if (mCam.orthographicSize != size) mCam.orthographicSize = size;
				mCam.enabled = true;
			}
			else mCam.enabled = false;
		}
	}
}
