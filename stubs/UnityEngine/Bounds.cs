// Stand-in for Unity's Bounds (engine): an axis-aligned box.
namespace UnityEngine
{
	public struct Bounds
	{
		Vector3 m_Center;
		Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }
		public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }
		public Vector3 min { get { return m_Center - m_Extents; } }
		public Vector3 max { get { return m_Center + m_Extents; } }

		public bool Intersects(Bounds other)
		{
			Vector3 aMin = min, aMax = max, bMin = other.min, bMax = other.max;
			return aMin.x <= bMax.x && aMax.x >= bMin.x
				&& aMin.y <= bMax.y && aMax.y >= bMin.y
				&& aMin.z <= bMax.z && aMax.z >= bMin.z;
		}

		public bool Contains(Vector3 point)
		{
			Vector3 aMin = min, aMax = max;
			return point.x >= aMin.x && point.x <= aMax.x
				&& point.y >= aMin.y && point.y <= aMax.y
				&& point.z >= aMin.z && point.z <= aMax.z;
		}

		public void Encapsulate(Vector3 point)
		{
			SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
		}

		public void Encapsulate(Bounds other)
		{
			Encapsulate(other.min);
			Encapsulate(other.max);
		}

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			m_Extents = (max - min) * 0.5f;
			m_Center = min + m_Extents;
		}
	}
}
