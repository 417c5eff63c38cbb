// Stand-in for Unity's Object (engine): base of engine objects; Instantiate, Destroy, DontDestroyOnLoad, destroyed objects compare equal to null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;

		internal int instanceId = nextId++;
		internal bool destroyed;
		string m_name = "";

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if ((object)o == null && other != null)
			{
				return false;
			}
			return this == o;
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return (object)o != null && !o.destroyed;
		}

		// ---- Instantiate ----

		public static Object Instantiate(Object original)
		{
			return Engine.Clone(original, null, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, null, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		// Copy of a plain engine object (mesh, material...): field-wise copy.
		internal virtual Object CloneObject()
		{
			Object o = (Object)MemberwiseClone();
			o.instanceId = nextId++;
			o.destroyed = false;
			return o;
		}

		// ---- Destroy ----

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if ((object)obj == null || obj.destroyed)
			{
				return;
			}
			Engine.ScheduleDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component)
			{
				go = ((Component)target).gameObject;
			}
			if ((object)go != null)
			{
				// The flag goes on the root of whatever object is passed, child or not; Unity
				// applies DontDestroyOnLoad only to root objects and warns when given a child.
				go.transform.root.gameObject.keep = true;
			}
		}
	}
}
