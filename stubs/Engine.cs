// Stand-in for the game engine: objects, components, assets, scenes and the frame loop that the
// player drives. Only what the scripts in src/ call, plus the Engine class the player runs it with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;
		public override string ToString() => name;
		public static implicit operator bool(Object o) => o is not null && !o.destroyed;
		/// <summary>
		/// Destroys at once, removing a GameObject and calling OnDestroy immediately, unlike Unity,
		/// which delays destruction until after the current Update loop.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o is GameObject g) Engine.Remove(g);
			else if (o is not null) o.destroyed = true;
		}
		// A fresh copy from the player's prefab builder.
		public static Object Instantiate(Object original) => Engine.Prefabs[original.name]();
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public bool active = true;
		public readonly List<Component> components = new List<Component>();
		public Transform transform { get; }
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			Engine.Call(c, "Awake");
			return c;
		}
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public Renderer renderer => GetComponent<Renderer>();
		internal bool live => active && !destroyed && (transform.parent == null || transform.parent.gameObject.live);
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.live && g.name == name);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.live && g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public Renderer renderer => gameObject.renderer;
		public AudioSource audio => GetComponent<AudioSource>();
		public Animation animation => GetComponent<Animation>();
		public Camera camera => GetComponent<Camera>();
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		/// <summary>
		/// Runs the routine to its first yield at once, then resumes it after each repaint pass
		/// whatever it yields, unlike Unity, which waits according to the yielded object.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
		public void Invoke(string method, float delay) => Engine.invokes.Add((this, method, Time.time + delay));
	}

	public class WaitForEndOfFrame { }

	public class Transform : Component, IEnumerable
	{
		Transform up;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Transform parent
		{
			get => up;
			set { up?.children.Remove(this); up = value; value?.children.Add(this); }
		}
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
		Vector3 ToWorld(Vector3 p)
		{
			p = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parent == null ? p : parent.ToWorld(p);
		}
		Vector3 ToLocal(Vector3 p)
		{
			p = Quaternion.Inverse(localRotation) * ((parent == null ? p : parent.ToLocal(p)) - localPosition);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}
		public Vector3 position
		{
			get => parent == null ? localPosition : parent.ToWorld(localPosition);
			set => localPosition = parent == null ? value : parent.ToLocal(value);
		}
		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}
		public Vector3 eulerAngles => rotation.eulerAngles;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public int pixelHeight => Screen.height;
		public static Camera main => Engine.objects.Where(g => g.live && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
		// Pixels from the centre of the screen per unit of x/z or y/z in front of the camera.
		float Focal => Screen.height / 2f / MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(Screen.width / 2f + l.x / l.z * Focal, Screen.height / 2f + l.y / l.z * Focal, l.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) => transform.position + transform.rotation *
			new Vector3((s.x - Screen.width / 2f) * s.z / Focal, (s.y - Screen.height / 2f) * s.z / Focal, s.z);
	}

	public class Renderer : Behaviour
	{
		public Material material = new Material();
	}

	public class LineRenderer : Renderer
	{
		public readonly Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 p) => positions[index] = p;
	}

	public class Material : Object
	{
		public readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
		public void SetTexture(string property, Texture t) => values[property] = t;
		public void SetColor(string property, Color c) => values[property] = c;
		public override string ToString() => name + string.Concat(values.Select(v => $" {v.Key}={v.Value}"));
	}

	public class SphereCollider : Component
	{
		public float radius = 0.5f;
		public Vector3 center;
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
	}

	public class GUISkin : Object { }
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip) => Engine.Events.Add("sound " + clip?.name);
	}

	public class AnimationState
	{
		public float time, speed = 1, length;
		internal bool playing;
	}

	public class Animation : Behaviour
	{
		public readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationState this[string clip] => states[clip];
		public void AddClip(string clip, float length) => states[clip] = new AnimationState { length = length };
		public void Play(string clip) => states[clip].playing = true;
		// A play-once clip: past its end, or below 0 when played backwards, it stops at time 0.
		internal void Tick()
		{
			foreach (var s in states.Values.Where(s => s.playing))
			{
				s.time += s.speed * Time.deltaTime;
				if (s.time > s.length || s.time < 0) { s.playing = false; s.time = 0; }
			}
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		// The data file of that name in the Resources folder, else the player's prefab of that name.
		public static Object Load(string path)
		{
			var file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
			if (file != null) return new TextAsset { name = path, text = File.ReadAllText(file) };
			// For a prefab name it gives a bare Object carrying only the name, unlike Unity, which
			// returns the prefab asset itself.
			return Engine.Prefabs.ContainsKey(path) ? new Object { name = path } : null;
		}
		/// <summary>
		/// Does nothing, unlike Unity, which unloads assets no longer referenced.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string dataPath, persistentDataPath, loadedLevelName;
		public static void LoadLevel(string name) => Engine.pendingLevel = name;
		/// <summary>
		/// Only records the URL as an event, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) => Engine.Events.Add("url " + url);
		public static void Quit()
		{
			// Sets a flag the player checks instead of closing the application as Unity does.
			Engine.quit = true;
			Engine.Events.Add("quit");
		}
	}

	public static class Screen
	{
		public static int width = 640, height = 960;
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at 1/30 second, unlike Unity, where it is each frame's measured time.
		/// </summary>
		public const float deltaTime = 1 / 30f;
		public static float time;
	}

	// The engine's part that the player drives: scenes and prefabs it builds, the input of each
	// frame, what the phone's camera sees, and what a frame caused and drew.
	public static class Engine
	{
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly List<string> Events = new List<string>();
		public static readonly List<string> Drawn = new List<string>();
		public static Color32[] pixels;
		public static bool quit;
		// Mouse in pixels from the bottom left, its move this frame, button state and press count.
		public static Vector3 mouse;
		public static Vector2 mouseMove;
		public static bool held, down, up, escape;
		public static int clickCount;
		public static Touch[] touches = new Touch[0];
		internal static string pendingLevel;
		internal static readonly List<(MonoBehaviour b, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		static List<(MonoBehaviour b, IEnumerator routine)> endOfFrame = new List<(MonoBehaviour, IEnumerator)>();

		internal static void Call(Component c, string method) => c.GetType()
			.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);

		internal static void Resume(MonoBehaviour b, IEnumerator routine)
		{
			if (routine.MoveNext()) endOfFrame.Add((b, routine));
		}

		static List<MonoBehaviour> Scripts() => objects.Where(g => g.live)
			.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

		static void CallAll(string method)
		{
			foreach (var b in Scripts()) if (b.enabled && b.gameObject.live) Call(b, method);
		}

		public static void Frame()
		{
			Time.time += Time.deltaTime;
			List<MonoBehaviour> fresh;
			while ((fresh = Scripts().Where(b => !b.started).ToList()).Count > 0)
				foreach (var b in fresh) { b.started = true; Call(b, "Start"); }
			foreach (var a in objects.Where(g => g.live).SelectMany(g => g.components.OfType<Animation>()).ToList()) a.Tick();
			CallAll("LateUpdate");
			if (down || up)
			{
				Event.current = new Event { type = down ? EventType.MouseDown : EventType.MouseUp, clickCount = clickCount };
				CallAll("OnGUI");
			}
			Drawn.Clear();
			Event.current = new Event { type = EventType.Repaint };
			CallAll("OnGUI");
			var waiting = endOfFrame;
			endOfFrame = new List<(MonoBehaviour, IEnumerator)>();
			foreach (var (b, routine) in waiting) if (b) Resume(b, routine);
			foreach (var due in invokes.Where(i => i.at <= Time.time + 0.001f).ToList())
			{
				invokes.Remove(due);
				if (due.b) Call(due.b, due.method);
			}
			if (pendingLevel != null) Load(pendingLevel);
		}

		// Destroys the scene, calling OnDestroy, and builds the named one.
		public static void Load(string level)
		{
			foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) Remove(g);
			objects.Clear();
			invokes.Clear();
			endOfFrame.Clear();
			pendingLevel = null;
			Application.loadedLevelName = level;
			Events.Add("level " + level);
			Scenes[level]();
		}

		internal static void Remove(GameObject g)
		{
			if (g.destroyed) return;
			g.destroyed = true;
			objects.Remove(g);
			foreach (var c in g.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour) Call(c, "OnDestroy");
			}
			foreach (Transform child in g.transform) Remove(child.gameObject);
		}
	}
}
