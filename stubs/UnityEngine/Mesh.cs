// Stand-in for the Unity engine: ScriptableObject, Mesh, MeshFilter (plain holders; nothing drawn).
using System;
namespace UnityEngine {
	public class ScriptableObject : Object {
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type) { var o = (ScriptableObject)Activator.CreateInstance(type, true); o.name = ""; return o; }
	}
	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color32[] colors32 = new Color32[0];
		public int[] triangles = new int[0];
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; colors32 = new Color32[0]; triangles = new int[0]; }
		public void MarkDynamic() { }
		public Bounds bounds;
		public void RecalculateBounds() {
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			bounds = new Bounds(vertices[0], Vector3.zero);
			foreach (var v in vertices) bounds.Encapsulate(v);
		}
	}
	public class MeshFilter : Component {
		public Mesh sharedMesh;
		/// <summary>
		/// Returns the shared mesh itself, unlike Unity, which copies it for this filter on first
		/// read.
		/// </summary>
		public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
	}
}
