// Stand-in for the Unity engine: the engine's own part, which no game script calls. It holds the frame loop,
// the scenes and their builders, the script lifecycle, Instantiate, deferred Destroy, Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Runs the game as a player would: the start (or a test) registers scene builders and drives frames.</summary>
	public static class Engine
	{
		/// <summary>Set by Application.Quit.</summary>
		public static bool quit;
		/// <summary>Count of scene loads so far.</summary>
		public static int scenesLoaded;
		public static event Action<int> sceneLoaded;

		internal class Invocation
		{
			internal MonoBehaviour mb;
			internal string method;
			internal float at;
		}

		internal class Routine
		{
			internal MonoBehaviour mb;
			internal IEnumerator it;
			internal object wait;
			internal float until;
			internal int frame;
			internal bool done;
		}

		const float Eps = 1e-4f;
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		internal static readonly List<GameObject> objs = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
		static readonly Dictionary<(Type, string), (MethodInfo, int)> methods = new Dictionary<(Type, string), (MethodInfo, int)>();
		static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
		static int hold, nextLevel = -1;
		static AsyncOperation loadOp;
		static KeyCode nextKey;

		/// <summary>How scene `index` is built: the builder just creates objects and sets fields.</summary>
		public static void SetScene(int index, Action build) => builders[index] = build;

		/// <summary>Destroys every object (kept ones too, no script is called) and clears all pending work.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objs)
			{
				g.destroyed = true;
				foreach (Component c in g.comps)
					c.destroyed = true;
			}
			objs.Clear();
			invokes.Clear();
			routines.Clear();
			doomed.Clear();
			hold = 0;
			nextLevel = -1;
			loadOp = null;
			nextKey = Input.key = KeyCode.None;
			Time.deltaTime = Time.time = Time.realtimeSinceStartup = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			Application.loadedLevel = 0;
			quit = false;
			scenesLoaded = 0;
		}

		/// <summary>Loads that scene as the first one.</summary>
		public static void Start(int scene) => Load(scene);

		/// <summary>That key is released during the next frame.</summary>
		public static void KeyUp(KeyCode key) => nextKey = key;

		/// <summary>Live scene roots in creation order, kept ones included.</summary>
		public static List<GameObject> Roots() => objs.Where(g => !g.destroyed && !g.prefab && g.tr.p is null).ToList();

		/// <summary>Takes go out of the scene: a template that is never awake nor updated.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			go.tr.p?.children.Remove(go.tr);
			go.tr.p = null;
			go.prefab = true;
			Refresh(go);
			return go;
		}

		/// <summary>Frames until that much game time has passed (or the game quits).</summary>
		public static void Run(float seconds)
		{
			float end = Time.time + seconds;
			while (!quit && Time.time + Eps < end)
				Frame();
		}

		/// <summary>One frame of 1/targetFrameRate seconds (1/30 while unset).</summary>
		public static void Frame()
		{
			float dt = Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 30;
			Time.frameCount++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += dt;
			Input.key = nextKey;
			nextKey = KeyCode.None;
			foreach (MonoBehaviour m in Live())
				if (m.live && !m.started && !m.Doomed)
				{
					m.started = true;
					Call(m, "Start");
				}
			foreach (MonoBehaviour m in Live())
				if (m.live && m.started && !m.Doomed)
					Call(m, "Update");
			float now = Time.time + Eps;
			List<Invocation> due = invokes.Where(i => i.at <= now).OrderBy(i => i.at).ToList();
			invokes.RemoveAll(i => i.at <= now);
			foreach (Invocation i in due)
				if (!i.mb.destroyed)
					Call(i.mb, i.method);
			Resume(false);
			Resume(true);
			while (doomed.Count > 0)
			{
				Object[] list = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in list)
					Kill(o);
			}
			Input.key = KeyCode.None;
			if (nextLevel >= 0)
			{
				int level = nextLevel;
				nextLevel = -1;
				Load(level);
			}
			objs.RemoveAll(g => g.destroyed);
			routines.RemoveAll(r => r.done);
		}

		internal static AsyncOperation RequestLoad(int level)
		{
			nextLevel = level;
			return loadOp = new AsyncOperation();
		}

		/// <summary>Destroys the roots not kept, builds the scene, then awakens what it made.</summary>
		static void Load(int level)
		{
			foreach (GameObject g in objs.ToArray())
				if (!g.destroyed && g.tr.p is null && !g.kept)
					Kill(g);
			Application.loadedLevel = level;
			hold++;
			try
			{
				if (builders.TryGetValue(level, out Action build))
					build();
			}
			finally
			{
				hold--;
			}
			foreach (GameObject g in Roots())
				Refresh(g);
			scenesLoaded++;
			if (loadOp != null)
			{
				loadOp.isDone = true;
				loadOp.progress = 1;
				loadOp = null;
			}
			sceneLoaded?.Invoke(level);
		}

		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in objs)
				if (!g.destroyed)
					foreach (Component c in g.comps)
						if (c.live && c is MonoBehaviour m)
							list.Add(m);
			return list;
		}

		internal static List<GameObject> Tree(GameObject g, List<GameObject> list = null)
		{
			list = list ?? new List<GameObject>();
			list.Add(g);
			foreach (Transform t in g.tr.children)
				Tree(t.go, list);
			return list;
		}

		/// <summary>Brings every component of the subtree in line with its live state (Awake, OnEnable, OnDisable).</summary>
		internal static void Refresh(GameObject g)
		{
			if (hold > 0 || g.destroyed)
				return;
			foreach (Component c in g.comps.ToArray())
				Sync(c);
			foreach (Transform t in g.tr.children.ToArray())
				Refresh(t.go);
		}

		internal static void Sync(Component c)
		{
			GameObject g = c.go;
			if (hold > 0 || c.destroyed)
				return;
			if (!c.awoken)
			{
				if (c.dying || !g.activeInHierarchy)
					return;
				c.awoken = true;
				Call(c, "Awake");
			}
			bool on = !c.dying && g.activeInHierarchy && (c is not Behaviour b || b.on);
			if (on != c.live)
			{
				c.live = on;
				Call(c, on ? "OnEnable" : "OnDisable");
			}
			if (!g.activeInHierarchy && c is MonoBehaviour)
				StopRoutines(c);
		}

		/// <summary>Calls a method found by name up the class chain, any visibility; exceptions propagate.</summary>
		internal static void Call(Object target, string name, object arg = null, bool message = false)
		{
			Type type = target.GetType();
			if (!methods.TryGetValue((type, name), out (MethodInfo, int) found))
			{
				MethodInfo m = null;
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(All).Where(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length <= 1)
						.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
				methods[(type, name)] = found = (m, m == null ? 0 : m.GetParameters().Length);
			}
			if (found.Item1 == null || found.Item2 == 1 && !message)
				return;
			found.Item1.Invoke(target, BindingFlags.DoNotWrapExceptions, null, found.Item2 == 0 ? null : new[] { arg }, null);
		}

		internal static void DestroyLater(Object o)
		{
			if (o is null || o.destroyed || o.pending)
				return;
			o.pending = true;
			doomed.Add(o);
		}

		/// <summary>Destroys now: OnDisable, OnDestroy, then the object leaves its parent.</summary>
		internal static void Kill(Object o)
		{
			if (o is null || o.destroyed || o is Transform)
				return;
			if (o is GameObject g)
			{
				List<GameObject> tree = Tree(g);
				g.dying = true;
				Refresh(g);
				foreach (GameObject x in tree)
					foreach (Component c in x.comps.ToArray())
						if (c.awoken && !c.destroyed)
							Call(c, "OnDestroy");
				g.tr.p?.children.Remove(g.tr);
				foreach (GameObject x in tree)
				{
					x.destroyed = true;
					foreach (Component c in x.comps)
						c.destroyed = true;
				}
			}
			else if (o is Component c)
			{
				c.dying = true;
				Sync(c);
				if (c.awoken)
					Call(c, "OnDestroy");
				c.destroyed = true;
				c.go.comps.Remove(c);
			}
			else
				o.destroyed = true;
		}

		/// <summary>Instantiate: a GameObject (or a component's object) is copied with its whole tree, references into it remapped.</summary>
		internal static Object Copy(Object o)
		{
			GameObject src = o as GameObject ?? (o as Component)?.go;
			if (src is null)
			{
				Object asset = o.Clone();
				asset.pending = false;
				return asset;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root;
			hold++;
			try
			{
				root = CopyTree(src, map);
				foreach (Object n in map.Values)
					if (n is Component c && c is not Transform)
						Remap(c, map);
			}
			finally
			{
				hold--;
			}
			Refresh(root);
			return o is Component ? map[o] : root;
		}

		static GameObject CopyTree(GameObject s, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(s.name) { self = s.self };
			map[s] = g;
			map[s.tr] = g.tr;
			g.tr.localPosition = s.tr.localPosition;
			g.tr.localRotation = s.tr.localRotation;
			g.tr.localScale = s.tr.localScale;
			foreach (Component c in s.comps)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component n = (Component)c.Clone();
				n.go = g;
				n.awoken = n.live = n.started = n.dying = n.pending = false;
				g.comps.Add(n);
				map[c] = n;
			}
			foreach (Transform t in s.tr.children)
			{
				GameObject k = CopyTree(t.go, map);
				k.tr.p = g.tr;
				g.tr.children.Add(k.tr);
			}
			return g;
		}

		/// <summary>Arrays and lists get their own copy; references into the copied tree point to the copy.</summary>
		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			Func<object, object> fix = v => v is Object x && map.TryGetValue(x, out Object y) ? y : v;
			foreach (FieldInfo f in Fields(c.GetType()))
			{
				object v = f.GetValue(c);
				if (v is Object)
					f.SetValue(c, fix(v));
				else if (v is Array a)
				{
					a = (Array)a.Clone();
					if (a.Rank == 1 && !a.GetType().GetElementType().IsValueType)
						for (int i = 0; i < a.Length; i++)
							a.SetValue(fix(a.GetValue(i)), i);
					f.SetValue(c, a);
				}
				else if (v is IList l && (v is ArrayList || v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)))
				{
					IList n = (IList)Activator.CreateInstance(v.GetType());
					foreach (object e in l)
						n.Add(fix(e));
					f.SetValue(c, n);
				}
			}
		}

		static FieldInfo[] Fields(Type type)
		{
			if (!fields.TryGetValue(type, out FieldInfo[] found))
			{
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != typeof(Component); t = t.BaseType)
					list.AddRange(t.GetFields(All).Where(f => !f.FieldType.IsValueType && f.FieldType != typeof(string)));
				fields[type] = found = list.ToArray();
			}
			return found;
		}

		internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator it)
		{
			Routine r = new Routine { mb = mb, it = it };
			routines.Add(r);
			Step(r);
			return new Coroutine { r = r };
		}

		internal static void StopRoutines(Component mb)
		{
			foreach (Routine r in routines)
				if (ReferenceEquals(r.mb, mb))
					r.done = true;
		}

		static void Step(Routine r)
		{
			r.frame = Time.frameCount;
			if (!r.it.MoveNext())
			{
				r.done = true;
				return;
			}
			r.wait = r.it.Current;
			if (r.wait is WaitForSeconds w)
				r.until = Time.time + w.seconds;
		}

		/// <summary>Advances the coroutines whose wait is over: the frame's pass, or the end-of-frame pass.</summary>
		static void Resume(bool endOfFrame)
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.done || r.mb.destroyed)
				{
					r.done = true;
					continue;
				}
				object w = r.wait;
				bool ready = w is WaitForEndOfFrame ? endOfFrame : !endOfFrame && r.frame < Time.frameCount &&
					(w is WaitForSeconds ? Time.time + Eps >= r.until : w is AsyncOperation a ? a.isDone : w is Coroutine c ? c.r.done : true);
				if (ready)
					Step(r);
			}
		}
	}
}
