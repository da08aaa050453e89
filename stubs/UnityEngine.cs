// Stand-in for the Unity engine: a plain scene of objects and components with only the members that
// the game calls. Nothing is rendered; the host program (example/) builds the scene, feeds input
// through Host and runs frames with Host.Frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Only queues the removal, which Host.Frame carries out after the frame's Updates and
		/// Invokes; OnDestroy is never called, unlike Unity.
		/// </summary>
		public static void Destroy(Object obj, float t = 0.0f)
		{
			Host.s_Destroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
		}

		public static Object Instantiate(Object original)
		{
			// Copies only the name, with (Clone) added, and the tag: no components or children,
			// unlike Unity, which copies the whole object. Anything but a GameObject throws
			// InvalidCastException.
			GameObject prefab = (GameObject)original;
			GameObject clone = new GameObject(prefab.name + "(Clone)");
			clone.tag = prefab.tag;
			return clone;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = (GameObject)Instantiate(original);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> s_Scene = new List<GameObject>();
		internal List<Component> m_Components = new List<Component>();
		private bool m_Active = true;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name) : this(name, true)
		{
		}

		// A prefab placeholder is not part of the scene.
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			if (inScene) {
				s_Scene.Add(this);
			}
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy {
			get { return m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// OnEnable and OnDisable are never called in this stub, unlike Unity; only Awake runs,
		/// once, for scripts that become active in the hierarchy.
		/// </summary>
		public void SetActive(bool value)
		{
			m_Active = value;
			if (activeInHierarchy) {
				foreach (MonoBehaviour behaviour in GetComponentsInChildren<MonoBehaviour>()) {
					if (behaviour.gameObject.activeInHierarchy) {
						behaviour.Wake();
					}
				}
			}
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in m_Components) {
				if (component is T) {
					return (T)component;
				}
			}
			return null;
		}

		public List<T> GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component component in m_Components) {
				if (component is T) {
					found.Add((T)component);
				}
			}
			foreach (Transform child in transform.m_Children) {
				found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			}
			return found;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			m_Components.Add(component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null && activeInHierarchy) {
				behaviour.Wake();
			}
			return component;
		}

		public void SendMessage(string methodName)
		{
			if (!Call(methodName)) {
				Debug.Log("SendMessage " + methodName + " has no receiver!");
			}
		}

		// Calls the method on each script of this object that has it; false when none has.
		internal bool Call(string methodName)
		{
			bool received = false;
			foreach (Component component in m_Components.ToArray()) {
				MonoBehaviour behaviour = component as MonoBehaviour;
				received |= behaviour != null && behaviour.Call(methodName);
			}
			return received;
		}

		/// <summary>
		/// Only roots are matched by the first name, and inactive objects are found too. Unity
		/// returns only active objects and, for a name without a slash, searches the whole scene.
		/// </summary>
		public static GameObject Find(string name)
		{
			string[] names = name.Split('/');
			foreach (GameObject root in s_Scene) {
				if (root.transform.parent == null && root.name == names[0]) {
					Transform found = root.transform;
					for (int i = 1; i < names.Length && found != null; i++) {
						found = found.FindChild(names[i]);
					}
					if (found != null) {
						return found.gameObject;
					}
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array in this stub, unlike Unity, which
			// throws.
			return s_Scene.FindAll(delegate(GameObject obj) { return obj.tag == tag && obj.activeInHierarchy; }).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public virtual Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public void SendMessage(string methodName)
		{
			gameObject.SendMessage(methodName);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		private static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		private bool m_Awoken;
		internal bool m_Started;

		// Runs Awake once, the first time the object is active.
		internal void Wake()
		{
			if (!m_Awoken) {
				m_Awoken = true;
				Call("Awake");
			}
		}

		// Calls a script method by name, private ones too; false when the script has none.
		internal bool Call(string methodName)
		{
			string key = GetType().FullName + "." + methodName;
			MethodInfo method;
			if (!s_Methods.TryGetValue(key, out method)) {
				for (Type type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType) {
					method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				s_Methods[key] = method;
			}
			if (method == null) {
				return false;
			}
			method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
			return true;
		}

		public void Invoke(string methodName, float time)
		{
			Host.s_Invokes.Add(new KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>(Time.time + time, new KeyValuePair<MonoBehaviour, string>(this, methodName)));
		}
	}

	public class Transform : Component
	{
		internal List<Transform> m_Children = new List<Transform>();
		private Transform m_Parent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;

		public override Transform transform { get { return this; } }

		public Transform parent {
			get { return m_Parent; }
			set {
				if (m_Parent != null) {
					m_Parent.m_Children.Remove(this);
				}
				m_Parent = value;
				if (value != null) {
					value.m_Children.Add(this);
				}
			}
		}

		// Positions add up along the parents; rotation and scale do not move children here.
		public Vector3 position {
			get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
			set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
		}

		public Quaternion localRotation {
			get { return new Quaternion(eulerAngles); }
			set { eulerAngles = value.eulerAngles; }
		}

		/// <summary>
		/// The local rotation, with parents ignored, unlike Unity's world rotation.
		/// </summary>
		public Quaternion rotation {
			get { return localRotation; }
			set { localRotation = value; }
		}

		public Transform FindChild(string name)
		{
			return m_Children.Find(delegate(Transform child) { return child.gameObject.name == name; });
		}

		public void LookAt(Transform target)
		{
			Vector3 d = target.position - position;
			eulerAngles = new Vector3((float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
		}
	}

	public class Material
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class TrailRenderer : Renderer
	{
	}

	public class Light : Behaviour
	{
		public float intensity = 1.0f;
	}

	public class Camera : Behaviour
	{
		// A plain projection: the screen's centre is the camera's axis, 100 px a world unit.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return new Vector3((position.x - Screen.width / 2) / 100.0f, (position.y - Screen.height / 2) / 100.0f, position.z);
		}
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			return (ScriptableObject)Activator.CreateInstance(type);
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	// A blank clip: one second of silence.
	public class AudioClip : Object
	{
		public float length = 1.0f;
	}

	/// <summary>
	/// A MonoBehaviour in this stub, unlike Unity's AudioSource, so Host.Frame runs its Update to
	/// advance time and end clips that don't loop.
	/// </summary>
	public class AudioSource : MonoBehaviour
	{
		public AudioClip clip;
		public float volume = 1.0f;
		public float pitch = 1.0f;
		public bool loop;
		public float time;
		private bool m_Playing;
		private bool m_Paused;

		public bool isPlaying { get { return m_Playing && !m_Paused; } }

		public void Play()
		{
			time = 0;
			m_Playing = true;
			m_Paused = false;
		}

		public void Stop()
		{
			m_Playing = false;
		}

		public void Pause()
		{
			m_Paused = true;
		}

		public void UnPause()
		{
			m_Paused = false;
		}

		void Update()
		{
			if (!isPlaying) {
				return;
			}
			time += Time.deltaTime * pitch;
			if (time >= clip.length) {
				if (loop) {
					time -= clip.length;
				} else {
					m_Playing = false;
				}
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	// Holds its Euler angles; enough for the scene's rotations.
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public Quaternion(Vector3 eulerAngles)
		{
			this.eulerAngles = eulerAngles;
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a = 1.0f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None,
		Escape,
		Space,
		Return,
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return Host.s_Touch.position; } }

		/// <summary>
		/// The index is ignored, since there is one touch, unlike Unity's list with one touch per
		/// finger.
		/// </summary>
		public static Touch GetTouch(int index)
		{
			return Host.s_Touch;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return Host.s_Touching && Host.s_Touch.phase == TouchPhase.Began;
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return Host.s_KeyUp == key;
		}
	}

	public static class Screen
	{
		public static int width { get { return 480; } }
		public static int height { get { return 800; } }
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at 1/60 s, unlike Unity's measured frame time; Time.time grows by it once per
		/// Host.Frame.
		/// </summary>
		public static float deltaTime { get { return 1.0f / 60.0f; } }
		public static float time { get; internal set; }
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 1, and again by Host.Reset, so runs repeat, unlike Unity, whose seed differs
		/// per run.
		/// </summary>
		internal static System.Random s_Random = new System.Random(1);
		public static float value { get { return (float)s_Random.NextDouble(); } }
	}

	public static class Mathf
	{
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static float Clamp01(float value) { return Math.Max(0.0f, Math.Min(1.0f, value)); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return Host.DebugBuild; } }

		public static void Log(object message)
		{
			Host.Log.Add(message.ToString());
		}
	}

	// Immediate-mode GUI: each call is recorded as drawn; a button answers the host's click on its
	// caption, a text field takes the host's typed text.
	public static class GUI
	{
		/// <summary>
		/// Matched by caption, not by position: when two buttons in one pass share a caption, the
		/// first drawn takes the click.
		/// </summary>
		public static bool Button(Rect position, string text)
		{
			Host.Drawn.Add("[" + text + "]");
			if (Host.s_Click == text) {
				Host.s_Click = null;
				return true;
			}
			return false;
		}

		public static void Label(Rect position, string text)
		{
			Host.Drawn.Add(text);
		}

		public static string TextField(Rect position, string text)
		{
			if (Host.s_Typed != null) {
				text = Host.s_Typed;
				Host.s_Typed = null;
			}
			Host.Drawn.Add("<" + text + ">");
			return text;
		}
	}

	public static class Resources
	{
		// Text (.txt) and data (.json) assets are read from the Resources folder beside the
		// program; anything else (prefabs, sounds) is a blank placeholder.
		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		/// <summary>
		/// A missing path still returns an object, either a blank clip or a prefab placeholder,
		/// unlike Unity, which returns null.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string name = Path.GetFileName(path);
			if (typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance) && File.Exists(file + ".json")) {
				ScriptableObject asset = ScriptableObject.CreateInstance(systemTypeInstance);
				JsonUtility.FromJsonOverwrite(File.ReadAllText(file + ".json"), asset);
				asset.name = name;
				return asset;
			}
			if (File.Exists(file + ".txt")) {
				TextAsset text = new TextAsset();
				text.name = name;
				text.text = File.ReadAllText(file + ".txt");
				return text;
			}
			if (systemTypeInstance == typeof(AudioClip)) {
				AudioClip clip = new AudioClip();
				clip.name = name;
				return clip;
			}
			// A prefab placeholder carries its folder's name as its tag.
			GameObject prefab = new GameObject(name, false);
			prefab.tag = Path.GetFileName(Path.GetDirectoryName(path));
			return prefab;
		}

		public static void UnloadUnusedAssets()
		{
		}
	}

	public static class JsonUtility
	{
		// Fills the public and [SerializeField] fields named in the JSON.
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			using (JsonDocument document = JsonDocument.Parse(json)) {
				Read(document.RootElement, objectToOverwrite.GetType(), objectToOverwrite);
			}
		}

		private static object Read(JsonElement element, Type type, object into)
		{
			if (type.IsPrimitive || type == typeof(string)) {
				return element.Deserialize(type);
			}
			if (type.IsArray) {
				Array array = Array.CreateInstance(type.GetElementType(), element.GetArrayLength());
				int i = 0;
				foreach (JsonElement item in element.EnumerateArray()) {
					array.SetValue(Read(item, type.GetElementType(), null), i++);
				}
				return array;
			}
			object obj = into ?? Activator.CreateInstance(type);
			foreach (JsonProperty property in element.EnumerateObject()) {
				// Any instance field of that name is filled, private ones without [SerializeField]
				// too, unlike Unity.
				FieldInfo field = type.GetField(property.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (field != null) {
					field.SetValue(obj, Read(property.Value, field.FieldType, null));
				}
			}
			return obj;
		}
	}

	// Kept in one JSON file, Host.PrefsPath.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> s_Prefs;

		private static Dictionary<string, string> Prefs {
			get {
				if (s_Prefs == null) {
					s_Prefs = File.Exists(Host.PrefsPath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Host.PrefsPath)) : new Dictionary<string, string>();
				}
				return s_Prefs;
			}
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return Prefs.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Prefs[key] = value;
		}

		public static void Save()
		{
			File.WriteAllText(Host.PrefsPath, JsonSerializer.Serialize(Prefs));
		}
	}

	/// <summary>
	/// The host program's side of the engine: input, frames, and what was drawn and logged.
	/// </summary>
	public static class Host
	{
		public static bool DebugBuild;
		public static string PrefsPath = "PlayerPrefs.json";
		public static List<string> Drawn = new List<string>();
		public static List<string> Log = new List<string>();
		internal static List<KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>> s_Invokes = new List<KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>>();
		internal static List<KeyValuePair<float, Object>> s_Destroys = new List<KeyValuePair<float, Object>>();
		internal static Touch s_Touch;
		internal static bool s_Touching;
		internal static GameObject s_PointerTarget;
		internal static KeyCode s_KeyUp;
		internal static string s_Click;
		internal static string s_Typed;

		/// <summary>
		/// The caption of a click that no button took in the last frame, else null.
		/// </summary>
		public static string MissedClick;

		/// <summary>
		/// Empties the scene and restarts time, as a new run of the program.
		/// </summary>
		public static void Reset()
		{
			GameObject.s_Scene.Clear();
			s_Invokes.Clear();
			s_Destroys.Clear();
			Log.Clear();
			Drawn.Clear();
			Time.time = 0;
			Random.s_Random = new System.Random(1);
			PlayerPrefs.s_Prefs = null;
			s_Touching = false;
		}

		/// <summary>
		/// One touch (and mouse) state for the next frame: Began presses target, Moved drags,
		/// Ended releases.
		/// </summary>
		public static void Pointer(GameObject target, TouchPhase phase, Vector2 position)
		{
			s_Touch.deltaPosition = phase == TouchPhase.Moved ? new Vector2(position.x - s_Touch.position.x, position.y - s_Touch.position.y) : new Vector2(0, 0);
			s_Touch.position = position;
			s_Touch.phase = phase;
			s_Touching = true;
			s_PointerTarget = target;
		}

		public static void Key(KeyCode key)
		{
			s_KeyUp = key;
		}

		public static void Click(string caption)
		{
			s_Click = caption;
		}

		public static void Type(string text)
		{
			s_Typed = text;
		}

		/// <summary>
		/// OnGUI runs once per frame in this stub, after Start, Update, due Invokes and due
		/// Destroys, while Unity may call it several times a frame.
		/// </summary>
		public static void Frame()
		{
			Time.time += Time.deltaTime;
			if (s_Touching && s_PointerTarget != null && s_PointerTarget.activeInHierarchy) {
				s_PointerTarget.Call(s_Touch.phase == TouchPhase.Began ? "OnMouseDown" : s_Touch.phase == TouchPhase.Moved ? "OnMouseDrag" : "OnMouseUp");
			}
			List<MonoBehaviour> active = ActiveBehaviours();
			foreach (MonoBehaviour behaviour in active) {
				if (!behaviour.m_Started) {
					behaviour.m_Started = true;
					behaviour.Call("Start");
				}
			}
			foreach (MonoBehaviour behaviour in active) {
				if (behaviour.gameObject.m_Components.Contains(behaviour)) {
					behaviour.Call("Update");
				}
			}
			for (int i = 0; i < s_Invokes.Count; i++) {
				if (s_Invokes[i].Key <= Time.time + 0.0001f) {
					KeyValuePair<MonoBehaviour, string> call = s_Invokes[i].Value;
					s_Invokes.RemoveAt(i--);
					call.Key.Call(call.Value);
				}
			}
			for (int i = 0; i < s_Destroys.Count; i++) {
				if (s_Destroys[i].Key <= Time.time + 0.0001f) {
					Object obj = s_Destroys[i].Value;
					s_Destroys.RemoveAt(i--);
					Remove(obj);
				}
			}
			Drawn.Clear();
			foreach (MonoBehaviour behaviour in ActiveBehaviours()) {
				behaviour.Call("OnGUI");
			}
			MissedClick = s_Click;
			s_Click = null;
			s_Typed = null;
			s_KeyUp = KeyCode.None;
			if (s_Touch.phase == TouchPhase.Ended) {
				s_Touching = false;
			}
		}

		private static List<MonoBehaviour> ActiveBehaviours()
		{
			List<MonoBehaviour> active = new List<MonoBehaviour>();
			foreach (GameObject obj in GameObject.s_Scene) {
				if (obj.activeInHierarchy) {
					foreach (Component component in obj.m_Components) {
						MonoBehaviour behaviour = component as MonoBehaviour;
						if (behaviour != null && behaviour.enabled) {
							active.Add(behaviour);
						}
					}
				}
			}
			return active;
		}

		private static void Remove(Object obj)
		{
			Component component = obj as Component;
			if (component != null) {
				component.gameObject.m_Components.Remove(component);
				return;
			}
			GameObject gameObject = (GameObject)obj;
			foreach (Transform child in gameObject.transform.m_Children.ToArray()) {
				Remove(child.gameObject);
			}
			gameObject.transform.parent = null;
			GameObject.s_Scene.Remove(gameObject);
		}
	}
}
