// Stand-in for the Unity engine's player loop (engine): the host API (scenes, frames, reset) and the internal message, coroutine, destroy and trigger machinery.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> snapshot = new List<MonoBehaviour>();
		static readonly List<Collider> colliders = new List<Collider>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<GameObject> activationQueue = new List<GameObject>();
		static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();
		static HashSet<long> overlapping = new HashSet<long>();
		static HashSet<long> overlappingNow = new HashSet<long>();
		static int deferDepth;
		static string pendingScene;
		static bool anyDestroyed;
		internal static bool inFixedUpdate;

		public static string CurrentScene { get; private set; }

		public static bool QuitRequested { get; private set; }

		public static IEnumerable<GameObject> AllObjects
		{
			get
			{
				foreach (GameObject go in objects.ToArray())
				{
					if (!go.destroyed && !go.InAsset())
					{
						yield return go;
					}
				}
			}
		}

		// ---- host API ----

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		public static void LoadScene(string name)
		{
			pendingScene = name;
		}

		// A prefab: a blank object outside the scene (no messages, not found by Find, kept across loads) that Instantiate copies.
		public static GameObject CreatePrefab(string name)
		{
			deferDepth++;
			GameObject go = new GameObject(name);
			go.isAsset = true;
			EndDefer();
			return go;
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && (object)go.transform.m_Parent == null)
				{
					DestroyNow(go);
				}
			}
			objects.Clear();
			behaviours.Clear();
			colliders.Clear();
			coroutines.Clear();
			pendingDestroys.Clear();
			scenes.Clear();
			activationQueue.Clear();
			overlapping.Clear();
			deferDepth = 0;
			pendingScene = null;
			anyDestroyed = false;
			inFixedUpdate = false;
			CurrentScene = null;
			QuitRequested = false;
			loggedExceptions.Clear();
			Time.Reset();
			Random.InitState(0);
			Input.Reset();
			Screen.width = 1280;
			Screen.height = 720;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds * 60f);
			for (int i = 0; i < frames && !QuitRequested; i++)
			{
				Frame();
			}
		}

		public static void Frame()
		{
			// Every frame is fed the constant FrameTime of 1/60 s, where Unity measures how long
			// each real frame took.
			Time.BeginFrame(FrameTime);
			Input.BeginFrame();

			TakeSnapshot();
			foreach (MonoBehaviour b in snapshot)
			{
				if (!b.started && Ready(b))
				{
					DoStart(b);
				}
			}

			Time.fixedAccumulator += Time.deltaTime;
			while (Time.fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
			{
				Time.fixedAccumulator -= Time.fixedDeltaTime;
				inFixedUpdate = true;
				TakeSnapshot();
				foreach (MonoBehaviour b in snapshot)
				{
					if ((object)b.fixedUpdateFn != null && b.started && Ready(b))
					{
						Safe(b.fixedUpdateFn);
					}
				}
				inFixedUpdate = false;
			}

			if (Time.deltaTime > 0f)
			{
				CheckTriggers();
			}

			TakeSnapshot();
			foreach (MonoBehaviour b in snapshot)
			{
				if (!Ready(b))
				{
					continue;
				}
				if (!b.started)
				{
					DoStart(b);
				}
				if ((object)b.updateFn != null && Ready(b))
				{
					Safe(b.updateFn);
				}
			}

			ResumeCoroutines();

			TakeSnapshot();
			foreach (MonoBehaviour b in snapshot)
			{
				if ((object)b.lateUpdateFn != null && b.started && Ready(b))
				{
					Safe(b.lateUpdateFn);
				}
			}

			ProcessDestroys();
			PlayerPrefs.FlushIfDirty();
			if (pendingScene != null)
			{
				DoLoad();
			}
			Compact();
		}

		internal static void RequestQuit()
		{
			if (QuitRequested)
			{
				return;
			}
			QuitRequested = true;
			TakeSnapshot();
			foreach (MonoBehaviour b in snapshot)
			{
				if (!b.destroyed && b.messages.OnApplicationQuit != null)
				{
					Call(b, b.messages.OnApplicationQuit, null);
				}
			}
			PlayerPrefs.Save();
		}

		static void TakeSnapshot()
		{
			snapshot.Clear();
			snapshot.AddRange(behaviours);
		}

		static bool Ready(MonoBehaviour b)
		{
			return b.enabledState && !b.destroyed;
		}

		static void DoStart(MonoBehaviour b)
		{
			b.started = true;
			if (b.messages.Start != null)
			{
				IEnumerator routine = Call(b, b.messages.Start, null) as IEnumerator;
				if (routine != null)
				{
					StartCoroutine(b, routine);
				}
			}
		}

		// ---- calling game code ----

		static void Safe(Action a)
		{
			try
			{
				a();
			}
			catch (Exception e)
			{
				LogException(e);
			}
		}

		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				LogException(e);
			}
			return null;
		}

		static readonly HashSet<string> loggedExceptions = new HashSet<string>();

		// Unity logs an exception thrown by a script and goes on; here each distinct one is printed once.
		internal static void LogException(Exception e)
		{
			// At most three stack lines are kept, skipping System.Reflection frames, where Unity's
			// console shows the whole trace.
			string where = "";
			int shown = 0;
			foreach (string line in (e.StackTrace ?? "").Split('\n'))
			{
				if (shown < 3 && line.Trim().Length > 0 && !line.Contains("System.Reflection"))
				{
					where += "\n  " + line.Trim();
					shown++;
				}
			}
			string text = "Exception: " + e.GetType().Name + ": " + e.Message + where;
			if (loggedExceptions.Add(text))
			{
				Console.WriteLine(text);
			}
		}

		static object[] Args(MethodInfo m, object value)
		{
			return m.GetParameters().Length == 0 ? null : new object[] { value };
		}

		// Calls a method by name on one script (StartCoroutine(string)).
		internal static object CallByName(MonoBehaviour mb, string methodName, object value, bool forCoroutine)
		{
			MethodInfo m = mb.messages.Pick(methodName, value);
			if (m == null)
			{
				Debug.LogError("Trying to call method: " + mb.GetType().Name + "." + methodName + " couldn't be called.");
				return null;
			}
			return Call(mb, m, Args(m, value));
		}

		internal static void SendMessage(GameObject go, string methodName, object value, SendMessageOptions options)
		{
			if (!Deliver(go, methodName, value) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		// Calls the method on every script of the object; one returning IEnumerator runs as a coroutine.
		internal static bool Deliver(GameObject go, string methodName, object value)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb.destroyed)
				{
					continue;
				}
				MethodInfo m = mb.messages.Pick(methodName, value);
				if (m == null)
				{
					continue;
				}
				received = true;
				IEnumerator routine = Call(mb, m, Args(m, value)) as IEnumerator;
				if (routine != null)
				{
					StartCoroutine(mb, routine);
				}
			}
			return received;
		}

		internal static Type FindType(string name)
		{
			Type found;
			if (typesByName.TryGetValue(name, out found))
			{
				return found;
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = a.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type t in types)
				{
					if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t))
					{
						found = t;
						break;
					}
				}
				if (found != null)
				{
					break;
				}
			}
			typesByName[name] = found;
			return found;
		}

		// ---- objects, components, activation ----

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			RefreshActive(go);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				// Only the first type named by each RequireComponent is added here. Unity also
				// adds the second and third types the attribute can name.
				if ((object)go.GetComponentNoPlaceholder(req.m_Type0) == null)
				{
					AddComponent(go, req.m_Type0);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(go, c);
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
			{
				if (deferDepth > 0)
				{
					Enqueue(go);
				}
				else if (go.activeCached)
				{
					Activate(mb);
				}
			}
			return c;
		}

		static void Attach(GameObject go, Component c)
		{
			c.m_GameObject = go;
			go.components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
			{
				MessageTable t = MessageTable.For(c.GetType());
				mb.messages = t;
				mb.updateFn = MessageTable.MakeAction(mb, t.Update);
				mb.lateUpdateFn = MessageTable.MakeAction(mb, t.LateUpdate);
				mb.fixedUpdateFn = MessageTable.MakeAction(mb, t.FixedUpdate);
				behaviours.Add(mb);
			}
			Collider col = c as Collider;
			if ((object)col != null)
			{
				colliders.Add(col);
			}
		}

		static void Enqueue(GameObject go)
		{
			if (!go.queued)
			{
				go.queued = true;
				activationQueue.Add(go);
			}
		}

		static void EndDefer()
		{
			deferDepth--;
			if (deferDepth > 0)
			{
				return;
			}
			while (activationQueue.Count > 0)
			{
				GameObject[] list = activationQueue.ToArray();
				activationQueue.Clear();
				foreach (GameObject go in list)
				{
					go.queued = false;
				}
				foreach (GameObject go in list)
				{
					if (!go.destroyed)
					{
						RefreshActive(go);
					}
				}
			}
		}

		// Brings the messages of an object and its children in line with their active state.
		internal static void RefreshActive(GameObject go)
		{
			if (deferDepth > 0)
			{
				Enqueue(go);
				return;
			}
			Transform p = go.transform.m_Parent;
			Apply(go, (object)p == null ? !go.isAsset : p.m_GameObject.activeInHierarchy);
		}

		static void Apply(GameObject go, bool parentActive)
		{
			if (go.destroyed)
			{
				return;
			}
			bool now = parentActive && go.m_ActiveSelf;
			if (now)
			{
				go.activeCached = true;
				for (int i = 0; i < go.components.Count; i++)
				{
					if (!go.activeCached)
					{
						break;
					}
					MonoBehaviour mb = go.components[i] as MonoBehaviour;
					if ((object)mb != null && !mb.destroyed)
					{
						Activate(mb);
					}
				}
			}
			else if (go.activeCached)
			{
				go.activeCached = false;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb != null && mb.enabledState)
					{
						mb.enabledState = false;
						if (mb.messages.OnDisable != null)
						{
							Call(mb, mb.messages.OnDisable, null);
						}
					}
				}
				foreach (Coroutine co in coroutines)
				{
					if ((object)co.owner.m_GameObject == (object)go)
					{
						co.done = true;
					}
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Apply(child.m_GameObject, go.activeCached);
			}
		}

		static void Activate(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				if (mb.messages.Awake != null)
				{
					Call(mb, mb.messages.Awake, null);
				}
			}
			if (mb.enabled && !mb.enabledState && mb.m_GameObject.activeCached && !mb.destroyed)
			{
				mb.enabledState = true;
				if (mb.messages.OnEnable != null)
				{
					Call(mb, mb.messages.OnEnable, null);
				}
			}
		}

		internal static void SyncEnabled(MonoBehaviour mb)
		{
			if (!mb.m_GameObject.activeCached || deferDepth > 0)
			{
				return;
			}
			if (mb.enabled)
			{
				Activate(mb);
			}
			else if (mb.enabledState)
			{
				mb.enabledState = false;
				if (mb.messages.OnDisable != null)
				{
					Call(mb, mb.messages.OnDisable, null);
				}
			}
		}

		// ---- destroy ----

		sealed class PendingDestroy
		{
			public Object target;
			public double time;
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			pendingDestroys.Add(new PendingDestroy { target = obj, time = Time.timeD + t });
		}

		static void ProcessDestroys()
		{
			bool again = true;
			while (again)
			{
				again = false;
				foreach (PendingDestroy p in pendingDestroys.ToArray())
				{
					if (p.time <= Time.timeD + 1e-6)
					{
						pendingDestroys.Remove(p);
						DestroyNow(p.target);
						again = true;
					}
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if ((object)go != null)
			{
				DestroyGameObject(go);
				return;
			}
			// Destroying a Transform is silently ignored in this stub. Unity logs an error saying
			// the Transform can't be destroyed and the GameObject should be destroyed instead.
			if (obj is Transform)
			{
				return;
			}
			Component c = obj as Component;
			if ((object)c != null)
			{
				DestroyComponent(c);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			bool wasActive = go.activeCached;
			go.m_ActiveSelf = false;
			if (wasActive)
			{
				Apply(go, false);
			}
			List<GameObject> tree = new List<GameObject>();
			Collect(go, tree);
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb != null && mb.awoken && !mb.destroyed && mb.messages.OnDestroy != null)
					{
						Call(mb, mb.messages.OnDestroy, null);
					}
				}
			}
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.components)
				{
					c.destroyed = true;
				}
				g.destroyed = true;
			}
			Transform p = go.transform.m_Parent;
			if ((object)p != null)
			{
				RemoveRef(p.children, go.transform);
			}
			anyDestroyed = true;
		}

		static void Collect(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.transform.children)
			{
				Collect(child.m_GameObject, tree);
			}
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
			{
				if (mb.enabledState)
				{
					mb.enabledState = false;
					if (mb.messages.OnDisable != null)
					{
						Call(mb, mb.messages.OnDisable, null);
					}
				}
				if (mb.awoken && mb.messages.OnDestroy != null)
				{
					Call(mb, mb.messages.OnDestroy, null);
				}
			}
			c.destroyed = true;
			RemoveRef(c.m_GameObject.components, c);
			anyDestroyed = true;
		}

		// Removal by reference: a destroyed object equals null and so every other destroyed one.
		internal static void RemoveRef<T>(List<T> list, T item) where T : class
		{
			int i = list.FindIndex(x => ReferenceEquals(x, item));
			if (i >= 0)
			{
				list.RemoveAt(i);
			}
		}

		static void Compact()
		{
			if (anyDestroyed)
			{
				anyDestroyed = false;
				objects.RemoveAll(g => g.destroyed);
				behaviours.RemoveAll(b => b.destroyed);
				colliders.RemoveAll(c => c.destroyed);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- scenes ----

		static void DoLoad()
		{
			string name = pendingScene;
			pendingScene = null;
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			// Objects made while unloading (e.g. by Find in OnDestroy) go too.
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (GameObject go in objects.ToArray())
				{
					if (!go.destroyed && (object)go.transform.m_Parent == null && !go.keep && !go.isAsset)
					{
						DestroyNow(go);
						any = true;
					}
				}
				if (!any)
				{
					break;
				}
			}
			foreach (PendingDestroy p in pendingDestroys.ToArray())
			{
				if (p.target.destroyed)
				{
					pendingDestroys.Remove(p);
				}
			}
			Compact();
			CurrentScene = name;
			deferDepth++;
			try
			{
				build();
			}
			catch (Exception e)
			{
				LogException(e);
			}
			finally
			{
				EndDefer();
			}
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Transform parent, bool hasPosition, Vector3 position, Quaternion rotation)
		{
			if ((object)original == null || original.destroyed)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject srcGo = original as GameObject;
			if ((object)srcGo == null && original is Component)
			{
				srcGo = ((Component)original).gameObject;
			}
			if ((object)srcGo == null)
			{
				Object copy = original.CloneObject();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> pairs = new List<Component>();
			GameObject root;
			deferDepth++;
			try
			{
				root = CloneTree(srcGo, map, pairs);
				root.name = srcGo.name + "(Clone)";
				for (int i = 0; i < pairs.Count; i += 2)
				{
					CopyFields(pairs[i], pairs[i + 1], map);
				}
				if ((object)parent != null)
				{
					root.transform.SetParent(parent, false);
				}
				if (hasPosition)
				{
					root.transform.position = position;
					root.transform.rotation = rotation;
				}
			}
			finally
			{
				EndDefer();
			}
			return original is GameObject ? root : map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> pairs)
		{
			GameObject dst = new GameObject(src.name);
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.isPlaceholder = src.isPlaceholder;
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			map[src] = dst;
			map[src.transform] = dst.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed)
				{
					continue;
				}
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(dst, nc);
				Behaviour b = c as Behaviour;
				if ((object)b != null)
				{
					((Behaviour)nc).enabled = b.enabled;
				}
				map[c] = nc;
				pairs.Add(c);
				pairs.Add(nc);
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject cc = CloneTree(child.m_GameObject, map, pairs);
				cc.transform.m_Parent = dst.transform;
				dst.transform.children.Add(cc.transform);
			}
			return dst;
		}

		static readonly Dictionary<Type, FieldInfo[]> copiedFields = new Dictionary<Type, FieldInfo[]>();

		// Fields Unity would copy: for game scripts the serialized ones; for stand-ins all their state.
		static FieldInfo[] FieldsToCopy(Type type)
		{
			FieldInfo[] result;
			if (copiedFields.TryGetValue(type, out result))
			{
				return result;
			}
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				bool stub = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (typeof(Delegate).IsAssignableFrom(f.FieldType))
					{
						continue;
					}
					if (!stub && !IsSerialized(f))
					{
						continue;
					}
					list.Add(f);
				}
			}
			result = list.ToArray();
			copiedFields[type] = result;
			return result;
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
			{
				return false;
			}
			if (!f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0)
			{
				return false;
			}
			return IsSerializableType(f.FieldType);
		}

		static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
			{
				return true;
			}
			if (t.IsArray)
			{
				return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializableType(t.GetGenericArguments()[0]);
			}
			if (t.IsValueType && t.Namespace == "UnityEngine")
			{
				return true;
			}
			return IsUserSerializable(t);
		}

		static bool IsUserSerializable(Type t)
		{
			return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in FieldsToCopy(src.GetType()))
			{
				f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null)
			{
				return null;
			}
			Object o = v as Object;
			if ((object)o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = v.GetType();
			if (t.IsValueType || v is string || depth > 8)
			{
				return v;
			}
			Array a = v as Array;
			if (a != null)
			{
				if (a.Rank != 1)
				{
					return v;
				}
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				}
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v)
				{
					nl.Add(CopyValue(e, map, depth + 1));
				}
				return nl;
			}
			if (IsUserSerializable(t))
			{
				object n = RuntimeHelpers.GetUninitializedObject(t);
				for (Type k = t; k != null && k != typeof(object); k = k.BaseType)
				{
					foreach (FieldInfo f in k.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						f.SetValue(n, IsSerialized(f) ? CopyValue(f.GetValue(v), map, depth + 1) : f.GetValue(v));
					}
				}
				return n;
			}
			return v;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
			{
				return null;
			}
			if (owner.destroyed || !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.lastStepFrame = Time.frameCount;
			co.waitingFor = null;
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					LogException(e);
					co.done = true;
					return;
				}
				if (co.done)
				{
					return;
				}
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0)
					{
						co.done = true;
						ResumeWaiters(co);
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y == null)
				{
					co.wait = Coroutine.Wait.Frame;
					return;
				}
				WaitForSeconds w = y as WaitForSeconds;
				if (w != null)
				{
					co.wait = Coroutine.Wait.Seconds;
					co.resumeTime = Time.timeD + w.seconds;
					return;
				}
				Coroutine other = y as Coroutine;
				if (other != null)
				{
					if (other.done)
					{
						continue;
					}
					co.wait = Coroutine.Wait.Other;
					co.waitingFor = other;
					return;
				}
				IEnumerator nested = y as IEnumerator;
				if (nested != null)
				{
					co.stack.Push(nested);
					continue;
				}
				co.wait = Coroutine.Wait.Frame;
				return;
			}
		}

		// A coroutine waiting on a finished one goes on at once, as in Unity.
		static void ResumeWaiters(Coroutine finished)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (!co.done && co.wait == Coroutine.Wait.Other && co.waitingFor == finished && !co.owner.destroyed)
				{
					Step(co);
				}
			}
		}

		// After Update: coroutines waiting a frame, seconds (scaled time) or for another coroutine go on.
		static void ResumeCoroutines()
		{
			int count = coroutines.Count;
			for (int i = 0; i < count; i++)
			{
				Coroutine co = coroutines[i];
				if (co.done)
				{
					continue;
				}
				if (co.owner.destroyed)
				{
					co.done = true;
					continue;
				}
				bool go;
				switch (co.wait)
				{
					case Coroutine.Wait.Seconds:
						go = co.lastStepFrame != Time.frameCount && Time.timeD + 1e-6 >= co.resumeTime;
						break;
					case Coroutine.Wait.Other:
						go = co.waitingFor.done;
						break;
					default:
						go = co.lastStepFrame != Time.frameCount;
						break;
				}
				if (go)
				{
					Step(co);
				}
			}
		}

		// ---- triggers ----

		static readonly List<Collider> liveColliders = new List<Collider>();
		static readonly List<Bounds> liveBounds = new List<Bounds>();

		// OnTriggerEnter(other) to both objects when two enabled colliders' world bounds start to overlap.
		static void CheckTriggers()
		{
			// Unlike Unity, no Rigidbody and no trigger flag is needed, only axis-aligned world
			// bounds are compared, and the check runs once per rendered frame after the fixed
			// steps rather than per physics step. OnTriggerStay and OnTriggerExit are never sent.
			liveColliders.Clear();
			liveBounds.Clear();
			foreach (Collider c in colliders)
			{
				if (!c.destroyed && c.enabled && c.m_GameObject.activeCached)
				{
					liveColliders.Add(c);
					liveBounds.Add(c.bounds);
				}
			}
			HashSet<long> now = overlappingNow;
			now.Clear();
			List<Collider> entered = new List<Collider>();
			for (int i = 0; i < liveColliders.Count; i++)
			{
				if (!HasTriggerReceiver(liveColliders[i].m_GameObject))
				{
					continue;
				}
				for (int j = 0; j < liveColliders.Count; j++)
				{
					if (i == j || (object)liveColliders[i].m_GameObject == (object)liveColliders[j].m_GameObject)
					{
						continue;
					}
					if (!liveBounds[i].Intersects(liveBounds[j]))
					{
						continue;
					}
					int a = liveColliders[i].instanceId;
					int b = liveColliders[j].instanceId;
					long key = a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;
					if (now.Add(key) && !overlapping.Contains(key))
					{
						entered.Add(liveColliders[i]);
						entered.Add(liveColliders[j]);
					}
				}
			}
			overlappingNow = overlapping;
			overlapping = now;
			for (int i = 0; i < entered.Count; i += 2)
			{
				SendTrigger(entered[i], entered[i + 1]);
				SendTrigger(entered[i + 1], entered[i]);
			}
		}

		static bool HasTriggerReceiver(GameObject go)
		{
			foreach (Component c in go.components)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && mb.messages.OnTriggerEnter != null)
				{
					return true;
				}
			}
			return false;
		}

		static void SendTrigger(Collider self, Collider other)
		{
			if (self.destroyed || other.destroyed || !self.m_GameObject.activeCached)
			{
				return;
			}
			foreach (Component c in self.m_GameObject.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && !mb.destroyed && mb.messages.OnTriggerEnter != null)
				{
					Call(mb, mb.messages.OnTriggerEnter, new object[] { other });
				}
			}
		}
	}
}
