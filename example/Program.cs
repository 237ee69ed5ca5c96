// The engine's part for the game, as a console program: it registers the scenes, built in code from
// the game's own scripts with blank placeholder art and sound, runs the frames at 60 a second and
// turns the commands typed on standard input into the player's input and the engine's events.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static System.FormattableString;
using Object = UnityEngine.Object;

/// <summary>
/// A button or toggle: a click calls method on target, as the scene wires it.
/// </summary>
public class Click : MonoBehaviour {
	/// <summary>
	/// The name that Command matches against "click NAME". It is also the message sent to target,
	/// so it must be a method name on one of target's scripts.
	/// </summary>
	public string method;
	/// <summary>
	/// The object whose scripts receive the message. Button sets it to the button itself when it is
	/// given no target.
	/// </summary>
	public GameObject target;
}

/// <summary>
/// Game keeps no state of its own besides the usage text, so Command and State read everything
/// fresh from Engine and the scripts on each call.
/// </summary>
public static class Game {

	/// <summary>
	/// Returned for a verb or word count that matches no branch, and for a number that float.Parse
	/// rejects, such as "wait x".
	/// </summary>
	const string usage = "usage: wait S | touch left|right S | axis V S | swipe up|down | key space | hit TAG | event NAME | click NAME";

	public static void Main () {
		Start ();
		string line;
		// Engine.quit is tested before each read, so once a command makes a script quit, no
		// further line is read.
		while (!Engine.quit && (line = Console.ReadLine ()) != null) {
			string answer = Command (line);
			// Command gives null for blank lines and lines starting with "#", so those print
			// nothing.
			if (answer != null)
				Console.WriteLine (answer);
		}
	}

	/// <summary>
	/// Registers the scenes and loads the first, "splash".
	/// </summary>
	public static void Start () {
		// Builders are only registered here and run when loaded. Load indexes this dictionary, so
		// a name that was never registered throws KeyNotFoundException.
		Engine.scenes ["splash"] = () => Make ("splash").AddComponent<splash> ();
		Engine.scenes ["one"] = One;
		Stage ("second", "AppleCol");
		Stage ("third", "mang");
		Stage ("four", "grabOrg");
		Stage ("fifth", "grabPear");
		Stage ("sixth", "grabTru");
		Stage ("seventh", "grabStraw");
		Stage ("eight", "grabBanana");
		// Load builds splash and sends Awake, but Start and Update wait for the first
		// Engine.Frame, which the first command runs.
		Engine.Load ("splash");
	}

	static GameObject Make (string name, string tag = "Untagged", GameObject parent = null, bool prefab = false) {
		// With prefab true the object is never added to Engine.objects, so clones of it are
		// counted, found and updated, but the prefab itself never is.
		GameObject go = new GameObject (name, prefab) { tag = tag };
		if (parent != null)
			go.transform.SetParent (parent.transform);
		return go;
	}

	/// <summary>
	/// Adds a script, with a blank placeholder in each of its clip and material fields.
	/// </summary>
	static T Add<T> (GameObject go) where T : Component, new () {
		T script = go.AddComponent<T> ();
		// GetFields() with no flags returns only public fields, so private clip or material fields
		// stay null. Each blank clip is named after its field, which is the name State lists under
		// "playing".
		foreach (FieldInfo field in typeof (T).GetFields ())
			if (field.FieldType == typeof (AudioClip))
				field.SetValue (script, new AudioClip (field.Name, 1));
			else if (field.FieldType == typeof (Material))
				field.SetValue (script, new Material (field.Name));
		return script;
	}

	static GameObject Button (string method, GameObject parent, GameObject target) {
		GameObject button = Make (method, parent: parent);
		Click click = button.AddComponent<Click> ();
		click.method = method;
		// A null target makes the button its own target, so the message reaches the scripts on the
		// button (the toggles' changeImg).
		click.target = target ?? button;
		return button;
	}

	static void One () {
		GameObject player = Make ("player", "Player");
		// The camera below is set to (250, 23, -20), which is 20 above and 20 behind this start at
		// (250, 3, 0): the offset the tests check.
		player.transform.position = new Vector3 (250, 3, 0);
		// State reports this centre y, and the tests see it change with jumps.
		player.AddComponent<CharacterController> ().center = new Vector3 (0, 8, 0);
		player.AddComponent<AudioSource> ();
		player.AddComponent<Animator> ();
		// Particles and camera are children of the player, so Destroy removes them with it, and
		// Load keeps them whenever the player's root is kept.
		GameObject particles = Make ("particles", parent: player);
		particles.AddComponent<ParticleSystemRenderer> ();
		GameObject camera = Make ("camera", parent: player);
		camera.transform.position = new Vector3 (250, 23, -20);
		camera.AddComponent<Camera> ();
		AudioSource music = camera.AddComponent<AudioSource> ();
		Cameracon follow = Add<Cameracon> (camera);
		// The 60-second "music" clip replaces the blank clip that Add put in Cameracon.sound.
		// Playing it at once makes State show playing=music.
		music.clip = follow.sound = new AudioClip ("music", 60);
		music.Play ();
		// target is a private instance field, which Add's public-only loop cannot reach. This
		// throws if Cameracon has no such field.
		typeof (Cameracon).GetField ("target", BindingFlags.Instance | BindingFlags.NonPublic).SetValue (follow, player.transform);

		GameObject canvas = Make ("canvas");
		GameObject timer = Make ("timer", parent: canvas);
		// State reads the timer through timerText, so the Text must be the one wired here.
		Add<MyTime> (timer).timerText = timer.AddComponent<Text> ();
		GameObject score = Make ("score", parent: canvas);
		score.AddComponent<Text> ();
		// State reads the score from the Text on the coinScore's own object, so both must share
		// it.
		Add<coinScore> (score);
		GameObject gameover = Make ("game over", parent: canvas), paused = Make ("paused", parent: canvas);
		GameOver over = Add<GameOver> (gameover);
		over.GameoverDialog = gameover;
		over.player = player;
		over.rootview = canvas;
		// Both dialog buttons target the dialog, so its GameOver script receives Restartgame and
		// Exitgame. As children of an inactive dialog, they cannot be clicked until it is shown.
		Button ("Restartgame", gameover, gameover);
		Button ("Exitgame", gameover, gameover);
		GameObject mute = Make ("Smute", parent: canvas), unmute = Make ("SoundP", parent: canvas), pause = null;
		// Each toggle is its own Click target and gets its own changeImg. The pause ?? toggle step
		// makes the first toggle (onChangeImag) the shared pause object for both.
		foreach (string method in new[] { "onChangeImag", "onSoundMute" }) {
			GameObject toggle = Button (method, canvas, null);
			toggle.AddComponent<Toggle> ();
			pause = pause ?? toggle;
			changeImg change = Add<changeImg> (toggle);
			change.pause = pause;
			change.Smute = mute;
			change.SoundP = unmute;
			change.GameoverDialog = gameover;
			change.pausedDialog = paused;
		}
		// Resume sends to the pause toggle's changeImg. It is clickable only while the paused
		// dialog is active.
		Button ("Resume", paused, pause);
		// Both dialogs are switched off inside the builder, so Load's Wake skips them and Frame
		// runs none of their scripts until they are shown.
		gameover.SetActive (false);
		paused.SetActive (false);

		// Fields are filled right after Add, which is safe because Load sends Awake only after the
		// builder returns.
		Player1 runner = Add<Player1> (player);
		runner.moveSpeed = 40;
		runner.part = particles.AddComponent<ParticleSystem> ();
		runner.GameoverDialog = gameover;
		runner.rootCanvas = canvas;

		GameObject hint = Make ("hint");
		hint.AddComponent<TextMesh> ();
		// The hint starts hidden, so State shows "hint=-" until a script enables this renderer.
		hint.AddComponent<MeshRenderer> ().enabled = false;
		Add<PopUpText> (hint).player = player.transform;

		GameObject spawners = Make ("spawners");
		Add<AppleRaodGen> (spawners).prefabs = new[] { Make ("road", "road", prefab: true) };
		HardleManager hurdles = Add<HardleManager> (spawners);
		hurdles.hurdles = new[] { Make ("hurdle", "hardle", prefab: true) };
		hurdles.hardleTime = 3;
		GameObject coin = Make ("coin", "coin", prefab: true);
		coin.AddComponent<AudioSource> ();
		coin.AddComponent<MeshRenderer> ();
		Add<coinspin> (coin);
		coinManage coins = Add<coinManage> (spawners);
		coins.coins = new[] { coin };
		coins.coinsTime = 2;
		appleGet fruit = Add<appleGet> (spawners);
		// One prefab per bonus fruit, each tagged with its own name: the tag a hit on it is looked
		// up by.
		fruit.apple = new[] { "apple", "mango", "strawberry", "orange", "trunip", "pear", "banana" }.Select (tag => Make (tag, tag, prefab: true)).ToArray ();
		fruit.appleTime = 5;
	}

	/// <summary>
	/// A bonus stage: its camera, and a spawner of its fruit; the player and canvas come from "one".
	/// </summary>
	static void Stage (string scene, string fruit) {
		// The lambda captures scene and fruit, so every load of the scene builds fresh objects.
		Engine.scenes [scene] = () => {
			GameObject camera = Make ("stage camera");
			camera.AddComponent<Camera> ();
			Add<camScene2> (camera);
			GameObject[] prefabs = { Make (fruit, fruit, prefab: true) };
			// Only the "mang" stage uses MangoManager; every other stage fruit goes to
			// AppleManager. Both spawn every 2 s.
			if (fruit == "mang") {
				MangoManager mangos = Add<MangoManager> (Make ("fruit"));
				mangos.mangos = prefabs;
				mangos.mangoTime = 2;
			} else {
				AppleManager apples = Add<AppleManager> (Make ("fruit"));
				apples.apples = prefabs;
				apples.appleTime = 2;
			}
		};
	}

	/// <summary>
	/// Carries out one typed command and answers with the state line, a usage line, or null for a
	/// blank line or a comment.
	/// </summary>
	public static string Command (string line) {
		// Repeated spaces collapse, so "touch  left 2" splits into three words.
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words [0].StartsWith ("#"))
			return null;
		// The first two words, for example "touch left". For a single word this is that word plus
		// a space, which no branch matches.
		string verb = words [0] + " " + (words.Length > 1 ? words [1] : "");
		// Looked up before any frame runs. It is null when no active object has the "Player" tag.
		GameObject player = GameObject.FindWithTag ("Player");
		try {
			// wait S runs round(S × 60) frames with no input held.
			if (words.Length == 2 && words [0] == "wait")
				Run (Number (words [1]));
			else if (words.Length == 3 && (verb == "touch left" || verb == "touch right")) {
				// With Screen.width 480, the touch sits at x 120 (left) or 360 (right), y 100. It
				// is held for every frame of the run.
				Input.touches = new[] { new Touch { position = new Vector2 (words [1] == "left" ? Screen.width / 4 : Screen.width * 3 / 4, 100) } };
				Run (Number (words [2]));
			} else if (words.Length == 3 && words [0] == "axis") {
				Input.horizontal = Number (words [1]);
				Run (Number (words [2]));
			} else if (words.Length == 2 && (verb == "swipe up" || verb == "swipe down")) {
				// A swipe spans two frames: press at y 300, then release at y 500 (up) or y 100
				// (down), with x unchanged.
				Input.mouseDown = true;
				Input.mousePosition = new Vector3 (240, 300, 0);
				Engine.Frame ();
				Input.mouseDown = false;
				Input.mouseUp = true;
				Input.mousePosition = new Vector3 (240, words [1] == "up" ? 500 : 100, 0);
				Engine.Frame ();
			} else if (words.Length == 2 && verb == "key space") {
				Input.key = KeyCode.Space;
				Engine.Frame ();
			} else if (words.Length == 2 && (words [0] == "hit" || words [0] == "event") && player == null)
				return "no player here";
			else if (words.Length == 2 && words [0] == "hit") {
				// Picks the nearest active object with the tag by squared distance. OrderBy is
				// stable, so ties keep list order.
				GameObject target = Engine.objects.Where (go => go.tag == words [1] && go.activeInHierarchy).OrderBy (go => Distance (go, player)).FirstOrDefault ();
				if (target == null)
					return "no " + words [1] + " here";
				CharacterController controller = player.GetComponent<CharacterController> ();
				// Contacts are sent only while the controller is enabled, so a player whose
				// controller is off gets none. A frame still runs.
				if (controller.enabled) {
					// Both sides are told: the player's scripts get the hit with the target, and
					// the target's scripts get OnTriggerEnter with the player's controller.
					player.SendMessage ("OnControllerColliderHit", new ControllerColliderHit (target));
					target.SendMessage ("OnTriggerEnter", controller);
				}
				Engine.Frame ();
			} else if (words.Length == 2 && words [0] == "event") {
				player.SendMessage (words [1]);
				Engine.Frame ();
			} else if (words.Length == 2 && words [0] == "click") {
				// The first active Click with that method. Buttons under inactive dialogs are not
				// found.
				Click button = Object.FindObjectsOfType (typeof (Click)).Cast<Click> ().FirstOrDefault (click => click.method == words [1]);
				if (button == null)
					return "no " + words [1] + " here";
				Toggle toggle = button.GetComponent<Toggle> ();
				if (toggle != null)
					toggle.isOn = !toggle.isOn;
				button.target.SendMessage (words [1]);
				Engine.Frame ();
			} else
				return usage;
		} catch (FormatException) {
			return usage;
		} finally {
			Input.touches = new Touch[0];
			Input.horizontal = 0;
			Input.mouseDown = Input.mouseUp = false;
			Input.key = null;
		}
		return State ();
	}

	static float Number (string word) {
		// The invariant culture makes "0.5" parse the same in any locale.
		return float.Parse (word, CultureInfo.InvariantCulture);
	}

	static void Run (float seconds) {
		// For example, 0.3 s gives 18 frames and 2.1 s gives 126. The loop stops early once a
		// script quits.
		for (int frame = 0; frame < Math.Round (seconds * 60) && !Engine.quit; frame++)
			Engine.Frame ();
	}

	static float Distance (GameObject a, GameObject b) {
		Vector3 d = a.transform.position - b.transform.position;
		// The squared distance is enough for ordering and skips the square root.
		return d.x * d.x + d.y * d.y + d.z * d.z;
	}

	public static T Find<T> () where T : Object {
		// The first active component of type T, or null when none exists.
		return (T) Object.FindObjectsOfType (typeof (T)).FirstOrDefault ();
	}

	/// <summary>
	/// The scene, time, the player's state, the labels, dialogs, sound, and the live objects by tag.
	/// </summary>
	public static string State () {
		string state = Invariant ($"scene={Engine.scene} t={Time.time:F2}");
		Player1 runner = Find<Player1> ();
		// Player fields appear only while a Player1 is active, so splash shows just the scene,
		// time and tags.
		if (runner != null) {
			PopUpText hint = Find<PopUpText> ();
			ParticleSystemRenderer particles = runner.part.GetComponent<ParticleSystemRenderer> ();
			// Names of every playing source's clip, joined in object order, for example
			// "music+Gong".
			string playing = string.Join ("+", Object.FindObjectsOfType (typeof (AudioSource)).Cast<AudioSource> ().Where (source => source.isPlaying).Select (source => source.clip.name));
			state += Invariant ($" pos={runner.transform.position} speed={Player1.playerspeed} dead={Player1.isdead}")
				+ Invariant ($" score={Find<coinScore> ().GetComponent<Text> ().text} timer={Find<MyTime> ().timerText.text}")
				+ " hint=" + (hint != null && hint.GetComponent<MeshRenderer> ().enabled ? hint.GetComponent<TextMesh> ().text.Replace ("\n", "") : "-")
				+ Invariant ($" gameover={runner.GameoverDialog.activeInHierarchy} paused={Find<changeImg> ().pausedDialog.activeInHierarchy}")
				+ Invariant ($" timeScale={Time.timeScale} volume={AudioListener.volume} audioPause={AudioListener.pause} playing={(playing == "" ? "-" : playing)}")
				+ Invariant ($" trigger={runner.GetComponent<Animator> ().trigger ?? "-"} centre={runner.GetComponent<CharacterController> ().center.y}")
				+ Invariant ($" emission={runner.part.enableEmission}/{particles.material?.name ?? "-"} cam={Camera.main?.transform.position}");
		}
		// Counts every non-Untagged object in Engine.objects, active or not, in first-seen order,
		// for example " Player=1 road=2". Prefabs are never counted.
		return state + " tags:" + string.Concat (Engine.objects.Where (go => go.tag != "Untagged").GroupBy (go => go.tag).Select (tag => " " + tag.Key + "=" + tag.Count ()));
	}
}
