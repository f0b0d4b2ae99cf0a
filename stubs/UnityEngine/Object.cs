// Stand-in for the Unity 3.x engine (UnityEngine): the object model. GameObjects with their components and
// Transform hierarchy, Destroy at the end of the frame, Instantiate cloning, message methods by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name;
		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : (!IsNull(b) && ReferenceEquals(a, b)); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return this == (o as Object); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object o) { if (!IsNull(o)) Engine.destroyQueue.Add(o); }
		/// <summary>
		/// The delay t is ignored in this stub, so the object joins the same end-of-frame queue as
		/// Destroy(o), unlike Unity, which destroys it only after t seconds.
		/// </summary>
		public static void Destroy(Object o, float t) { Destroy(o); }
		public static void DestroyObject(Object o) { Destroy(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o as GameObject ?? (o is Component c ? c.gameObject : null);
			if (g != null) g.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate(Object original)
		{
			if (original is GameObject g) return g.Clone();
			if (original is Component c) return c.gameObject.Clone().CloneOf(c);
			return original.Copy();
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Instantiate(original);
			Transform t = o is GameObject g ? g.transform : ((Component)o).transform;
			t.position = position;
			t.rotation = rotation;
			return o;
		}
		internal virtual void OnDestroyNow() { destroyed = true; }
		internal Object Copy() { return (Object)MemberwiseClone(); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Camera camera { get { return gameObject.GetComponent<Camera>(); } }
		public Animation animation { get { return gameObject.GetComponent<Animation>(); } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public GUIText guiText { get { return gameObject.GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return gameObject.GetComponent<GUITexture>(); } }
		public ParticleEmitter particleEmitter { get { return gameObject.GetComponent<ParticleEmitter>(); } }
		public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }
		public Component GetComponent(Type t) { return gameObject.GetComponent(t); }
		public Component GetComponent(string t) { return gameObject.GetComponent(t); }
		public Component[] GetComponents(Type t) { return gameObject.GetComponents(t); }

		internal bool awoken, started;
		internal virtual void Reset() { awoken = started = false; }
		internal override void OnDestroyNow()
		{
			base.OnDestroyNow();
			if (this is MonoBehaviour mb) mb.StopAllCoroutines();
		}

		/// <summary>Calls a message method (Awake, Start, Update...) by name, private ones too, as the engine does; an exception
		/// in it is logged and the game goes on.</summary>
		internal object Send(string message, params object[] args)
		{
			MethodInfo m = Engine.FindMessage(GetType(), message, args.Length);
			if (m == null) return null;
			try
			{
				return m.Invoke(this, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Engine.LogException(e.InnerException);
				return null;
			}
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub, so switching it calls no OnEnable or OnDisable, unlike
		/// Unity's enabled property, which calls them when the value changes.
		/// </summary>
		public bool enabled = true;
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		bool _active = true;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public bool active
		{
			get { return _active; }
			set
			{
				if (_active == value) return;
				_active = value;
				if (value) Engine.AwakeAll(this);
				else foreach (Component c in components) if (c is MonoBehaviour mb) mb.StopAllCoroutines();
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type t)
		{
			foreach (Component c in components) if (!c.destroyed && t.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string typeName)
		{
			foreach (Component c in components) if (!c.destroyed && c.GetType().Name == typeName) return c;
			return null;
		}
		public Component[] GetComponents(Type t)
		{
			return components.FindAll(c => !c.destroyed && t.IsInstanceOfType(c)).ToArray();
		}
		public Component AddComponent(string typeName) { return AddComponent(Engine.FindType(typeName)); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t);
			c.gameObject = this;
			components.Add(c);
			if (!Engine.building) Engine.Awake(c);
			return c;
		}

		/// <summary>
		/// Only an exact whole name matches in this stub, unlike Unity, which also reads a name
		/// containing '/' as a path down the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Engine.objects) if (!g.destroyed && g.active && g.name == name) return g;
			return null;
		}

		internal override void OnDestroyNow()
		{
			foreach (Transform child in new List<Transform>(transform.children)) child.gameObject.OnDestroyNow();
			foreach (Component c in components) if (!c.destroyed) c.OnDestroyNow();
			base.OnDestroyNow();
			if (transform.parent != null) transform.parent.children.Remove(transform);
			Engine.objects.Remove(this);
		}

		/// <summary>Instantiate: copies this object, its components and children; references inside the copy point at the copy.</summary>
		internal GameObject Clone()
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(map, null);
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Value is Component c && !(c is Transform)) Engine.Remap(c, map);
			copy.transform.position = transform.position;
			copy.transform.rotation = transform.rotation;
			copy.name = name + "(Clone)";
			if (!Engine.building) Engine.AwakeAll(copy);
			return copy;
		}

		GameObject CloneTree(Dictionary<Object, Object> map, Transform parent)
		{
			var g = new GameObject(name) { _active = _active, layer = layer, tag = tag };
			map[this] = g;
			Transform t = g.transform;
			t.localPosition = transform.localPosition;
			t.localRotation = transform.localRotation;
			t.localScale = transform.localScale;
			map[transform] = t;
			if (parent != null) { t.parentTransform = parent; parent.children.Add(t); }
			for (int i = 1; i < components.Count; i++)
			{
				Component c = (Component)components[i].Copy();
				c.gameObject = g;
				c.Reset();
				g.components.Add(c);
				map[components[i]] = c;
			}
			foreach (Transform child in transform.children) child.gameObject.CloneTree(map, t);
			return g;
		}

		internal Component CloneOf(Component original)
		{
			return GetComponents(original.GetType())[Array.IndexOf(original.gameObject.GetComponents(original.GetType()), original)];
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Walks the children by index, as the engine does: a child detached on the way makes it skip the next one.</summary>
		public IEnumerator GetEnumerator() { for (int i = 0; i < children.Count; i++) yield return children[i]; }
		public int childCount { get { return children.Count; } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position; Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p; rotation = r;
			}
		}

		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 l = Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(s.x == 0f ? 0f : l.x / s.x, s.y == 0f ? 0f : l.y / s.y, s.z == 0f ? 0f : l.z / s.z);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public void Rotate(float x, float y, float z)
		{
			localRotation = localRotation * Quaternion.AngleAxis(z, Vector3.forward) * Quaternion.AngleAxis(x, Vector3.right) * Quaternion.AngleAxis(y, Vector3.up);
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.Find(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> coroutines = new List<Coroutine>();

		internal override void Reset() { base.Reset(); coroutines = new List<Coroutine>(); }

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.FindMessage(GetType(), methodName, 0);
			return StartCoroutine((IEnumerator)m.Invoke(this, null), methodName);
		}
		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			var co = new Coroutine { routine = routine, owner = this, methodName = methodName };
			coroutines.Add(co);
			co.Step();
			return co;
		}
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in coroutines.ToArray()) if (co.methodName == methodName) co.Stop();
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray()) co.Stop();
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return Engine.pendingLevel == null; } }
	}

	/// <summary>A running coroutine: stepped once a frame after Update, waiting on null, WaitForSeconds or another Coroutine.
	/// An exception ends it and is logged, as the engine does.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal string methodName;
		internal bool done;
		internal int lastFrame = -1;
		float resumeTime;
		Coroutine waitOn;

		internal void Stop() { done = true; owner.coroutines.Remove(this); }

		internal bool Ready()
		{
			if (waitOn != null && !waitOn.done) return false;
			return Time.time >= resumeTime && lastFrame != Time.frameCount;
		}

		internal void Step()
		{
			lastFrame = Time.frameCount;
			waitOn = null;
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Engine.LogException(e); more = false; }
			if (!more) { Stop(); return; }
			object y = routine.Current;
			if (y is WaitForSeconds w) resumeTime = Time.time + w.seconds;
			else if (y is Coroutine c) waitOn = c;
		}
	}
}
