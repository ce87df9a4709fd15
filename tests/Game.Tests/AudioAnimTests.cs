/*
 * Tests the game's audio, animation, asset-loading and particle helpers and PlayMaker actions.
 * Each test builds objects and FSMs in code, ticks the engine and asserts on sound objects under
 * the main camera, animation state, and the sounds and log lines Engine records. Assets are
 * written as real files under a Resources folder beside the test assembly, so Resources.Load finds
 * the Hero prefab, the Walk sound and a texture, and Dispose deletes them again. FSM states are
 * chained with AddTransition so the active state name shows which events fired. Timed checks are
 * split into tick counts just short of and just past each expected moment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests {
	public class AudioAnimTests : GameTest {
		/// <summary>
		/// Full paths written by Res. A set, so an asset written twice (Hero is built several times
		/// in one test) is deleted once.
		/// </summary>
		readonly HashSet<string> files = new HashSet<string>();

		// A test-only asset in the Resources folder beside the test assembly, removed again in Dispose.
		void Res(string path, byte[] data) {
			// Path.Combine keeps the subfolders of path, so Sounds/Walk.wav lands in
			// Resources/Sounds, which CreateDirectory makes if needed.
			var f = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			Directory.CreateDirectory(Path.GetDirectoryName(f));
			File.WriteAllBytes(f, data);
			files.Add(f);
		}

		/// <summary>
		/// Deletes each file, then its folder only once that folder is empty, so a folder still
		/// holding other entries stays; only the file's own folder is checked, never Resources
		/// above it.
		/// </summary>
		public override void Dispose() {
			foreach (var f in files) {
				File.Delete(f);
				var d = Path.GetDirectoryName(f);
				if (Directory.Exists(d) && Directory.GetFileSystemEntries(d).Length == 0) Directory.Delete(d);
			}
			base.Dispose();
		}

		// A silent 8-bit mono WAV at 1000 Hz.
		static byte[] Wav(float seconds) {
			// One byte per sample at 1000 Hz, so 1 s gives n = 1000 data bytes. The header is a
			// 44-byte RIFF/WAVE header: RIFF size 36 + n, a 16-byte PCM fmt chunk (format 1, 1
			// channel, 1000 samples/s, 1000 bytes/s, block align 1, 8 bits), then the data chunk
			// of n bytes.
			int n = (int)(seconds * 1000);
			var m = new MemoryStream();
			var w = new BinaryWriter(m);
			w.Write("RIFF".ToCharArray()); w.Write(36 + n); w.Write("WAVEfmt ".ToCharArray());
			w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(1000); w.Write(1000); w.Write((short)1); w.Write((short)8);
			w.Write("data".ToCharArray()); w.Write(n); w.Write(new byte[n]);
			return m.ToArray();
		}

		// "Hero": an Animation with the clips Walk (2 s, the default) and Idle (1 s); Sounds/Walk lasts 1 s.
		GameObject Hero(string name = "Hero") {
			// The prefab is JSON that this engine's Resources.Load reads. It holds one Animation
			// with playAutomatically off, so nothing plays until an action starts a clip.
			Res("Sounds/Walk.wav", Wav(1f));
			Res("T10/Hero.prefab", System.Text.Encoding.UTF8.GetBytes("{\"components\":[{\"type\":\"Animation\",\"fields\":{\"playAutomatically\":false},\"clips\":{\"Walk\":2,\"Idle\":1}}]}"));
			// Instantiate gives a clone, renamed so that several heroes in one test are distinct
			// objects.
			var go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("T10/Hero"));
			go.name = name;
			return go;
		}

		static AudioSource Snd(string name) {
			// Sounds live as children of the main camera named Audio:<name>. Null means no such
			// object, which the tests use to see that a sound was removed or renamed.
			var t = Camera.main.transform.Find("Audio:" + name);
			return t != null ? t.GetComponent<AudioSource>() : null;
		}

		static FsmOwnerDefault Target(GameObject go) {
			// An owner pointing at go; new FsmOwnerDefault() elsewhere means the FSM's own object.
			return new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = go };
		}

		[Fact]
		public void J39_ClickSounds() {
			// Scene 1 is registered so LoadScene(1) has a target. Assert.True(click) after the
			// load checks that the click object survived it.
			Engine.RegisterScene(1, "Next", () => { });
			MgAudioHelper.Click(0.5f);
			var click = GameObject.Find("_auto_AudioClick").GetComponent<AudioSource>();
			Assert.Equal(0.5f, click.volume);
			SceneManager.LoadScene(1);
			Tick();
			MgAudioHelper.Click();
			Assert.True(click);
			Assert.Equal(new[] { "SingleClick", "SingleClick" }, Engine.playedSounds);

			var cam = MainCamera();
			// 1000 samples at 1000 Hz is 1 s, or 0.5 s at pitch 2. After 36 ticks it has stopped
			// but its object remains, and after 48 the object is gone.
			var one = MgAudioHelper.Play(AudioClip.Create("Boom", 1000, 1, 1000, false), 0.7f, speed: 2f);
			Assert.Same(cam.transform, one.transform.parent);
			Assert.Equal(2f, one.pitch);
			Tick(36);
			Assert.False(one.isPlaying);
			Assert.True(one.gameObject);
			Tick(12);
			Assert.False(one.gameObject);
		}

		[Fact]
		public void J39_PlayNeedsClipAndCamera() {
			var clip = AudioClip.Create("Boom", 1000, 1, 1000, false);
			// No main camera yet, so there is nothing to parent the sound to: Play returns null
			// and creates no _auto_audio_Boom object.
			Assert.Null(MgAudioHelper.Play(clip));
			Assert.Null(GameObject.Find("_auto_audio_Boom"));
			MainCamera();
			Assert.Null(MgAudioHelper.Play(null));
			var own = new GameObject("Own");
			// With autoDestroy false, Play uses the given object instead of making one, and 90
			// ticks, well past the 1 s clip, leave it alive.
			Assert.Same(own, MgAudioHelper.Play(clip, autoDestroy: false, audioObject: own).gameObject);
			Tick(90);
			Assert.True(own);
		}

		[Fact]
		public void J40_AnimationWithSound() {
			MainCamera();
			var hero = Hero();
			FsmFloat len = new FsmFloat();
			FsmBool snd = new FsmBool(), looped = new FsmBool();
			var pm = hero.AddComponent<PlayMakerFSM>();
			var play = new LA_PlayAnimationWithSound();
			var get = new LA_GetAnimationClipSettings();
			var sound = new LA_PlaySound();
			// Play and get both run on entering Play. DONE comes only when Walk ends, because
			// waitForFinish is set.
			pm.Fsm.AddState("Play", play, get);
			pm.Fsm.AddState("Sound", sound);
			pm.Fsm.AddState("End");
			pm.Fsm.AddTransition("Play", "DONE", "Sound");
			pm.Fsm.AddTransition("Sound", "FINISHED", "End");
			play.gameObject = new FsmOwnerDefault(); play.clipName = "Walk"; play.waitForFinish = true; play.finishEvent = new FsmEvent("DONE");
			// soundPrefix Hero gives the sound the name (Hero)Walk, which Snd looks up.
			get.gameObject = new FsmOwnerDefault(); get.animClipName = "Walk"; get.soundPrefix = "Hero";
			get.length = len; get.withSound = snd; get.isLooped = looped;
			// The Sound state waits 0.5 s (withDelay) before playing Walk at pitch 2 under the
			// prefix Fx.
			sound.clipName = "Walk"; sound.soundObjPrefix = "Fx"; sound.speed = 2f; sound.withDelay = true; sound.delay = 0.5f;
			Tick();
			// The 1 s sound is fitted to the 2 s clip.
			Assert.Equal(0.5f, Snd("(Hero)Walk").pitch, 3);
			Assert.True(Snd("(Hero)Walk").isPlaying);
			Assert.Equal(2f, len.Value);
			Assert.True(snd.Value);
			Assert.False(looped.Value);
			// 60 ticks fall short of the 2 s Walk and 124 pass it. By then the Hero sound is gone,
			// and the Fx sound has not started because of its 0.5 s delay.
			Tick(60);
			Assert.Equal("Play", pm.Fsm.ActiveStateName);
			Tick(64);
			Assert.Equal("Sound", pm.Fsm.ActiveStateName);
			Assert.Null(Snd("(Hero)Walk"));
			Assert.Null(Snd("(Fx)Walk"));
			// 31 more ticks pass the delay: the state reaches End while the Fx sound plays at
			// pitch 2. 90 further ticks leave no sound object under the camera.
			Tick(31);
			Assert.Equal("End", pm.Fsm.ActiveStateName);
			Assert.Equal(2f, Snd("(Fx)Walk").pitch);
			Tick(90);
			Assert.Equal(0, Camera.main.transform.childCount);
			// Without play_sound only the clip plays; a leftover sound object without a source is not re-timed.
			ScenarioUtilsExtended.PlayAnimation(hero, "Hero", "Walk");
			Assert.True(hero.GetComponent<Animation>().IsPlaying("Walk"));
			Assert.Equal(0, Camera.main.transform.childCount);
			// A bare object with the sound's name but no AudioSource.
			new GameObject("Audio:(Hero)Idle").transform.SetParent(Camera.main.transform, false);
			ScenarioUtilsExtended.FinishAnimationWithSound(hero, "Hero", "Idle");
			Assert.True(hero.GetComponent<Animation>().IsPlaying("Idle"));
		}

		// State Walk plays Walk looped with sound; the event GO moves to Next, whose action is set up by the caller.
		PlayMakerFSM WalkThen(GameObject hero, Action<LA_PlayAnimationWithSound> next) {
			var pm = hero.AddComponent<PlayMakerFSM>();
			var walk = new LA_PlayAnimationWithSound();
			var then = new LA_PlayAnimationWithSound();
			pm.Fsm.AddState("Walk", walk);
			pm.Fsm.AddState("Next", then);
			pm.Fsm.AddState("End");
			pm.Fsm.AddTransition("Walk", "GO", "Next");
			pm.Fsm.AddTransition("Next", "FINISHED", "End");
			// Walk loops with its sound at volume 0.8. Next plays Idle without sound, with its
			// other settings applied by next before the first Tick enters the states.
			walk.gameObject = new FsmOwnerDefault(); walk.clipName = "Walk"; walk.soundVolume = 0.8f;
			walk.wrapMode = LA_PlayAnimationWithSound.WrapModeShortList.Loop;
			then.gameObject = new FsmOwnerDefault(); then.clipName = "Idle"; then.playSound = false;
			next(then);
			return pm;
		}

		[Fact]
		public void J40_WaitForPrevAnimToEnd() {
			MainCamera();
			PlayMakerFSM Run(string name, float limit) => WalkThen(Hero(name), a => {
				a.waitForPrevAnimToEnd = true;
				a.transitionType = LA_PlayAnimationWithSound.TransitionType.SpeedUp;
				a.maxTransitionTime = 0.5f;
				a.timeLimit = limit;
			});
			// Three heroes built alike: fits with a 2 s limit, over with a 1 s limit, and slow,
			// whose Walk runs at speed 0.5.
			var fits = Run("Hero", 2f);
			var over = Run("Late", 1f);
			var slow = Run("Slow", 2f);
			((LA_PlayAnimationWithSound)slow.Fsm.GetState("Walk").Actions[0]).speed = 0.5f;
			// After 30 ticks fits and over have played 0.5 s of the 2 s Walk, leaving 1.5 s. Slow
			// has covered 0.25 s of clip, leaving 1.75 s of clip, which is 3.5 s at its speed.
			Tick(30);
			fits.Fsm.Event("GO");
			over.Fsm.Event("GO");
			slow.Fsm.Event("GO");
			// At speed 0.5, 3.5 s of Walk were left: sped up 7x from its own speed, to 3.5, it ends in 0.5 s too.
			var slowWalk = slow.gameObject.GetComponent<Animation>();
			Assert.Equal(3.5f, slowWalk["Walk"].speed, 3);
			// 1.5 s of Walk were left: sped up 3x to end in 0.5 s, its sound re-timed and no longer looped.
			var walk = fits.gameObject.GetComponent<Animation>();
			Assert.Equal(3f, walk["Walk"].speed, 3);
			// The fitted pitch 0.5 times the 3x speed-up gives 1.5.
			Assert.Equal(1.5f, Snd("(Hero)Walk").pitch, 3);
			Assert.False(Snd("(Hero)Walk").loop);
			Assert.Equal("Next", fits.Fsm.ActiveStateName);
			// 27 ticks are short of the 0.5 s transition and 33 pass it, so Idle starts only after
			// the sped-up Walk ends, on both heroes.
			Tick(27);
			Assert.False(walk.IsPlaying("Idle") || slowWalk.IsPlaying("Idle"));
			Tick(6);
			Assert.True(walk.IsPlaying("Idle") && slowWalk.IsPlaying("Idle"));
			Assert.Equal("End", fits.Fsm.ActiveStateName);
			// Waiting plus one Idle cycle (0.5 + 1 s) is over the 1 s limit: the action ends without Idle.
			Assert.Equal("End", over.Fsm.ActiveStateName);
			Assert.False(over.gameObject.GetComponent<Animation>().isPlaying);
		}

		[Fact]
		public void J40_SwitchWithoutWaitFadesSound() {
			MainCamera();
			// No wait settings, so GO switches to Idle at once.
			var pm = WalkThen(Hero(), a => { });
			var anim = pm.gameObject.GetComponent<Animation>();
			Tick(30);
			var walkSound = Snd("(Hero)Walk");
			Assert.Equal(0.8f, walkSound.volume);
			pm.Fsm.Event("GO");
			Assert.True(anim.IsPlaying("Idle"));
			// Walk is rewound to its start when Idle takes over.
			Assert.Equal(0f, anim["Walk"].time);
			Assert.Null(Snd("(Hero)Walk"));
			Assert.False(ScenarioUtilsExtended.CheckSound("Hero", "Walk"));
			// The old source is renamed Fading, so Snd and CheckSound no longer find it. Its
			// volume falls from 0.8: near half (0.3 to 0.5) after 8 ticks and 0 after 16, when it
			// is renamed ToDelete. It is destroyed within 61 more ticks.
			Assert.Equal("Fading", walkSound.name);
			Tick(8);
			Assert.InRange(walkSound.volume, 0.3f, 0.5f);
			Tick(8);
			Assert.Equal(0f, walkSound.volume);
			Assert.Equal("ToDelete", walkSound.name);
			Tick(61);
			Assert.False(walkSound);
		}

		[Fact]
		public void J41_SimpleTriggers() {
			MainCamera();
			var panel = Hero("Panel");
			var anim = panel.GetComponent<Animation>();
			// PlayAnimation answers the Play_Animation message; ELTELIO_PlayAnimation is called
			// directly.
			panel.AddComponent<PlayAnimation>();
			panel.SendMessage("Play_Animation", "Idle");
			Assert.True(anim.IsPlaying("Idle"));
			panel.AddComponent<ELTELIO_PlayAnimation>().PlayAnim("Walk");
			Assert.True(anim.IsPlaying("Walk"));
			anim.Stop();

			var btn = new GameObject("Btn");
			btn.transform.parent = panel.transform;
			var src = btn.AddComponent<AudioSource>();
			src.clip = AudioClip.Create("Tap", 500, 1, 1000, false);
			var playing = new FsmBool();
			var pm = btn.AddComponent<PlayMakerFSM>();
			var click = new Caltavel_Click();
			var audioPlay = new Caltavel_Audio_Play();
			var isPlaying = new ELTELIO_is_Playing_Animation();
			var clip = new Caltavel_PlayAudioClip();
			var random = new ELTELIO_PlayRandomSound();
			// All three Click actions run on entering the state: bounce the parent, play Btn's own
			// source, and check Panel's animation.
			pm.Fsm.AddState("Click", click, audioPlay, isPlaying);
			pm.Fsm.AddState("Clip", clip);
			pm.Fsm.AddState("Random", random);
			pm.Fsm.AddState("End");
			pm.Fsm.AddTransition("Click", "FINISHED", "Clip");
			pm.Fsm.AddTransition("Clip", "DONE", "Random");
			pm.Fsm.AddTransition("Random", "END", "End");
			click.owner = new FsmOwnerDefault(); click.NeedToBounce = true;
			audioPlay.obj = new FsmOwnerDefault();
			isPlaying.gameObject = Target(panel); isPlaying.result = playing;
			// Walk is the 1 s Sounds/Walk asset, so at speed 2 it lasts 0.5 s and DONE is sent
			// then.
			clip.clipName = "Walk"; clip.volume = 0.5f; clip.speed = 2f; clip.finishEvent = new FsmEvent("DONE");
			random.gameObject = new FsmOwnerDefault(); random.finishedEvent = new FsmEvent("END"); random.volume = 0.5f;
			random.audioClips = new[] { AudioClip.Create("Boing", 1000, 1, 1000, false) };
			Tick();
			// The click bounced the parent with its default clip and played the button's own source.
			Assert.True(anim.IsPlaying("Walk"));
			Assert.True(playing.Value);
			Tick();
			// The clip plays at its volume and speed and ends in half its second.
			Assert.Equal(new[] { "Tap", "Walk" }, Engine.playedSounds);
			var walkSound = Camera.main.transform.Find("_auto_audio_Walk").GetComponent<AudioSource>();
			Assert.Equal(0.5f, walkSound.volume);
			Assert.Equal(2f, walkSound.pitch);
			// 27 ticks in, Clip is still active; 5 more pass the 0.5 s and DONE moves the FSM to
			// Random.
			Tick(27);
			Assert.Equal("Clip", pm.Fsm.ActiveStateName);
			Tick(5);
			Assert.Equal("Random", pm.Fsm.ActiveStateName);
			Assert.Equal("Boing", Engine.playedSounds[2]);
			// Boing lasts 1 s and finishedEvent is set, so Random waits: 55 ticks in, it has not
			// ended.
			Tick(55);
			Assert.Equal("Random", pm.Fsm.ActiveStateName);
			// The one-shot carries the volume, so the source keeps its own; a change while it plays scales the source.
			Assert.Equal(1f, src.volume);
			// Halving the volume from 0.5 to 0.25 halves the source's volume, from 1 to 0.5.
			random.volume.Value = 0.25f;
			Tick();
			Assert.Equal(0.5f, src.volume);
			Tick(8);
			Assert.Equal("End", pm.Fsm.ActiveStateName);
			// After the level's first second a click is heard.
			new GameObject("Late").AddComponent<PlayMakerFSM>().Fsm.AddState("Click", new Caltavel_Click { owner = new FsmOwnerDefault() });
			Tick();
			// The Click in the first tick added no entry (playedSounds held only Tap and Walk),
			// while this later one adds Click.
			Assert.Equal("Click", Engine.playedSounds[3]);
		}

		[Fact]
		public void J41_TriggerBranches() {
			var go = new GameObject("Go");
			go.AddComponent<AudioSource>();
			var pm = go.AddComponent<PlayMakerFSM>();
			var clip = new Caltavel_PlayAudioClip();
			var random = new ELTELIO_PlayRandomSound();
			var isPlaying = new ELTELIO_is_Playing_Animation();
			pm.Fsm.AddState("Missing", clip);
			pm.Fsm.AddState("Random", random);
			pm.Fsm.AddState("NoAnim", isPlaying);
			pm.Fsm.AddState("Wrong");
			pm.Fsm.AddTransition("Missing", "FINISHED", "Random");
			pm.Fsm.AddTransition("Missing", "X", "Wrong");
			pm.Fsm.AddTransition("Random", "FINISHED", "NoAnim");
			pm.Fsm.AddTransition("NoAnim", "FINISHED", "Wrong");
			// A missing clip finishes without events; no finishedEvent does not wait for the sound;
			// without an Animation the check never finishes.
			clip.clipName = "Nothing"; clip.finishEvent = new FsmEvent("X");
			random.gameObject = new FsmOwnerDefault();
			random.audioClips = new[] { AudioClip.Create("Boing", 1000, 1, 1000, false) };
			isPlaying.gameObject = new FsmOwnerDefault();
			// Three ticks take the FSM through Missing and Random. It never reaches Wrong, and
			// Boing is still playing on the source.
			Tick(3);
			Assert.Equal("NoAnim", pm.Fsm.ActiveStateName);
			Assert.Equal(new[] { "Boing" }, Engine.playedSounds);
			Assert.True(go.GetComponent<AudioSource>().isPlaying);
		}

		[Fact]
		public void J42_LoadingActions() {
			Hero();
			// The asset the texture loader reads; its width is checked as 1 below.
			Res("T10/Pic.png", Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
			var spawn = new GameObject("Spawn");
			spawn.transform.position = new Vector3(5f, 0f, 0f);
			// The spawn point sits at (5, 0, 0), turned 90 degrees about z.
			spawn.transform.eulerAngles = new Vector3(0f, 0f, 90f);
			var clip = new FsmObject();
			var tex = new FsmTexture();
			var stored = new FsmGameObject();
			var pm = new GameObject("Loader").AddComponent<PlayMakerFSM>();
			var audio = new ELTELIO_LoadAudio();
			var texture = new ELTELIO_LoadTexture();
			var prefab = new ELTELIO_LoadPrefab();
			pm.Fsm.AddState("Audio", audio);
			pm.Fsm.AddState("Texture", texture);
			pm.Fsm.AddState("Prefab", prefab);
			pm.Fsm.AddState("End");
			pm.Fsm.AddTransition("Audio", "A", "Texture");
			pm.Fsm.AddTransition("Texture", "B", "Prefab");
			pm.Fsm.AddTransition("Prefab", "FINISHED", "End");
			audio.Path = "Sounds/Walk"; audio.resultAudioClip = clip; audio.FinishEvent = new FsmEvent("A");
			texture.Path = "T10/Pic"; texture.Async = true; texture.resultTexture = tex; texture.FinishEvent = new FsmEvent("B");
			// prefabPath and prefabName together name T10/Hero, so the clone is Hero(Clone).
			prefab.prefabPath = "T10/"; prefab.prefabName = "Hero"; prefab.spawnPoint = spawn;
			// position is added to the spawn point without being turned by it: (5, 0, 0) + (1, 2,
			// 0) = (6, 2, 0). The spawn's 90 degree z rotation is copied.
			prefab.position = new Vector3(1f, 2f, 0f); prefab.storeObject = stored;
			// One tick runs all three states, and the texture is in place even with Async set.
			Tick();
			Assert.Equal("End", pm.Fsm.ActiveStateName);
			Assert.Equal(1f, ((AudioClip)clip.Value).length);
			Assert.Equal("Pic", tex.Value.name);
			Assert.Equal(1, tex.Value.width);
			Assert.Equal("Hero(Clone)", stored.Value.name);
			Assert.Equal(new Vector3(6f, 2f, 0f), stored.Value.transform.position);
			Assert.Equal(90f, stored.Value.transform.eulerAngles.z, 3);
		}

		[Fact]
		public void J42_EmptyAndMissingPaths() {
			// clip starts as Old so that the null result can be seen replacing it.
			var clip = new FsmObject { Value = AudioClip.Create("Old", 10, 1, 1000, false) };
			var tex = new FsmTexture();
			var stored = new FsmGameObject();
			var pm = new GameObject("Loader").AddComponent<PlayMakerFSM>();
			var audio = new ELTELIO_LoadAudio();
			var texture = new ELTELIO_LoadTexture();
			var emptyAudio = new ELTELIO_LoadAudio();
			var prefab = new ELTELIO_LoadPrefab();
			pm.Fsm.AddState("Audio", audio);
			pm.Fsm.AddState("Texture", texture);
			pm.Fsm.AddState("Empty", emptyAudio);
			pm.Fsm.AddState("Wrong");
			pm.Fsm.AddTransition("Audio", "A", "Texture");
			pm.Fsm.AddTransition("Texture", "B", "Empty");
			pm.Fsm.AddTransition("Empty", "C", "Wrong");
			// A missing path still sends FinishEvent, with null (sync and async); an empty one stays put.
			audio.Path = "Sounds/Nothing"; audio.resultAudioClip = clip; audio.FinishEvent = new FsmEvent("A");
			texture.Path = "T10/Nothing"; texture.Async = true; texture.resultTexture = tex; texture.FinishEvent = new FsmEvent("B");
			emptyAudio.Async = true; emptyAudio.FinishEvent = new FsmEvent("C");
			// The prefab runs in a second FSM, because the first stops at Empty and never reaches
			// it.
			var pm2 = new GameObject("Spawner").AddComponent<PlayMakerFSM>();
			pm2.Fsm.AddState("Prefab", prefab);
			pm2.Fsm.AddState("Done");
			pm2.Fsm.AddTransition("Prefab", "FINISHED", "Done");
			prefab.prefabPath = "T10/"; prefab.prefabName = "Nothing"; prefab.storeObject = stored;
			Tick(3);
			Assert.Equal("Empty", pm.Fsm.ActiveStateName);
			Assert.Null(clip.Value);
			Assert.Null(tex.Value);
			Assert.Equal("Done", pm2.Fsm.ActiveStateName);
			Assert.Null(stored.Value);
			Assert.Contains("Log: can´t load prefab", Engine.log);
		}

		[Fact]
		public void J43_Particles() {
			var go = new GameObject("Fx");
			var ps = go.AddComponent<ParticleSystem>();
			var sub = new GameObject("Sub");
			sub.transform.parent = go.transform;
			var subPs = sub.AddComponent<ParticleSystem>();
			var pm = go.AddComponent<PlayMakerFSM>();
			var play = new ELTELIO_ParticleControll();
			var pause = new LA_ParticleSystemController();
			var stop = new LA_ParticleSystemController();
			pm.Fsm.AddState("Play", play);
			pm.Fsm.AddState("Pause", pause);
			pm.Fsm.AddState("Stop", stop);
			pm.Fsm.AddState("End");
			pm.Fsm.AddTransition("Play", "FINISHED", "Pause");
			pm.Fsm.AddTransition("Pause", "FINISHED", "Stop");
			pm.Fsm.AddTransition("Stop", "FINISHED", "End");
			// toChildren makes Play reach Sub as well.
			play.gameObject = new FsmOwnerDefault(); play.message = ELTELIO_ParticleControll.ParticleMessage.Play; play.toChildren = true;
			// Pause acts on the owner's system after 0.5 s; Stop acts on ps with its children
			// after 1 s and clears particles.
			pause.specifyObj = true; pause.particleSystemObj = new FsmOwnerDefault(); pause.actionType = LA_ParticleSystemController.ActionType.Pause; pause.delay = 0.5f;
			stop.particleSystem = ps; stop.actionType = LA_ParticleSystemController.ActionType.Stop; stop.includeChildren = true; stop.clearParticles = true; stop.delay = 1f;
			Tick();
			Assert.True(ps.isPlaying && subPs.isPlaying);
			Assert.Equal("Pause", pm.Fsm.ActiveStateName);
			// 27 ticks are short of the 0.5 s pause delay and 33 pass it. Pause does not set
			// includeChildren, and Sub keeps playing.
			Tick(27);
			Assert.True(ps.isPlaying);
			Tick(6);
			Assert.True(ps.isPaused);
			Assert.True(subPs.isPlaying);
			Assert.Equal("Stop", pm.Fsm.ActiveStateName);
			// 62 more ticks pass Stop's 1 s delay; with includeChildren, Sub stops too.
			Tick(62);
			Assert.True(ps.isStopped && subPs.isStopped);
			Assert.Equal("End", pm.Fsm.ActiveStateName);
		}

		[Fact]
		public void J43_ParticleRules() {
			var go = new GameObject("Fx");
			var own = go.AddComponent<ParticleSystem>();
			var other = new GameObject("Other").AddComponent<ParticleSystem>();
			var pm = go.AddComponent<PlayMakerFSM>();
			var control = new ELTELIO_ParticleControll();
			var late = new LA_ParticleSystemController();
			var none = new LA_ParticleSystemController();
			pm.Fsm.AddState("Control", control);
			pm.Fsm.AddState("Late", late);
			pm.Fsm.AddState("None", none);
			pm.Fsm.AddState("End");
			pm.Fsm.AddTransition("Control", "FINISHED", "Late");
			pm.Fsm.AddTransition("Late", "FINISHED", "None");
			pm.Fsm.AddTransition("None", "FINISHED", "End");
			// An assigned particle system wins over the owner's; the delay counts on from startTimerValue;
			// no system at all only warns and finishes.
			control.gameObject = new FsmOwnerDefault(); control.particle = other; control.message = ELTELIO_ParticleControll.ParticleMessage.Play;
			// The timer starts at 0.3 of the 0.5 s delay, so 0.2 s remain and 14 ticks later own
			// is playing.
			late.particleSystem = own; late.delay = 0.5f; late.startTimerValue = 0.3f;
			none.specifyObj = true; none.particleSystemObj = Target(new GameObject("Empty"));
			Tick();
			Assert.True(other.isPlaying);
			Assert.False(own.isPlaying);
			Tick(14);
			Assert.True(own.isPlaying);
			Assert.Equal("End", pm.Fsm.ActiveStateName);
			Assert.Contains(Engine.log, l => l.StartsWith("Warning: No particle system was found!"));
		}
	}
}
