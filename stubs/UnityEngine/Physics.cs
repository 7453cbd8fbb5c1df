// Stand-in for the Unity engine (UnityEngine): colliders, rays and layers. No physics runs: a raycast hits nothing.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		/// <summary>
		/// A plain collider gives zero-size bounds at its position, unlike Unity, where each
		/// collider reports its real world-space bounds.
		/// </summary>
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		public Vector3 ClosestPointOnBounds(Vector3 position) => bounds.ClosestPoint(position);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
	}

	public struct Ray
	{
		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) => origin + direction * distance;
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			return false;
		}
	}

	public struct LayerMask
	{
		static readonly System.Collections.Generic.List<string> s_Names = new System.Collections.Generic.List<string>
			{ "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		public int value { get; set; }
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
		/// <summary>The built-in layers by their numbers; a project layer gets the next free number from 8 on first use.</summary>
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			lock (s_Names)
			{
				int i = s_Names.IndexOf(layerName);
				if (i >= 0) return i;
				if (s_Names.Count >= 32) return -1;
				// Unity returns -1 for a name not defined in the project; this stub adds the name
				// instead.
				s_Names.Add(layerName);
				return s_Names.Count - 1;
			}
		}
	}
}
