// Stand-in for Unity's Component and Behaviour (engine): a part attached to a GameObject; Behaviour adds enabled.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return m_GameObject.transform; }
		}

		public override string name
		{
			get { return m_GameObject.name; }
			set { m_GameObject.name = value; }
		}

		public string tag
		{
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}

		public T GetComponent<T>()
		{
			return m_GameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return m_GameObject.GetComponent(type);
		}

		public Component GetComponent(string type)
		{
			return m_GameObject.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return m_GameObject.GetComponents<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return m_GameObject.GetComponentsInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
				{
					return;
				}
				m_Enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if ((object)mb != null && !destroyed)
				{
					Engine.SyncEnabled(mb);
				}
			}
		}
	}
}
