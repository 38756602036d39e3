// Stand-in for Unity's UnityEngine.dll (the Unity 4 members Sci-Surfer's scripts call), plus Engine,
// the host's part: the scene, the frame loop, input and collisions. It renders nothing, plays no
// sound and simulates no physics: what a player would see or hear is kept for the host to read.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using N = System.Numerics;

namespace UnityEngine {
	public class Object {
		public string name;
		public override string ToString() { return name; }
		public static void Destroy(Object obj) {
			// Only a GameObject is handled here. It leaves the scene at once, whereas Unity waits
			// until the end of the frame, and destroying a component does nothing here, whereas
			// Unity removes it.
			if(obj is GameObject g && Engine.scene.Remove(g))
				foreach(var b in g.components.OfType<Behaviour>())
					if(b.enabled && b.awake) Engine.Call(b, "OnDisable");
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var prefab = (GameObject)original;
			var copy = new GameObject(prefab.name + "(Clone)") { tag = prefab.tag };
			copy.transform.position = position;
			copy.transform.rotation = rotation.q;
			foreach(var c in prefab.components) copy.components.Add(c.CopyTo(copy));
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform = new Transform();
		public List<Component> components = new List<Component>();
		public GameObject(string name, bool prefab = false) {
			this.name = name;
			if(!prefab) Engine.scene.Add(this);
		}
		public bool live { get { return Engine.scene.Contains(this); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this, name = name };
			components.Add(c);
			return c;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awake, started;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		internal Component CopyTo(GameObject copy) {
			var c = (Component)MemberwiseClone();
			c.gameObject = copy;
			c.awake = c.started = false;
			return c;
		}
	}

	public class Behaviour : Component {
		bool on = true;
		public bool enabled {
			get { return on; }
			set {
				if(on != value && awake && gameObject.live) Engine.Call(this, value ? "OnEnable" : "OnDisable");
				on = value;
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public void Invoke(string methodName, float time) {
			Engine.invokes.Add((this, methodName, Time.time + time));
		}
	}

	public class Transform {
		public Transform parent;
		public Vector3 localPosition;
		internal N.Quaternion rotation = N.Quaternion.Identity;
		public Vector3 position {
			// The world position just adds the parent's position, ignoring the parent's rotation
			// and scale, which Unity applies.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
		public void Rotate(float xAngle, float yAngle, float zAngle) {
			float d = MathF.PI / 180;
			rotation *= N.Quaternion.CreateFromYawPitchRoll(yAngle * d, xAngle * d, zAngle * d);
		}
		public void Translate(Vector3 translation) {
			var v = N.Vector3.Transform(new N.Vector3(translation.x, translation.y, translation.z), rotation);
			position += new Vector3(v.X, v.Y, v.Z);
		}
	}

	public record struct Vector2(float x, float y);

	public record struct Vector3(float x, float y, float z) {
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return a + b * -1; }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			var d = target - current;
			float m = MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
			return m <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / m);
		}
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Quaternion {
		internal N.Quaternion q;
		public static Quaternion identity { get { return new Quaternion { q = N.Quaternion.Identity }; } }
	}

	public struct Matrix4x4 {
		internal N.Matrix4x4 m;
		public static Matrix4x4 identity { get { return new Matrix4x4 { m = N.Matrix4x4.Identity }; } }
		public void SetTRS(Vector3 pos, Quaternion q, Vector3 s) {
			m = N.Matrix4x4.CreateScale(s.x, s.y, s.z) * N.Matrix4x4.CreateFromQuaternion(q.q) * N.Matrix4x4.CreateTranslation(pos.x, pos.y, pos.z);
		}
	}

	public record struct Rect(float x, float y, float width, float height) {
		public bool Contains(float px, float py) { return px >= x && px <= x + width && py >= y && py <= y + height; }
	}

	public record struct Color(float r, float g, float b, float a) {
		public static Color green { get { return new Color(0, 1, 0, 1); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
		public static Color blue { get { return new Color(0, 0, 1, 1); } }
	}

	public static class Mathf {
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Time {
		public static float deltaTime, time;
	}

	public static class Physics {
		public static Vector3 gravity;
	}

	public static class Screen {
		public static int width, height;
	}

	public enum KeyCode { Escape = 27 }

	public static class Input {
		public static Vector3 mousePosition;
		public static bool down, held, up;
		public static KeyCode? key;
		/// <summary>
		/// Only the left button (0) is ever reported, and the mouse state comes from what Engine
		/// sets rather than from a device.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKeyDown(KeyCode k) { return key == k; }
	}

	public class GUIStyle {
		public string name;
	}

	public record Drawn(bool button, string style, string text, Rect rect);

	public static class GUI {
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static List<Drawn> drawn = new List<Drawn>();
		internal static int count, hot = -1;
		public static bool Button(Rect position, string text, GUIStyle style) {
			var r = Draw(true, position, text, style);
			int id = count++;
			bool inside = r.Contains(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			if(Input.down && hot < 0 && inside) hot = id;
			return Input.up && hot == id && inside;
		}
		public static void Label(Rect position, string text, GUIStyle style) {
			Draw(false, position, text, style);
		}
		static Rect Draw(bool button, Rect r, string text, GUIStyle style) {
			var a = N.Vector3.Transform(new N.Vector3(r.x, r.y, 0), matrix.m);
			var b = N.Vector3.Transform(new N.Vector3(r.x + r.width, r.y + r.height, 0), matrix.m);
			var screen = new Rect(a.X, a.Y, b.X - a.X, b.Y - a.Y);
			drawn.Add(new Drawn(button, style.name, text, screen));
			return screen;
		}
	}

	public static class PlayerPrefs {
		/// <summary>
		/// The values live only in memory, so they are lost when the process ends, unlike Unity,
		/// which saves PlayerPrefs to disk.
		/// </summary>
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key) { return ints.GetValueOrDefault(key); }
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void DeleteAll() { ints.Clear(); }
	}

	public class Texture : Object { }
	public class AudioClip : Object { }
	public class Material : Object {
		public Texture mainTexture;
	}

	public class Renderer : Component {
		public Material material;
	}

	public class SkinnedMeshRenderer : Renderer {
		public Material[] materials;
	}

	public class Light : Behaviour {
		public Color color;
	}

	public class Camera : Behaviour {
		public static Camera main { get { return Engine.scene.FirstOrDefault(g => g.tag == "MainCamera")?.GetComponent<Camera>(); } }
	}

	public class Animator : Behaviour {
		public List<string> triggers = new List<string>();
		public void SetTrigger(string name) { triggers.Add(name); }
	}

	public class AudioSource : Behaviour {
		public List<AudioClip> played = new List<AudioClip>();
		public static List<(AudioClip clip, Vector3 point)> playedAtPoint = new List<(AudioClip, Vector3)>();
		public void PlayOneShot(AudioClip clip) { played.Add(clip); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { playedAtPoint.Add((clip, position)); }
	}

	public class Rigidbody : Component {
		public Vector3 force;
		/// <summary>
		/// The force only adds up in a field and never moves anything, unlike Unity, where it
		/// drives the physics body.
		/// </summary>
		public void AddForce(Vector3 f) { force += f; }
	}

	public class Collider : Component { }

	public class Collision {
		public GameObject gameObject;
	}

	public static class Application {
		public static List<string> opened = new List<string>();
		public static void OpenURL(string url) { opened.Add(url); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class WWW {
		Task<string> get;
		public WWW(string url) { get = Get(url); }
		static async Task<string> Get(string url) {
			try { return await new HttpClient().GetStringAsync(url); } catch(Exception) { return ""; }
		}
		/// <summary>
		/// A request that fails completes with empty text and gives no error value. Unity's WWW
		/// reports such failures through its error field.
		/// </summary>
		public bool isDone { get { return get.IsCompleted; } }
		public string text { get { return isDone ? get.Result : ""; } }
	}

	// The host's part: Unity itself loads the scene, runs the frames and delivers input and contacts.
	public static class Engine {
		public static List<GameObject> scene = new List<GameObject>();
		internal static List<(MonoBehaviour b, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		public static float step = 0.02f;

		public static void Frame() {
			Time.deltaTime = step;
			Time.time += step;
			Each("OnEnable", b => !b.awake && (b.awake = true));
			Each("Start", b => !b.started && (b.started = true));
			Each("Update", b => true);
			foreach(var i in invokes.Where(i => i.due <= Time.time).ToList()) {
				invokes.Remove(i);
				if(i.b.gameObject.live) Call(i.b, i.method);
			}
			GUI.drawn.Clear();
			GUI.count = 0;
			if(Input.down) GUI.hot = -1;
			Each("OnGUI", b => true);
			if(Input.up) GUI.hot = -1;
			Input.down = Input.held = Input.up = false;
			Input.key = null;
		}

		static void Each(string method, Func<Behaviour, bool> when) {
			foreach(var b in scene.SelectMany(g => g.components).OfType<Behaviour>().ToList())
				if(b.enabled && b.gameObject.live && when(b)) Call(b, method);
		}

		internal static void Call(Component c, string method, params object[] args) {
			c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, args);
		}

		public static void Wait(float seconds) {
			for(int i = (int)Math.Round(seconds / step); i > 0; i--) Frame();
		}

		// x and y in screen pixels from the top left, as GUI draws
		public static void Swipe(float x1, float y1, float x2, float y2) {
			Input.mousePosition = new Vector3(x1, Screen.height - y1, 0);
			Input.down = Input.held = true;
			Frame();
			if(x1 != x2 || y1 != y2) {
				Input.mousePosition = new Vector3(x2, Screen.height - y2, 0);
				Input.held = true;
				Frame();
			}
			Input.up = true;
			Frame();
		}

		public static void Tap(float x, float y) { Swipe(x, y, x, y); }

		public static void Key(KeyCode key) {
			Input.key = key;
			Frame();
		}

		public static void Collide(GameObject target, GameObject other) {
			Send(target, "OnCollisionEnter", new Collision { gameObject = other });
		}

		public static void Trigger(GameObject target, GameObject other) {
			Send(target, "OnTriggerEnter", other.GetComponent<Collider>());
		}

		static void Send(GameObject target, string method, object arg) {
			foreach(var c in target.components.ToList())
				if(target.live) Call(c, method, arg);
		}

		public static void Reset() {
			foreach(var g in scene.ToList()) Object.Destroy(g);
			invokes.Clear();
			PlayerPrefs.DeleteAll();
			Time.time = 0;
			AudioSource.playedAtPoint.Clear();
			Application.opened.Clear();
			GUI.drawn.Clear();
		}
	}
}
