// Stand-in of UnityEngine.Camera: keeps its settings and converts between world, viewport and screen
// points as plain math (orthographic or perspective); renders nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		static readonly List<Camera> s_cameras = new List<Camera>();

		public Camera() { lock (s_cameras) s_cameras.Add(this); }
		internal override void OnCloned() { lock (s_cameras) s_cameras.Add(this); }

		/// <summary>Orthographic (as NGUI's cameras are) unless the host says otherwise; perspective uses a 60 degree view.</summary>
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

		/// <summary>The part of the screen the camera draws to, in 0..1 of the screen.</summary>
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

		Rect PixelRect { get { var r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); } }
		float Aspect { get { var p = PixelRect; return p.height > 0 ? p.width / p.height : 1f; } }

		static IEnumerable<Camera> Live()
		{
			Camera[] all;
			lock (s_cameras) { s_cameras.RemoveAll(c => c._destroyed); all = s_cameras.ToArray(); }
			return all.Where(c => c.gameObject != null && c.isActiveAndEnabled);
		}
		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main { get { return Live().FirstOrDefault(c => c.CompareTag("MainCamera")); } }
		public static Camera[] allCameras { get { return Live().OrderBy(c => c.depth).ToArray(); } }

		// ---- conversions: camera space has x right, y up, z forward (distance in front of the camera)
		Vector3 ToCamera(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }
		Vector3 FromCamera(Vector3 local) { return transform.rotation * local + transform.position; }
		Vector2 HalfExtents(float z)
		{
			float h = orthographic ? orthographicSize : Math.Abs(z) * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * Aspect, h);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var c = ToCamera(position);
			var e = HalfExtents(c.z);
			float vx = e.x == 0 ? 0.5f : (c.x / e.x + 1f) * 0.5f;
			float vy = e.y == 0 ? 0.5f : (c.y / e.y + 1f) * 0.5f;
			return new Vector3(vx, vy, c.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			var e = HalfExtents(position.z);
			return FromCamera(new Vector3((position.x * 2f - 1f) * e.x, (position.y * 2f - 1f) * e.y, position.z));
		}
		Vector3 ViewportToScreenPoint(Vector3 position)
		{
			var p = PixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			var p = PixelRect;
			return new Vector3(p.width == 0 ? 0 : (position.x - p.x) / p.width, p.height == 0 ? 0 : (position.y - p.y) / p.height, position.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
	}
}
