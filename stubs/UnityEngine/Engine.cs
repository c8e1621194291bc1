// Stand-in for the Unity engine: the player loop that Unity runs for the game. It loads the scene
// the host built (Awake, OnEnable, Start), runs frames of 0.02 s (FixedUpdate, Update, coroutines,
// answers of the outside services, destroys), passes taps to buttons and sends pause and quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<Transform> roots = new List<Transform>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<(long frame, Action action)> later = new List<(long, Action)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static long frame;
		static double Now => frame * 0.02;
		public static bool Loaded { get; private set; }
		public static bool QuitRequested { get; internal set; }
		/// <summary>Exceptions thrown by game code, logged and passed over as Unity does.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		internal static IEnumerable<Transform> Roots() => roots.ToList();

		internal static IEnumerable<Transform> Walk(Transform t, bool activeOnly)
		{
			if (activeOnly && !t.gameObject.activeSelf) yield break;
			yield return t;
			foreach (var c in t.children.ToList())
				foreach (var d in Walk(c, activeOnly)) yield return d;
		}

		static IEnumerable<Component> Components(bool activeOnly) =>
			Roots().SelectMany(r => Walk(r, activeOnly)).SelectMany(t => t.gameObject.components.ToList());

		internal static IEnumerable<Component> ActiveComponents() => Components(true);

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			return methods[(type, name)] = m;
		}

		internal static void Send(Component c, string message, params object[] args)
		{
			if (c is MonoBehaviour && !c.destroyed && FindMethod(c.GetType(), message) is MethodInfo m)
				Guard(() => m.Invoke(c, m.GetParameters().Length == 0 ? null : args));
		}

		internal static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Exceptions.Add(e);
				Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
			}
		}

		/// <summary>Loads the scene built so far: Awake on every component, then OnEnable on the active ones.</summary>
		public static void LoadScene()
		{
			Loaded = true;
			PlayerPrefs.Reload();
			// Unlike Unity, Awake goes here to behaviours on inactive objects too, because this
			// walk includes them; Unity holds Awake back until the object is first made active.
			foreach (var c in Components(false).OfType<MonoBehaviour>()) Awake(c);
			// Disabled behaviours on active objects get OnEnable here as well, where Unity sends
			// it only to enabled ones.
			foreach (var c in Components(true)) Send(c, "OnEnable");
		}

		static void Awake(MonoBehaviour c)
		{
			if (c.awoken) return;
			c.awoken = true;
			Send(c, "Awake");
		}

		/// <summary>Destroys every object of the scene and forgets its coroutines and pending answers.</summary>
		public static void UnloadScene()
		{
			foreach (var c in Components(false).OfType<MonoBehaviour>()) Send(c, "OnDestroy");
			foreach (var r in Roots()) foreach (var t in Walk(r, false)) MarkDestroyed(t.gameObject);
			roots.Clear(); coroutines.Clear(); destroyQueue.Clear(); later.Clear();
			Loaded = false; QuitRequested = false;
		}

		internal static void Added(Component c)
		{
			if (!Loaded || !(c is MonoBehaviour mb)) return;
			Awake(mb);
			if (c.gameObject.activeInHierarchy) Send(c, "OnEnable");
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.activeSelf_ == value) return;
			var before = Walk(go.transform, false).Where(t => t.gameObject.activeInHierarchy).ToList();
			go.activeSelf_ = value;
			if (!Loaded) return;
			var after = Walk(go.transform, false).Where(t => t.gameObject.activeInHierarchy).ToList();
			foreach (var t in after.Except(before))
				foreach (var c in t.gameObject.components.OfType<MonoBehaviour>().ToList()) { Awake(c); Send(c, "OnEnable"); }
			foreach (var t in before.Except(after))
				foreach (var c in t.gameObject.components.OfType<MonoBehaviour>().ToList())
				{
					Send(c, "OnDisable");
					StopCoroutines(x => x.owner == c);
				}
		}

		/// <summary>Runs one frame: Start where due, FixedUpdate, Update, coroutines, answers, destroys.</summary>
		public static void Frame()
		{
			frame++;
			List<MonoBehaviour> toStart;
			while ((toStart = Components(true).OfType<MonoBehaviour>().Where(c => c.awoken && !c.started && c.enabled).ToList()).Count > 0)
				foreach (var c in toStart.Where(c => c.gameObject.activeInHierarchy && !c.started)) { c.started = true; Send(c, "Start"); }
			foreach (var c in Components(true).OfType<MonoBehaviour>().Where(c => c.enabled).ToList()) Send(c, "FixedUpdate");
			foreach (var c in Components(true).OfType<MonoBehaviour>().Where(c => c.enabled).ToList()) Send(c, "Update");
			foreach (var co in coroutines.ToList())
				if (!co.done && co.resumeFrame <= frame && co.resumeTime <= Now + 1e-4 && (co.waitingFor == null || co.waitingFor.done))
					Step(co);
			foreach (var l in later.Where(l => l.frame <= frame).ToList()) { later.Remove(l); Guard(l.action); }
			FlushDestroys();
		}

		/// <summary>Runs frames for that much game time.</summary>
		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0 && !QuitRequested; i--) Frame();
		}

		/// <summary>Calls an outside service's answer on a later frame, never inside the call.</summary>
		public static void Later(Action action) => later.Add((frame + 1, action));

		/// <summary>Clicks the active, interactable button of that name; false when there is none.</summary>
		public static bool Tap(string name)
		{
			var button = Components(true).OfType<Button>().FirstOrDefault(b => b.gameObject.name == name && b.interactable);
			if (button == null) return false;
			button.onClick.Invoke();
			FlushDestroys();
			return true;
		}

		/// <summary>The app goes to the background (true) or comes back (false).</summary>
		public static void Pause(bool paused)
		{
			foreach (var c in Components(true).ToList()) Send(c, "OnApplicationPause", paused);
		}

		/// <summary>The app quits as on a phone: it goes to the background first, then OnApplicationQuit, then PlayerPrefs are saved.</summary>
		public static void Quit()
		{
			Pause(true);
			foreach (var c in Components(true).ToList()) Send(c, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.gameObject.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine, methodName = name };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			bool more = false;
			Guard(() => more = co.routine.MoveNext());
			if (!more || co.done) { co.done = true; coroutines.Remove(co); return; }
			co.resumeFrame = frame + 1;
			co.resumeTime = 0;
			co.waitingFor = co.routine.Current as Coroutine;
			if (co.routine.Current is WaitForSeconds w) co.resumeTime = Now + w.seconds;
		}

		internal static void StopCoroutines(Func<Coroutine, bool> which)
		{
			foreach (var co in coroutines.Where(which).ToList()) { co.done = true; coroutines.Remove(co); }
		}

		internal static void QueueDestroy(Object o)
		{
			if (!Loaded) DestroyNow(o);
			else if (!destroyQueue.Contains(o)) destroyQueue.Add(o);
		}

		static void FlushDestroys()
		{
			var queue = destroyQueue.ToList();
			destroyQueue.Clear();
			foreach (var o in queue) DestroyNow(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				// Only OnDestroy is sent; Unity sends OnDisable before it to behaviours that were
				// enabled on active objects.
				foreach (var t in Walk(go.transform, false).ToList())
					foreach (var c in t.gameObject.components.OfType<MonoBehaviour>()) Send(c, "OnDestroy");
				go.transform.SetParent(null);
				roots.Remove(go.transform);
				foreach (var t in Walk(go.transform, false).ToList()) MarkDestroyed(t.gameObject);
			}
			else if (o is Component c)
			{
				Send(c, "OnDestroy");
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				StopCoroutines(x => x.owner == c);
			}
			else o.destroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (var c in go.components) { c.destroyed = true; StopCoroutines(x => x.owner == c); }
		}

		/// <summary>Copies an object with its children and components; references inside the original point at the copy.</summary>
		internal static Object Instantiate(Object original)
		{
			var source = (GameObject)original;
			var map = new Dictionary<Object, Object>();
			// The copy and its children keep their names, where Unity adds "(Clone)" to the name
			// of the copied root.
			var copy = Clone(source, map);
			roots.Add(copy.transform);
			foreach (var c in map.Values.OfType<Component>())
				for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						var v = f.GetValue(c);
						if (v is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
						else if (v is Events.UnityEvent e) f.SetValue(c, e.Copy(map));
					}
			if (Loaded)
				foreach (var c in map.Values.OfType<MonoBehaviour>()) Added(c);
			return copy;
		}

		/// <summary>
		/// Every field is copied as it stands, private and unserialized ones too, where Unity's
		/// Instantiate copies only serialized fields and leaves the others as a new component would
		/// have them.
		/// </summary>
		static object Copy(object o) => typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);

		static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
		{
			var go = (GameObject)Copy(source);
			map[source] = go;
			go.components = new List<Component>();
			foreach (var c in source.components)
			{
				var cc = (Component)Copy(c);
				cc.gameObject = go;
				if (cc is MonoBehaviour mb) { mb.awoken = false; mb.started = false; }
				map[c] = cc;
				go.components.Add(cc);
			}
			go.transform = (Transform)map[source.transform];
			go.transform.parent_ = null;
			go.transform.children = new List<Transform>();
			foreach (var child in source.transform.children)
			{
				var cg = Clone(child.gameObject, map);
				cg.transform.parent_ = go.transform;
				go.transform.children.Add(cg.transform);
			}
			return go;
		}
	}
}
