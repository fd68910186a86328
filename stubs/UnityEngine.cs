// Stand-in for the Unity engine: not Unity, only the members the game's scripts call, doing the work
// they rely on. Host, at the end, is the stand-in's own: it plays the engine's frame loop and input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => ReferenceEquals(this, other);
		public override int GetHashCode() => base.GetHashCode();
		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

		public static void Destroy(Object obj) => Host.doomed.Add(obj);

		/// <summary>
		/// Takes only a GameObject here, and a component throws InvalidCastException; Unity also
		/// accepts a component and keeps its object.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

		// Clones the whole tree; references inside it point to the clones, UnityEvents start empty.
		public static Object Instantiate(Object original)
		{
			var map = new Dictionary<Object, Object>();
			var copy = Clone(original as GameObject ?? ((Component)original).gameObject, map);
			foreach (var clone in map.Values.OfType<Component>())
			{
				for (var type = clone.GetType(); type != typeof(Object); type = type.BaseType)
				{
					foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						var value = field.GetValue(clone);
						if (value is Object o && map.TryGetValue(o, out var mapped))
						{
							field.SetValue(clone, mapped);
						}
						else if (value is Events.UnityEvent)
						{
							field.SetValue(clone, new Events.UnityEvent());
						}
					}
				}
			}
			copy.Wake();
			return map[original];
		}

		static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
		{
			// The clone keeps the source's name; Unity appends "(Clone)".
			var copy = new GameObject(source.name) { tag = source.tag, self = source.self };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			foreach (var component in source.components.Skip(1))
			{
				// Fields are copied as they stand, private ones included, and arrays and lists
				// stay shared with the original; Unity copies only serialized fields and gives the
				// clone its own arrays and lists.
				var clone = (Component)component.MemberwiseClone();
				if (clone is MonoBehaviour behaviour)
				{
					behaviour.awoken = behaviour.started = false;
				}
				map[component] = clone;
				copy.components.Add(clone);
			}
			foreach (var child in source.transform.children)
			{
				Clone(child.gameObject, map).transform.Attach(copy.transform);
			}
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool self = true, kept;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Host.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public bool activeSelf => self;
		public bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			self = value;
			Wake();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			Wake();
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public bool CompareTag(string tag) => this.tag == tag;
		/// <summary>
		/// Matches the whole name only; Unity also takes a path with '/' separators.
		/// </summary>
		public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);

		// Awake reaches each behaviour once, when its object is first active in the hierarchy.
		internal void Wake()
		{
			if (Host.building || !activeInHierarchy)
			{
				return;
			}
			foreach (var behaviour in components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
			{
				behaviour.awoken = true;
				behaviour.Send("Awake");
			}
			foreach (var child in transform.children.ToList())
			{
				child.gameObject.Wake();
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public bool CompareTag(string tag) => gameObject.CompareTag(tag);
		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public T GetComponentInChildren<T>()
		{
			var found = GetComponent<T>();
			foreach (var child in transform.children.Where(c => c.gameObject.activeSelf))
			{
				if (found == null)
				{
					found = child.GetComponentInChildren<T>();
				}
			}
			return found;
		}

		public T GetComponentInParent<T>()
		{
			var found = GetComponent<T>();
			return found != null || transform.parent == null ? found : transform.parent.GetComponentInParent<T>();
		}

		public void SendMessage(string methodName, object value)
		{
			foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
			{
				// A message with no receiver passes silently here; Unity logs an error by default.
				behaviour.Send(methodName, value);
			}
		}
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		// Rotation is not modelled: world position is the parent's plus the local one.
		public Vector3 position
		{
			// Parent scale is ignored too: a child at local (1, 0) under a parent at the origin
			// scaled 2 sits at (1, 0) here and at (2, 0) in Unity.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Vector3 lossyScale
		{
			get
			{
				var scale = parent == null ? Vector3.one : parent.lossyScale;
				return new Vector3(scale.x * localScale.x, scale.y * localScale.y, scale.z * localScale.z);
			}
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public void Translate(Vector3 translation) => localPosition = localPosition + translation;

		public void SetParent(Transform newParent)
		{
			var world = position;
			Attach(newParent);
			position = world;
			gameObject.Wake();
		}

		internal void Attach(Transform newParent)
		{
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		/// <summary>
		/// Starts even on an inactive object, where Unity refuses with an error, and returns
		/// nothing where Unity returns a Coroutine.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (!destroyed)
			{
				Host.Resume(new Host.Routine { owner = this, steps = routine });
			}
		}

		internal void Send(string method, params object[] args)
		{
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero => new Vector2(0, 0);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public struct Vector4
	{
		public float x, y, z, w;

		public Vector4(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color(1, 1, 1, 1);
		public static Color red => new Color(1, 0, 0, 1);
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Vector3 min => center - size * 0.5f;
		public Vector3 max => center + size * 0.5f;
	}

	public static class Mathf
	{
		public static float Pow(float f, float p) => MathF.Pow(f, p);
		public static float Max(float a, float b) => Math.Max(a, b);
		public static float Abs(float f) => Math.Abs(f);
	}

	public class Renderer : Component
	{
		public virtual Bounds bounds => default;
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Vector2 size;

		public override Bounds bounds
		{
			get
			{
				var scale = transform.lossyScale;
				return new Bounds { center = transform.position, size = new Vector3(size.x * scale.x, size.y * scale.y, 0) };
			}
		}
	}

	// Orthographic: the view is orthographicSize high each way from the camera's position.
	public class Camera : Component
	{
		public float orthographicSize = 5;
		public float aspect => (float)Screen.width / Screen.height;
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
	}

	public class Animator : Component
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.GetValueOrDefault(name);
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}

	public class Collider2D : Component
	{
	}

	public class AudioClip : Object
	{
	}

	// There is no audio device: a played clip prints its name.
	public class AudioSource : Component
	{
		public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		/// <summary>
		/// Values live only in memory for this run and Host.Reset clears them; Unity writes them to
		/// disk.
		/// </summary>
		public static int GetInt(string key, int defaultValue) => ints.GetValueOrDefault(key, defaultValue);
		public static void SetInt(string key, int value) => ints[key] = value;
		public static void DeleteAll() => ints.Clear();
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Screen
	{
		public static int width, height;
	}

	public static class Application
	{
		/// <summary>
		/// The program's own folder, not the project's Assets folder as in the Unity editor.
		/// </summary>
		public static string dataPath => AppContext.BaseDirectory;
	}

	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>
		/// A fixed 0.02 s per frame scaled by timeScale, not measured time as in Unity.
		/// </summary>
		public static float deltaTime => Host.frameTime * timeScale;
		public static float realtimeSinceStartup => (float)Host.realTime;
	}

	public enum KeyCode { Escape }
	public enum TouchPhase { Began, Moved, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static int touchCount => Host.touch == null ? 0 : 1;
		/// <summary>
		/// The index is ignored and y is always 0.
		/// </summary>
		public static Touch GetTouch(int index) => new Touch { position = new Vector2(Host.touch.Value, 0), phase = Host.touchFrame == Host.frame ? TouchPhase.Began : TouchPhase.Moved };
		public static bool GetKeyDown(KeyCode key) => Host.key == key;
	}

	// Immediate-mode GUI: a button is pressed when this frame's click falls in its rect.
	public static class GUI
	{
		static Vector2 offset;

		public static void Label(Rect position, string text)
		{
		}

		public static bool Button(Rect position, string text) => Host.click is Vector2 click && new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height).Contains(click);

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			offset = new Vector2(position.x - scrollPosition.x, position.y - scrollPosition.y);
			// Returned unchanged, as nothing here scrolls; Unity returns the position after the
			// user's scrolling.
			return scrollPosition;
		}

		public static void EndScrollView() => offset = Vector2.zero;
	}

	/// <summary>
	/// The stand-in's own host part, in Unity's place: runs frames of 0.02 s, loads the scenes that
	/// the program registers, resets for a fresh game and takes the input of the next frame.
	/// </summary>
	public static class Host
	{
		public static Action[] scenes;
		public static float? touch { get; set { field = value; touchFrame = frame + 1; } }
		public static KeyCode? key;
		public static Vector2? click;
		public static List<GameObject> objects = new List<GameObject>();
		internal const float frameTime = 0.02f;
		internal static int frame, touchFrame;
		internal static double time, realTime;
		internal static bool building;
		internal static int? sceneToLoad;
		internal static List<Object> doomed = new List<Object>();
		static List<Routine> routines = new List<Routine>();

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public int frame;
			public double until;
		}

		public static void Frame()
		{
			frame++;
			time += Time.deltaTime;
			realTime += frameTime;
			var behaviours = objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (var behaviour in behaviours.Where(b => !b.started && Live(b)))
			{
				behaviour.started = true;
				behaviour.Send("Start");
			}
			foreach (var behaviour in behaviours.Where(Live))
			{
				behaviour.Send("Update");
			}
			foreach (var routine in routines.ToList())
			{
				if (routine.owner.destroyed || (routine.frame < frame && time >= routine.until - 1e-6))
				{
					routines.Remove(routine);
					Resume(routine);
				}
			}
			foreach (var behaviour in behaviours.Where(Live))
			{
				behaviour.Send("OnGUI");
			}
			key = null;
			click = null;
			if (sceneToLoad is int index)
			{
				sceneToLoad = null;
				objects.Where(g => g.transform.parent == null && !g.kept).ToList().ForEach(Kill);
				Load(index);
			}
			doomed.ToList().ForEach(Kill);
			doomed.Clear();
		}

		static bool Live(MonoBehaviour b) => !b.destroyed && b.gameObject.activeInHierarchy;

		internal static void Resume(Routine routine)
		{
			if (!routine.owner.destroyed && routine.steps.MoveNext())
			{
				routine.frame = frame;
				routine.until = time + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
				routines.Add(routine);
			}
		}

		// Builds a scene whole, then wakes it, as Unity does after loading.
		public static void Load(int index)
		{
			Console.WriteLine("scene loaded: " + index);
			building = true;
			scenes[index]();
			building = false;
			objects.Where(g => g.transform.parent == null).ToList().ForEach(g => g.Wake());
		}

		public static void Reset()
		{
			objects.ToList().ForEach(Kill);
			routines.Clear();
			doomed.Clear();
			sceneToLoad = null;
			touch = null;
			key = null;
			click = null;
			Time.timeScale = 1;
			PlayerPrefs.DeleteAll();
		}

		static void Kill(Object target)
		{
			if (target is GameObject gameObject)
			{
				gameObject.transform.Attach(null);
				foreach (var child in gameObject.transform.children.ToList())
				{
					Kill(child.gameObject);
				}
				gameObject.components.ForEach(c => c.destroyed = true);
				objects.Remove(gameObject);
			}
			else
			{
				((Component)target).gameObject.components.Remove((Component)target);
			}
			target.destroyed = true;
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void RemoveAllListeners() => listeners.Clear();
		public void Invoke() => listeners.ToList().ForEach(call => call());
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Image : Component
	{
		public Color color = Color.white;
		public float fillAmount = 1;
	}

	public class Button : Component
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Takes effect at the end of the frame.
		public static void LoadScene(int sceneBuildIndex) => Host.sceneToLoad = sceneBuildIndex;
	}
}
