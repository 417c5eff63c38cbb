// Stand-in for Unity's Collider, BoxCollider and Rigidbody (engine): shapes with world bounds; Engine sends OnTriggerEnter when two start to overlap.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// World-space box around the collider.
		public virtual Bounds bounds
		{
			get { return WorldBox(Vector3.zero, Vector3.one); }
		}

		protected Bounds WorldBox(Vector3 center, Vector3 size)
		{
			Transform t = transform;
			Vector3 s = t.lossyScale;
			Quaternion r = t.rotation;
			Vector3 ax = r * new Vector3(size.x * 0.5f * s.x, 0f, 0f);
			Vector3 ay = r * new Vector3(0f, size.y * 0.5f * s.y, 0f);
			Vector3 az = r * new Vector3(0f, 0f, size.z * 0.5f * s.z);
			Vector3 extents = new Vector3(
				Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
				Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
				Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
			return new Bounds(t.TransformPoint(center), extents * 2f);
		}

	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get { return WorldBox(center, size); }
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}
}
