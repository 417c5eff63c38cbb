// Stand-in for Unity's script message lookup (engine): finds message methods by name (private ones too), cached per type.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal sealed class MessageTable
	{
		static readonly Dictionary<Type, MessageTable> cache = new Dictionary<Type, MessageTable>();

		readonly Type type;
		readonly Dictionary<string, MethodInfo[]> byName = new Dictionary<string, MethodInfo[]>();

		public readonly MethodInfo Awake;
		public readonly MethodInfo OnEnable;
		public readonly MethodInfo OnDisable;
		public readonly MethodInfo Start;
		public readonly MethodInfo Update;
		public readonly MethodInfo LateUpdate;
		public readonly MethodInfo FixedUpdate;
		public readonly MethodInfo OnDestroy;
		public readonly MethodInfo OnTriggerEnter;
		public readonly MethodInfo OnApplicationQuit;

		MessageTable(Type type)
		{
			this.type = type;
			Awake = NoArgs("Awake");
			OnEnable = NoArgs("OnEnable");
			OnDisable = NoArgs("OnDisable");
			Start = NoArgs("Start");
			Update = NoArgs("Update");
			LateUpdate = NoArgs("LateUpdate");
			FixedUpdate = NoArgs("FixedUpdate");
			OnDestroy = NoArgs("OnDestroy");
			OnApplicationQuit = NoArgs("OnApplicationQuit");
			foreach (MethodInfo m in Named("OnTriggerEnter"))
			{
				if (m.GetParameters().Length == 1)
				{
					OnTriggerEnter = m;
					break;
				}
			}
		}

		public static MessageTable For(Type type)
		{
			MessageTable table;
			if (!cache.TryGetValue(type, out table))
			{
				table = new MessageTable(type);
				cache[type] = table;
			}
			return table;
		}

		MethodInfo NoArgs(string name)
		{
			foreach (MethodInfo m in Named(name))
			{
				if (m.GetParameters().Length == 0)
				{
					return m;
				}
			}
			return null;
		}

		// Instance methods of that name with at most one parameter, most derived class first.
		public MethodInfo[] Named(string name)
		{
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found))
			{
				return found;
			}
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name == name && !m.ContainsGenericParameters && m.GetParameters().Length <= 1)
					{
						list.Add(m);
					}
				}
			}
			found = list.ToArray();
			byName[name] = found;
			return found;
		}

		// The method a message with this value calls.
		public MethodInfo Pick(string name, object value)
		{
			MethodInfo[] all = Named(name);
			if (all.Length == 0)
			{
				return null;
			}
			if (value == null)
			{
				foreach (MethodInfo m in all)
				{
					if (m.GetParameters().Length == 0)
					{
						return m;
					}
				}
				return all[0];
			}
			foreach (MethodInfo m in all)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value))
				{
					return m;
				}
			}
			foreach (MethodInfo m in all)
			{
				if (m.GetParameters().Length == 0)
				{
					return m;
				}
			}
			return null;
		}

		public static Action MakeAction(object target, MethodInfo m)
		{
			// A message method that returns a value, such as an IEnumerator Start, gives no
			// delegate here, while Unity runs an IEnumerator Start as a coroutine.
			if (m == null || m.ReturnType != typeof(void))
			{
				return null;
			}
			return (Action)Delegate.CreateDelegate(typeof(Action), target, m);
		}
	}
}
