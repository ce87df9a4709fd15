// The engine's part for a short run of the game: the logo scene, AppState's start-up, the main scene
// with a small balloon game and a few taps. It prints what happens, frame by frame.
using System;
using System.IO;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the host loop. Main registers the two scene builders, loads scene 0 and then steps the
/// engine at 1/60 s per frame. The loop ends after 1200 frames, which is 20 simulated seconds, or
/// as soon as the main scene's FSM reaches Won.
/// </summary>
static class Program {
	/// <summary>
	/// _game and _balloons are set only by BuildMain, so they stay null while the logo scene runs;
	/// the loop uses them as the sign that the main scene is up.
	/// </summary>
	static PlayMakerFSM _game;
	static Transform _balloons;
	/// <summary>
	/// Makes sure SpawnBalons is broadcast only once, on the first frame after the main scene
	/// exists.
	/// </summary>
	static bool _spawned;

	static void Main() {
		// Each run gets its own new prefs folder, and the end of Main deletes it, so no saved
		// state is carried from one run to the next.
		var prefs = Path.Combine(Path.GetTempPath(), "game-host-" + Guid.NewGuid().ToString("N"));
		Engine.Reset(prefs);
		Engine.RegisterScene(0, "Logo", BuildLogo);
		// The main scene is registered under the index that AppSettings gives, so a load by that
		// index finds this builder.
		Engine.RegisterScene(AppSettings.instance.scene.mainIndex, "Main", BuildMain);
		SceneManager.LoadScene(0);

		var scenes = 0;
		var started = new System.Collections.Generic.HashSet<string>();
		for (var frame = 1; frame <= 1200 && (_game == null || _game.Fsm.ActiveStateName != "Won"); frame++) {
			if (_balloons != null && !_spawned) {
				Console.WriteLine("frame {0}: main scene up, SpawnBalons", frame);
				Messenger.Broadcast("SpawnBalons");
				_spawned = true;
			}
			// A tap every 20 frames gives three taps per simulated second.
			if (_balloons != null && frame % 20 == 0) TapBalloon();
			Engine.Tick(1f / 60f);
			// The started set holds type names, so each component type is printed only once, on
			// the first frame it is found.
			foreach (var c in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
				if (started.Add(c.GetType().Name)) Console.WriteLine("frame {0}: {1} runs on {2}", frame, c.GetType().Name, c.name);
			// scenes counts the loads already printed, so each frame prints only the new entries
			// of loadedScenes.
			for (; scenes < Engine.loadedScenes.Count; scenes++) Console.WriteLine("frame {0}: load scene {1}", frame, Engine.loadedScenes[scenes]);
		}
		Console.WriteLine("balloon pops heard: " + Engine.playedSounds.Count);
		Console.WriteLine("game state: " + (_game != null ? _game.Fsm.ActiveStateName : "none"));
		Engine.Reset();
		Directory.Delete(prefs, true);
	}

	static void Camera() {
		var go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		var cam = go.AddComponent<Camera>();
		cam.orthographic = true;
		// A half-height of Screen.height / 2 makes one world unit one pixel tall. For example, a
		// height of 768 gives a size of 384, so the view spans 768 units.
		cam.orthographicSize = Screen.height / 2f;
		go.transform.position = new Vector3(0f, 0f, -10f);
		go.AddComponent<AudioSource>();
	}

	static AnimationClip Clip(float length) {
		var clip = new AnimationClip();
		// A flat curve at scale 1 gives a clip of the requested length that changes nothing on
		// screen.
		clip.SetCurve("", typeof(Transform), "localScale.x", AnimationCurve.Linear(0f, 1f, length, 1f));
		return clip;
	}

	static void BuildLogo() {
		Camera();
		var logo = new GameObject("Logo");
		var anim = logo.AddComponent<Animation>();
		anim.AddClip(Clip(2f), "Logo");
		anim.clip = anim.GetClip("Logo");
		anim.Play();
		logo.AddComponent<MageLogoController>();
	}

	static void BuildMain() {
		Camera();
		var fsm = new GameObject("GameFSM");
		_game = fsm.AddComponent<PlayMakerFSM>();
		// Play is added first, so it becomes the start state; the BalonsEnd event moves it to Won,
		// which ends the main loop.
		_game.Fsm.AddState("Play");
		_game.Fsm.AddState("Won");
		_game.Fsm.AddTransition("Play", "BalonsEnd", "Won");

		var controller = new GameObject("Balloons");
		_balloons = controller.transform;
		var pop = Resources.Load<AudioClip>("UI/Sounds/SingleClick");
		for (var i = 0; i < 3; i++) {
			var balloon = new GameObject("Balloon" + i);
			// The balloons start inactive, and TapBalloon skips them until they are switched on.
			balloon.SetActive(false);
			balloon.transform.SetParent(_balloons, false);
			var anim = balloon.AddComponent<Animation>();
			anim.AddClip(Clip(1f), "N_RBF");
			anim.AddClip(Clip(0.3f), "N_R_LOP");
			balloon.AddComponent<CircleCollider2D>().radius = 60f;
			balloon.AddComponent<Balon>().Sound = pop;
		}
		controller.AddComponent<BalonController>().FSM = fsm;
	}

	// Taps the first balloon that is on the screen and not yet popped.
	static void TapBalloon() {
		foreach (Transform balloon in _balloons) {
			var p = UnityEngine.Camera.main.WorldToScreenPoint(balloon.position);
			// Only the vertical position is tested. A balloon above or below the screen is skipped
			// even if its collider is enabled.
			if (!balloon.gameObject.activeSelf || !balloon.GetComponent<Collider2D>().enabled || p.y < 0f || p.y > Screen.height) continue;
			Console.WriteLine("tap {0} at ({1:0}, {2:0}), frame {3}", balloon.name, p.x, p.y, Time.frameCount);
			Engine.SetMouse(new Vector2(p.x, p.y), true);
			// The button is held for exactly one tick, so the press is seen on this frame; the
			// release is seen on the main loop's next tick.
			Engine.Tick(1f / 60f);
			Engine.SetMouse(new Vector2(p.x, p.y), false);
			return;
		}
	}
}
