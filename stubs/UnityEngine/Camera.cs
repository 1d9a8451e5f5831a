// Stand-in for Unity's Camera: keeps the settings scripts set and does Unity's projection math
// (nothing is drawn). worldToCameraMatrix is the inverse of the transform's position and rotation with z
// flipped (the camera looks down its -z in camera space); projectionMatrix is the OpenGL-style
// perspective or orthographic matrix from fieldOfView/orthographicSize, aspect and the clip planes.
// projectionMatrix can be set and stays until ResetProjectionMatrix (the view matrix is never set, so
// ResetWorldToCameraMatrix has nothing to undo). The pixel rect is `rect` of the target texture, or
// of the screen (Screen.width x Screen.height) when there is none.
// Camera.RenderAll() (internal, for the frame loop: after LateUpdate, before the WaitForEndOfFrame
// coroutines) "renders" every enabled camera of an active object by depth and sends OnPostRender to the
// enabled scripts on its object.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);
		public RenderTexture targetTexture;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		float? customAspect;
		Matrix4x4? customProjection;

		// Unity 3.5's older names for the field of view and clip planes.
		public float fov
		{
			get { return fieldOfView; }
			set { fieldOfView = value; }
		}

		public float near
		{
			get { return nearClipPlane; }
			set { nearClipPlane = value; }
		}

		public float far
		{
			get { return farClipPlane; }
			set { farClipPlane = value; }
		}

		public float aspect
		{
			get
			{
				if (customAspect.HasValue)
				{
					return customAspect.Value;
				}
				Rect r = pixelRect;
				return r.height == 0f ? 1f : r.width / r.height;
			}
			set { customAspect = value; }
		}

		public void ResetAspect()
		{
			customAspect = null;
		}

		internal Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width;
				float h = targetTexture != null ? targetTexture.height : Screen.height;
				return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
			}
		}

		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (customProjection.HasValue)
				{
					return customProjection.Value;
				}
				if (orthographic)
				{
					float a = aspect;
					return Matrix4x4.Ortho(-orthographicSize * a, orthographicSize * a, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
				}
				return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
			}
			set { customProjection = value; }
		}

		public void ResetProjectionMatrix()
		{
			customProjection = null;
		}

		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				Matrix4x4 world = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
				return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * world.inverse;
			}
		}

		public void ResetWorldToCameraMatrix()
		{
		}

		// Viewport x, y in 0..1 across the camera's rect; z is the distance in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 view = worldToCameraMatrix.MultiplyPoint(position);
			Vector4 clip = projectionMatrix * new Vector4(view.x, view.y, view.z, 1f);
			float w = clip.w == 0f ? 1f : clip.w;
			return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -view.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			Rect r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}

		// The world point at viewport x, y that lies `z` in front of the camera.
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Matrix4x4 inverseProjection = projectionMatrix.inverse;
			float nx = position.x * 2f - 1f;
			float ny = position.y * 2f - 1f;
			Vector3 a = inverseProjection.MultiplyPoint(new Vector3(nx, ny, -1f));
			Vector3 b = inverseProjection.MultiplyPoint(new Vector3(nx, ny, 1f));
			float t = b.z == a.z ? 0f : (-position.z - a.z) / (b.z - a.z);
			Vector3 view = a + (b - a) * t;
			return worldToCameraMatrix.inverse.MultiplyPoint(view);
		}

		// A ray from the near plane through the screen point (its z is ignored).
		public Ray ScreenPointToRay(Vector3 position)
		{
			Rect r = pixelRect;
			float vx = r.width == 0f ? 0f : (position.x - r.x) / r.width;
			float vy = r.height == 0f ? 0f : (position.y - r.y) / r.height;
			Vector3 from = ViewportToWorldPoint(new Vector3(vx, vy, nearClipPlane));
			Vector3 to = ViewportToWorldPoint(new Vector3(vx, vy, farClipPlane));
			return new Ray(from, to - from);
		}

		static List<Camera> LiveCameras()
		{
			List<Camera> found = new List<Camera>();
			foreach (GameObject go in GameObject.Live)
			{
				if (!go.activeFlag || go.destroyed)
				{
					continue;
				}
				foreach (Component c in go.components)
				{
					Camera cam = c as Camera;
					if (cam != null && !cam.destroyed && cam.enabled)
					{
						found.Add(cam);
					}
				}
			}
			return found;
		}

		internal static void RenderAll()
		{
			foreach (Camera cam in LiveCameras().OrderBy(c => c.depth).ToList())
			{
				if (cam.destroyed || !cam.enabled || !cam.go.activeFlag)
				{
					continue;
				}
				foreach (Component c in cam.go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.live && !mb.destroyed)
					{
						Messages.Call(mb, "OnPostRender", null);
					}
				}
			}
		}
	}
}
