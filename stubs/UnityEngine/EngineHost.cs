// Stand-in for the Unity player loop: scenes, frames, lifecycle messages, coroutines, and the host's input API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<Repeater> repeaters = new List<Repeater>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Action> inputQueue = new List<Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static int deferred, pendingScene = -1;
		static double lastFrame;
		internal static Scene activeScene;
		internal static float time, deltaTime, timeScale = 1f;
		internal static int frameCount;
		internal static Vector3 mousePosition;
		internal static KeyCode pendingKey, frameKey;
		internal static readonly Dictionary<string, string> typed = new Dictionary<string, string>();
		internal static readonly HashSet<string> pressed = new HashSet<string>();
		internal static string focused = "";

		class Repeater { public MonoBehaviour owner; public string method; public float next, rate; }

		// ---- host API ----

		public static void RegisterScene(int buildIndex, string name, Action builder) { scenes[buildIndex] = new KeyValuePair<string, Action>(name, builder); }
		public static bool HasScene(int buildIndex) { return scenes.ContainsKey(buildIndex); }

		/// Loads a scene now (host side); the game's SceneManager.LoadScene waits for the end of the frame.
		public static void LoadScene(int buildIndex) { pendingScene = buildIndex; ProcessPendingScene(); }
		public static void LoadScene(string name) { pendingScene = SceneIndex(name); ProcessPendingScene(); }

		/// Marks a finished GameObject hierarchy as a prefab: never updated, found or listed; only cloned.
		public static GameObject MakePrefab(GameObject go)
		{
			go.prefab = true;
			objects.RemoveAll(o => o.Root == go);
			return go;
		}

		public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }

		public static void RunFor(float seconds)
		{
			double end = clock.Elapsed.TotalSeconds + seconds;
			do Frame(); while (clock.Elapsed.TotalSeconds < end);
		}

		/// <summary>Raised each frame before the Updates, as a plugin's callbacks would be.</summary>
		public static event Action PluginCallbacks;

		public static void Frame()
		{
			double wait = lastFrame + 0.02 - clock.Elapsed.TotalSeconds;
			if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
			double now = clock.Elapsed.TotalSeconds;
			float dt = (float)Math.Min(now - lastFrame, 0.1);
			lastFrame = now;
			frameCount++;
			deltaTime = dt * timeScale;
			time += deltaTime;
			frameKey = pendingKey;
			pendingKey = KeyCode.None;
			List<Action> inputs = new List<Action>(inputQueue);
			inputQueue.Clear();
			foreach (Action a in inputs) a();
			if (PluginCallbacks != null) PluginCallbacks();
			foreach (MonoBehaviour mb in Running())
				if (!mb.started && mb.isOn) { mb.started = true; Send(mb, "Start"); }
			// Only Update is sent each frame; FixedUpdate and LateUpdate are never sent here,
			// unlike Unity, which calls both in its player loop.
			foreach (MonoBehaviour mb in Running())
				if (mb.started && mb.isOn) Send(mb, "Update");
			StepCoroutines();
			foreach (Repeater r in repeaters.ToArray())
				if (!r.owner.destroyed && time >= r.next) { r.next += r.rate; Invoke(r.owner, r.method, null); }
			repeaters.RemoveAll(r => r.owner.destroyed);
			RunGUI(EventType.Layout);
			if (frameKey != KeyCode.None) RunGUI(EventType.KeyDown);
			RunGUI(EventType.Repaint);
			pressed.Clear();
			frameKey = KeyCode.None;
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
			ProcessPendingScene();
		}

		/// Mouse down on every script of the object, one frame, then mouse up and up-as-button.
		public static void Click(GameObject go)
		{
			Point(go);
			inputQueue.Add(() => SendAll(go, "OnMouseDown"));
			Frame();
			inputQueue.Add(() => { SendAll(go, "OnMouseUp"); SendAll(go, "OnMouseUpAsButton"); });
			Frame();
		}

		/// Mouse down, five drag steps moving the mouse by (dx, dy) screen pixels in all, then mouse up.
		public static void Drag(GameObject go, float dx, float dy)
		{
			Point(go);
			inputQueue.Add(() => SendAll(go, "OnMouseDown"));
			Frame();
			for (int i = 0; i < 5; i++)
			{
				inputQueue.Add(() => { mousePosition = new Vector3(mousePosition.x + dx / 5, mousePosition.y + dy / 5, mousePosition.z); SendAll(go, "OnMouseDrag"); });
				Frame();
			}
			inputQueue.Add(() => SendAll(go, "OnMouseUp"));
			Frame();
		}

		static void Point(GameObject go)
		{
			Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
			mousePosition = new Vector3(p.x, p.y, 0);
		}

		/// The next GUI.TextField/PasswordField drawn under this control name returns the text once; the control gets focus.
		public static void Type(string control, string text) { typed[control] = text; focused = control; }

		/// The next frame's GUI.Button / GUILayout.Button with this label returns true once.
		public static void Press(string label) { pressed.Add(label); }

		/// Input.GetKeyDown(key) is true for the next frame, and OnGUI gets one KeyDown event.
		public static void Key(KeyCode key) { pendingKey = key; }

		/// Calls the named method (private too) on every script of the object, like an animation or UI event.
		/// The optional argument is converted to the method's one parameter type. Returns how many scripts had it.
		public static int Call(GameObject go, string method, string arg = null)
		{
			int count = 0;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), method, arg == null ? 0 : 1) ?? FindMethod(c.GetType(), method, arg == null ? 1 : 0);
				if (m == null) continue;
				ParameterInfo[] ps = m.GetParameters();
				object[] args = ps.Length == 0 ? null : new object[] { arg == null ? null : Convert.ChangeType(arg, ps[0].ParameterType, CultureInfo.InvariantCulture) };
				Call(c, m, args);
				count++;
			}
			return count;
		}

		/// An object by name: active ones only (as GameObject.Find), or else also inactive ones.
		public static GameObject Find(string name, bool includeInactive)
		{
			// Names are compared whole, so a slash path such as "a/b", which Unity's
			// GameObject.Find resolves through the hierarchy, matches only an object that is
			// literally named that way.
			foreach (GameObject go in objects) if (go.Live && go.name == name && go.activeInHierarchy) return go;
			if (includeInactive) foreach (GameObject go in objects) if (go.Live && go.name == name) return go;
			return null;
		}

		/// Active objects as indented lines, with their TextMesh texts in quotes; only under the named object if given.
		public static List<string> Show(string name = null)
		{
			List<string> lines = new List<string>();
			foreach (GameObject go in objects)
				if (go.Live && go.activeInHierarchy && (name == null ? go.transform.parent == null : go.name == name)) ShowTree(go, 0, lines);
			return lines;
		}

		static void ShowTree(GameObject go, int depth, List<string> lines)
		{
			TextMesh tm = go.GetComponent<TextMesh>();
			lines.Add(new string(' ', depth * 2) + go.name + (tm != null && !string.IsNullOrEmpty(tm.text) ? " \"" + tm.text.Replace("\n", "\\n") + "\"" : ""));
			foreach (Transform child in go.transform.children.ToArray()) if (child.go.activeSelf) ShowTree(child.go, depth + 1, lines);
		}

		/// OnApplicationQuit on every running script, then everything is destroyed.
		public static void Quit()
		{
			foreach (MonoBehaviour mb in Running()) if (mb.isOn) Send(mb, "OnApplicationQuit");
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
		}

		/// Wipes all engine state so that a new run can start in the same process.
		public static void Reset()
		{
			foreach (GameObject go in objects) go.destroyed = true;
			objects.Clear(); scenes.Clear(); routines.Clear(); repeaters.Clear(); destroyQueue.Clear(); inputQueue.Clear();
			typed.Clear(); pressed.Clear(); focused = "";
			pendingScene = -1; deferred = 0; activeScene = new Scene(-1);
			time = 0; deltaTime = 0; timeScale = 1f; frameCount = 0; lastFrame = clock.Elapsed.TotalSeconds;
			mousePosition = Vector3.zero; pendingKey = frameKey = KeyCode.None;
			PlayerPrefs.prefs = null;
			Network.peerType = NetworkPeerType.Disconnected;
		}

		// ---- scenes ----

		internal static int SceneIndex(string name)
		{
			foreach (KeyValuePair<int, KeyValuePair<string, Action>> s in scenes) if (s.Value.Key == name) return s.Key;
			Debug.LogError("Scene '" + name + "' is not in the scene table");
			return -1;
		}

		internal static void RequestScene(int index) { if (index >= 0) pendingScene = index; }

		static void ProcessPendingScene()
		{
			if (pendingScene < 0) return;
			int index = pendingScene;
			pendingScene = -1;
			KeyValuePair<string, Action> scene;
			if (!scenes.TryGetValue(index, out scene)) { Debug.LogError("Scene " + index + " is not in the scene table"); return; }
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null && !go.keep) DestroyNow(go);
			activeScene = new Scene(index);
			deferred++;
			try { scene.Value(); }
			catch (Exception e) { Debug.LogError(e); }
			finally { deferred--; }
			foreach (GameObject go in objects.ToArray()) SyncObject(go);
		}

		// ---- lifecycle ----

		static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
				if (go.Live && go.activeInHierarchy)
					foreach (Component c in go.components) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}

		internal static void SyncTree(GameObject go)
		{
			SyncObject(go);
			foreach (Transform child in go.transform.children.ToArray()) SyncTree(child.go);
		}

		internal static void SyncObject(GameObject go)
		{
			if (deferred > 0 || !go.Live) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				if (!mb.awoken && go.activeInHierarchy) { mb.awoken = true; Send(mb, "Awake"); }
				bool on = mb.awoken && !mb.destroyed && mb.enabledFlag && go.activeInHierarchy;
				if (on && !mb.isOn) { mb.isOn = true; Send(mb, "OnEnable"); }
				else if (!on && mb.isOn)
				{
					mb.isOn = false;
					if (!go.activeInHierarchy) routines.RemoveAll(r => r.owner == (object)mb);
					Send(mb, "OnDisable");
				}
			}
		}

		static void SendAll(GameObject go, string message)
		{
			if (!go.Live) return;
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour && !c.destroyed) Send((MonoBehaviour)c, message);
		}

		static void Send(MonoBehaviour mb, string message)
		{
			MethodInfo m = FindMethod(mb.GetType(), message, 0);
			if (m != null) Call(mb, m, null);
		}

		static object Call(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
			return null;
		}

		internal static object Invoke(MonoBehaviour mb, string method, object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), method, args == null ? 0 : args.Length);
			if (m == null) { Debug.LogError("No method " + method + " on " + mb.GetType().Name); return null; }
			return Call(mb, m, args);
		}

		static MethodInfo FindMethod(Type type, string name, int paramCount)
		{
			string key = type.FullName + ":" + name + ":" + paramCount;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == paramCount && !m.IsGenericMethodDefinition) { found = m; break; }
			methods[key] = found;
			return found;
		}

		static void RunGUI(EventType type)
		{
			foreach (MonoBehaviour mb in Running())
			{
				if (!mb.isOn || mb.destroyed) continue;
				MethodInfo m = FindMethod(mb.GetType(), "OnGUI", 0);
				if (m == null) continue;
				Event.current = new Event { type = type, keyCode = type == EventType.KeyDown ? frameKey : KeyCode.None };
				GUI.BeginCall();
				Call(mb, m, null);
			}
			Event.current = new Event();
		}

		// ---- coroutines and invokes ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method = null)
		{
			if (routine == null) return null;
			if (mb.go == null || !mb.go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!"); return null; }
			Coroutine co = new Coroutine { owner = mb, routine = routine, method = method };
			if (Step(co)) routines.Add(co);
			return co;
		}

		internal static void StopCoroutine(MonoBehaviour mb, string method)
		{
			routines.RemoveAll(r => r.owner == (object)mb && r.method == method);
		}

		static bool Step(Coroutine co)
		{
			try { if (!co.routine.MoveNext()) return false; }
			catch (Exception e) { Debug.LogError(e); return false; }
			object y = co.routine.Current;
			co.yieldFrame = frameCount;
			co.www = y as WWW;
			// Only WaitForSeconds and WWW hold a routine back. Any other yielded value resumes it
			// on the next frame, including a yielded Coroutine, whereas Unity waits for that
			// coroutine to finish.
			co.resumeAt = y is WaitForSeconds ? time + ((WaitForSeconds)y).seconds : 0;
			return true;
		}

		static void StepCoroutines()
		{
			foreach (Coroutine co in routines.ToArray())
			{
				if (!routines.Contains(co)) continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { routines.Remove(co); continue; }
				if (co.yieldFrame == frameCount || time < co.resumeAt || (co.www != null && !co.www.isDone)) continue;
				if (!Step(co)) routines.Remove(co);
			}
		}

		internal static void InvokeRepeating(MonoBehaviour mb, string method, float delay, float rate)
		{
			repeaters.Add(new Repeater { owner = mb, method = method, next = time + delay, rate = rate });
		}

		// ---- destroy and clone ----

		internal static void QueueDestroy(Object obj)
		{
			if ((object)obj != null && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = obj as Component;
				if (c is Transform) { go = c.gameObject; }
				else
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.isOn) { mb.isOn = false; Send(mb, "OnDisable"); }
					if (mb != null && mb.awoken) Send(mb, "OnDestroy");
					obj.destroyed = true;
					if (c != null && c.go != null) c.go.components.Remove(c);
					return;
				}
			}
			List<GameObject> tree = new List<GameObject>();
			Collect(go, tree);
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.isOn) { mb.isOn = false; Send(mb, "OnDisable"); }
				}
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.awoken) Send(mb, "OnDestroy");
				}
			foreach (GameObject g in tree)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			go.transform.SetParent(null);
			objects.RemoveAll(o => o.destroyed);
			routines.RemoveAll(r => r.owner.destroyed);
		}

		static void Collect(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.children.ToArray()) Collect(child.go, list);
		}

		internal static Object Clone(Object original, Vector3? position)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) return original.ShallowCopy();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			deferred++;
			GameObject copy;
			try
			{
				copy = CloneTree(source, null, map);
				copy.name = source.name + "(Clone)";
				if (position.HasValue) copy.transform.position = position.Value;
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					if (!(pair.Key is MonoBehaviour)) continue;
					// Only public, writable, non-[NonSerialized] instance fields of scripts are
					// copied. Unity also copies private fields marked [SerializeField].
					foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
						if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
				}
			}
			finally { deferred--; }
			SyncTree(copy);
			return original is Component ? map[original] : copy;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.activeSelfFlag = source.activeSelfFlag;
			Transform t = copy.transform, s = source.transform;
			t.localPosition = s.localPosition; t.localScale = s.localScale; t.localEulerAngles = s.localEulerAngles;
			t.SetParent(parent);
			map[source] = copy;
			map[s] = t;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n;
				if (c is MonoBehaviour) { n = (Component)Activator.CreateInstance(c.GetType()); ((Behaviour)n).enabledFlag = ((Behaviour)c).enabledFlag; }
				else { n = (Component)c.ShallowCopy(); n.Cloned(); }
				n.go = copy;
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in s.children) CloneTree(child.go, t, map);
			return copy;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object to;
			if ((object)o != null) return map.TryGetValue(o, out to) ? to : o;
			Array array = value as Array;
			if (array != null)
			{
				array = (Array)array.Clone();
				for (int i = 0; i < array.Length; i++) if (array.GetValue(i) is Object) array.SetValue(Remap(array.GetValue(i), map), i);
				return array;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
	}
}
