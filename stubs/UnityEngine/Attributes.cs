// Stand-in for the Unity engine: the inspector/editor attributes the game carries (markers only).
using System;
namespace UnityEngine {
	public sealed class SerializeField : Attribute { }
	public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { this.menuName = menuName; }
		public AddComponentMenu(string menuName, int order) : this(menuName) { componentOrder = order; }
		public string menuName; public int componentOrder;
	}
	/// <summary>
	/// Unity adds constructors taking isValidateFunction and priority; this one takes only the item
	/// name.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute {
		public ContextMenu(string itemName) { menuItem = itemName; }
		public readonly string menuItem;
	}
}
