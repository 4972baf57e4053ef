// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform) and for the Unity player's loop (Player): scenes, messages, Invoke,
// coroutines, game time, 2D trigger contacts and touches, as DESIGN.md describes them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs the engine's object model and the player loop in one process. Each GameObject joins
	/// Player's list, components attach to it, and Player steps frames of 1/60 game second. Each
	/// frame starts new scripts, calls Update, fires Invoke timers and coroutines, tests 2D
	/// triggers, then destroys objects and loads scenes. Unlike Unity, objects have no rotation or
	/// parent scale, and a trigger contact needs no Rigidbody2D.
	/// </summary>
	public class Object
	{
		public string name;
		internal bool _destroyed;

		internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o._destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) && Alive(a) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && !Alive(this); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Casts to GameObject, so cloning a component or asset throws here, while Unity clones any
		/// Object. The overload below ignores its rotation.
		/// </summary>
		public static Object Instantiate(Object original) { return Player.Clone((GameObject)original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Player.Clone((GameObject)original, position); }
		public static void Destroy(Object obj) { if (obj) Player._destroy.Add(obj); }
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool _active = true;
		internal bool _inScene = true;
		internal readonly List<Component> _components = new List<Component>();
		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		internal bool activeInHierarchy { get { return _active && (transform._parent == null || transform._parent.gameObject.activeInHierarchy); } }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Player._objects.Add(this);
		}

		internal void Attach(Component c) { c._go = this; _components.Add(c); }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			if (_inScene && !Player._building && c is MonoBehaviour mb) Player.Awake(mb);
			return c;
		}

		public T GetComponent<T>() { return _components.Where(c => !c._destroyed).OfType<T>().FirstOrDefault(); }
		/// <summary>
		/// Only the flag changes: unlike Unity, no OnEnable or OnDisable is sent.
		/// </summary>
		public void SetActive(bool value) { _active = value; }
		public bool CompareTag(string tag) { return this.tag == tag; }
		public void SendMessage(string methodName) { Send(methodName, null, false); }
		public void SendMessage(string methodName, object value) { Send(methodName, value, true); }

		/// <summary>
		/// A method name that no script has is dropped silently here, while Unity by default logs
		/// an error.
		/// </summary>
		void Send(string methodName, object value, bool hasValue)
		{
			foreach (MonoBehaviour mb in _components.OfType<MonoBehaviour>().ToArray())
			{
				MethodInfo m = Player.Method(mb.GetType(), methodName, hasValue ? 1 : 0) ?? Player.Method(mb.GetType(), methodName, hasValue ? 0 : 1);
				if (m != null && !mb._destroyed)
					Player.Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { Player.Convert(value, m.GetParameters()[0].ParameterType) });
			}
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			GameObject found = Player._objects.FirstOrDefault(go => go.activeInHierarchy && go.name == path[0] && (path.Length == 1 || go.transform._parent == null));
			for (int i = 1; i < path.Length && found != null; i++)
				found = found.transform._children.Select(t => t.gameObject).FirstOrDefault(go => go._active && go.name == path[i]);
			return found;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Player._objects.Where(go => go.activeInHierarchy && go.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		internal GameObject _go;
		public GameObject gameObject { get { return _go; } }
		public Transform transform { get { return _go.transform; } }
		public string tag { get { return _go.tag; } set { _go.tag = value; } }
		public T GetComponent<T>() { return _go.GetComponent<T>(); }
		public bool CompareTag(string tag) { return _go.tag == tag; }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Transform : Component
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		public Vector3 position
		{
			// Local positions are simply added: unlike Unity, a parent's rotation and scale do not
			// change a child's world position.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 world = position;
				if (_parent != null) _parent._children.Remove(this);
				_parent = value;
				if (value != null) value._children.Add(this);
				position = world;
			}
		}

		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public void Translate(Vector3 translation) { localPosition = localPosition + translation; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken, _started;

		public void Invoke(string methodName, float time)
		{
			MethodInfo m = Player.Method(GetType(), methodName, 0);
			Player._timers.Add(new Player.Timer { owner = this, name = methodName, due = Player._time + time, act = () => Player.Call(this, m, null) });
		}

		public void CancelInvoke() { Player._timers.RemoveAll(t => t.owner == (Object)this && t.name != null); }
		public void CancelInvoke(string methodName) { Player._timers.RemoveAll(t => t.owner == (Object)this && t.name == methodName); }

		/// <summary>
		/// Returns nothing, unlike Unity, whose StartCoroutine returns a Coroutine handle.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) { Player.Step(new Player.Routine { owner = this, e = routine }); }

		public void StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = Player.Method(GetType(), methodName, value == null ? 0 : 1);
			object[] args = value == null ? null : new[] { Player.Convert(value, m.GetParameters()[0].ParameterType) };
			Player.Step(new Player.Routine { owner = this, name = methodName, e = (IEnumerator)m.Invoke(this, args) });
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Player.Routine r in Player._routines.Where(r => r.owner == (Object)this && r.name == methodName)) r.done = true;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float _seconds;
		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	/// <summary>
	/// The Unity player's part that the host (the example and the tests) drives: registered scenes and
	/// prefabs, loading, frames at 60 a second, touches and keys.
	/// </summary>
	public static class Player
	{
		internal class Timer { public Component owner; public string name; public double due; public Action act; }
		internal class Routine { public MonoBehaviour owner; public string name; public IEnumerator e; public double due = -1; public int frame; public bool endOfFrame, done; }

		internal static readonly List<GameObject> _objects = new List<GameObject>();
		internal static readonly List<Object> _destroy = new List<Object>();
		internal static readonly List<Timer> _timers = new List<Timer>();
		internal static readonly List<Routine> _routines = new List<Routine>();
		internal static HashSet<(Collider2D, Collider2D)> _contacts = new HashSet<(Collider2D, Collider2D)>();
		internal static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();
		static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static bool _building = true;
		internal static double _time;
		static int _frame;
		internal static string _level;

		public static bool Quit { get; internal set; }
		public static string Scene { get; private set; }
		public static IEnumerable<GameObject> Objects { get { return _objects.Where(go => go.activeInHierarchy).ToArray(); } }

		public static void RegisterScene(string name, Action build) { _scenes[name] = build; }

		/// <summary>Takes a built object (and its children) out of the scene and keeps it under the path Resources.Load asks for.</summary>
		public static void RegisterPrefab(string path, GameObject prefab)
		{
			foreach (GameObject go in Tree(prefab)) { go._inScene = false; _objects.Remove(go); }
			_prefabs[path] = prefab;
		}

		/// <summary>Starts the player as a launch does: PlayerPrefs read from their file, then the first scene.</summary>
		public static void Launch(string scene)
		{
			PlayerPrefs.Read();
			Time.timeScale = 1;
			Quit = false;
			LoadScene(scene);
		}

		static void LoadScene(string name)
		{
			foreach (GameObject go in _objects.ToArray()) Kill(go);
			_timers.Clear(); _routines.Clear(); _contacts.Clear(); _destroy.Clear(); _level = null;
			_building = true;
			_scenes[name]();
			_building = false;
			Scene = name;
			Console.WriteLine("scene " + name);
			foreach (MonoBehaviour mb in Behaviours()) Awake(mb);
		}

		public static void Run(float seconds)
		{
			for (int i = 0, n = (int)Math.Round(seconds * 60); i < n && !Quit; i++) Frame();
		}

		/// <summary>Presses (OnPress(true), OnMouseDown) or lets go of (OnPress(false), OnClick) an active object with an enabled Collider.</summary>
		public static bool Touch(string name, bool press)
		{
			GameObject go = GameObject.Find(name);
			Collider col = go ? go.GetComponent<Collider>() : null;
			if (!col || !col.enabled) return false;
			go.SendMessage("OnPress", press);
			go.SendMessage(press ? "OnMouseDown" : "OnClick");
			EndOfFrame();
			return true;
		}

		public static void Key(KeyCode key)
		{
			_keys.Add(key);
			Frame();
			_keys.Remove(key);
		}

		static void Frame()
		{
			Time.deltaTime = Time.timeScale / 60f;
			_time += Time.deltaTime;
			_frame++;
			StartNew();
			foreach (MonoBehaviour mb in Behaviours())
				if (mb._started && mb.enabled && !mb._destroyed && mb.gameObject.activeInHierarchy) Call(mb, Method(mb.GetType(), "Update", 0), null);
			foreach (Timer t in _timers.Where(t => t.due <= _time + 1e-6).OrderBy(t => t.due).ToArray())
				if (_timers.Remove(t) && !t.owner._destroyed) t.act();
			Resume(false);
			StartNew();
			Physics();
			EndOfFrame();
		}

		/// <summary>Start for the scripts that haven't started; as in Unity, before their first Update or trigger.</summary>
		static void StartNew()
		{
			for (bool any = true; any; )
			{
				any = false;
				foreach (MonoBehaviour mb in Behaviours().Where(mb => !mb._started && mb.enabled && mb.gameObject.activeInHierarchy))
				{
					any = mb._started = true;
					Call(mb, Method(mb.GetType(), "Start", 0), null);
				}
			}
		}

		static void EndOfFrame()
		{
			Resume(true);
			foreach (Object o in _destroy.ToArray())
			{
				if (o is GameObject go) Kill(go);
				else if (o is Component c) { c._destroyed = true; c._go._components.Remove(c); }
				else o._destroyed = true;
			}
			_destroy.Clear();
			if (_level != null) LoadScene(_level);
		}

		static void Kill(GameObject go)
		{
			go.transform._parent?._children.Remove(go.transform);
			foreach (GameObject child in Tree(go)) { child._destroyed = true; child._components.ForEach(c => c._destroyed = true); _objects.Remove(child); }
		}

		static IEnumerable<GameObject> Tree(GameObject go)
		{
			return new[] { go }.Concat(go.transform._children.ToArray().SelectMany(t => Tree(t.gameObject)));
		}

		static MonoBehaviour[] Behaviours() { return _objects.SelectMany(go => go._components.OfType<MonoBehaviour>()).ToArray(); }

		internal static void Awake(MonoBehaviour mb)
		{
			if (mb._awoken) return;
			mb._awoken = true;
			Call(mb, Method(mb.GetType(), "Awake", 0), null);
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Routine r in _routines.ToArray())
			{
				if (r.done || r.owner._destroyed) _routines.Remove(r);
				else if (r.endOfFrame == endOfFrame && (endOfFrame || (r.due >= 0 ? _time >= r.due - 1e-6 : _frame >= r.frame)))
				{
					_routines.Remove(r);
					Step(r);
				}
			}
		}

		/// <summary>Runs a coroutine up to its next yield and files it under what it waits for.</summary>
		internal static void Step(Routine r)
		{
			try
			{
				if (!r.e.MoveNext()) return;
			}
			catch (Exception e) { Console.Error.WriteLine(e); return; }
			object y = r.e.Current;
			r.endOfFrame = y is WaitForEndOfFrame;
			r.due = y is WaitForSeconds w ? _time + w._seconds : -1;
			r.frame = _frame + 1;
			_routines.Add(r);
		}

		static void Physics()
		{
			List<Collider2D> cols = _objects.Where(go => go.activeInHierarchy).SelectMany(go => go._components.OfType<Collider2D>()).Where(c => c.enabled && !c._destroyed).ToList();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					if (a.gameObject == b.gameObject || !Collider2D.Overlap(a, b)) continue;
					now.Add((a, b));
					// Only enter and stay are sent, never OnTriggerExit2D as Unity sends. Any two
					// enabled Collider2D on different objects meet, with no Rigidbody2D needed.
					string message = _contacts.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
					a.gameObject.SendMessage(message, b);
					b.gameObject.SendMessage(message, a);
				}
			_contacts = now;
		}

		internal static GameObject Clone(GameObject original, Vector3? position)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = Copy(original, null, map);
			root.name = original.name + "(Clone)";
			root.transform.localPosition = position ?? original.transform.position;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component c && !(c is Transform))
					for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
							f.SetValue(pair.Value, Remap(f.GetValue(c), map));
			foreach (MonoBehaviour mb in Tree(root).SelectMany(go => go._components.OfType<MonoBehaviour>()).ToArray()) Awake(mb);
			return root;
		}

		static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name) { tag = src.tag, layer = src.layer, _active = src._active };
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform._parent = parent;
			parent?._children.Add(go.transform);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src._components.Where(c => !(c is Transform)))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType());
				go.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform._children) Copy(child.gameObject, go.transform, map);
			return go;
		}

		/// <summary>Serialized references into the copied hierarchy point at the copies; arrays are copied.</summary>
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
			if (!(value is Array a)) return value;
			Array c = (Array)a.Clone();
			for (int i = 0; i < c.Length; i++) c.SetValue(Remap(a.GetValue(i), map), i);
			return c;
		}

		internal static MethodInfo Method(Type type, string name, int parameters)
		{
			if (_methods.TryGetValue((type, name, parameters), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(i => i.Name == name && i.GetParameters().Length == parameters);
			return _methods[(type, name, parameters)] = m;
		}

		/// <summary>Calls a script method; as in Unity, an exception is logged and the player goes on.</summary>
		internal static void Call(object target, MethodInfo m, object[] args)
		{
			if (m == null) return;
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
		}

		internal static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value ?? (type.IsValueType ? Activator.CreateInstance(type) : null);
			return System.Convert.ChangeType(value, type);
		}
	}
}
