// Stand-in for Unity's Transform (engine): hierarchy, local and world position/rotation/scale, Find (with scene placeholders).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 m_LocalPosition = Vector3.zero;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;

		// ---- hierarchy ----

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if ((object)p == (object)m_Parent)
			{
				return;
			}
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if ((object)m_Parent != null)
			{
				Engine.RemoveRef(m_Parent.children, this);
			}
			m_Parent = p;
			if ((object)p != null)
			{
				p.children.Add(this);
			}
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = (object)p == null ? Vector3.one : p.lossyScale;
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Engine.RefreshActive(m_GameObject);
		}

		static float Div(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while ((object)t.m_Parent != null)
				{
					t = t.m_Parent;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(children).GetEnumerator();
		}

		// The child of that name ("a/b" paths); a blank placeholder child where there is none.
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.children)
				{
					if (!child.destroyed && child.m_GameObject.name == part)
					{
						next = child;
						break;
					}
				}
				// Unity's Transform.Find returns null when a path part has no match. This stub
				// instead adds a child named after that part, flags it isPlaceholder and walks on
				// from it. A missing path such as "a/b" therefore leaves two new objects, and the
				// result is never null.
				if ((object)next == null)
				{
					GameObject made = new GameObject(part);
					made.isPlaceholder = true;
					made.transform.SetParent(t, false);
					next = made.transform;
				}
				t = next;
			}
			return t;
		}

		// ---- local ----

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		// ---- world ----

		public Vector3 position
		{
			get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = (object)m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get
			{
				if ((object)m_Parent == null)
				{
					return m_LocalScale;
				}
				// Unity's lossyScale takes rotations in the chain into account. This stub
				// multiplies the scales component by component: a parent scaled (2, 1, 1) gives a
				// unit-scaled child (2, 1, 1) whatever the child's rotation.
				Vector3 p = m_Parent.lossyScale;
				return new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z);
			}
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = m_LocalPosition + m_LocalRotation * new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z);
			return (object)m_Parent == null ? local : m_Parent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = (object)m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(m_LocalRotation) * (inParent - m_LocalPosition);
			return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
		}

		public Vector3 TransformVector(Vector3 v)
		{
			return TransformPoint(v) - TransformPoint(Vector3.zero);
		}

		// ---- moving ----

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self)
			{
				m_LocalRotation = m_LocalRotation * q;
			}
			else
			{
				rotation = q * rotation;
			}
		}

		public void Rotate(float x, float y, float z)
		{
			Rotate(new Vector3(x, y, z), Space.Self);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			Rotate(axis, angle, Space.Self);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self)
			{
				m_LocalRotation = m_LocalRotation * q;
			}
			else
			{
				rotation = q * rotation;
			}
		}

		public void LookAt(Vector3 worldPosition)
		{
			LookAt(worldPosition, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0f)
			{
				rotation = Quaternion.LookRotation(dir, worldUp);
			}
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position, Vector3.up);
		}
	}
}
