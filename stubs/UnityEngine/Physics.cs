// Stands in for the Unity engine: colliders and rigidbodies; trigger overlap uses axis-aligned world bounds (no rotation).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal Bounds m_WorldBounds;
		internal override bool EnabledFlag { get { return enabled; } }
		internal virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.zero); } }
		public Bounds bounds
		{
			get
			{
				Bounds b = LocalBounds;
				Vector3 s = transform.lossyScale;
				s = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
				return new Bounds(transform.TransformPoint(b.center), Vector3.Scale(b.size, s));
			}
		}
		public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(true); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Bounds LocalBounds { get { return new Bounds(center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		/// <summary>
		/// Scaled per axis in bounds, while Unity scales the radius by the largest scale axis, so
		/// non-uniform scale shrinks these bounds.
		/// </summary>
		internal override Bounds LocalBounds { get { return new Bounds(center, Vector3.one * radius * 2f); } }
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}
}
