// Stand-in for the Unity engine: the UI components (UnityEngine.UI) and the events their buttons
// hold (UnityEngine.Events), with the editor's way of adding the scene's persistent click calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.UI
{
	/// <summary>
	/// Graphic is abstract in Unity; here it can be added as a component itself.
	/// </summary>
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform => transform as RectTransform;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Scrollbar : Selectable
	{
		/// <summary>
		/// Unlike Unity's Scrollbar.value, which clamps to 0..1 and raises onValueChanged, this
		/// plain field takes any number and raises nothing.
		/// </summary>
		public float value;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	/// <summary>Persistent calls (the scene's, copied with their object) run before the listeners added at run time.</summary>
	public class UnityEvent
	{
		class PersistentCall
		{
			public Object target;
			public MethodInfo method;
			public object argument;
			public bool hasArgument;
		}

		List<PersistentCall> persistent = new List<PersistentCall>();
		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) => listeners.Add(call);

		internal void AddPersistent(Delegate call, object argument, bool hasArgument) =>
			persistent.Add(new PersistentCall { target = (Object)call.Target, method = call.Method, argument = argument, hasArgument = hasArgument });

		public void Invoke()
		{
			foreach (var p in persistent.ToList())
				if (p.target) Engine.Guard(() => p.method.Invoke(p.target, p.hasArgument ? new[] { p.argument } : null));
			foreach (var l in listeners.ToList()) Engine.Guard(() => l());
		}

		internal UnityEvent Copy(Dictionary<Object, Object> map)
		{
			var copy = (UnityEvent)MemberwiseClone();
			copy.listeners = new List<UnityAction>();
			copy.persistent = persistent.Select(p => new PersistentCall
			{
				target = map.TryGetValue(p.target, out var t) ? t : p.target,
				method = p.method,
				argument = p.argument is Object o && map.TryGetValue(o, out var a) ? a : p.argument,
				hasArgument = p.hasArgument,
			}).ToList();
			return copy;
		}
	}
}

namespace UnityEditor.Events
{
	using UnityEngine.Events;

	/// <summary>What Unity's editor does when a click call is set in the inspector.</summary>
	public static class UnityEventTools
	{
		public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) => unityEvent.AddPersistent(call, null, false);
		public static void AddObjectPersistentListener<T>(UnityEvent unityEvent, Action<T> call, T argument) where T : UnityEngine.Object => unityEvent.AddPersistent(call, argument, true);
		public static void AddIntPersistentListener(UnityEvent unityEvent, Action<int> call, int argument) => unityEvent.AddPersistent(call, argument, true);
		public static void AddBoolPersistentListener(UnityEvent unityEvent, Action<bool> call, bool argument) => unityEvent.AddPersistent(call, argument, true);
		public static void AddStringPersistentListener(UnityEvent unityEvent, Action<string> call, string argument) => unityEvent.AddPersistent(call, argument, true);
	}
}
