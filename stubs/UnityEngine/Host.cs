// Plain stand-in for the Unity engine, written here from what the game's scripts call:
// the host-facing part (used by the Player and the tests) and the engine's loop behind it:
// the object registry, loading levels, the frame (Start, mouse events, Update, Invoke,
// coroutines, OnGUI, Destroy, LoadLevel), taps and typing, and the screen listing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>Set by the Player: builds level n's objects (Awake comes after it, for all of them).</summary>
		public static Action<int> BuildLevel;
		/// <summary>Resources.Load's table; keys in any letter case. GameObjects in it are prefabs, not scene objects.</summary>
		public static Dictionary<string, Object> Assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		/// <summary>The PlayerPrefs file.</summary>
		public static string PrefsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".poker-client-prefs");
		/// <summary>Where print, Debug.Log, exceptions and the devices (OpenURL, sounds, particles) write.</summary>
		public static TextWriter Out = Console.Out;

		public static int LoadedLevel { get; private set; } = -1;
		/// <summary>Set once Application.Quit took effect (OnApplicationQuit sent to the scripts).</summary>
		public static bool QuitRequested { get; private set; }
		/// <summary>The GUI controls drawn in the last frame.</summary>
		public static List<GuiControl> LastGui { get; private set; } = new List<GuiControl>();

		internal static int frameCount;
		static readonly List<GameObject> sceneObjects = new List<GameObject>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly Queue<object> input = new Queue<object>();
		static readonly object logGate = new object();
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static double lastFrameTime = -1;
		static int pendingLevel = -1;
		static bool quitPending, running, building;
		static GameObject hovered;

		static Host()
		{
			// Like Unity, an exception on a script's worker thread is printed and the game goes on.
			try { ExceptionHandling.SetUnhandledExceptionHandler(e => { LogException(e); return true; }); }
			catch (InvalidOperationException) { }
		}

		// ---- host-facing part ----

		/// <summary>
		/// Loads level n now: destroys all but DontDestroyOnLoad objects, calls BuildLevel(n), then
		/// Awake (and OnEnable) on every new component of an active object, in creation order.
		/// </summary>
		public static void LoadLevel(int n)
		{
			SweepAssets();
			foreach (GameObject gameObject in sceneObjects.ToArray())
				if (!gameObject.destroyed && !gameObject.transform.root.gameObject.keepOnLoad) DestroyNow(gameObject);
			LoadedLevel = n;
			pendingLevel = -1;
			hovered = null;
			GUI.focus = null;
			Time.time = (float)clock.Elapsed.TotalSeconds;
			bool wasRunning = running;
			running = building = true;
			try { BuildLevel?.Invoke(n); }
			finally { building = false; }
			try
			{
				SweepAssets();
				AwakePending();
			}
			finally { running = wasRunning; }
		}

		/// <summary>
		/// Runs one frame: Start for new scripts, the frame's tap (OnMouseDown/OnMouseOver, and
		/// OnMouseExit a frame later), Update, Invoke/InvokeRepeating, coroutines, OnGUI with the
		/// frame's tap or typing, then Destroy, Application.Quit and Application.LoadLevel.
		/// </summary>
		public static void Frame()
		{
			running = true;
			try
			{
				double now = clock.Elapsed.TotalSeconds;
				Time.deltaTime = lastFrameTime < 0 ? 0f : (float)(now - lastFrameTime);
				Time.time = (float)now;
				lastFrameTime = now;
				SweepAssets();
				AwakePending();
				Vector2? tap = null;
				string typed = null;
				TakeInput(ref tap, ref typed);
				if (tap.HasValue) Input.current = new Touch { fingerId = 0, position = tap.Value, phase = TouchPhase.Began, tapCount = 1 };
				RunStarts();
				MouseEvents(tap);
				SendToAll("Update");
				RunInvokes();
				RunCoroutines();
				GUI.BeginFrame(tap.HasValue ? new Vector2(tap.Value.x, UnityEngine.Screen.height - tap.Value.y) : null, typed);
				SendToAll("OnGUI");
				LastGui = GUI.EndFrame();
				EndOfFrame();
			}
			finally
			{
				Input.current = null;
				running = false;
				frameCount++;
			}
		}

		/// <summary>Runs frames for that long, about 30 a second (at least one).</summary>
		public static void Wait(float seconds)
		{
			var watch = Stopwatch.StartNew();
			int frames = 0;
			do
			{
				Frame();
				frames++;
				if (QuitRequested) return;
				double sleep = frames / 30.0 - watch.Elapsed.TotalSeconds;
				if (sleep > 0) Thread.Sleep(TimeSpan.FromSeconds(Math.Min(sleep, Math.Max(0, seconds - watch.Elapsed.TotalSeconds))));
			}
			while (watch.Elapsed.TotalSeconds < seconds);
		}

		/// <summary>Queues a tap at a screen point (origin bottom left, y up) for a coming frame; one tap a frame.</summary>
		public static void Tap(float x, float y)
		{
			lock (input) input.Enqueue(new Vector2(x, y));
		}

		/// <summary>
		/// Taps the centre of the GUI control of the last frame with that name, else of the active
		/// object of that name whose collider (else renderer) is enabled, seen from Camera.main.
		/// </summary>
		public static bool Tap(string name)
		{
			foreach (GuiControl control in LastGui)
				if (control.Name == name)
				{
					Tap(control.Rect.x + control.Rect.width / 2f, UnityEngine.Screen.height - (control.Rect.y + control.Rect.height / 2f));
					return true;
				}
			GameObject target = null;
			foreach (GameObject candidate in SceneObjects())
			{
				if (candidate.name != name || !candidate.activeInHierarchy) continue;
				if (HasEnabledCollider(candidate)) { target = candidate; break; }
				if (target is null && candidate.renderer is Renderer shown && shown.enabled) target = candidate;
			}
			if (target is null) return false;
			Vector3 point = ScreenPointOf(target.transform.position);
			Tap(point.x, point.y);
			return true;
		}

		/// <summary>Queues text for the text field that has the keyboard, in a frame after any queued tap.</summary>
		public static void Type(string text)
		{
			lock (input) input.Enqueue(text ?? string.Empty);
		}

		/// <summary>
		/// The screen listing, one line each: enabled cameras, active objects whose renderer is on
		/// (TextMesh objects as their text, when not empty), and the last frame's GUI controls.
		/// </summary>
		public static string Screen()
		{
			var listing = new StringBuilder();
			Camera main = Camera.main;
			foreach (GameObject shown in SceneObjects())
			{
				Camera camera = shown.camera;
				if (shown.activeInHierarchy && camera is not null && camera.enabled)
					listing.Append("camera \"").Append(shown.name).Append("\" at ").Append(Format(shown.transform.position))
						.Append(" size ").Append(Format(camera.orthographicSize)).Append(" depth ").Append(Format(camera.depth))
						.Append(ReferenceEquals(camera, main) ? " main" : string.Empty).Append('\n');
			}
			foreach (GameObject shown in SceneObjects())
			{
				if (!shown.activeInHierarchy || shown.renderer is not Renderer renderer || !renderer.enabled) continue;
				Vector3 position = shown.transform.position;
				string where = " at " + Format(position) + (main is null ? string.Empty : " screen " + Format((Vector2)main.WorldToScreenPoint(position)));
				TextMesh text = shown.GetComponent<TextMesh>();
				if (text is not null)
				{
					if (!string.IsNullOrEmpty(text.text)) listing.Append("text \"").Append(shown.name).Append('"').Append(where).Append(" \"").Append(Escape(text.text)).Append("\"\n");
					continue;
				}
				listing.Append("object \"").Append(shown.name).Append('"').Append(where).Append(" size ").Append(Format(shown.transform.lossyScale))
					.Append(" texture \"").Append(renderer.TextureShown?.name ?? string.Empty).Append('"')
					.Append(HasEnabledCollider(shown) ? " collider" : string.Empty).Append('\n');
			}
			foreach (GuiControl control in LastGui) listing.Append(control).Append('\n');
			return listing.ToString();
		}

		/// <summary>
		/// Forgets every object (also DontDestroyOnLoad ones; not the assets), queued input,
		/// coroutines, invokes, the keyboard focus, pending loads and the clock. Assets and BuildLevel stay.
		/// </summary>
		public static void Reset()
		{
			SweepAssets();
			foreach (GameObject gameObject in sceneObjects.ToArray()) DestroyNow(gameObject);
			sceneObjects.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			invokes.Clear();
			lock (input) input.Clear();
			GUI.Forget();
			PlayerPrefs.Forget();
			LastGui = new List<GuiControl>();
			LoadedLevel = pendingLevel = -1;
			quitPending = QuitRequested = false;
			hovered = null;
			Input.current = null;
			clock.Restart();
			lastFrameTime = -1;
			Time.time = Time.deltaTime = 0f;
		}

		// ---- log ----

		internal static void Log(string message)
		{
			lock (logGate) Out.WriteLine(message);
		}

		/// <summary>Prints the exception with its stack trace, less the engine's own frames.</summary>
		internal static void LogException(Exception e)
		{
			var text = new StringBuilder(e.GetType().Name + ": " + e.Message);
			foreach (string frame in (e.StackTrace ?? string.Empty).Split('\n'))
				if (frame.Length > 0 && !frame.Contains(" UnityEngine.")) text.Append('\n').Append(frame.TrimEnd('\r'));
			Log(text.ToString());
		}

		internal static string Format(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);
		internal static string Format(Vector2 v) => "(" + Format(v.x) + ", " + Format(v.y) + ")";
		internal static string Format(Vector3 v) => "(" + Format(v.x) + ", " + Format(v.y) + ", " + Format(v.z) + ")";
		internal static string Escape(string text) => text.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r");

		// ---- object registry ----

		internal static void Register(GameObject gameObject) => sceneObjects.Add(gameObject);

		internal static List<GameObject> SceneObjects() => new List<GameObject>(sceneObjects);

		internal static GameObject Find(string name)
		{
			foreach (GameObject gameObject in sceneObjects)
				if (gameObject.name == name && !gameObject.destroyed && gameObject.activeInHierarchy) return gameObject;
			return null;
		}

		internal static Camera MainCamera()
		{
			foreach (GameObject gameObject in sceneObjects)
				if (gameObject.tag == "MainCamera" && gameObject.activeInHierarchy && gameObject.camera is Camera camera && camera.enabled) return camera;
			return null;
		}

		/// <summary>GameObjects in Assets (and their children) are prefabs: taken out of the scene.</summary>
		internal static void SweepAssets()
		{
			if (Assets is null) return;
			foreach (Object asset in Assets.Values)
			{
				GameObject prefab = asset as GameObject ?? (asset as Component)?.gameObject;
				if (prefab is not null && !prefab.isAsset) MarkAsset(prefab);
			}
		}

		static void MarkAsset(GameObject prefab)
		{
			prefab.isAsset = true;
			sceneObjects.Remove(prefab);
			foreach (Transform child in prefab.transform.children) MarkAsset(child.gameObject);
		}

		static bool HasEnabledCollider(GameObject gameObject)
		{
			foreach (Component component in gameObject.components)
				if (component is Collider collider && collider.enabled) return true;
			return false;
		}

		static Vector3 ScreenPointOf(Vector3 world)
		{
			Camera camera = Camera.main;
			if (camera is null)
				foreach (GameObject gameObject in sceneObjects)
					if (gameObject.activeInHierarchy && gameObject.camera is Camera other && other.enabled) { camera = other; break; }
			return camera is null ? new Vector3(world.x + UnityEngine.Screen.width / 2f, world.y + UnityEngine.Screen.height / 2f, 0f) : camera.WorldToScreenPoint(world);
		}

		// ---- life cycle ----

		/// <summary>Awake now for a script added while scripts run; otherwise with the next level load or frame.</summary>
		internal static void ComponentAdded(Component component)
		{
			if (component is MonoBehaviour script && running && !building && !component.gameObject.isAsset && component.gameObject.activeInHierarchy)
				Awake(script);
		}

		internal static void Activated(GameObject gameObject)
		{
			if (running && !building && !gameObject.isAsset && gameObject.activeInHierarchy) AwakeTree(gameObject);
		}

		static void Awake(MonoBehaviour script)
		{
			if (script.awoken) return;
			script.awoken = true;
			script.Send("Awake");
			if (script.enabled && !script.destroyed) script.Send("OnEnable");
		}

		static void AwakeTree(GameObject gameObject)
		{
			foreach (Component component in gameObject.components.ToArray())
				if (component is MonoBehaviour script) Awake(script);
			foreach (Transform child in gameObject.transform.children.ToArray())
				if (child.gameObject.activeSelf) AwakeTree(child.gameObject);
		}

		static void AwakePending()
		{
			foreach (GameObject gameObject in sceneObjects.ToArray())
				if (!gameObject.destroyed && !gameObject.isAsset && gameObject.activeInHierarchy)
					foreach (Component component in gameObject.components.ToArray())
						if (component is MonoBehaviour script) Awake(script);
		}

		static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (GameObject gameObject in sceneObjects.ToArray())
					foreach (Component component in gameObject.components.ToArray())
						if (component is MonoBehaviour script && script.awoken && !script.started && script.enabled && !script.destroyed && gameObject.activeInHierarchy)
						{
							script.started = any = true;
							script.Send("Start");
						}
			}
		}

		static void SendToAll(string message)
		{
			foreach (GameObject gameObject in sceneObjects.ToArray())
				foreach (Component component in gameObject.components.ToArray())
					if (component is MonoBehaviour script && script.started && script.enabled && !script.destroyed && gameObject.activeInHierarchy)
						script.Send(message);
		}

		static void SendToObject(GameObject gameObject, string message)
		{
			foreach (Component component in gameObject.components.ToArray())
				if (component is MonoBehaviour script && !script.destroyed) script.Send(message);
		}

		static void TakeInput(ref Vector2? tap, ref string typed)
		{
			lock (input)
			{
				if (input.Count > 0 && input.Peek() is Vector2 point)
				{
					input.Dequeue();
					tap = point;
					return;
				}
				var text = new StringBuilder();
				while (input.Count > 0 && input.Peek() is string) text.Append((string)input.Dequeue());
				if (text.Length > 0) typed = text.ToString();
			}
		}

		/// <summary>OnMouseDown and OnMouseOver to the nearest collider under the tap, OnMouseExit when the touch is gone.</summary>
		static void MouseEvents(Vector2? tap)
		{
			GameObject hit = null;
			Camera camera = Camera.main;
			if (tap.HasValue && camera is not null && Physics.Raycast(camera.ScreenPointToRay(tap.Value), out RaycastHit hitInfo, float.PositiveInfinity))
				hit = hitInfo.collider.gameObject;
			if (hovered is not null && !ReferenceEquals(hovered, hit) && !hovered.destroyed) SendToObject(hovered, "OnMouseExit");
			hovered = hit;
			if (hit is null) return;
			SendToObject(hit, "OnMouseDown");
			SendToObject(hit, "OnMouseOver");
		}

		static void EndOfFrame()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] doomed = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object target in doomed)
				{
					if (target is GameObject gameObject) DestroyNow(gameObject);
					else if (target is Component component && component is not Transform)
					{
						component.gameObject?.components.Remove(component);
						component.destroyed = true;
					}
					else if (target is not Transform) target.destroyed = true;
				}
			}
			if (quitPending) Quit();
			if (pendingLevel >= 0) LoadLevel(pendingLevel);
		}

		static void DestroyNow(GameObject gameObject)
		{
			foreach (Transform child in gameObject.transform.children.ToArray()) DestroyNow(child.gameObject);
			gameObject.destroyed = true;
			foreach (Component component in gameObject.components) component.destroyed = true;
			gameObject.transform.SetParentKeepingLocal(null);
			sceneObjects.Remove(gameObject);
			if (ReferenceEquals(hovered, gameObject)) hovered = null;
		}

		internal static void QueueDestroy(Object target)
		{
			if (target is not null && !target.destroyed) destroyQueue.Add(target);
		}

		internal static void RequestLevel(int level) => pendingLevel = level;
		/// <summary>From a script: at the end of the frame; from the host (outside a frame): now.</summary>
		internal static void RequestQuit()
		{
			if (running) quitPending = true;
			else Quit();
		}

		static void Quit()
		{
			quitPending = false;
			if (QuitRequested) return;
			Log("Application.Quit");
			bool wasRunning = running;
			running = true;
			try
			{
				foreach (GameObject gameObject in sceneObjects.ToArray()) SendToObject(gameObject, "OnApplicationQuit");
			}
			finally { running = wasRunning; }
			QuitRequested = true;
		}

		// ---- Instantiate ----

		/// <summary>
		/// Copies a GameObject (of a component: its whole GameObject) with its children, components
		/// and their field values; references within the copied objects point to the copies. The
		/// copy is a scene object named "...(Clone)" and gets Awake now (Start before its first Update).
		/// </summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is Material material) return new Material(material);
			GameObject source = original as GameObject ?? (original as Component)?.gameObject
				?? throw new ArgumentException("Cannot instantiate a " + original.GetType().Name);
			var copies = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(source, null, copies);
			foreach (KeyValuePair<Object, Object> pair in copies)
				if (pair.Key is Component component && component is not Transform) CopyFields(component, (Component)pair.Value, copies);
			copy.name = source.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (running && !building && copy.activeInHierarchy) AwakeTree(copy);
			return original is Component ? copies[original] : copy;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> copies)
		{
			var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			copy.activeSelfValue = source.activeSelfValue;
			copies[source] = copy;
			copy.transform.SetParentKeepingLocal(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.localRotation = source.transform.localRotation;
			foreach (Component component in source.components)
			{
				if (component is Transform) { copies[component] = copy.transform; continue; }
				var twin = (Component)Activator.CreateInstance(component.GetType(), true);
				copy.Attach(twin);
				copies[component] = twin;
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, copy.transform, copies);
			return copy;
		}

		static void CopyFields(Component source, Component copy, Dictionary<Object, Object> copies)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
				foreach (FieldInfo field in type.GetFields(flags))
					if (!field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false)) field.SetValue(copy, Remap(field.GetValue(source), copies));
		}

		static object Remap(object value, Dictionary<Object, Object> copies)
		{
			if (value is Object reference) return copies.TryGetValue(reference, out Object copy) ? copy : value;
			if (value is Array array)
			{
				var copied = (Array)array.Clone();
				if (typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
					for (int i = 0; i < copied.Length; i++) copied.SetValue(Remap(copied.GetValue(i), copies), i);
				return copied;
			}
			return value;
		}

		// ---- coroutines and invokes ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var coroutine = new Coroutine(owner, routine);
			coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutine.done) continue;
				if (coroutine.owner.destroyed || coroutine.owner.gameObject is null || !coroutine.owner.gameObject.activeInHierarchy) coroutine.done = true;
				else if (coroutine.Ready) coroutine.Step();
			}
			coroutines.RemoveAll(coroutine => coroutine.done);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeatRate) =>
			invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, repeatRate = repeatRate });

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry entry in invokes)
				if (ReferenceEquals(entry.owner, owner) && (method is null || entry.method == method)) entry.cancelled = true;
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry entry in invokes.ToArray())
			{
				if (entry.cancelled || entry.owner.destroyed || Time.time < entry.time) continue;
				if (entry.repeatRate > 0f) entry.time += entry.repeatRate;
				else entry.cancelled = true;
				entry.owner.Send(entry.method);
			}
			invokes.RemoveAll(entry => entry.cancelled || entry.owner.destroyed);
		}
	}
}
