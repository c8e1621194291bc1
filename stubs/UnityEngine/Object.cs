// Stand-in for the Unity engine: objects, components, behaviours and coroutines, with only the
// members that the game (src/) and the host (host/) call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		string name_;
		public virtual string name { get => name_; set => name_ = value; }
		internal bool destroyed;

		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => (a is null || a.destroyed) ? (b is null || b.destroyed) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : (o == null && destroyed);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;

		public static void Destroy(Object o) { if (o) Engine.QueueDestroy(o); }
		public static void DestroyImmediate(Object o) { if (o) Engine.DestroyNow(o); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = Engine.Instantiate(original);
			if (copy is GameObject go) { go.transform.position = position; go.transform.rotation = rotation; }
			return copy;
		}

		public static T FindObjectOfType<T>() where T : Object => Engine.ActiveComponents().OfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => Engine.ActiveComponents().OfType<T>().ToArray();
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelf_ = true;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.roots.Add(transform);
			foreach (var t in types.Where(t => t != typeof(RectTransform))) AddComponent(t);
		}

		public bool activeSelf => activeSelf_;
		public bool activeInHierarchy => activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) => Engine.SetActive(this, value);

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		/// <summary>
		/// Inactive children are searched too; Unity's GetComponentsInChildren and
		/// GetComponentInChildren, without includeInactive, skip components on inactive objects.
		/// </summary>
		public T[] GetComponentsInChildren<T>() => Engine.Walk(transform, false).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

		public void SendMessage(string methodName)
		{
			// Components with no method of that name are passed over in silence; Unity's
			// SendMessage logs an error when no component receives the message.
			foreach (var c in components.ToList()) Engine.Send(c, methodName);
		}

		public static GameObject Find(string name) =>
			Engine.Roots().SelectMany(r => Engine.Walk(r, true)).Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		/// <summary>As in Unity, a component's name is its object's.</summary>
		public override string name { get => gameObject?.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
	}

	public class Transform : Component
	{
		internal Transform parent_;
		internal List<Transform> children = new List<Transform>();
		/// <summary>
		/// A plain value that does not follow the parent: moving a parent leaves its children where
		/// they are, and SetParent changes no position, unlike Unity's world-space position.
		/// </summary>
		public Vector3 position;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent { get => parent_; set => SetParent(value); }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public Vector3 eulerAngles => rotation.eulerAngles;

		public void SetParent(Transform p)
		{
			if (parent_ != null) parent_.children.Remove(this); else Engine.roots.Remove(this);
			parent_ = p;
			if (p != null) p.children.Add(this); else Engine.roots.Add(this);
		}

		public Transform FindChild(string n) => children.FirstOrDefault(c => c.gameObject.name == n);
		public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(x, y, z);
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: setting it sends neither OnEnable nor OnDisable, where Unity sends them
		/// when a behaviour is switched on or off.
		/// </summary>
		public bool enabled = true;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal long resumeFrame;
		internal double resumeTime;
		internal Coroutine waitingFor;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var method = Engine.FindMethod(GetType(), methodName);
			var routine = (IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
			return Engine.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) => Engine.StopCoroutines(c => c.owner == this && c.methodName == methodName);
		public void StopAllCoroutines() => Engine.StopCoroutines(c => c.owner == this);
	}
}
