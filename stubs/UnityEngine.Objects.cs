// Stand-in for UnityEngine (the engine itself is not here): objects, components, transforms,
// active state, Instantiate, and the MonoBehaviour's coroutines and invokes. The frame loop that
// drives them lives in UnityEngine.Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string _name;
		internal bool _destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		public static implicit operator bool(Object o) { return !(o is null) && !o._destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aDead = !a, bDead = !b;
			if (aDead || bDead) return aDead && bDead;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other is null && !this; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Host.Clone(original); }
		public static Object Instantiate(Object original) { return Host.Clone(original); }

		/// <summary>
		/// Searches only components, so a GameObject or an asset such as a ScriptableObject is
		/// never found here, whereas Unity's FindObjectOfType and FindObjectsOfType return any
		/// loaded object of the type.
		/// </summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			return Host.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g._components).OfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Host.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g._components).OfType<T>().ToArray();
		}

		public static void Destroy(Object o) { Host.Destroy(o); }
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Builds the object with new T() and runs nothing else, where Unity's CreateInstance also
		/// calls Awake and OnEnable on the new instance.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		private bool _activeSelf = true;
		/// <summary>
		/// Any string is accepted as a tag here; Unity throws when a tag that is not defined in the
		/// project is assigned.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			var t = new Transform();
			t.gameObject = this;
			_components.Add(t);
			Host.Objects.Add(this);
		}

		public Transform transform { get { return (Transform)_components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get { return !_destroyed && _activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			_activeSelf = value;
			Host.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			_components.Add(c);
			Host.Refresh(this);
			return c;
		}

		public T GetComponent<T>() { return _components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return _components.OfType<T>().ToArray(); }
		public Component GetComponent(Type type) { return _components.FirstOrDefault(type.IsInstanceOfType); }

		/// <summary>
		/// Descends into every child whatever its active state, while Unity's
		/// GetComponentInChildren without includeInactive skips inactive objects.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			var own = GetComponent<T>();
			if (own != null) return own;
			foreach (var child in transform._children)
			{
				var found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (var mb in _components.OfType<MonoBehaviour>().ToList())
				Host.Call(mb, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
	}

	public enum Space { World, Self }

	/// <summary>
	/// Position, scale and a rotation about z, each local to the parent.
	/// </summary>
	public class Transform : Component
	{
		internal readonly List<Transform> _children = new List<Transform>();
		private Transform _parent;
		private Vector3 _localPosition;
		private float _localAngle;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 position = this.position, scale = lossyScale;
				float angle = worldAngle;
				if (_parent != null) _parent._children.Remove(this);
				_parent = value;
				if (value != null) value._children.Add(this);
				this.position = position;
				worldAngle = angle;
				Vector3 parentScale = _parent == null ? Vector3.one : _parent.lossyScale;
				localScale = new Vector3(Div(scale.x, parentScale.x), Div(scale.y, parentScale.y), Div(scale.z, parentScale.z));
				Host.Refresh(gameObject);
			}
		}

		private static float Div(float a, float b) { return b == 0 ? a : a / b; }

		public int childCount { get { return _children.Count; } }
		public Transform GetChild(int index) { return _children[index]; }

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }

		public Vector3 lossyScale
		{
			get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
		}

		internal float worldAngle
		{
			get { return _localAngle + (_parent == null ? 0 : _parent.worldAngle); }
			set { _localAngle = value - (_parent == null ? 0 : _parent.worldAngle); }
		}

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Vector3 TransformPoint(Vector3 local)
		{
			return position + Rotate(Vector3.Scale(lossyScale, local), worldAngle);
		}

		public Vector3 InverseTransformPoint(Vector3 world)
		{
			Vector3 v = Rotate(world - position, -worldAngle), s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}

		internal static Vector3 Rotate(Vector3 v, float degrees)
		{
			float r = degrees * Mathf.Deg2Rad, c = (float)Math.Cos(r), s = (float)Math.Sin(r);
			return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
		}

		/// <summary>
		/// The local y axis in world space; setting it turns the transform about z.
		/// </summary>
		public Vector3 up
		{
			get { return Rotate(Vector3.up, worldAngle); }
			set { worldAngle = Mathf.Atan2(-value.x, value.y) * Mathf.Rad2Deg; }
		}

		/// <summary>
		/// Only z is ever nonzero, and it is the sum of the stored local angles, so it can fall
		/// outside 0 to 360 (for example -90 after setting up to point right), unlike Unity, which
		/// returns angles in that range.
		/// </summary>
		public Vector3 eulerAngles
		{
			get { return new Vector3(0, 0, worldAngle); }
			set { worldAngle = value.z; }
		}

		public void Translate(float x, float y, float z, Space relativeTo = Space.Self)
		{
			Translate(new Vector3(x, y, z), relativeTo);
		}

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.Self ? Rotate(translation, worldAngle) : translation;
		}

		internal IEnumerable<GameObject> Descendants()
		{
			yield return gameObject;
			foreach (var child in _children.ToList())
				foreach (var g in child.Descendants()) yield return g;
		}
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (gameObject != null) Host.Refresh(gameObject);
			}
		}

		public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;
		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour _owner;
		internal string _name;
		internal Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal int _readyFrame;
		internal float _readyTime;
		internal bool _endOfFrame;
		internal Coroutine _waitFor;
		internal bool _done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken, _enabledState, _started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var method = Host.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			return Host.StartRoutine(this, (IEnumerator)method.Invoke(this, value == null ? null : new[] { value }), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (var c in Host.Routines.Where(r => r._owner == this && r._name == methodName)) c._done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (var c in Host.Routines.Where(r => r._owner == this)) c._done = true;
		}

		public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time, -1); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Host.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke() { Host.Invokes.RemoveAll(i => i.Owner == this); }
		public bool IsInvoking() { return Host.Invokes.Any(i => i.Owner == this); }
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}
