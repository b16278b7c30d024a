// Stand-in for the Unity engine, not the real thing: objects, messages, coroutines, Invoke and the
// frame loop on virtual game time, with only what the game's scripts, the example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object o) => o != null && !o.destroyed;

		internal Object Copy() => (Object)MemberwiseClone();

		public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);

		public static GameObject Instantiate(GameObject original) => Engine.Instantiate(original);

		public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();

		public static T[] FindObjectsOfType<T>() where T : Component =>
			Engine.objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws when given a tag not
		/// defined in the project.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name = "New Game Object", params Type[] types)
		{
			this.name = name;
			Add(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
			Engine.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			// Deactivating sends no OnDisable here, unlike Unity, which calls OnDisable on the
			// object's enabled behaviours.
			activeSelf = value;
			if (!was && activeInHierarchy && !Engine.loading)
				Engine.Awaken(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			Add(c);
			if (c is MonoBehaviour m && activeInHierarchy && !Engine.loading)
				Engine.Wake(m);
			return c;
		}

		void Add(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

		public T GetComponentInChildren<T>() where T : Component
		{
			if (!activeInHierarchy)
				return null;
			return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() where T : Component => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
	}

	public class Behaviour : Component
	{
		bool on = true;

		public bool enabled
		{
			get => on;
			set
			{
				bool was = on;
				// Setting false calls no OnDisable here, unlike Unity, which does.
				on = value;
				if (value && !was && this is MonoBehaviour m && m.awoken && gameObject.activeInHierarchy)
					Engine.Call(m, "OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

		public Coroutine StartCoroutine(string methodName) => Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName), methodName);

		public void StopCoroutine(IEnumerator routine) => Engine.routines.RemoveAll(r => r.routine == routine);

		public void StopCoroutine(string methodName) => Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName);

		public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0f);

		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Engine.calls.Add(new Engine.Invocation { owner = this, name = methodName, due = Engine.now + time, rate = repeatRate });

		public void CancelInvoke() => Engine.calls.RemoveAll(c => c.owner == this);

		public void CancelInvoke(string methodName) => Engine.calls.RemoveAll(c => c.owner == this && c.name == methodName);

		public static void print(object message) => Debug.Log(message);
	}

	public enum Space { World, Self }

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		public Transform parent { get; internal set; }

		public Vector3 position
		{
			// World position here is the parent's position plus localPosition, ignoring the
			// parent's rotation and scale, unlike Unity, which applies them. rotation is also a
			// plain field that is not combined with the parent's.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public void Translate(Vector3 translation) => position += rotation * translation;

		public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.World ? translation : rotation * translation;

		public void SetParent(Transform p)
		{
			var world = position;
			parent?.children.Remove(this);
			parent = p;
			p?.children.Add(this);
			position = world;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal object wait;
		internal double until;
		internal int frame;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	public class WaitUntil
	{
		internal Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
	}

	/// <summary>The host's side: runs frames of 0.02 s times Time.timeScale, taps buttons, builds scenes.</summary>
	public static class Engine
	{
		internal class Invocation { internal MonoBehaviour owner; internal string name; internal double due; internal float rate; }

		const double Epsilon = 1e-6;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Invocation> calls = new List<Invocation>();
		static List<(Object obj, double due)> doomed = new List<(Object, double)>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static double now;
		internal static int frame;
		internal static bool loading, inFrame;
		internal static Action sceneToLoad;

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / 0.02); n > 0; n--)
			{
				inFrame = true;
				frame++;
				Time.deltaTime = 0.02f * Time.timeScale;
				now += Time.deltaTime;
				Starts();
				Broadcast("FixedUpdate");
				Physics.Collide();
				Broadcast("Update");
				foreach (var r in routines.ToArray())
				{
					if (!routines.Contains(r))
						continue;
					if (!r.owner || !r.owner.gameObject.activeInHierarchy)
						routines.Remove(r);
					else if (r.wait is WaitForSeconds ? now + Epsilon >= r.until : r.wait is WaitUntil u ? u.predicate() : frame > r.frame)
						Step(r);
				}
				foreach (var c in calls.ToArray().Where(c => c.due <= now + Epsilon))
				{
					if (!calls.Contains(c))
						continue;
					if (c.rate > 0f)
						c.due += c.rate;
					else
						calls.Remove(c);
					if (c.owner)
						Call(c.owner, c.name);
				}
				EndFrame();
			}
		}

		/// <summary>Taps the live button of that name, as the event system does in a frame; false when there is none.</summary>
		public static bool Tap(string name)
		{
			var button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name);
			if (!button)
				return false;
			inFrame = true;
			Starts();
			button.onClick.Invoke();
			EndFrame();
			return true;
		}

		static IEnumerable<MonoBehaviour> Live() =>
			objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>())
				.Where(b => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy);

		static void Starts()
		{
			foreach (var b in Live().Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
		}

		static void Broadcast(string message)
		{
			foreach (var b in Live().Where(b => b.started))
				Call(b, message);
		}

		internal static object Call(MonoBehaviour b, string name, params object[] args)
		{
			var type = b.GetType();
			if (!methods.TryGetValue((type, name), out var m))
			{
				for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods[(type, name)] = m;
			}
			return m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var r = new Coroutine { owner = owner, routine = routine, name = name };
			routines.Add(r);
			Step(r);
			return r;
		}

		static void Step(Coroutine r)
		{
			if (!r.routine.MoveNext())
			{
				routines.Remove(r);
				return;
			}
			r.wait = r.routine.Current;
			r.frame = frame;
			if (r.wait is WaitForSeconds w)
				r.until = now + w.seconds;
		}

		internal static void Awaken(GameObject g)
		{
			foreach (var m in g.GetComponents<MonoBehaviour>())
				Wake(m);
			foreach (var c in g.transform.children.ToArray().Where(c => c.gameObject.activeInHierarchy))
				Awaken(c.gameObject);
		}

		internal static void Wake(MonoBehaviour m)
		{
			if (!m.gameObject.activeInHierarchy)
				return;
			if (!m.awoken)
			{
				m.awoken = true;
				Call(m, "Awake");
			}
			if (m.enabled)
				Call(m, "OnEnable");
		}

		internal static void Destroy(Object obj, float t)
		{
			doomed.Add((obj, now + t));
			if (!inFrame)
				EndFrame();
		}

		static void EndFrame()
		{
			inFrame = false;
			foreach (var d in doomed.ToArray().Where(d => d.due <= now + Epsilon))
			{
				doomed.Remove(d);
				Kill(d.obj);
			}
			if (sceneToLoad != null)
			{
				var build = sceneToLoad;
				sceneToLoad = null;
				Load(build);
			}
		}

		static void Kill(Object o)
		{
			if (!o)
				return;
			if (o is GameObject g)
			{
				foreach (var c in g.transform.children.ToArray())
					Kill(c.gameObject);
				g.transform.parent?.children.Remove(g.transform);
				objects.Remove(g);
				g.components.ForEach(c => c.destroyed = true);
			}
			else if (o is Component c)
				c.gameObject.components.Remove(c);
			o.destroyed = true;
		}

		internal static void Load(Action build)
		{
			foreach (var g in objects.ToArray())
				Kill(g);
			loading = true;
			try
			{
				build();
			}
			finally
			{
				loading = false;
			}
			foreach (var g in objects.ToArray().Where(g => g.transform.parent == null && g.activeInHierarchy))
				Awaken(g);
		}

		internal static GameObject Instantiate(GameObject original)
		{
			var map = new Dictionary<object, object>();
			var copy = Clone(original, map);
			foreach (var c in map.Values.OfType<Component>())
				Remap(c, map);
			copy.transform.parent = null;
			copy.transform.localPosition = original.transform.position;
			// The copy is always made active and keeps the original's name here, unlike Unity,
			// where a clone keeps the original's active state and gets (Clone) appended to its
			// name.
			copy.activeSelf = true;
			Awaken(copy);
			return copy;
		}

		static GameObject Clone(GameObject g, Dictionary<object, object> map)
		{
			var copy = (GameObject)g.Copy();
			map[g] = copy;
			objects.Add(copy);
			copy.components = g.components.Select(c =>
			{
				var k = (Component)c.Copy();
				if (k is MonoBehaviour m)
					m.awoken = m.started = false;
				map[c] = k;
				return k;
			}).ToList();
			foreach (var child in g.transform.children)
				Clone(child.gameObject, map);
			return copy;
		}

		static void Remap(Component c, Dictionary<object, object> map)
		{
			for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					var v = f.GetValue(c);
					if (v is Events.UnityEvent)
						f.SetValue(c, new Events.UnityEvent());
					else if (v is Object o && map.TryGetValue(o, out var mapped))
						f.SetValue(c, mapped);
					else if (v is IList list)
					{
						var n = v is Array a ? (IList)a.Clone() : (IList)Activator.CreateInstance(v.GetType());
						for (int i = 0; i < list.Count; i++)
						{
							var e = list[i] is Object x && map.TryGetValue(x, out var y) ? y : list[i];
							if (v is Array)
								n[i] = e;
							else
								n.Add(e);
						}
						f.SetValue(c, n);
					}
				}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		/// <summary>Host side: what a scene file would hold, built in code.</summary>
		public static void Register(string sceneName, Action build) => scenes[sceneName] = build;

		public static void LoadScene(string sceneName)
		{
			// An unregistered scene throws here, unlike Unity, which logs an error instead.
			if (!scenes.TryGetValue(sceneName, out var build))
				throw new ArgumentException("Scene '" + sceneName + "' is not registered.");
			// Outside a frame the scene is built at once, and inside a frame it is built at that
			// frame's end, whereas Unity does not load it until the next frame.
			if (Engine.inFrame)
				Engine.sceneToLoad = build;
			else
				Engine.Load(build);
		}
	}
}
