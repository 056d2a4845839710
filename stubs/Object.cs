// Stand-in for Unity's object model (UnityEngine): objects, game objects, components, scripts and
// their messages, written from the calls in src/. The scene and the frames live in Engine.cs.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type type;

		public RequireComponent(Type type) {
			this.type = type;
		}
	}

	public class Object {
		internal bool destroyed;
		string objectName;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		// A destroyed object reads as null and false, as in Unity.
		static bool Alive(Object o) {
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static implicit operator bool(Object o) {
			return Alive(o);
		}

		public static bool operator ==(Object a, Object b) {
			if (!Alive(a) || !Alive(b))
				return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return other is Object ? this == (Object)other : other == null && !Alive(this);
		}

		public override int GetHashCode() {
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString() {
			// This returns the bare name, whereas Unity's Object.ToString adds the type in
			// parentheses after it.
			return name;
		}

		public static Object Instantiate(Object original) {
			Object copy = Engine.CopyOf(original);
			Engine.WakeCopy(copy);
			return copy;
		}

		// The copy is placed before it wakes, so its Awake sees where it stands.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Object copy = Engine.CopyOf(original);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			Engine.WakeCopy(copy);
			return copy;
		}

		public static void Destroy(Object obj) {
			Destroy(obj, 0);
		}

		public static void Destroy(Object obj, float t) {
			Engine.DestroyLater(obj, t);
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target is GameObject ? (GameObject)target : ((Component)target).gameObject;
			go.transform.root.gameObject.kept = true;
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		internal Transform transformComponent;
		internal List<Component> components = new List<Component>();
		internal bool isPrefab;
		internal bool kept;

		public GameObject(string name) {
			this.name = name;
			transformComponent = new Transform();
			transformComponent.owner = this;
			components.Add(transformComponent);
			Engine.objects.Add(this);
			Engine.version++;
		}

		public Transform transform {
			get { return transformComponent; }
		}

		public Component AddComponent(Type type) {
			foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(need.type) == null)
					AddComponent(need.type);
			Component c = (Component)Activator.CreateInstance(type);
			c.owner = this;
			components.Add(c);
			Engine.version++;
			if (c is MonoBehaviour)
				Engine.Wake((MonoBehaviour)c);
			return c;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}

		public T GetComponent<T>() where T : Component {
			return (T)GetComponent(typeof(T));
		}

		public Component[] GetComponents(Type type) {
			List<Component> found = new List<Component>();
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					found.Add(c);
			return found.ToArray();
		}

		// This object first, then its children depth first.
		public Component[] GetComponentsInChildren(Type type) {
			List<Component> found = new List<Component>(GetComponents(type));
			foreach (Transform child in transform.children)
				found.AddRange(child.gameObject.GetComponentsInChildren(type));
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : Component {
			return Array.ConvertAll(GetComponentsInChildren(typeof(T)), c => (T)c);
		}

		public Component GetComponentInChildren(Type type) {
			Component[] found = GetComponentsInChildren(type);
			return found.Length > 0 ? found[0] : null;
		}

		public T GetComponentInChildren<T>() where T : Component {
			return (T)GetComponentInChildren(typeof(T));
		}

		public void SendMessage(string methodName) {
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value) {
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options) {
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) {
			bool found = false;
			for (Transform t = transform; t != null; t = t.parent)
				found |= Engine.Send(t.gameObject, methodName, value);
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) {
			// The whole name is compared, so a name containing '/' is not read as a path through
			// the hierarchy, as Unity does.
			foreach (GameObject go in Engine.objects)
				if (go.name == name && go)
					return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			// A tag that is not defined gives an empty array here, unlike Unity, which throws.
			return Engine.objects.FindAll(go => go.tag == tag && go).ToArray();
		}
	}

	public class Component : Object {
		internal GameObject owner;

		public GameObject gameObject {
			get { return owner; }
		}

		public Transform transform {
			get { return owner.transform; }
		}

		public override string name {
			get { return owner.name; }
			set { owner.name = value; }
		}

		public string tag {
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		// Lets a stand-in component take what a copy made by Instantiate must not share.
		internal virtual void Copied() {
		}

		public Component GetComponent(Type type) {
			return owner.GetComponent(type);
		}

		public T GetComponent<T>() where T : Component {
			return owner.GetComponent<T>();
		}

		public Component[] GetComponents(Type type) {
			return owner.GetComponents(type);
		}

		public Component[] GetComponentsInChildren(Type type) {
			return owner.GetComponentsInChildren(type);
		}

		public T[] GetComponentsInChildren<T>() where T : Component {
			return owner.GetComponentsInChildren<T>();
		}

		public Component GetComponentInChildren(Type type) {
			return owner.GetComponentInChildren(type);
		}

		public T GetComponentInChildren<T>() where T : Component {
			return owner.GetComponentInChildren<T>();
		}

		public void SendMessage(string methodName) {
			owner.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value) {
			owner.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, SendMessageOptions options) {
			owner.SendMessage(methodName, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			owner.SendMessage(methodName, value, options);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options) {
			owner.SendMessageUpwards(methodName, null, options);
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) {
			owner.SendMessageUpwards(methodName, value, options);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		public Animation animation {
			get { return GetComponent<Animation>(); }
		}

		public Camera camera {
			get { return GetComponent<Camera>(); }
		}

		public GUIText guiText {
			get { return GetComponent<GUIText>(); }
		}

		public void Invoke(string methodName, float time) {
			Engine.invokes.Add(new Engine.Call(this, methodName, Time.time + time));
		}

		public static void print(object message) {
			Debug.Log(message);
		}
	}
}
