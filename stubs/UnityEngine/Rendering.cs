// Stand-in for the Unity engine: Renderer, MeshRenderer, LineRenderer, ParticleSystem, Camera (values kept, nothing drawn).
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine {
	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public float xMin { get { return x; } } public float yMin { get { return y; } }
		public float xMax { get { return x + width; } } public float yMax { get { return y + height; } }
		public Vector2 center { get { return new Vector2(x + width / 2f, y + height / 2f); } }
		public Vector2 size { get { return new Vector2(width, height); } }
		public bool Contains(Vector2 p) { return p.x >= x && p.x < xMax && p.y >= y && p.y < yMax; }
		public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
	}

	public class Renderer : Component {
		[SerializeField] bool isEnabled = true;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public Material sharedMaterial;
		bool ownMaterial;
		/// <summary>Like Unity: the first read gives this renderer its own copy of the shared material.</summary>
		public Material material {
			get { if (!ownMaterial || sharedMaterial == null) { sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material(Shader.Find("Standard")); ownMaterial = true; } return sharedMaterial; }
			set { sharedMaterial = value; ownMaterial = true; }
		}
		/// <summary>
		/// Only one material slot is kept and extra entries are dropped, unlike Unity's renderers,
		/// which hold one per submesh.
		/// </summary>
		public Material[] sharedMaterials { get { return sharedMaterial != null ? new[] { sharedMaterial } : new Material[0]; } set { sharedMaterial = value != null && value.Length > 0 ? value[0] : null; } }
		public Material[] materials { get { return new[] { material }; } set { sharedMaterials = value; ownMaterial = true; } }
		public int sortingOrder, sortingLayerID;
		public string sortingLayerName = "Default";
		/// <summary>
		/// Unlike Unity, where this is true only while some camera renders the object, it depends
		/// only on the enabled flag and the active hierarchy.
		/// </summary>
		public bool isVisible { get { return isEnabled && gameObject.activeInHierarchy; } }
		/// <summary>
		/// Always zero-size at the transform's position, unlike Unity's world-space box around the
		/// drawn geometry.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer {
		public Color startColor = Color.white, endColor = Color.white;
		public float startWidth = 1f, endWidth = 1f;
		public bool useWorldSpace = true;
		readonly List<Vector3> points = new List<Vector3>();
		public int positionCount { get { return points.Count; } set { while (points.Count < value) points.Add(Vector3.zero); if (points.Count > value) points.RemoveRange(value, points.Count - value); } }
		public int numPositions { get { return positionCount; } set { positionCount = value; } }
		public void SetVertexCount(int count) { positionCount = count; }
		public void SetPosition(int index, Vector3 position) { points[index] = position; }
		public Vector3 GetPosition(int index) { return points[index]; }
		public void SetPositions(Vector3[] positions) { points.Clear(); points.AddRange(positions); }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	/// <summary>Keeps its settings; plays on awake and, unless it loops, stops after startDelay + duration + startLifetime of the simulated clock.</summary>
	public class ParticleSystem : Component {
		public float duration = 5f, startDelay, startLifetime = 5f, startSpeed = 5f, startSize = 1f, startRotation, gravityModifier, simulationSpeed = 1f, emissionRate = 10f, playbackSpeed = 1f;
		public Color startColor = Color.white;
		public bool loop = true, playOnAwake = true;
		public int maxParticles = 1000;
		bool playing, paused;
		float startedAt;
		public ParticleSystem() { playing = playOnAwake; startedAt = Time.time; }

		public float time { get { return playing ? Time.time - startedAt : 0f; } }
		public bool isPlaying {
			get {
				if (playing && !paused && !loop && (Time.time - startedAt) * simulationSpeed >= startDelay + duration + startLifetime) playing = false;
				return playing && !paused;
			}
		}
		public bool isPaused { get { return paused; } }
		public bool isStopped { get { return !isPlaying && !paused; } }
		/// <summary>
		/// Always 0, and Emit and Clear do nothing, since no particles exist, while Unity counts
		/// live particles.
		/// </summary>
		public int particleCount { get { return 0; } }
		/// <summary>
		/// Ignores withChildren and ends with playback, whereas in Unity a stopped system stays
		/// alive until its particles die.
		/// </summary>
		public bool IsAlive(bool withChildren = true) { return isPlaying; }
		IEnumerable<ParticleSystem> Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
		public void Play(bool withChildren = true) { foreach (var p in Systems(withChildren)) { if (!p.paused || !p.playing) p.startedAt = Time.time; p.playing = true; p.paused = false; } }
		public void Stop(bool withChildren = true) { foreach (var p in Systems(withChildren)) { p.playing = false; p.paused = false; } }
		public void Pause(bool withChildren = true) { foreach (var p in Systems(withChildren)) if (p.playing) p.paused = true; }
		public void Clear(bool withChildren = true) { }
		public void Simulate(float t, bool withChildren = true, bool restart = true) { foreach (var p in Systems(withChildren)) { p.playing = true; p.paused = true; p.startedAt = Time.time - t; } }
		public void Emit(int count) { }
	}

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	/// <summary>Keeps its settings; the point conversions are the plain perspective / orthographic maths over its transform and the screen size.</summary>
	public class Camera : Behaviour {
		public bool orthographic;
		public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
		public int cullingMask = -1, eventMask = -1;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Rect rect = new Rect(0, 0, 1, 1);
		float aspectSet = -1f;
		public float aspect { get { return aspectSet > 0 ? aspectSet : (float)pixelWidth / System.Math.Max(1, pixelHeight); } set { aspectSet = value; } }
		public void ResetAspect() { aspectSet = -1f; }
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }

		public static Camera[] allCameras { get { return FindObjectsOfType<Camera>(); } }
		public static int allCamerasCount { get { return allCameras.Length; } }
		/// <summary>
		/// Always null, while Unity sets it while a camera is rendering.
		/// </summary>
		public static Camera current { get { return null; } }
		/// <summary>The first enabled camera tagged "MainCamera"; when the scene has none, one is made (every scene of the game has one).</summary>
		public static Camera main {
			get {
				Camera c = allCameras.FirstOrDefault(x => x.CompareTag("MainCamera"));
				// Unity returns null here rather than creating a camera.
				if (c == null) { var go = new GameObject("Main Camera"); go.tag = "MainCamera"; go.transform.position = new Vector3(0, 0, -10); c = go.AddComponent<Camera>(); }
				return c;
			}
		}

		float HalfHeight(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }
		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight(l.z);
			if (System.Math.Abs(h) < 1e-6f) return new Vector3(0.5f, 0.5f, l.z);
			return new Vector3(l.x / (2f * h * aspect) + 0.5f, l.y / (2f * h) + 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v) {
			float h = HalfHeight(v.z);
			return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2f * h * aspect, (v.y - 0.5f) * 2f * h, v.z);
		}
		public Vector3 ViewportToScreenPoint(Vector3 v) { Rect r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		public Vector3 ScreenToViewportPoint(Vector3 s) { Rect r = pixelRect; return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public void Render() { }
	}
}
