// Stand-in of the Unity engine (UnityEngine.Camera): keeps its settings and renders nothing. Its
// projection between the screen and the world is worked out from them.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Camera()
		{
			fieldOfView = 60f;
			nearClipPlane = 0.3f;
			farClipPlane = 1000f;
			orthographicSize = 5f;
			cullingMask = -1;
			clearFlags = CameraClearFlags.Skybox;
			backgroundColor = new Color(0.192156866f, 0.3019608f, 0.4745098f, 0.0196078438f);
		}

		// The first enabled camera tagged "MainCamera", else one whose object is named "Main Camera".
		public static Camera main
		{
			get
			{
				Camera named = null;
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					Camera cam = (Camera)o;
					if (!cam.enabled)
						continue;
					if (cam.tag == "MainCamera")
						return cam;
					if (named == null && cam.name == "Main Camera")
						named = cam;
				}
				return named;
			}
		}

		public float depth { get; set; }
		public float fieldOfView { get; set; }
		public float nearClipPlane { get; set; }
		public float farClipPlane { get; set; }
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; }
		public int cullingMask { get; set; }
		public CameraClearFlags clearFlags { get; set; }
		public Color backgroundColor { get; set; }
		public RenderTexture targetTexture { get; set; }

		// The part of the screen, or of the target texture, that the camera draws on, in pixels.
		public Rect pixelRect
		{
			get
			{
				if (targetTexture != null)
					return new Rect(0f, 0f, targetTexture.width, targetTexture.height);
				return new Rect(0f, 0f, Screen.width, Screen.height);
			}
		}

		// The point of the world at the screen position in pixels, position.z in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect r = pixelRect;
			float vx = (position.x - r.x) / r.width * 2f - 1f;
			float vy = (position.y - r.y) / r.height * 2f - 1f;
			float halfHeight = orthographic ? orthographicSize : position.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float halfWidth = halfHeight * r.width / r.height;
			Vector3 local = new Vector3(vx * halfWidth, vy * halfHeight, position.z);
			return transform.position + transform.rotation * local;
		}

		// The screen position in pixels of the point of the world, with its distance in front of the camera as z.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = orthographic ? orthographicSize : local.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float halfWidth = halfHeight * r.width / r.height;
			float vx = local.x / halfWidth;
			float vy = local.y / halfHeight;
			return new Vector3(r.x + (vx + 1f) * 0.5f * r.width, r.y + (vy + 1f) * 0.5f * r.height, local.z);
		}

		// The ray from the camera through the screen position in pixels, starting on the near plane.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 direction = orthographic ? transform.forward : origin - transform.position;
			return new Ray(origin, direction);
		}

		// Takes the settings of the other camera, with its place and layer.
		public void CopyFrom(Camera other)
		{
			depth = other.depth;
			fieldOfView = other.fieldOfView;
			nearClipPlane = other.nearClipPlane;
			farClipPlane = other.farClipPlane;
			orthographic = other.orthographic;
			orthographicSize = other.orthographicSize;
			cullingMask = other.cullingMask;
			clearFlags = other.clearFlags;
			backgroundColor = other.backgroundColor;
			targetTexture = other.targetTexture;
			transform.position = other.transform.position;
			transform.rotation = other.transform.rotation;
			gameObject.layer = other.gameObject.layer;
		}

		// Renders one image now: nothing is drawn, and the scripts of the camera's object get
		// OnPostRender as after a render.
		public void Render()
		{
			gameObject.SendMessage("OnPostRender", SendMessageOptions.DontRequireReceiver);
		}
	}
}
