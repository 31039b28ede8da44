// Stand-in for the Unity engine (UnityEngine and its UI, Events, EventSystems and SceneManagement
// namespaces), so that the game's scripts run without Unity: only the members that they and the
// example host call, plain, with no renderer, no audio and no physics engine.
// Engine is the host's side of it: the objects of the scene, scene loading and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2();
		public float magnitude => (float)Math.Sqrt(x * x + y * y);
		/// <summary>
		/// A zero vector gives NaN components here, where Unity returns the zero vector for one too
		/// short to normalize.
		/// </summary>
		public Vector2 normalized => this / magnitude;
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		/// <summary>
		/// Any index other than 0 or 1 reads z here, where Unity throws for an index outside 0 to
		/// 2.
		/// </summary>
		public float this[int i] => i == 0 ? x : i == 1 ? y : z;
		public static float Distance(Vector3 a, Vector3 b) { Vector3 d = a - b; return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	// Only the identity rotation is ever built (new Quaternion()).
	public struct Quaternion { }

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1, 1);
		public static Color operator -(Color x, Color y) => new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
	}

	public static class Mathf
	{
		public static float Max(float a, float b) => Math.Max(a, b);
		public static float Min(float a, float b) => Math.Min(a, b);
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
		/// <summary>
		/// The result stays below max here, since NextDouble is under 1, while Unity's float Range
		/// can return max itself.
		/// </summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Time
	{
		public static float deltaTime, unscaledDeltaTime, timeScale = 1;
		public static int frameCount;
	}

	public static class Screen
	{
		public static int width = 800, height = 480;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseDown;
		/// <summary>
		/// Buttons other than 0 never read as pressed here, unlike Unity.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application
	{
		public static event Action quitting;
		/// <summary>
		/// Only the quitting event is raised here and nothing closes, unlike a Unity player, which
		/// shuts down.
		/// </summary>
		public static void Quit() => quitting?.Invoke();
	}

	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> keys;
		static Dictionary<string, string> Keys => keys ??= File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
		public static int GetInt(string key) => Keys.TryGetValue(key, out string v) ? int.Parse(v) : 0;
		public static float GetFloat(string key) => Keys.TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : 0;
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void DeleteAll() { keys = new Dictionary<string, string>(); File.Delete(file); }
		static void Set(string key, object value)
		{
			Keys[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
			File.WriteAllLines(file, Keys.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public class SerializeField : Attribute { }

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	public class Object
	{
		public string name;
		public override string ToString() => name;
		/// <summary>
		/// Only the object's own components are copied and its children are not cloned with it,
		/// unlike Unity's Instantiate, which copies the whole hierarchy.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object => Engine.Copy(original, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Copy(original, position);
		public static void Destroy(GameObject obj, float t = 0) => Engine.doomed.Add((obj, t));
		public static void DontDestroyOnLoad(GameObject target) => Engine.kept.Add(target);
		public static Object FindObjectOfType(Type type) => Engine.Live<Component>().FirstOrDefault(type.IsInstanceOfType);
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; internal set; } = true;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component, new() => (T)Take(new T());
		/// <summary>
		/// Names are matched whole here, with none of the path search through parents that Unity's
		/// Find does for names with slashes.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy && Engine.objects.Contains(this))
				Engine.Enable(this, value);
		}

		internal Component Take(Component component)
		{
			component.gameObject = this;
			if (component is Transform t)
			{
				components.Remove(transform);
				transform = t;
			}
			components.Add(component);
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken, started;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal Component Copy()
		{
			Component copy = (Component)MemberwiseClone();
			copy.awoken = copy.started = false;
			return copy;
		}
	}

	public class MonoBehaviour : Component
	{
		/// <summary>
		/// Unity returns a Coroutine handle from this call, and this one returns nothing.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForSecondsRealtime : WaitForSeconds
	{
		public WaitForSecondsRealtime(float time) : base(time) { }
	}

	// Rotations are Euler angles; a child's world angles add to its parent's (yaw, then pitch).
	public class Transform : Component
	{
		public Vector3 localPosition, localEulerAngles, localScale = new Vector3(1, 1, 1);
		public Transform parent;
		public Vector3 eulerAngles => parent == null ? localEulerAngles : parent.eulerAngles + localEulerAngles;
		public Vector3 up => Turn(new Vector3(0, 1, 0));
		public Vector3 right => Turn(new Vector3(1, 0, 0));

		public Vector3 position
		{
			// Parent scale plays no part in world position here, where Unity scales a child's
			// offset by its parents' localScale.
			get => parent == null ? localPosition : parent.position + parent.Turn(localPosition);
			set => localPosition = parent == null ? value : parent.Turn(value - parent.position, true);
		}

		public void Rotate(float x, float y, float z) => localEulerAngles += new Vector3(x, y, z);
		public void Translate(Vector3 translation) => position += Turn(translation);

		internal Vector3 Turn(Vector3 v, bool back = false)
		{
			Vector3 e = eulerAngles * (float)(back ? -Math.PI / 180 : Math.PI / 180);
			if (!back)
				v = Pitch(v, e.x);
			float cos = (float)Math.Cos(e.y), sin = (float)Math.Sin(e.y);
			v = new Vector3(v.x * cos + v.z * sin, v.y, v.z * cos - v.x * sin);
			return back ? Pitch(v, e.x) : v;
		}

		static Vector3 Pitch(Vector3 v, float a)
		{
			float cos = (float)Math.Cos(a), sin = (float)Math.Sin(a);
			return new Vector3(v.x, v.y * cos - v.z * sin, v.y * sin + v.z * cos);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta, anchoredPosition;
	}

	public class Camera : Component
	{
		// 60 degrees of vertical field of view.
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)Math.Tan(Math.PI / 6);
			Vector3 d = new Vector3((2 * position.x / Screen.width - 1) * tan * Screen.width / Screen.height, (2 * position.y / Screen.height - 1) * tan, 1);
			return new Ray(transform.position, transform.Turn(d));
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying;
		/// <summary>
		/// Here isPlaying stays true once set, because nothing ends the clip, while in Unity it
		/// turns false when playback stops.
		/// </summary>
		public void Play() => isPlaying = true;
	}

	public enum ForceMode { Impulse }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool freezeRotation;
		/// <summary>
		/// The force is added to velocity as it is, with no mass, and nothing here moves a body by
		/// its velocity, while Unity divides an impulse by mass and integrates the motion.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
	}

	// An axis-aligned box centred on its object.
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject => collider.gameObject;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

		public static void IgnoreCollision(Collider collider1, Collider collider2)
		{
			ignored.Add((collider1, collider2));
			ignored.Add((collider2, collider1));
		}

		// The nearest box that the ray enters; a box that holds the ray's origin is passed over.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (Collider c in Engine.Live<Collider>())
			{
				Vector3 p = c.transform.position;
				float near = 0, far = float.MaxValue;
				bool inside = true;
				for (int i = 0; i < 3; i++)
				{
					float o = ray.origin[i], d = ray.direction[i], lo = p[i] - c.size[i] / 2, hi = p[i] + c.size[i] / 2;
					inside &= o >= lo && o <= hi;
					if (d != 0)
					{
						near = Math.Max(near, Math.Min((lo - o) / d, (hi - o) / d));
						far = Math.Min(far, Math.Max((lo - o) / d, (hi - o) / d));
					}
					else if (o < lo || o > hi)
						far = -1;
				}
				if (!inside && near <= far && near < best)
				{
					best = near;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class AndroidJavaObject { }

	// There is no Android here: each static call is only logged.
	public class AndroidJavaClass : AndroidJavaObject
	{
		readonly string className;
		public AndroidJavaClass(string className) { this.className = className; }

		public T GetStatic<T>(string fieldName)
		{
			Debug.Log("Android " + className + "." + fieldName);
			return default(T);
		}

		public void CallStatic(string methodName, params object[] args) => Debug.Log("Android " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
	}

	public static class Resources
	{
		public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		/// <summary>
		/// A path with no prefab throws KeyNotFoundException here, where Unity's Resources.Load
		/// returns null.
		/// </summary>
		public static T Load<T>(string path) where T : Object => prefabs[path] as T ?? prefabs[path].GetComponent<T>();
	}

	// The host's side: the scene's objects, the build's scenes, and the frame loop.
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
		internal static readonly List<(GameObject go, float t)> doomed = new List<(GameObject, float)>();
		internal static string scene;
		internal static int load = -1;
		static readonly List<Routine> routines = new List<Routine>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator e;
			public float wait;
			public bool real;
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToList())
				Remove(go);
			kept.Clear();
			doomed.Clear();
			routines.Clear();
			touching.Clear();
			Physics.ignored.Clear();
			Resources.prefabs.Clear();
			scenes.Clear();
			load = -1;
			Time.timeScale = 1;
			Time.frameCount = 0;
			Screen.width = 800;
			Screen.height = 480;
		}

		// Everything but what DontDestroyOnLoad keeps goes; the scene is built, then woken.
		public static void Load(int index)
		{
			load = -1;
			foreach (GameObject go in objects.Where(o => o.transform.parent == null && !kept.Contains(o)).ToList())
				Remove(go);
			int first = objects.Count;
			scene = scenes[index].name;
			scenes[index].build();
			foreach (GameObject go in objects.Skip(first).Where(o => o.transform.parent == null && o.activeSelf).ToList())
				Enable(go, true);
		}

		public static void Frame(float seconds)
		{
			List<Routine> running = routines.ToList();
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.frameCount++;
			foreach (MonoBehaviour mb in Live<MonoBehaviour>())
				if (!mb.started && mb.gameObject.activeInHierarchy)
				{
					mb.started = true;
					Send(mb, "Start");
				}
			Contacts();
			foreach (MonoBehaviour mb in Live<MonoBehaviour>())
				if (mb.started && mb.gameObject.activeInHierarchy)
					Send(mb, "Update");
			foreach (Routine r in running)
				if (!objects.Contains(r.owner.gameObject) || !r.owner.gameObject.activeInHierarchy)
					routines.Remove(r);
				else if ((r.wait -= r.real ? seconds : Time.deltaTime) <= 0)
					Next(r);
			for (int i = doomed.Count - 1; i >= 0; i--)
			{
				doomed[i] = (doomed[i].go, doomed[i].t - Time.deltaTime);
				if (doomed[i].t <= 0)
				{
					Remove(doomed[i].go);
					doomed.RemoveAt(i);
				}
			}
			Input.mouseDown = false;
			if (load >= 0)
				Load(load);
		}

		public static List<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

		internal static T Copy<T>(T original, Vector3? position) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			GameObject go = new GameObject(source.name + "(Clone)") { tag = source.tag, activeSelf = source.activeSelf };
			go.components.Clear();
			foreach (Component c in source.components)
				go.Take(c.Copy());
			if (position != null)
				go.transform.position = position.Value;
			if (go.activeSelf)
				Enable(go, true);
			return original is GameObject ? go as T : go.components[source.components.IndexOf(original as Component)] as T;
		}

		// Awake once, then OnEnable; OnDisable when it goes; the children follow.
		internal static void Enable(GameObject go, bool on)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (on && !mb.awoken)
				{
					mb.awoken = true;
					Send(mb, "Awake");
				}
				if (mb.awoken)
					Send(mb, on ? "OnEnable" : "OnDisable");
			}
			foreach (GameObject child in objects.Where(o => o.activeSelf && o.transform.parent == go.transform).ToList())
				Enable(child, on);
		}

		static void Remove(GameObject go)
		{
			if (!objects.Contains(go))
				return;
			if (go.activeInHierarchy)
				Enable(go, false);
			Drop(go);
		}

		static void Drop(GameObject go)
		{
			objects.Remove(go);
			foreach (GameObject child in objects.Where(o => o.transform.parent == go.transform).ToList())
				Drop(child);
		}

		internal static void Run(MonoBehaviour owner, IEnumerator e)
		{
			Routine r = new Routine { owner = owner, e = e };
			routines.Add(r);
			Next(r);
		}

		static void Next(Routine r)
		{
			if (!r.e.MoveNext())
			{
				routines.Remove(r);
				return;
			}
			r.wait = (r.e.Current as WaitForSeconds)?.seconds ?? 0;
			r.real = r.e.Current is WaitForSecondsRealtime;
		}

		// Pairs of boxes that begin to overlap this frame get OnTriggerEnter or OnCollisionEnter.
		static void Contacts()
		{
			// Only enter messages are sent, none for stay or exit, and neither side needs a
			// Rigidbody, while Unity sends none when neither object has one.
			List<Collider> all = Live<Collider>();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (Physics.ignored.Contains((a, b)) || !Overlap(a, b))
						continue;
					now.Add((a, b));
					if (touching.Contains((a, b)))
						continue;
					bool trigger = a.isTrigger || b.isTrigger;
					Hit(a, b, trigger);
					Hit(b, a, trigger);
				}
			touching = now;
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 d = a.transform.position - b.transform.position;
			for (int i = 0; i < 3; i++)
				if (Math.Abs(d[i]) >= (a.size[i] + b.size[i]) / 2)
					return false;
			return true;
		}

		static void Hit(Collider self, Collider other, bool trigger)
		{
			foreach (MonoBehaviour mb in self.gameObject.components.OfType<MonoBehaviour>().ToList())
				Send(mb, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? other : new Collision { collider = other });
		}

		// Messages are found by name, private methods too, as Unity does.
		static void Send(MonoBehaviour mb, string message, object arg = null)
		{
			MethodInfo m = mb.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		UnityAction calls;
		public void AddListener(UnityAction call) => calls += call;
		public void Invoke() => calls?.Invoke();
	}

	public class UnityEvent<T0>
	{
		UnityAction<T0> calls;
		public void AddListener(UnityAction<T0> call) => calls += call;
		public void Invoke(T0 arg0) => calls?.Invoke(arg0);
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform => GetComponent<RectTransform>();
	}

	public class Text : Graphic
	{
		public string text;
	}

	public class Image : Graphic
	{
		public float fillAmount = 1;
	}

	public class Button : MonoBehaviour
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class Toggle : MonoBehaviour { }

	public class Slider : MonoBehaviour
	{
		public float minValue, maxValue = 1;
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();
		float current;

		public float value
		{
			get => current;
			set
			{
				value = Mathf.Clamp(value, minValue, maxValue);
				if (value == current)
					return;
				current = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public struct RaycastResult
	{
		public GameObject gameObject;
	}

	public class PointerEventData
	{
		public Vector2 position;
		public RaycastResult pointerCurrentRaycast;
	}

	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public interface IDragHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) => Engine.load = sceneBuildIndex;
		public static void LoadScene(string sceneName) => Engine.load = Engine.scenes.FindIndex(s => s.name == sceneName);
		public static Scene GetActiveScene() => new Scene { name = Engine.scene };
	}
}
