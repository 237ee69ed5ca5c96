/*
 * Each test drives the game as the console does: the constructor resets every mutable static of
 * the game, the engine and Game, then registers the scenes and loads splash. Commands sent through
 * Game.Command run the frames and return the state line, which the tests match along with
 * Engine.objects and the scripts' fields. Some tests also call Engine.Frame, Engine.Load or
 * SendMessage directly, or create tagged objects, to reach a case without waiting for a spawn.
 * Tests share these statics, so parallel runs are disabled.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Game;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// One test a job of the game, driven as the start drives the game: the example's scenes,
/// the stand-in's frames and the commands a user types.
/// </summary>
public class JobTests {

	/// <summary>
	/// The same bonus tags that One gives its fruit prefabs.
	/// </summary>
	static string[] bonus = { "apple", "mango", "strawberry", "orange", "trunip", "pear", "banana" };

	/// <summary>
	/// xUnit makes a new instance per test, so every test begins from reset statics with splash
	/// loaded.
	/// </summary>
	public JobTests () {
		Fresh ();
		Start ();
	}

	/// <summary>
	/// The statics of the game, the stand-in and the example as a fresh process starts them, read
	/// before any test runs.
	/// </summary>
	static (FieldInfo field, object value)[] first = new[] { typeof (Player1), typeof (Engine), typeof (Game) }.SelectMany (t => t.Assembly.GetTypes ()).Where (t => !t.ContainsGenericParameters)
		.SelectMany (t => t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where (f => !f.IsLiteral && !f.IsInitOnly).Select (f => (f, f.GetValue (null))).ToArray ();

	/// <summary>
	/// Puts every static back to its first value, with a new empty list or dictionary for one that
	/// is filled in place.
	/// </summary>
	static void Fresh () {
		// Lists and dictionaries are filled in place, so restoring the recorded reference would
		// bring back the previous test's contents. They get a new empty instance instead, while
		// arrays and plain values go back as recorded. Fields that are readonly or const are left
		// as they are.
		foreach ((FieldInfo field, object value) in first)
			field.SetValue (null, value is ICollection && !(value is Array) ? Activator.CreateInstance (value.GetType ()) : value);
	}

	/// <summary>
	/// Only the last command's answer is returned.
	/// </summary>
	static string Do (params string[] commands) {
		string answer = null;
		foreach (string command in commands)
			answer = Command (command);
		return answer;
	}

	static GameObject Player { get { return GameObject.FindWithTag ("Player"); } }

	/// <summary>
	/// Includes inactive objects but never prefabs.
	/// </summary>
	static GameObject[] Tagged (string tag) {
		return Engine.objects.Where (go => go.tag == tag).ToArray ();
	}

	static float Ahead (GameObject go) {
		// Positive when the object is ahead of the player along z.
		return go.transform.position.z - Player.transform.position.z;
	}

	/// <summary>
	/// The camera stands at the player's starting offset, give or take a frame's run.
	/// </summary>
	static void Behind (Transform camera) {
		// The expected offset is (0, 20, -20). The sum of the absolute differences must stay under
		// 2.
		Vector3 d = Player.transform.position + new Vector3 (0, 20, -20) - camera.position;
		Assert.True (Math.Abs (d.x) + Math.Abs (d.y) + Math.Abs (d.z) < 2, camera.position + " is not behind " + Player.transform.position);
	}

	static float[] Values (string tag, Func<Vector3, float> axis) {
		// The distinct coordinates on one axis, sorted, across all clones with the tag.
		return Tagged (tag).Select (go => axis (go.transform.position)).Distinct ().OrderBy (v => v).ToArray ();
	}

	[Fact]
	public void SplashLoadsTheRunAfterAQuarterSecond () {
		// 0.2 s (12 frames) is still splash, while 0.1 s more (6 frames) reaches one.
		Assert.StartsWith ("scene=splash", Do ("wait 0.2"));
		Assert.StartsWith ("scene=one", Do ("wait 0.1"));
	}

	[Fact]
	public void PlayerRunsAtItsSpeedAndIsPulledBackUpOnTwoRoadSegments () {
		// "wait 0.3" is the usual lead-in that leaves splash for the run.
		Do ("wait 0.3");
		float z = Player.transform.position.z;
		Do ("wait 1");
		// At the speed of 80 that the state line shows, 1 s covers 80 units, with ±0.5 allowed.
		Assert.InRange (Player.transform.position.z - z, 79.5f, 80.5f);
		// Dropped to y 0.4, the player is back at y 3 after one frame.
		Player.transform.position = new Vector3 (250, 0.4f, z);
		Engine.Frame ();
		Assert.Equal (3, Player.transform.position.y);
		Do ("wait 10");
		Assert.Equal (2, Tagged ("road").Length);
		Assert.True (Tagged ("road").Max (Ahead) > 0);
	}

	[Fact]
	public void TouchAndAxisMoveThePlayerSidewaysWithinTheLaneLimits () {
		// From x 250, 2 s of right touch reaches 280–281. Then 3 s of left touch reaches 209–210,
		// and 1 s of axis 1 reaches 249–250.
		Do ("wait 0.3", "touch right 2");
		Assert.InRange (Player.transform.position.x, 280, 281);
		Do ("touch left 3");
		Assert.InRange (Player.transform.position.x, 209, 210);
		Do ("axis 1 1");
		Assert.InRange (Player.transform.position.x, 249, 250);
	}

	[Fact]
	public void SwipeUpOrSpaceInItsRangeJumpsAndDefaultChnLands () {
		// A swipe down sets no trigger. A swipe up sets jump and centre 17.8, and DefaultChn
		// brings centre back to 8. Space jumps after axis -1 for 1.5 s but not after axis 1 for
		// 1.5 s.
		Assert.Contains ("trigger=- centre=8 ", Do ("wait 0.3", "swipe down"));
		Assert.Contains ("trigger=jump centre=17.8 ", Do ("swipe up"));
		Assert.Contains ("centre=8 ", Do ("event DefaultChn"));
		Assert.Contains ("centre=8 ", Do ("axis 1 1.5", "key space"));
		Assert.Contains ("centre=17.8 ", Do ("axis -1 1.5", "key space"));
	}

	[Fact]
	public void TimerShowsWholeSecondsAndSpeedStepsOnItsSeconds () {
		Do ("wait 0.5");
		// Every 20 s the timer gains 20 and the speed steps 100, 120, 140, 160, then 130 at 100 s.
		foreach (int[] step in new[] { new[] { 20, 100 }, new[] { 40, 120 }, new[] { 60, 140 }, new[] { 80, 160 }, new[] { 100, 130 } })
			Assert.Contains ("speed=" + step [1] + " dead=False score=0 timer=" + step [0] + " ", Do ("wait 20"));
	}

	[Fact]
	public void AHurdleAppears250AheadInALaneAndGoes10sLater () {
		Assert.Equal ("no hardle here", Do ("wait 0.3", "hit hardle"));
		Do ("wait 3");
		GameObject hurdle = Tagged ("hardle").Single ();
		// Placed 240–251 ahead at one of three x values. It is still there 9.5 s later and gone
		// after 10.5 s.
		Assert.InRange (Ahead (hurdle), 240, 251);
		Assert.Contains (hurdle.transform.position.x, new[] { 230f, 250f, 270f });
		Do ("wait 9.5");
		Assert.Contains (hurdle, Engine.objects);
		Do ("wait 1");
		Assert.DoesNotContain (hurdle, Engine.objects);
	}

	[Fact]
	public void SpawnersUseEveryLaneHeightAndPrefab () {
		Do ("wait 0.3");
		for (int i = 0; i < 100; i++)
			Find<appleGet> ().gameObject.SendMessage ("spawn");
		Assert.Equal (new[] { 230f, 250f, 270f }, Values ("hardle", p => p.x));
		Assert.Equal (new[] { 218f, 250f, 270f }, Values ("coin", p => p.x));
		Assert.All (bonus, tag => Assert.NotEmpty (Tagged (tag)));
		Assert.Equal (new[] { 210f, 250f, 290f }, bonus.SelectMany (tag => Values (tag, p => p.x)).Distinct ().OrderBy (v => v));
		Assert.Equal (new[] { 20f, 30f, 50f }, bonus.SelectMany (tag => Values (tag, p => p.y)).Distinct ().OrderBy (v => v));
		foreach (string[] stage in new[] { new[] { "second", "AppleCol" }, new[] { "third", "mang" } }) {
			// A stage can be loaded directly. The frame runs its scripts' Start before "fruit" is
			// looked up.
			Engine.Load (stage [0]);
			Engine.Frame ();
			GameObject spawner = Engine.objects.Single (go => go.name == "fruit");
			for (int i = 0; i < 100; i++)
				spawner.SendMessage ("spawn");
			Assert.Equal (new[] { 220f, 250f, 280f }, Values (stage [1], p => p.x));
			Assert.Equal (new[] { 20f, 30f, 50f }, Values (stage [1], p => p.y));
		}
	}

	[Fact]
	public void CoinsAppearAndTurnAndATouchScores100 () {
		Do ("wait 0.3", "wait 2.1");
		GameObject coin = Tagged ("coin").Single ();
		Assert.Equal (35, coin.transform.position.y);
		Assert.InRange (Ahead (coin), 180, 201);
		Assert.True (coin.transform.rotation.eulerAngles.y > 0);
		// The hit scores 100 and plays Gong, the coin hides at once, and it is destroyed within 1
		// s.
		string state = Do ("hit coin");
		Assert.Contains ("score=100 ", state);
		Assert.Contains (" playing=music+Gong ", state);
		Assert.False (coin.GetComponent<MeshRenderer> ().enabled);
		Do ("wait 1");
		Assert.DoesNotContain (coin, Engine.objects);
	}

	[Fact]
	public void AHurdleHitKillsOnceAndStopsTimerAndSpawners () {
		Do ("wait 0.3", "wait 3");
		string state = Do ("hit hardle");
		Assert.Contains ("dead=True score=0 timer=3 ", state);
		Assert.Contains (" playing=DiedSound trigger=death ", state);
		Assert.False (Player.GetComponent<CharacterController> ().enabled);
		// This second contact bypasses Command's controller check. The sound not replaying shows
		// the death is handled only once.
		Player.GetComponent<AudioSource> ().Stop ();
		Player.SendMessage ("OnControllerColliderHit", new ControllerColliderHit (Tagged ("hardle") [0]));
		Assert.False (Player.GetComponent<AudioSource> ().isPlaying);
		Assert.Contains ("gameover=True", Do ("event Open"));
		// No object is added over 6 s, and the timer holds at 3, so the spawners and timer have
		// stopped.
		int spawned = Engine.objects.Count;
		Assert.Contains ("timer=3 ", Do ("wait 6"));
		Assert.Equal (spawned, Engine.objects.Count);
	}

	[Fact]
	public void RestartReloadsAFreshRunAndExitQuits () {
		Do ("wait 0.3", "wait 3", "hit coin", "click onChangeImag", "hit hardle", "event Open");
		GameObject player = Player, canvas = Find<Player1> ().rootCanvas;
		// Setting the speed to 120 proves that a restart puts it back to 80.
		Player1.playerspeed = 120;
		Assert.Contains ("speed=120 dead=True score=100 ", State ());
		Assert.StartsWith ("scene=one", Do ("click Restartgame"));
		Assert.Contains ("speed=80 dead=False score=0 timer=0 hint=- gameover=False paused=False timeScale=1 ", Do ("wait 0.1"));
		Assert.NotSame (player, Player);
		Assert.DoesNotContain (canvas, Engine.objects);
		Assert.Single (Tagged ("Player"));
		// After the restart the dialog is inactive, so Exitgame cannot be found until Open shows
		// it.
		Assert.Contains ("no Exitgame here", Do ("click Exitgame"));
		Do ("event Open", "click Exitgame");
		Assert.True (Engine.quit);
	}

	[Fact]
	public void ABonusFruitAppears1000AheadAndGoes20sLater () {
		Do ("wait 0.3", "wait 5");
		GameObject fruit = Engine.objects.Single (go => bonus.Contains (go.tag));
		Assert.InRange (Ahead (fruit), 990, 1001);
		Do ("wait 19.5");
		Assert.Contains (fruit, Engine.objects);
		Do ("wait 1");
		Assert.DoesNotContain (fruit, Engine.objects);
	}

	[Fact]
	public void EachBonusFruitLoadsItsStageAndKeepsPlayerAndCanvas () {
		// Each triple is the bonus tag, the stage it loads, and the material State then shows
		// under emission. Fresh and Start rebuild the run each time, since a hit leaves it.
		foreach (string[] stage in new[] { new[] { "apple", "second", "AppleMat" }, new[] { "mango", "third", "mangomat" }, new[] { "orange", "four", "orngMat" }, new[] { "pear", "fifth", "pearMat" }, new[] { "trunip", "sixth", "trunipMat" }, new[] { "strawberry", "seventh", "strawMat" }, new[] { "banana", "eight", "banMat" } }) {
			Fresh ();
			Start ();
			Do ("wait 0.3");
			GameObject player = Player, canvas = Find<Player1> ().rootCanvas;
			Vector3 camera = Camera.main.transform.position;
			// A directly created object tagged with the fruit lets the hit find it without waiting
			// for a spawn.
			new GameObject (stage [0]) { tag = stage [0] };
			string state = Do ("hit " + stage [0]);
			Assert.StartsWith ("scene=" + stage [1] + " ", state);
			Assert.Contains (" playing=nextLvlSound+music trigger=jumpround centre=8 emission=True/" + stage [2] + " ", state);
			// The camera position from before the hit is saved in CamPosSave.MyCamPos.
			Assert.Equal (camera, CamPosSave.MyCamPos);
			Assert.Contains (player, Engine.objects);
			Assert.Contains (canvas, Engine.objects);
			Assert.Contains ("emission=False/", Do ("wait 5.1"));
		}
	}

	[Fact]
	public void TheStageCameraFollowsAndEachStageFruitScores10 () {
		Do ("wait 0.3");
		new GameObject ("apple") { tag = "apple" };
		Do ("hit apple", "wait 2.1");
		Behind (Find<camScene2> ().transform);
		Assert.InRange (Ahead (Tagged ("AppleCol").Single ()), 390, 401);
		foreach (string[] grab in new[] { new[] { "AppleCol", "AppBiteSound" }, new[] { "mang", "FruitSound" }, new[] { "grabOrg", "FruitSound" }, new[] { "grabPear", "AppBiteSound" }, new[] { "grabTru", "FruitSound" }, new[] { "grabStraw", "AppBiteSound" }, new[] { "grabBanana", "FruitSound" } }) {
			int score = coinScore.coinAmount;
			// Reuses the spawned fruit if there is one, or else creates one with that tag. Each
			// hit adds 10 and destroys the fruit.
			GameObject fruit = Tagged (grab [0]).SingleOrDefault () ?? new GameObject (grab [0]) { tag = grab [0] };
			Assert.Contains ("playing=" + grab [1], Do ("hit " + grab [0]));
			Assert.Equal (score + 10, coinScore.coinAmount);
			Assert.DoesNotContain (fruit, Engine.objects);
		}
	}

	[Fact]
	public void AfterTheStageTheRunGoesOnWithOnePlayer () {
		Do ("wait 0.3");
		new GameObject ("mango") { tag = "mango" };
		Do ("hit mango");
		GameObject player = Player, canvas = Find<Player1> ().rootCanvas;
		Assert.StartsWith ("scene=third", Do ("wait 19.9"));
		// The stage lasts about 20 s, and within 12 more frames the run returns, with the camera
		// back at the saved position.
		for (int frame = 0; frame < 12 && Engine.scene == "third"; frame++)
			Engine.Frame ();
		Assert.Equal (CamPosSave.MyCamPos, Camera.main.transform.position);
		string state = Do ("wait 0.1");
		Assert.Contains (" playing=nextLvlSound+music trigger=jumpround centre=8 emission=True/coinMat ", state);
		Assert.Same (player, Player);
		Assert.Single (Tagged ("Player"));
		Assert.Same (canvas, Find<Player1> ().rootCanvas);
		Behind (Camera.main.transform);
		state = Do ("wait 5");
		// The timer counts on through the stage: 0.3 + 19.9 + frames + 0.1 + 5 gives 25.
		Assert.Contains ("timer=25 ", state);
		Assert.Contains ("emission=False/", state);
		Assert.Contains ("hardle=1", state);
	}

	[Fact]
	public void TheCameraKeepsItsOffsetAndHoldsTheMusic () {
		Do ("wait 0.3", "axis 1 1", "wait 1");
		Behind (Camera.main.transform);
		Assert.Equal (ScreenOrientation.LandscapeLeft, Screen.orientation);
		Assert.Same (Camera.main.GetComponent<AudioSource> (), Cameracon.source);
		Assert.Equal ("music", Cameracon.source.clip.name);
	}

	[Fact]
	public void HintsShowByDistanceUntilStoredAsShowed () {
		Assert.Contains ("hint=Tap Left to Move Left or, Tap Right to Move Right ", Do ("wait 0.3", "wait 3"));
		Assert.Contains ("hint=- ", Do ("wait 5"));
		Assert.Contains ("hint=Swipe up to Jump and Grab Fruits... ", Do ("wait 6"));
		Assert.Contains ("hint=- ", Do ("wait 4"));
		Assert.Equal ("showed", PlayerPrefs.GetString ("ram"));
		Fresh ();
		// Fresh empties the prefs, so the stored value is set after it and before Start reads it.
		PlayerPrefs.SetString ("ram", "showed");
		Start ();
		Assert.Contains ("hint=- ", Do ("wait 0.3", "wait 3"));
	}

	[Fact]
	public void PauseFreezesTimeAndAudioUntilResume () {
		Do ("wait 0.3");
		Assert.Contains ("paused=True timeScale=0 volume=1 audioPause=True ", Do ("click onChangeImag"));
		Vector3 position = Player.transform.position;
		// With timeScale 0 each frame adds nothing to Time.time, so t stays 0.30. The toggles
		// clicked while paused change nothing.
		Assert.Contains ("t=0.30 ", Do ("wait 1", "click onChangeImag", "click onSoundMute"));
		Assert.Contains ("paused=True timeScale=0 volume=1 audioPause=True ", State ());
		Assert.Equal (position, Player.transform.position);
		Assert.Contains ("paused=False timeScale=1 volume=1 audioPause=False ", Do ("click Resume"));
		// The Resume frame adds 1/60, so 0.30 + 0.0167 + 1 ≈ 1.32.
		Assert.Contains ("t=1.32 ", Do ("wait 1"));
	}

	[Fact]
	public void TheSoundToggleMutesAndANewSceneRestoresTheChoice () {
		Assert.Contains ("volume=0 ", Do ("wait 0.3", "click onSoundMute"));
		Assert.Equal ("Yes", PlayerPrefs.GetString ("soundcheck"));
		Assert.Contains ("volume=1 ", Do ("click onSoundMute"));
		Assert.Equal ("No", PlayerPrefs.GetString ("soundcheck"));
		// Clicking mute after game over leaves the volume at 1.
		Assert.Contains ("volume=1 ", Do ("wait 3", "hit hardle", "event Open", "click onSoundMute"));
		Fresh ();
		PlayerPrefs.SetString ("soundcheck", "Yes");
		Start ();
		// A stored "Yes" mutes the new scene, shows SoundP and hides Smute.
		Assert.Contains ("volume=0 ", Do ("wait 0.3"));
		Assert.False (Find<changeImg> ().Smute.activeInHierarchy);
		Assert.True (Find<changeImg> ().SoundP.activeInHierarchy);
	}
}
