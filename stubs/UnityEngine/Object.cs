// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour).
// The lifecycle these trigger (Awake, OnEnable, ...) is run by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Base of everything the engine owns; a destroyed one compares equal to null.</summary>
	public class Object
	{
		string objName;
		internal bool destroyed, pending;

		public virtual string name { get => objName; set => objName = value; }

		public static Object Instantiate(Object original) => Engine.Copy(original);
		public static void Destroy(Object obj) => Engine.DestroyLater(obj);
		public static void DestroyImmediate(Object obj) => Engine.Kill(obj);

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj as GameObject ?? (obj as Component)?.go;
			if (g is null)
				return;
			while (g.tr.p is not null)
				g = g.tr.p.go;
			g.kept = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject g in Engine.objs)
				if (g.activeInHierarchy)
					foreach (Component c in g.comps)
						if (!c.destroyed && type.IsInstanceOfType(c))
							return c;
			return null;
		}

		internal Object Clone() => (Object)MemberwiseClone();
		static bool Dead(Object o) => o is null || o.destroyed;

		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override string ToString() => name + " (" + GetType().Name + ")";
	}

	/// <summary>A node of the scene tree: a name, an active flag, a Transform and components.</summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal readonly Transform tr;
		internal bool self = true, prefab, kept, dying;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			tr = new Transform { go = this };
			comps.Add(tr);
			Engine.objs.Add(this);
			foreach (Type t in components)
				AddComponent(t);
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		public bool activeSelf => self;
		public bool activeInHierarchy => !destroyed && !dying && self && (tr.p is null ? !prefab : tr.p.go.activeInHierarchy);
		public bool active { get => activeInHierarchy; set => SetActive(value); }
		internal bool Doomed => pending || tr.p is not null && tr.p.go.Doomed;

		public void SetActive(bool value)
		{
			if (self == value)
				return;
			self = value;
			Engine.Refresh(this);
		}

		/// <summary>Sets activeSelf of this object and of every descendant.</summary>
		public void SetActiveRecursively(bool state)
		{
			foreach (GameObject g in Engine.Tree(this))
				g.self = state;
			Engine.Refresh(this);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in comps)
				if (c is T t && !c.destroyed)
					return t;
			return default(T);
		}

		public Component GetComponent(Type type) => comps.Find(c => !c.destroyed && type.IsInstanceOfType(c));
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.go = this;
			comps.Add(c);
			Engine.Sync(c);
			return c;
		}

		/// <summary>Calls that method (any visibility) on every component that has it, enabled or not.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in comps.ToArray())
				if (!c.destroyed)
					Engine.Call(c, methodName, value, true);
		}

		/// <summary>Finds an active object by name, or by a path "a/b/c" of active objects.</summary>
		public static GameObject Find(string path)
		{
			string[] names = path.Split('/');
			foreach (GameObject g in Engine.objs)
			{
				if (g.name != names[0] || !g.activeInHierarchy)
					continue;
				Transform t = g.tr;
				for (int i = 1; i < names.Length && t is not null; i++)
					t = t.children.Find(c => c.go.name == names[i] && c.go.activeInHierarchy);
				if (t is not null)
					return t.go;
			}
			return null;
		}
	}

	/// <summary>Something attached to a GameObject.</summary>
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, live, started, dying;

		public GameObject gameObject => go;
		public Transform transform => go.tr;
		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();
		public override string name { get => go.name; set => go.name = value; }
		internal bool Doomed => pending || go.Doomed;

		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
	}

	/// <summary>A component that can be switched on and off; the switch runs OnEnable/OnDisable when live.</summary>
	public class Behaviour : Component
	{
		internal bool on = true;

		public bool enabled
		{
			get => on;
			set
			{
				if (on == value)
					return;
				on = value;
				Engine.Sync(this);
			}
		}
	}

	/// <summary>Base of every script: lifecycle methods are found by name, plus Invoke and coroutines.</summary>
	public class MonoBehaviour : Behaviour
	{
		/// <summary>Calls the method after that much game time.</summary>
		public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { mb = this, method = methodName, at = Time.time + time });

		/// <summary>Runs the routine at once up to its first yield, then once a frame as it asks.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
	}
}
