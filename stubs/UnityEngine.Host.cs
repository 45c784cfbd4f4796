// Stand-in for UnityEngine (the engine itself is not here): the host side of the engine. It keeps the
// scene's objects, runs the frame loop (Awake, OnEnable, Start, physics triggers, Update,
// invokes, coroutines, end of frame), presses keys, registers and loads scenes, names layers,
// clones and destroys objects, and keeps the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>
		/// Each Step moves time forward by exactly this amount, so Time.time after n frames is n/60
		/// seconds; in Unity the time between frames varies with the real frame rate.
		/// </summary>
		public const float FrameTime = 1f / 60f;

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Coroutine> Routines = new List<Coroutine>();
		internal static readonly List<Invocation> Invokes = new List<Invocation>();
		private static readonly List<MonoBehaviour> _pendingStart = new List<MonoBehaviour>();
		private static readonly List<(float time, Action action)> _timers = new List<(float, Action)>();
		private static readonly List<(string name, Action build)> _scenes = new List<(string, Action)>();
		internal static readonly string[] LayerNames = new string[32];
		internal static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
		private static int _loading;
		private static bool _inFrame, _endOfFrame;
		private static object _pendingScene;

		public static int Frame { get; private set; }
		public static string ActiveScene { get; private set; }
		/// <summary>Every line the engine logged, in order.</summary>
		public static readonly List<string> Log = new List<string>();
		/// <summary>Exceptions thrown by scripts; the engine logs them and goes on, as Unity does.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		public static bool EchoLog = true;

		internal sealed class Invocation
		{
			public MonoBehaviour Owner;
			public string Method;
			public float Time;
			public float Repeat;
		}

		#region host calls

		public static void RegisterScene(string name, Action build) { _scenes.Add((name, build)); }

		public static void SetLayerName(int layer, string name) { LayerNames[layer] = name; }

		/// <summary>Empties the engine: scene, saves (unless kept), input, time and log.</summary>
		public static void Reset(bool keepPlayerPrefs = false)
		{
			Unload();
			_scenes.Clear();
			_timers.Clear();
			_pendingScene = null;
			if (!keepPlayerPrefs) PlayerPrefs.DeleteAll();
			KeysDown.Clear();
			Frame = 0;
			Time.time = 0;
			Log.Clear();
			Errors.Clear();
			Application.QuitRequested = false;
			Application.OpenedURLs.Clear();
		}

		/// <summary>Loads a registered scene at once (by name or build index).</summary>
		public static void LoadScene(object scene)
		{
			var entry = scene is int index ? _scenes[index] : _scenes.First(s => s.name == (string)scene);
			Unload();
			ActiveScene = entry.name;
			BeginLoad();
			try { entry.build(); }
			finally { EndLoad(); }
		}

		internal static void RequestScene(object scene) { _pendingScene = scene; }

		/// <summary>While loading, objects get no messages; EndLoad wakes them all.</summary>
		public static void BeginLoad() { _loading++; }

		public static void EndLoad()
		{
			if (--_loading > 0) return;
			foreach (var g in Objects.Where(o => o.transform.parent is null).ToList()) Refresh(g);
		}

		public static void PressKey(KeyCode key) { KeysDown.Add(key); }

		public static void Step()
		{
			if (_pendingScene != null)
			{
				var scene = _pendingScene;
				_pendingScene = null;
				LoadScene(scene);
			}

			Frame++;
			Time.time += FrameTime;
			_inFrame = true;
			_endOfFrame = false;

			while (_pendingStart.Count > 0)
			{
				var starting = _pendingStart.ToList();
				_pendingStart.Clear();
				foreach (var mb in starting.Where(m => m._enabledState && !m._started))
				{
					mb._started = true;
					Call(mb, "Start");
				}
			}

			Physics2D.Step();

			// Step itself sends only Update here, with no LateUpdate pass, unlike Unity, which
			// calls LateUpdate on every enabled script after all Updates of the frame.
			foreach (var mb in Objects.Where(g => g.activeInHierarchy).SelectMany(g => g._components).OfType<MonoBehaviour>().ToList())
				if (mb._enabledState && mb._started) Call(mb, "Update");

			foreach (var inv in Invokes.ToList())
			{
				if (!Invokes.Contains(inv) || Time.time < inv.Time - 1e-4f) continue;
				if (inv.Repeat > 0) inv.Time += inv.Repeat;
				else Invokes.Remove(inv);
				if (inv.Owner) Call(inv.Owner, inv.Method);
				else Invokes.Remove(inv);
			}

			foreach (var timer in _timers.ToList())
				if (Time.time >= timer.time - 1e-4f)
				{
					_timers.Remove(timer);
					timer.action();
				}

			foreach (var c in Routines.ToList())
				if (!c._endOfFrame && c._waitFor == null && c._readyFrame <= Frame && Time.time >= c._readyTime - 1e-4f)
					Resume(c);

			_endOfFrame = true;
			foreach (var c in Routines.ToList())
				if (c._endOfFrame && c._readyFrame <= Frame)
					Resume(c);

			Routines.RemoveAll(c => c._done);
			KeysDown.Clear();
			_inFrame = false;
		}

		public static void Run(float seconds)
		{
			int frames = Mathf.RoundToInt(seconds / FrameTime);
			for (int i = 0; i < frames; i++) Step();
		}

		/// <summary>Runs an action once the given seconds of frames have passed.</summary>
		public static void After(float seconds, Action action) { _timers.Add((Time.time + seconds, action)); }

		public static T Find<T>(string name) where T : Component
		{
			return Objects.FirstOrDefault(g => g.name == name && g.GetComponent<T>() != null)?.GetComponent<T>();
		}

		public static GameObject Find(string name) { return Objects.FirstOrDefault(g => g.name == name); }

		#endregion

		#region messages

		private static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			var key = (type, name, args);
			if (_methods.TryGetValue(key, out var found)) return found;
			for (var t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
			return _methods[key] = found;
		}

		internal static void Call(MonoBehaviour mb, string name, object arg = null)
		{
			var method = FindMethod(mb.GetType(), name, arg == null ? 0 : 1) ?? (arg != null ? FindMethod(mb.GetType(), name, 0) : null);
			if (method == null) return;
			try
			{
				var result = method.Invoke(mb, method.GetParameters().Length == 0 ? null : new[] { arg });
				if (result is IEnumerator routine) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Errors.Add(e.InnerException);
				Debug.LogException(e.InnerException);
			}
		}

		/// <summary>
		/// Brings the lifecycle of the object and its children up to date with their active and
		/// enabled state: Awake once, OnEnable and OnDisable on change, Start queued.
		/// </summary>
		internal static void Refresh(GameObject root)
		{
			if (_loading > 0) return;
			foreach (var go in root.transform.Descendants())
			{
				foreach (var mb in go._components.OfType<MonoBehaviour>().ToList())
				{
					bool live = go.activeInHierarchy && !mb._destroyed;
					if (live && !mb._awoken)
					{
						mb._awoken = true;
						Call(mb, "Awake");
					}
					live = go.activeInHierarchy && !mb._destroyed;
					if (live && mb.enabled && !mb._enabledState)
					{
						mb._enabledState = true;
						Call(mb, "OnEnable");
						if (!mb._started) _pendingStart.Add(mb);
					}
					else if ((!live || !mb.enabled) && mb._enabledState)
					{
						mb._enabledState = false;
						Call(mb, "OnDisable");
					}
					if (!live)
						foreach (var c in Routines.Where(r => r._owner == mb)) c._done = true;
				}
			}
		}

		#endregion

		#region coroutines and invokes

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { _owner = owner, _name = name };
			c._stack.Push(routine);
			Routines.Add(c);
			Resume(c);
			return c;
		}

		private static void Resume(Coroutine c)
		{
			if (c._done) return;
			c._waitFor = null;
			while (true)
			{
				bool more;
				try { more = c._stack.Peek().MoveNext(); }
				catch (Exception e)
				{
					Errors.Add(e);
					Debug.LogException(e);
					c._done = true;
					break;
				}
				if (c._done) break;
				if (!more)
				{
					c._stack.Pop();
					if (c._stack.Count == 0)
					{
						c._done = true;
						foreach (var waiting in Routines.Where(r => r._waitFor == c).ToList()) Resume(waiting);
						break;
					}
					continue;
				}
				var current = c._stack.Peek().Current;
				if (current is IEnumerator nested)
				{
					c._stack.Push(nested);
					continue;
				}
				c._endOfFrame = current is WaitForEndOfFrame;
				c._readyFrame = c._endOfFrame && _inFrame && !_endOfFrame ? Frame : Frame + 1;
				c._readyTime = current is WaitForSeconds wait ? Time.time + wait._seconds : 0;
				c._waitFor = current as Coroutine;
				if (c._waitFor != null && c._waitFor._done) continue;
				break;
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			Invokes.Add(new Invocation { Owner = owner, Method = method, Time = Time.time + Math.Max(time, 0.0001f), Repeat = repeat });
		}

		#endregion

		#region clone and destroy

		/// <summary>
		/// Copies the object's whole GameObject with its children and components; references that
		/// point inside the original point at the matching part of the copy.
		/// </summary>
		internal static Object Clone(Object original)
		{
			var source = original is Component comp ? comp.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			BeginLoad();
			GameObject copy;
			try
			{
				copy = CloneTree(source, null, map);
				foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
					CopyFields(pair.Key, pair.Value, map);
			}
			finally { _loading--; }
			Refresh(copy);
			return map[original];
		}

		private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(parent == null ? source.name + "(Clone)" : source.name) { tag = source.tag, layer = source.layer };
			// The copy's root is always made active, even when the original is inactive, unlike
			// Unity's Instantiate, which gives an inactive clone of an inactive object; children
			// keep their own active state.
			go.SetActive(parent != null ? source.activeSelf : true);
			map[source] = go;
			map[source.transform] = go.transform;
			if (parent != null) go.transform.parent = parent;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			go.transform.eulerAngles = source.transform.eulerAngles;
			foreach (var c in source._components.Skip(1))
			{
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go._components.Add(copy);
				map[c] = copy;
			}
			foreach (var child in source.transform._children.ToList())
				CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, Remap(f.GetValue(from), map));
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
		}

		private static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
			if (value is Array array)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list) copy.Add(Remap(item, map));
				return copy;
			}
			// A serializable class of the game's or a plug-in's is copied by value, as the
			// engine's serializer does, so an EventDelegate of a copy targets the copy.
			if (value != null && value.GetType().IsClass && value.GetType().IsSerializable && value.GetType().Assembly != typeof(object).Assembly)
			{
				var copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
				foreach (var f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(copy, Remap(f.GetValue(value), map));
				return copy;
			}
			return value;
		}

		internal static void Destroy(Object o)
		{
			// Destruction happens within this call: OnDisable and OnDestroy run and the objects
			// leave the scene list at once, whereas Unity's Object.Destroy carries out the
			// destruction only at the end of the current frame.
			if (!o) return;
			if (o is GameObject go)
			{
				go.transform.parent = null;
				foreach (var g in go.transform.Descendants().ToList())
				{
					g._destroyed = true;
					foreach (var c in g._components) c._destroyed = true;
					Refresh(g);
					foreach (var mb in g._components.OfType<MonoBehaviour>().Where(m => m._awoken)) Call(mb, "OnDestroy");
					Objects.Remove(g);
				}
			}
			else if (o is Component c)
			{
				c._destroyed = true;
				c.gameObject._components.Remove(c);
				if (c is MonoBehaviour mb)
				{
					if (mb._enabledState) Call(mb, "OnDisable");
					if (mb._awoken) Call(mb, "OnDestroy");
				}
			}
			else o._destroyed = true;
		}

		private static void Unload()
		{
			foreach (var g in Objects.Where(o => o.transform.parent is null).ToList()) Destroy(g);
			Objects.Clear();
			Routines.Clear();
			Invokes.Clear();
			_pendingStart.Clear();
			Physics2D.Clear();
		}

		#endregion
	}
}
