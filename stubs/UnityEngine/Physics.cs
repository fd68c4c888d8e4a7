// Stand-in for the Unity engine: colliders, Rigidbody2D, Physics2D, LayerMask (values kept, no physics simulated).
using System.Collections.Generic;
namespace UnityEngine {
	public struct LayerMask {
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		int mask;
		public int value { get { return mask; } set { mask = value; } }
		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int v) { return new LayerMask { mask = v }; }
		/// <summary>Built-in layers keep Unity's numbers; any other name gets the next free user layer (8…31) on first use.</summary>
		public static int NameToLayer(string layerName) {
			if (string.IsNullOrEmpty(layerName)) return -1;
			int i = names.IndexOf(layerName);
			if (i >= 0) return i;
			if (names.Count >= 32) return -1;
			names.Add(layerName);
			return names.Count - 1;
		}
		public static string LayerToName(int layer) { return layer >= 0 && layer < names.Count ? names[layer] : ""; }
		public static int GetMask(params string[] layerNames) { int m = 0; foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
	}

	public struct Bounds {
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Contains(Vector3 p) { Vector3 a = min, b = max; return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z; }
		public void Encapsulate(Vector3 p) { Vector3 a = Vector3.Min(min, p), b = Vector3.Max(max, p); center = (a + b) * 0.5f; extents = (b - a) * 0.5f; }
	}

	public class Collider : Component {
		[SerializeField] bool isEnabled = true;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one, center;
		/// <summary>
		/// Rotation is ignored: the box is axis-aligned with local size times lossy scale, whereas
		/// Unity's bounds enclose the rotated box.
		/// </summary>
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
		public Vector2 offset;
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
	}
	public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }
	public class CircleCollider2D : Collider2D { public float radius = 0.5f; }

	public enum ForceMode2D { Force = 0, Impulse = 1 }
	/// <summary>Keeps its settings; forces change the velocity, nothing moves the body.</summary>
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float angularVelocity, gravityScale = 1f, mass = 1f, drag, angularDrag = 0.05f, rotation;
		public bool isKinematic, fixedAngle, simulated = true;
		public Vector2 position { get { return transform.position; } set { transform.position = value; } }
		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode) { if (!isKinematic) velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime); }
		/// <summary>
		/// Moves at once, while Unity applies MovePosition during the next physics step.
		/// </summary>
		public void MovePosition(Vector2 p) { position = p; }
		public void Sleep() { }
		public void WakeUp() { }
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		public Vector2 point, normal;
		public float distance, fraction;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	/// <summary>No physics world: casts and overlaps find nothing.</summary>
	public static class Physics2D {
		public static Vector2 gravity = new Vector2(0, -9.81f);
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5) { return default(RaycastHit2D); }
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5) { return new RaycastHit2D[0]; }
		public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = -5) { return 0; }
		public static Collider2D OverlapPoint(Vector2 point, int layerMask = -5) { return null; }
		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -5) { return null; }
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -5) { return new Collider2D[0]; }
		public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = -5) { return 0; }
		public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true) { }
		public static void IgnoreLayerCollision(int a, int b, bool ignore = true) { }
	}
}
