// A plain stand-in for the Unity engine, written from what the game's scripts call: no physics,
// rendering, sound output, animation playback or UI events. The host (example/ and the tests) builds
// the scenes, sets each frame's input and runs the frames through Engine, and calls the scripts' own
// methods for contacts, animation events and clicks, as the engine would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// The host's handle on the engine: the live scene objects, a builder per scene name, and frames.
	/// </summary>
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject> ();
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		public static string scene;
		public static bool quit;
		internal static string nextScene;
		internal static AsyncOperation pending;
		internal static List<Routine> routines = new List<Routine> ();
		internal static Dictionary<GameObject, float> dying = new Dictionary<GameObject, float> ();

		/// <summary>
		/// Destroys every live object whose root was not kept, builds the scene, then wakes what it built.
		/// </summary>
		public static void Load (string name) {
			foreach (GameObject go in objects.ToArray ())
				if (!go.root.kept)
					Object.Destroy (go);
			scene = name;
			pending = null;
			int first = objects.Count;
			scenes [name] ();
			foreach (GameObject go in objects.Skip (first).ToArray ())
				Wake (go);
		}

		internal static void Wake (GameObject go) {
			if (go.activeInHierarchy)
				go.SendMessage ("Awake");
		}

		/// <summary>
		/// One frame of 1/60 s: Start for new scripts, Update, coroutines, timed destroys, then a
		/// scene load asked for during the frame.
		/// </summary>
		public static void Frame () {
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour script in Scripts ())
				if (!script.started) {
					script.started = true;
					script.Call ("Start", null);
				}
			foreach (MonoBehaviour script in Scripts ())
				if (script.started)
					script.Call ("Update", null);
			foreach (Routine routine in routines.ToArray ())
				if (Time.time >= routine.at)
					routine.Step ();
			foreach (KeyValuePair<GameObject, float> death in dying.ToArray ())
				if (Time.time >= death.Value)
					Object.Destroy (death.Key);
			if (pending != null && pending.allowSceneActivation)
				nextScene = pending.scene;
			if (nextScene != null) {
				string name = nextScene;
				nextScene = null;
				Load (name);
			}
		}

		static MonoBehaviour[] Scripts () {
			return objects.Where (go => go.activeInHierarchy).SelectMany (go => go.components.OfType<MonoBehaviour> ()).Where (script => script.enabled).ToArray ();
		}
	}

	internal class Routine {
		internal MonoBehaviour owner;
		internal IEnumerator body;
		internal float at;

		/// <summary>
		/// Runs up to the next yield; a WaitForSeconds sets when it resumes, in game time.
		/// </summary>
		internal void Step () {
			if (!owner.gameObject.live || !body.MoveNext ()) {
				Engine.routines.Remove (this);
				return;
			}
			WaitForSeconds wait = body.Current as WaitForSeconds;
			at = Time.time + (wait != null ? wait.seconds : 0);
		}
	}

	public class Object {
		public string name;

		internal virtual bool alive { get { return true; } }

		public static implicit operator bool (Object o) {
			return !ReferenceEquals (o, null) && o.alive;
		}

		public static T Instantiate<T> (T original) where T : Object {
			Transform from = (original as GameObject).transform;
			return Instantiate (original, from.position, from.rotation);
		}

		/// <summary>
		/// A new live object with copies of the original's components and their field values.
		/// </summary>
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			GameObject from = original as GameObject;
			GameObject go = new GameObject (from.name) { tag = from.tag, activeSelf = from.activeSelf };
			go.components.Clear ();
			foreach (Component component in from.components) {
				Component copy = (Component) component.MemberwiseClone ();
				copy.gameObject = go;
				go.components.Add (copy);
			}
			go.transform = go.GetComponent<Transform> ();
			go.transform.position = position;
			go.transform.rotation = rotation;
			Engine.Wake (go);
			return go as T;
		}

		/// <summary>
		/// Takes the object and its children out of the scene at once.
		/// </summary>
		public static void Destroy (Object obj) {
			GameObject go = obj as GameObject;
			if (go == null || !go.live)
				return;
			go.live = false;
			Engine.objects.Remove (go);
			Engine.dying.Remove (go);
			foreach (GameObject child in Engine.objects.Where (o => o.transform.parent == go.transform).ToArray ())
				Destroy (child);
		}

		/// <summary>
		/// Destroys the object t seconds of game time from now; asking again keeps the earliest time.
		/// </summary>
		public static void Destroy (Object obj, float t) {
			GameObject go = obj as GameObject;
			float old;
			if (go != null && go.live && !(Engine.dying.TryGetValue (go, out old) && old <= Time.time + t))
				Engine.dying [go] = Time.time + t;
		}

		public static void DontDestroyOnLoad (Object target) {
			((GameObject) target).kept = true;
		}

		public static Object[] FindObjectsOfType (Type type) {
			return Engine.objects.Where (go => go.activeInHierarchy).SelectMany (go => go.components).Where (type.IsInstanceOfType).ToArray<Object> ();
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component> ();
		internal bool activeSelf = true;
		internal bool live;
		internal bool kept;

		/// <summary>
		/// A new scene object, or with asset true a prefab, which is never updated, found or counted.
		/// </summary>
		public GameObject (string name, bool asset = false) {
			this.name = name;
			transform = AddComponent<Transform> ();
			if (!asset) {
				live = true;
				Engine.objects.Add (this);
			}
		}

		internal override bool alive { get { return live; } }

		public GameObject gameObject { get { return this; } }

		internal GameObject root { get { return transform.parent == null ? this : transform.parent.gameObject.root; } }

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new () {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		/// <summary>
		/// Calls the method of that name, private or not, on each script of the object that has one.
		/// </summary>
		public void SendMessage (string method, object value = null) {
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour> ().ToArray ())
				script.Call (method, value);
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return Engine.objects.FirstOrDefault (go => go.activeInHierarchy && go.tag == tag);
		}

		public static GameObject FindWithTag (string tag) {
			return FindGameObjectWithTag (tag);
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		internal override bool alive { get { return gameObject.live; } }

		public Transform transform { get { return gameObject.transform; } }

		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		/// <summary>
		/// Runs the routine at once up to its first yield; it stops with the object.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) {
			Routine started = new Routine { owner = this, body = routine };
			Engine.routines.Add (started);
			started.Step ();
		}

		internal void Call (string method, object value) {
			MethodInfo found = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (found != null && gameObject.live)
				found.Invoke (this, BindingFlags.DoNotWrapExceptions, null, found.GetParameters ().Length == 0 ? null : new[] { value }, null);
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation;
		internal Transform parent;

		public Vector3 forward { get { float yaw = rotation.eulerAngles.y * (float) Math.PI / 180; return new Vector3 ((float) Math.Sin (yaw), 0, (float) Math.Cos (yaw)); } }

		public Vector3 right { get { float yaw = rotation.eulerAngles.y * (float) Math.PI / 180; return new Vector3 ((float) Math.Cos (yaw), 0, -(float) Math.Sin (yaw)); } }

		public void SetParent (Transform parent) {
			this.parent = parent;
		}

		public void Rotate (float x, float y, float z) {
			rotation.eulerAngles += new Vector3 (x, y, z);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (); } }

		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float f) {
			return new Vector3 (a.x * f, a.y * f, a.z * f);
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Math.Clamp (t, 0, 1);
		}

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "({0:F1},{1:F1},{2:F1})", x, y, z);
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator - (Vector2 a, Vector2 b) {
			return new Vector2 (a.x - b.x, a.y - b.y);
		}

		public static implicit operator Vector2 (Vector3 v) {
			return new Vector2 (v.x, v.y);
		}

		public static implicit operator Vector3 (Vector2 v) {
			return new Vector3 (v.x, v.y, 0);
		}
	}

	public struct Quaternion {
		public Vector3 eulerAngles;
	}

	public static class Random {
		static System.Random numbers = new System.Random ();

		/// <summary>
		/// min &lt;= r &lt; max, and min when max &lt;= min.
		/// </summary>
		public static int Range (int min, int max) {
			return max <= min ? min : numbers.Next (min, max);
		}
	}

	public static class Mathf {
		public static float Abs (float f) {
			return Math.Abs (f);
		}
	}

	public static class Time {
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public enum KeyCode { Space = 32 }

	public struct Touch {
		public Vector2 position;
	}

	/// <summary>
	/// The host sets each frame's input in the public fields.
	/// </summary>
	public static class Input {
		public static float horizontal;
		public static Touch[] touches = new Touch[0];
		public static bool mouseDown, mouseUp;
		public static Vector3 mousePosition;
		public static KeyCode? key;

		public static float GetAxis (string axis) {
			return axis == "Horizontal" ? horizontal : 0;
		}

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch (int index) {
			return touches [index];
		}

		public static bool GetMouseButtonDown (int button) {
			return mouseDown;
		}

		public static bool GetMouseButtonUp (int button) {
			return mouseUp;
		}

		public static bool GetKey (KeyCode code) {
			return key == code;
		}
	}

	public enum ScreenOrientation { LandscapeLeft = 3 }

	public static class Screen {
		public static int width = 480;
		public static ScreenOrientation orientation;
	}

	public class Camera : Behaviour {
		public static Camera main { get { return Engine.objects.Where (go => go.activeInHierarchy).Select (go => go.GetComponent<Camera> ()).FirstOrDefault (camera => camera != null && camera.enabled); } }
	}

	public class AudioClip : Object {
		public float length;

		public AudioClip (string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	/// <summary>
	/// Plays its clip until Stop or another Play; nothing is heard.
	/// </summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying;

		public void Play () {
			isPlaying = true;
		}

		public void Stop () {
			isPlaying = false;
		}
	}

	public static class AudioListener {
		public static float volume = 1;
		public static bool pause;
	}

	/// <summary>
	/// Keeps the last trigger set; no animation plays, and the host sends its events.
	/// </summary>
	public class Animator : Behaviour {
		public string trigger;

		public void SetTrigger (string name) {
			trigger = name;
		}
	}

	public class Collider : Behaviour {
	}

	public class CharacterController : Collider {
		public Vector3 center;
		// No physics and no gravity: the controller always stands on the road.
		public bool isGrounded = true;

		public void Move (Vector3 motion) {
			if (enabled)
				transform.position += motion;
		}
	}

	public class ControllerColliderHit {
		public GameObject gameObject;

		public ControllerColliderHit (GameObject hit) {
			gameObject = hit;
		}

		public Transform transform { get { return gameObject.transform; } }
	}

	public static class Physics {
		public static void IgnoreCollision (Collider a, Collider b) {
		}
	}

	public class ParticleSystem : Component {
		public bool enableEmission;
	}

	public class Material : Object {
		public Material (string name) {
			this.name = name;
		}
	}

	public class Renderer : Behaviour {
	}

	public class MeshRenderer : Renderer {
	}

	public class ParticleSystemRenderer : Renderer {
		public Material material;
	}

	public class TextMesh : Component {
		public string text;
	}

	/// <summary>
	/// A store of strings for this run.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, string> values = new Dictionary<string, string> ();

		public static string GetString (string key, string defaultValue = "") {
			string value;
			return values.TryGetValue (key, out value) ? value : defaultValue;
		}

		public static void SetString (string key, string value) {
			values [key] = value;
		}
	}

	public static class Application {
		/// <summary>
		/// Loads at the end of the frame, so the lines after the call still run.
		/// </summary>
		public static void LoadLevel (string name) {
			Engine.nextScene = name;
		}

		public static void Quit () {
			Engine.quit = true;
		}
	}

	public static class Resources {
		public static void UnloadUnusedAssets () {
		}
	}

	/// <summary>
	/// Loaded in the background at once; the scene activates at the end of the frame in which
	/// allowSceneActivation is true.
	/// </summary>
	public class AsyncOperation {
		internal string scene;
		public bool allowSceneActivation = true;
		public float progress = 0.9f;
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static AsyncOperation LoadSceneAsync (string name) {
			return Engine.pending = new AsyncOperation { scene = name };
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
	}

	public class Toggle : Behaviour {
		public bool isOn = true;
	}
}
