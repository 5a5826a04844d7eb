// Stand-in for the Unity player loop (not a Unity API): the host and the tests drive frames, scenes and the clock here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Engine
	{
		public static Action<string> sceneLoader;
		public static Action beforeFrame;
		public static bool quitRequested;
		internal static int __mainThread;

		internal static List<GameObject> __objects = new List<GameObject>();
		internal static List<MonoBehaviour> __behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> __coroutines = new List<Coroutine>();
		static List<GameObject> __detach = new List<GameObject>();
		static List<AsyncOperation> __asyncLoads = new List<AsyncOperation>();
		static string __pendingLoad;
		static bool __inFrame, __inEnd;
		static Dictionary<(Type, string, int), MethodInfo> __methods = new Dictionary<(Type, string, int), MethodInfo>();
		static Dictionary<Type, FieldInfo[]> __fields = new Dictionary<Type, FieldInfo[]>();
		const BindingFlags __all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static void Frame(float deltaTime = 1f / 60f)
		{
			if (beforeFrame != null) beforeFrame();
			__inFrame = true;
			try
			{
				Time.__Advance(deltaTime);
				__Flush();
				foreach (var op in __asyncLoads.ToArray())
				{
					__asyncLoads.Remove(op);
					__LoadScene(op.__scene);
					op.isDone = true;
				}
				for (bool any = true; any;)
				{
					any = false;
					foreach (var b in __behaviours.ToArray())
						if (b.__live && !b.__started && !b.__destroyed) { b.__started = true; any = true; __Call(b, "Start"); }
				}
				__Each("Update");
				__Flush();
				__RunCoroutines(false);
				__Flush();
				__Each("LateUpdate");
				__inEnd = true;
				__RunCoroutines(true);
				__inEnd = false;
				if (__pendingLoad != null) { var s = __pendingLoad; __pendingLoad = null; __LoadScene(s); }
				__Layout();
				__Flush();
			}
			finally { __inFrame = __inEnd = false; }
		}

		public static void Run(float seconds)
		{
			double end = Time.__time + seconds - 1e-6;
			while (Time.__time < end) Frame();
		}

		public static void Reset()
		{
			__mainThread = Environment.CurrentManagedThreadId;
			foreach (var g in __objects.ToArray()) if (g.__transform.__parent is null) __Destroy(g, true);
			__objects.Clear(); __behaviours.Clear(); __coroutines.Clear(); __detach.Clear(); __asyncLoads.Clear();
			__pendingLoad = null; sceneLoader = null; beforeFrame = null; quitRequested = false;
			Time.__Reset(); Input.__Reset();
			Application.loadedLevelName = "";
			EventSystems.EventSystem.current = null;
		}

		internal static void __Each(string message)
		{
			foreach (var b in __behaviours.ToArray())
				if (b.__live && b.__started && !b.__destroyed) __Call(b, message);
		}

		internal static void __Guard(Action a)
		{
			try { a(); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static MethodInfo __Method(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			if (__methods.TryGetValue(key, out var m)) return m;
			for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var mi in t.GetMethods(__all))
					if (mi.Name == name && !mi.IsGenericMethodDefinition && (argCount < 0 ? mi.GetParameters().Length <= 1 : mi.GetParameters().Length == argCount)) { m = mi; break; }
			return __methods[key] = m;
		}

		internal static void __Call(MonoBehaviour b, string message)
		{
			var m = __Method(b.GetType(), message, 0);
			if (m == null) return;
			__Guard(() =>
			{
				var r = m.Invoke(b, null);
				if (r is IEnumerator e && !b.__destroyed) b.StartCoroutine(e);
			});
		}

		internal static void __Refresh(GameObject go)
		{
			if (go.__destroyed) return;
			foreach (var c in go.__components.ToArray()) if (c is MonoBehaviour b) __Refresh(b);
			foreach (var t in go.__transform.__children.ToArray()) __Refresh(t.__gameObject);
		}

		internal static void __Refresh(MonoBehaviour b)
		{
			if (b.__destroyed) return;
			bool active = b.__gameObject.activeInHierarchy;
			if (active && !b.__awoken)
			{
				b.__awoken = true;
				__Call(b, "Awake");
				if (b.__destroyed) return;
				active = b.__gameObject.activeInHierarchy;
			}
			bool live = active && b.enabled;
			if (live && !b.__live) { b.__live = true; __Call(b, "OnEnable"); }
			else if (!live && b.__live) { b.__live = false; __Call(b, "OnDisable"); }
			if (!active) __StopCoroutines(c => ReferenceEquals(c.__owner, b));
		}

		internal static void __Destroy(Object o, bool immediate)
		{
			if (o is null || o.__destroyed) return;
			if (o is GameObject go)
			{
				var all = new List<GameObject>();
				__Subtree(go, all);
				foreach (var g in all)
					foreach (var c in g.__components.ToArray())
						if (c is MonoBehaviour b && b.__live) { b.__live = false; __Call(b, "OnDisable"); }
				foreach (var g in all)
					foreach (var c in g.__components.ToArray())
						if (c is MonoBehaviour b && b.__awoken) __Call(b, "OnDestroy");
				foreach (var g in all)
				{
					g.__destroyed = true;
					foreach (var c in g.__components) { c.__destroyed = true; if (c is MonoBehaviour b) __Forget(b); }
					__objects.Remove(g);
				}
				if (immediate) __Detach(go); else __detach.Add(go);
			}
			else if (o is Component c)
			{
				// Destroying a Transform is skipped here with no message. Unity logs an error
				// instead and asks for the game object to be destroyed.
				if (c is Transform) return;
				if (c is MonoBehaviour b)
				{
					if (b.__live) { b.__live = false; __Call(b, "OnDisable"); }
					if (b.__awoken) __Call(b, "OnDestroy");
					__Forget(b);
				}
				c.__destroyed = true;
				c.__gameObject.__components.Remove(c);
			}
			else o.__destroyed = true;
		}

		static void __Forget(MonoBehaviour b)
		{
			__behaviours.Remove(b);
			__StopCoroutines(c => ReferenceEquals(c.__owner, b));
		}

		static void __Subtree(GameObject g, List<GameObject> all)
		{
			if (g.__destroyed) return;
			all.Add(g);
			foreach (var t in g.__transform.__children) __Subtree(t.__gameObject, all);
		}

		static void __Detach(GameObject g)
		{
			var t = g.__transform;
			if (!(t.__parent is null)) t.__parent.__children.Remove(t);
			t.__parent = null;
		}

		static void __Flush()
		{
			foreach (var g in __detach) __Detach(g);
			__detach.Clear();
		}

		/// <summary>
		/// Outside Frame the scene loads at once. Inside Frame it loads near the end of that same
		/// frame, after the end-of-frame coroutines have run. Unity's LoadScene waits for the next
		/// frame.
		/// </summary>
		internal static void __RequestLoad(string scene) { if (__inFrame) __pendingLoad = scene; else __LoadScene(scene); }
		internal static AsyncOperation __RequestLoadAsync(string scene)
		{
			var op = new AsyncOperation { __scene = scene };
			__asyncLoads.Add(op);
			return op;
		}
		static void __LoadScene(string scene)
		{
			foreach (var g in __objects.ToArray())
				if (g.__transform.__parent is null && !g.__keep) __Destroy(g, true);
			Application.loadedLevelName = scene;
			if (sceneLoader != null) sceneLoader(scene);
		}

		internal static Coroutine __StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.__gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { __owner = owner, __name = name };
			c.__stack.Add(routine);
			__coroutines.Add(c);
			__Step(c);
			return c;
		}

		internal static void __StopCoroutines(Predicate<Coroutine> match)
		{
			foreach (var c in __coroutines) if (match(c)) c.__done = true;
			__coroutines.RemoveAll(c => c.__done);
		}

		static void __Step(Coroutine c)
		{
			while (!c.__done)
			{
				var top = c.__stack[c.__stack.Count - 1];
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; c.__stack.Clear(); }
				if (!more)
				{
					if (c.__stack.Count > 0) c.__stack.RemoveAt(c.__stack.Count - 1);
					if (c.__stack.Count == 0) { c.__done = true; __coroutines.Remove(c); }
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator inner) { c.__stack.Add(inner); continue; }
				if (y is Coroutine o && o.__done) continue;
				c.__wait = y;
				c.__frame = Time.frameCount + 1;
				if (y is WaitForSeconds w) c.__until = Time.__time + w.__seconds;
				else if (y is WaitForEndOfFrame && __inFrame && !__inEnd) c.__frame = Time.frameCount;
				return;
			}
		}

		static void __RunCoroutines(bool endPhase)
		{
			foreach (var c in __coroutines.ToArray())
			{
				if (c.__done || Time.frameCount < c.__frame) continue;
				bool ready;
				switch (c.__wait)
				{
					case WaitForEndOfFrame _: ready = endPhase; break;
					case WaitForSeconds _: ready = !endPhase && Time.__time + 1e-5 >= c.__until; break;
					case Coroutine o: ready = !endPhase && o.__done; break;
					case AsyncOperation a: ready = !endPhase && a.isDone; break;
					default: ready = !endPhase; break;
				}
				if (ready && !c.__done) __Step(c);
			}
		}

		internal static void __Layout()
		{
			foreach (var g in __objects.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				var cv = g.GetComponent<Canvas>();
				if (!(cv is null) && cv.enabled) cv.__Fit();
			}
			for (int pass = 0; pass < 2; pass++)
				foreach (var b in __behaviours.ToArray())
					if (b.__live && b is GridLayoutGroup lg) lg.__Apply();
		}

		internal static Object __Clone(Object original, Transform parent)
		{
			var src = original as GameObject ?? ((Component)original).__gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			__Shells(src, map);
			foreach (var kv in map) __CopyFields(kv.Key, kv.Value, map);
			var copy = (GameObject)map[src];
			foreach (var v in map.Values)
			{
				var o = (Object)v;
				o.__NewId();
				if (o is GameObject g) { __objects.Add(g); g.__keep = false; }
				if (o is Transform tr) tr.__children.RemoveAll(x => x.__destroyed);
				if (o is MonoBehaviour b) { b.__awoken = b.__live = b.__started = false; __behaviours.Add(b); }
			}
			copy.name = src.name + "(Clone)";
			var t = copy.__transform;
			t.__parent = parent;
			if (!(parent is null)) parent.__children.Add(t);
			__Refresh(copy);
			return (Object)map[original];
		}

		static void __Shells(GameObject g, Dictionary<object, object> map)
		{
			map[g] = RuntimeHelpers.GetUninitializedObject(typeof(GameObject));
			foreach (var c in g.__components) map[c] = __IsEngine(c.GetType()) ? RuntimeHelpers.GetUninitializedObject(c.GetType()) : Activator.CreateInstance(c.GetType(), true);
			foreach (var t in g.__transform.__children) if (!t.__destroyed && !t.__gameObject.__destroyed) __Shells(t.__gameObject, map);
		}

		static FieldInfo[] __FieldsOf(Type type)
		{
			if (__fields.TryGetValue(type, out var r)) return r;
			var l = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(object); t = t.BaseType) l.AddRange(t.GetFields(__all));
			return __fields[type] = l.ToArray();
		}

		static void __CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (var f in __FieldsOf(src.GetType()))
				if (__IsEngine(f.DeclaringType) || (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && __IsSerialized(f.FieldType))
					f.SetValue(dst, __MapValue(f.GetValue(src), map));
		}

		static bool __IsEngine(Type type)
		{
			var ns = type.Namespace ?? "";
			return ns.StartsWith("UnityEngine") || ns.StartsWith("TMPro");
		}

		static bool __IsSerialized(Type type)
		{
			if (type.IsArray) return __IsSerialized(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return __IsSerialized(type.GetGenericArguments()[0]);
			return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || typeof(UnityEventBase).IsAssignableFrom(type)
				|| type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type);
		}

		internal static object __MapValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object) return map.TryGetValue(v, out var m) ? m : v;
			if (v is Array a && a.Rank == 1)
			{
				var n = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType) for (int i = 0; i < n.Length; i++) n.SetValue(__MapValue(a.GetValue(i), map), i);
				return n;
			}
			var type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(type);
				foreach (var e in (IList)v) n.Add(e is Object ? __MapValue(e, map) : e);
				return n;
			}
			if (v is UnityEventBase ev) return ev.__Copy(map);
			// A field holding an instance of a [Serializable] class comes back as the same
			// reference, so the clone and the original share that object. This covers such
			// instances held directly or inside a list or array, but not UnityEvents. Unity's
			// Instantiate gives the clone its own copy of such a value.
			return v;
		}
	}
}
