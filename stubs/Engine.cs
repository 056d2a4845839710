// Stand-in for the Unity host's running of a scene: the one static scene, the frames, messages,
// Instantiate, Destroy and level loads, with Time, Input, Application, Screen and Debug. The host
// (example/) builds the objects, sets the input and calls Step once a frame.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal struct Call {
			public MonoBehaviour target;
			public string method;
			public float due;

			public Call(MonoBehaviour target, string method, float due) {
				this.target = target;
				this.method = method;
				this.due = due;
			}
		}

		// The live scene objects, in the order they were made.
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<Call> invokes = new List<Call>();
		static List<MonoBehaviour> toWake = new List<MonoBehaviour>();
		static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
		// Goes up whenever an object or a component comes or goes.
		internal static int version;
		internal static int frames;
		static bool inFrame;
		static object levelAsked;

		// Told which level to build once the old one is gone.
		public static Action<object> loadLevel;
		// What GUI.Label drew in the last frame, what Gizmos drew, and every logged line.
		public static List<string> labels = new List<string>();
		public static List<string> gizmos = new List<string>();
		public static List<string> log = new List<string>();
		public static Action<string> print = Console.WriteLine;

		// A fresh, empty scene at time 0.
		public static void Reset() {
			foreach (GameObject go in objects.ToArray())
				Kill(go);
			objects.Clear();
			invokes.Clear();
			toWake.Clear();
			destroys.Clear();
			labels.Clear();
			gizmos.Clear();
			log.Clear();
			levelAsked = null;
			inFrame = false;
			Time.time = Time.timeSinceLevelLoad = Time.deltaTime = 0;
			Input.held.Clear();
			Input.axes.Clear();
			Input.Advance();
		}

		// Keeps an object and its children out of the scene: never woken, updated or found.
		public static void Prefab(GameObject go) {
			version++;
			go.isPrefab = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children)
				Prefab(child.gameObject);
		}

		public static void Step(float dt) {
			inFrame = true;
			frames++;
			Time.deltaTime = dt;
			Time.time += dt;
			Time.timeSinceLevelLoad += dt;
			List<MonoBehaviour> waking = new List<MonoBehaviour>(toWake);
			toWake.Clear();
			foreach (MonoBehaviour script in waking)
				Awake(script);
			List<MonoBehaviour> scripts = Scripts();
			foreach (MonoBehaviour script in scripts)
				if (!script.started && script.enabled && script) {
					script.started = true;
					Run(script, "Start");
				}
			// Physics steps exactly once per frame and no FixedUpdate message is sent. Unity runs
			// the fixed step at its own interval, zero or more times a frame, and calls
			// FixedUpdate each time.
			Physics.Step();
			Every(scripts, "Update");
			foreach (Call call in invokes.FindAll(c => c.due <= Time.time)) {
				invokes.Remove(call);
				if (call.target)
					Run(call.target, call.method);
			}
			foreach (GameObject go in objects.ToArray())
				foreach (Animation animation in go.GetComponents(typeof(Animation)))
					animation.Advance(dt);
			Every(scripts, "LateUpdate");
			labels.Clear();
			// OnGUI runs once per frame here; Unity calls it at least twice, for the layout and
			// the repaint events.
			Every(scripts, "OnGUI");
			foreach (KeyValuePair<Object, float> due in destroys.FindAll(d => d.Value <= Time.time)) {
				destroys.Remove(due);
				Kill(due.Key);
			}
			Input.Advance();
			inFrame = false;
			if (levelAsked != null)
				LoadAskedLevel();
		}

		static List<MonoBehaviour> Scripts() {
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour)
						scripts.Add((MonoBehaviour)c);
			return scripts;
		}

		static void Every(List<MonoBehaviour> scripts, string message) {
			foreach (MonoBehaviour script in scripts)
				if (script.started && script.enabled && script)
					Run(script, message);
		}

		internal static void Wake(MonoBehaviour script) {
			if (inFrame)
				Awake(script);
			else
				toWake.Add(script);
		}

		static void Awake(MonoBehaviour script) {
			if (script.awoken || !script || script.gameObject.isPrefab)
				return;
			script.awoken = true;
			Run(script, "Awake");
		}

		// Calls a method that takes nothing, found by name as Unity does.
		static void Run(MonoBehaviour script, string name) {
			MethodInfo m = Find(script.GetType(), name, null, false);
			// The return value is dropped, so a Start or other message written as an IEnumerator
			// never runs its body. Unity runs such a method as a coroutine.
			if (m != null)
				Invoke(script, m, null);
		}

		static MethodInfo Find(Type type, string name, object value, bool hasValue) {
			(Type, string, Type) key = (type, name, hasValue ? (value == null ? typeof(void) : value.GetType()) : null);
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(flags | BindingFlags.DeclaredOnly)) {
					if (m.Name != name)
						continue;
					ParameterInfo[] ps = m.GetParameters();
					if (hasValue && ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
						found = m;
					else if (ps.Length == 0 && found == null)
						found = m;
				}
			methods[key] = found;
			return found;
		}

		// An exception in a script is logged as a line and the frame goes on, as in Unity.
		static void Invoke(MonoBehaviour script, MethodInfo m, object value) {
			try {
				m.Invoke(script, m.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			catch (TargetInvocationException e) {
				Exception inner = e.InnerException;
				Debug.LogError(inner.GetType().Name + ": " + inner.Message + " in " + script.GetType().Name + "." + m.Name + "\n" + inner.StackTrace);
			}
		}

		// Calls the method on every script of the object that takes the value, or takes nothing.
		internal static bool Send(GameObject go, string name, object value) {
			bool found = false;
			foreach (Component c in go.components.ToArray()) {
				if (!(c is MonoBehaviour) || c.destroyed)
					continue;
				MethodInfo m = Find(c.GetType(), name, value, value != null);
				if (m == null)
					continue;
				found = true;
				Invoke((MonoBehaviour)c, m, value);
			}
			return found;
		}

		internal static void DestroyLater(Object obj, float delay) {
			if (obj)
				destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void Kill(Object obj) {
			version++;
			if (obj is GameObject) {
				GameObject go = (GameObject)obj;
				foreach (Transform child in go.transform.children.ToArray())
					Kill(child.gameObject);
				foreach (Component c in go.components)
					c.destroyed = true;
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (obj is Component && !(obj is Transform)) {
				((Component)obj).gameObject.components.Remove((Component)obj);
			}
			else if (obj is Transform) {
				return;
			}
			obj.destroyed = true;
		}

		static void LoadAskedLevel() {
			object level = levelAsked;
			levelAsked = null;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.kept)
					Kill(go);
			Time.timeSinceLevelLoad = 0;
			if (loadLevel != null)
				loadLevel(level);
		}

		internal static void AskLevel(object level) {
			levelAsked = level;
		}

		// Instantiate: each component made anew and given the original's public fields; references
		// into the copied hierarchy point to the copies.
		internal static Object CopyOf(Object original) {
			GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = source.transform.position;
			copy.transform.localRotation = source.transform.rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.parentTransform = parent;
			if (parent != null)
				parent.children.Add(copy.transform);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed)
					continue;
				Component made = (Component)Activator.CreateInstance(c.GetType());
				made.owner = copy;
				copy.components.Add(made);
				map[c] = made;
			}
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map) {
			// Only public fields are copied, unlike Unity, which also copies private
			// [SerializeField] ones. Arrays of non-Objects stay shared between clones, where Unity
			// gives each clone its own.
			foreach (FieldInfo f in source.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				object value = f.GetValue(source);
				if (value is Object && map.ContainsKey((Object)value))
					value = map[(Object)value];
				else if (value is Object[]) {
					Array items = (Array)((Array)value).Clone();
					for (int i = 0; i < items.Length; i++)
						if (items.GetValue(i) is Object && map.ContainsKey((Object)items.GetValue(i)))
							items.SetValue(map[(Object)items.GetValue(i)], i);
					value = items;
				}
				f.SetValue(copy, value);
			}
			copy.Copied();
		}

		// A copy wakes at once.
		internal static void WakeCopy(Object copy) {
			GameObject go = copy is GameObject ? (GameObject)copy : ((Component)copy).gameObject;
			foreach (MonoBehaviour script in go.GetComponentsInChildren<MonoBehaviour>())
				Awake(script);
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		/// <summary>
		/// Nothing here reads timeScale, so setting it has no effect. In Unity it scales time and
		/// deltaTime.
		/// </summary>
		public static float timeScale = 1;
	}

	// The host says what is held: buttons, keys ("return"), mouse buttons ("mouse0") and axes.
	public static class Input {
		public static HashSet<string> held = new HashSet<string>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;
		static HashSet<string> heldBefore = new HashSet<string>();

		internal static void Advance() {
			heldBefore = new HashSet<string>(held);
		}

		public static bool GetButton(string buttonName) {
			return held.Contains(buttonName);
		}

		// True only in the frame the button went down.
		public static bool GetButtonDown(string buttonName) {
			return held.Contains(buttonName) && !heldBefore.Contains(buttonName);
		}

		public static bool GetKeyDown(string name) {
			return GetButtonDown(name);
		}

		public static bool GetMouseButton(int button) {
			return GetButton("mouse" + button);
		}

		public static bool GetMouseButtonDown(int button) {
			return GetButtonDown("mouse" + button);
		}

		/// <summary>
		/// The held value is returned as set, with no ramping. Unity's keyboard axes move toward
		/// their target by sensitivity and gravity.
		/// </summary>
		public static float GetAxis(string axisName) {
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0;
		}
	}

	public static class Application {
		// Carried out at the end of the frame.
		public static void LoadLevel(int index) {
			Engine.AskLevel(index);
		}

		public static void LoadLevel(string name) {
			Engine.AskLevel(name);
		}
	}

	public static class Screen {
		/// <summary>
		/// These are fixed at 1024 by 768 and code can assign them. In Unity they are read-only and
		/// report the real window size.
		/// </summary>
		public static int width = 1024;
		public static int height = 768;
	}

	public static class Debug {
		public static void Log(object message) {
			string line = message == null ? "Null" : message.ToString();
			Engine.log.Add(line);
			Engine.print(line);
		}

		public static void LogError(object message) {
			// Logged as an ordinary line with an "Error: " prefix; Unity logs the message without
			// a prefix at error level.
			Log("Error: " + message);
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color) {
		}
	}
}
