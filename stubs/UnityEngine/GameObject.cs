// Stand-in for Unity's GameObject (engine): name, tag, layer, active state, components, Find, messages; scene placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool activeCached;    // messages are on (Awake/OnEnable done, Update runs)
		internal bool isAsset;         // prefab root made by Engine.CreatePrefab: never in the scene
		internal bool keep;            // DontDestroyOnLoad
		internal bool queued;          // waiting for activation at the end of a scene build / Instantiate

		/// <summary>
		/// A plain field takes any string here. Unity's tag setter throws when the tag is not
		/// defined in the project.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is stored. Unity logs an error for a layer outside 0 to 31.
		/// </summary>
		public int layer;
		// A blank object made where the unwritten scene would have held one (see Find).
		public bool isPlaceholder;

		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			components.Add(m_Transform);
			Engine.Register(this);
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!m_ActiveSelf)
				{
					return false;
				}
				Transform p = m_Transform.m_Parent;
				return (object)p == null ? !isAsset : p.m_GameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
			{
				return;
			}
			m_ActiveSelf = value;
			Engine.RefreshActive(this);
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			return Engine.AddComponent(this, type);
		}

		internal Component GetComponentNoPlaceholder(Type type)
		{
			for (int i = 0; i < components.Count; i++)
			{
				if (type.IsInstanceOfType(components[i]))
				{
					return components[i];
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			for (int i = 0; i < components.Count; i++)
			{
				if (components[i] is T t)
				{
					return t;
				}
			}
			// A placeholder gets the missing component added and returned, with Awake and OnEnable
			// if it is active. Unity returns null.
			if (isPlaceholder)
			{
				object added = AddForPlaceholder(typeof(T));
				if (added != null)
				{
					return (T)added;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			Component c = GetComponentNoPlaceholder(type);
			if ((object)c == null && isPlaceholder)
			{
				c = AddForPlaceholder(type);
			}
			return c;
		}

		public Component GetComponent(string type)
		{
			for (int i = 0; i < components.Count; i++)
			{
				if (components[i].GetType().Name == type)
				{
					return components[i];
				}
			}
			if (isPlaceholder)
			{
				Type t = Engine.FindType(type);
				if (t != null)
				{
					return AddForPlaceholder(t);
				}
			}
			return null;
		}

		Component AddForPlaceholder(Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.ContainsGenericParameters || type == typeof(Transform))
			{
				return null;
			}
			return AddComponent(type);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
			{
				if (c is T t)
				{
					list.Add(t);
				}
			}
			if (list.Count == 0 && isPlaceholder)
			{
				object added = AddForPlaceholder(typeof(T));
				if (added != null)
				{
					list.Add((T)added);
				}
			}
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}

		void CollectInChildren<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return;
			}
			foreach (Component c in components)
			{
				if (c is T t)
				{
					list.Add(t);
				}
			}
			foreach (Transform child in m_Transform.children)
			{
				child.m_GameObject.CollectInChildren(list, includeInactive);
			}
		}

		// ---- messages ----

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.SendMessage(this, methodName, value, options);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Engine.SendMessage(this, methodName, null, options);
		}

		// ---- find ----

		// The active object of that name; a blank placeholder where the scene has no object of that name at all.
		public static GameObject Find(string name)
		{
			if (name.IndexOf('/') >= 0)
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				// If the first segment is missing, a placeholder is still made for it, though the
				// path then gives null. Unity's Find creates nothing.
				GameObject first = Find(path.Substring(0, slash));
				if ((object)first == null)
				{
					return null;
				}
				Transform t = first.transform.Find(path.Substring(slash + 1));
				return (object)t == null || !t.gameObject.activeInHierarchy ? null : t.gameObject;
			}
			bool exists = false;
			List<GameObject> all = Engine.objects;
			for (int i = 0; i < all.Count; i++)
			{
				GameObject go = all[i];
				if (go.destroyed || go.name != name)
				{
					continue;
				}
				if (go.activeInHierarchy)
				{
					return go;
				}
				if (!go.InAsset())
				{
					exists = true;
				}
			}
			if (exists)
			{
				return null;
			}
			GameObject made = new GameObject(name);
			made.isPlaceholder = true;
			return made;
		}

		internal bool InAsset()
		{
			return m_Transform.root.m_GameObject.isAsset;
		}

		/// <summary>
		/// Any tag is accepted and an unknown one just finds nothing. Unity throws for a tag that
		/// is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.objects)
			{
				if (!go.destroyed && go.tag == tag && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.objects)
			{
				if (!go.destroyed && go.tag == tag && go.activeInHierarchy)
				{
					list.Add(go);
				}
			}
			return list.ToArray();
		}
	}
}
