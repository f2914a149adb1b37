// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objName = "";

		public virtual string name { get { return objName; } set { objName = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		/// <summary>
		/// The rotation argument is ignored, unlike Unity, which gives the copy that rotation.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return EngineHost.Clone(original, position); }
		public static T Instantiate<T>(T original) where T : Object { return (T)EngineHost.Clone(original, null); }
		public static void Destroy(Object obj) { EngineHost.QueueDestroy(obj); }
		public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// Called on a child, this stub keeps that child's whole root hierarchy. Unity only
			// acts on root objects and logs a warning for anything else.
			if (go != null) go.Root.keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true, keep, prefab;
		readonly Transform tr;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			tr = new Transform { go = this };
			components.Add(tr);
			EngineHost.objects.Add(this);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		internal bool activeInHierarchy { get { return activeSelfFlag && (tr.parentT == null || tr.parentT.go.activeInHierarchy); } }
		internal GameObject Root { get { Transform t = tr; while (t.parentT != null) t = t.parentT; return t.go; } }
		internal bool Live { get { return !destroyed && !Root.prefab; } }

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			activeSelfFlag = value;
			EngineHost.SyncTree(this);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T && !c.destroyed) return (T)(object)c;
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			Collect(this, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject g, List<T> found)
		{
			foreach (Component c in g.components) if (c is T && !c.destroyed) found.Add((T)(object)c);
			foreach (Transform child in g.tr.children) if (child.go.activeSelfFlag) Collect(child.go, found);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				bool has = false;
				foreach (Component c in components) if (req.type.IsInstanceOfType(c)) has = true;
				if (!has) AddComponent(req.type);
			}
			Component comp = (Component)Activator.CreateInstance(type);
			comp.go = this;
			components.Add(comp);
			EngineHost.SyncObject(this);
			return comp;
		}

		public static GameObject Find(string name) { return EngineHost.Find(name, false); }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.transform; } }
		public override string name { get { return go == null ? "" : go.name; } set { if (go != null) go.name = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		internal virtual void Cloned() { }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		public bool enabled
		{
			get { return enabledFlag; }
			set { enabledFlag = value; if (this is MonoBehaviour && go != null) EngineHost.SyncObject(go); }
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
		internal WWW www;
		internal int yieldFrame;
		internal string method;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, isOn, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return EngineHost.StartCoroutine(this, (IEnumerator)EngineHost.Invoke(this, methodName, null), methodName); }
		public void StopCoroutine(string methodName) { EngineHost.StopCoroutine(this, methodName); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.InvokeRepeating(this, methodName, time, repeatRate); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 local, scale = Vector3.one, euler;

		public Vector3 localPosition { get { return local; } set { local = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }
		public Vector3 localEulerAngles { get { return euler; } set { euler = value; } }

		public Vector3 position
		{
			// Positions are plain sums of local offsets up the parent chain, ignoring parent
			// rotation and scale, which Unity's Transform applies.
			get { Vector3 p = parentT == null ? Vector3.zero : parentT.position; return new Vector3(p.x + local.x, p.y + local.y, p.z + local.z); }
			set { Vector3 p = parentT == null ? Vector3.zero : parentT.position; local = new Vector3(value.x - p.x, value.y - p.y, value.z - p.z); }
		}

		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 world = position;
				SetParent(value);
				position = world;
				EngineHost.SyncTree(go);
			}
		}

		internal void SetParent(Transform p)
		{
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}
}
