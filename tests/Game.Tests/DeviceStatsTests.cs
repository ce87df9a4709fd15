/*
 * Tests the device and screen helpers: frame rate, quality level, sleep timeout, camera and panel
 * fitting to the screen, tilt movement and image alpha. It also covers the cross-promo banner
 * message, PlayMaker global setters, click and level statistics sent to analytics, and small
 * PlayerPrefs and destroy helpers. Components that must be configured before Awake go on an
 * inactive object from Off and are set up before SetActive(true). Screen size, touches,
 * acceleration, pause and quit are driven through Engine. Results are read from Unity statics and
 * from Engine's recorded analytics, GUI labels and log.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests {
	public class DeviceStatsTests : GameTest {
		// An inactive object: fields set on its components are in place before Awake, as a scene gives them.
		static GameObject Off(string name = "go") {
			var go = new GameObject(name);
			go.SetActive(false);
			return go;
		}

		static IDictionary<string, object> Sent(string name, string key) {
			// Several events can share a name, one per button set, so the key picks the entry
			// meant.
			var e = Engine.analytics.Find(p => p.Key == name && p.Value.ContainsKey(key));
			return e.Value;
		}

		[Fact]
		public void J23_DeviceSettings() {
			MainCamera();
			var q = new GameObject("qual");
			q.AddComponent<BoxCollider>();
			// Qual sits on a collider so the tap at the 1280x720 screen's centre hits it.
			q.AddComponent<Qual>();
			var go = Off();
			var fps = go.AddComponent<TargetFPS>();
			fps.FPS = 30;
			fps.TM = go.AddComponent<TextMesh>();
			// SleepTime 1 keeps the screen awake (NeverSleep) until 60 ticks pass, then hands back
			// to SystemSetting.
			go.AddComponent<Sleep>().SleepTime = 1;
			go.SetActive(true);
			Assert.Equal(30, Application.targetFrameRate);
			Tap(new Vector2(640, 360));
			Assert.Equal(3, QualitySettings.GetQualityLevel());
			Assert.Equal("qual:3\nVS:0", fps.TM.text);
			Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
			Tick(60);
			Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
			// Setting CanSleep false applies at once, before any tick.
			new GameObject("s").AddComponent<SetSleepTimeout>().CanSleep = false;
			Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
			var asp = new GameObject("aspect").AddComponent<MgAspect>();
			asp.isShowAspectInGame = true;
			Tick();
			// MgAspect raises the frame rate to 60, replacing TargetFPS's 30.
			Assert.Equal(60, Application.targetFrameRate);
			Assert.Equal(new[] { "  " + (1280f / 720f) + " " }, Engine.guiLabels);
			asp.isInverted = true;
			Tick();
			// Inverted, the label shows 720 / 1280 = 0.5625 in place of 1280 / 720.
			Assert.Equal(new[] { "  " + 0.5625f + " " }, Engine.guiLabels);
			// In play mode only isShowAspectInGame shows it; isShowAspectInEditor is for the editor.
			asp.isShowAspectInGame = false;
			asp.isShowAspectInEditor = true;
			Tick();
			Assert.Empty(Engine.guiLabels);
			Assert.DoesNotContain(Engine.log, l => l.StartsWith("Error:"));
		}

		[Fact]
		public void Sleep_TouchRestartsCountdownAndCanSleepToggles() {
			// 40 ticks, a touch that restarts the countdown, then 40 more (under 60 since the
			// touch) keep NeverSleep. 30 more (70 since the touch) release it.
			var s = Off().AddComponent<Sleep>();
			s.SleepTime = 1;
			s.gameObject.SetActive(true);
			Tick(40);
			Engine.touchCount = 1;
			Tick();
			Engine.touchCount = 0;
			Tick(40);
			Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
			Tick(30);
			Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
			s.CanSleep = false;
			Tick();
			Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
			s.CanSleep = true;
			Tick();
			// Re-enabled, the timeout becomes SleepTime, 1, rather than SystemSetting.
			Assert.Equal(1, Screen.sleepTimeout);
		}

		[Fact]
		public void J24_Fitting() {
			// 960x720 gives an aspect of 1.333, and 960 px at 240 dpi is 4 inches wide.
			Engine.SetScreen(960, 720, 240f);
			var cam = MainCamera().GetComponent<Camera>();
			var go = Off();
			// 1.333 lies between the keys 1.3 and 1.4, so the camera size becomes 6 on activation.
			go.AddComponent<AndroidCameraChanger>()._SetValueWithCuve = new[] { new AnimationCurve(new Keyframe(1.3f, 6f), new Keyframe(1.4f, 6f)) };
			var big = go.AddComponent<SetBigPanelSize>();
			// Size 6 shows a 16 x 12 view; min(16 / 20, 12 / 12) = 0.8 is the scale checked below,
			// after which the component removes itself.
			big.atStart = true; big.panelWidth = 20f; big.panelHeigth = 12f;
			var byScreen = new GameObject("panel");
			var ps = byScreen.AddComponent<SetPanelSizeByScreen>();
			// 4 inches is a third of the way from MinWidth 3 to MaxWidth 6, so the scale drops a
			// third of the way from 1 toward 0.5: 1 - 0.5 / 3.
			ps.MinWidth = 3f; ps.MaxWidth = 6f; ps.MaxScale = 1f; ps.MinScale = 0.5f;
			var target = new GameObject("target");
			target.transform.position = new Vector3(1f, 2f, 3f);
			var mv = target.AddComponent<CameraMove>();
			// Two ticks at this tilt move target by (50, -100): 100 times the tilt per tick, with
			// z left at 3.
			mv.Go = target; mv.Move_s = 1000f;
			Engine.acceleration = new Vector3(0.25f, -0.5f, 0f);
			var img = new GameObject("img").AddComponent<Image>();
			var alpha = img.gameObject.AddComponent<AlphaInImage>();
			alpha.go = img; alpha.alpha = 0.25f;
			go.SetActive(true);
			Assert.Equal(6f, cam.orthographicSize);
			var ui = AppState.instance.uiContainer;
			Tick(2);
			Assert.Equal(0.8f, go.transform.localScale.x, 4);
			Assert.Null(go.GetComponent<SetBigPanelSize>());
			Assert.Equal(1f - 0.5f / 3f, byScreen.transform.localScale.x, 4);
			Assert.Equal(new Vector3(51f, -98f, 3f), target.transform.position);
			Assert.Equal(0.25f, img.color.a);
			// 0.75 equals 720 / 960.
			Assert.Equal(0.75f, ui.transform.localScale.x, 4);
			var sc = target.AddComponent<SetScale>();
			// setScale overrides setScaleXY, and z is left at 1.
			sc.setScaleXY(2f);
			sc.setScale(new Vector2(3f, 4f));
			Assert.Equal(new Vector3(3f, 4f, 1f), target.transform.localScale);
		}

		float CameraSizeFor(int w, int h, int frameDelay = 0) {
			Engine.SetScreen(w, h, 320f);
			var cam = Camera.main;
			// Reset to 5 each call, so an aspect no curve takes leaves 5.
			cam.orthographicSize = 5f;
			var go = Off();
			var ch = go.AddComponent<AndroidCameraChanger>();
			ch._FrameDelay = frameDelay;
			ch._SetValueWithCuve = new[] {
				new AnimationCurve(new Keyframe(1f, 1f)),
				new AnimationCurve(new Keyframe(1.2f, 2f), new Keyframe(1.2f, 2f)),
				new AnimationCurve(new Keyframe(1.3f, 4f), new Keyframe(1.5f, 4f)),
				new AnimationCurve(new Keyframe(1.7f, 7f), new Keyframe(1.8f, 7f)),
				new AnimationCurve(new Keyframe(1.0f, 9f), new Keyframe(2.0f, 9f)),
			};
			go.SetActive(true);
			return cam.orthographicSize;
		}

		[Fact]
		public void AndroidCameraChanger_PicksFirstMatchingRangeAfterItsFrames() {
			MainCamera();
			// 1.778 is first taken by the 1.7 to 1.8 curve (7), ahead of the later 1 to 2 curve.
			// 1.333 falls in 1.3 to 1.5 (4). 1.2 is not taken by the 1.2 to 1.2 curve, so the 1 to
			// 2 curve gives 9. 2.37 matches nothing and stays 5.
			Assert.Equal(7f, CameraSizeFor(1280, 720));
			Assert.Equal(4f, CameraSizeFor(960, 720));
			Assert.Equal(9f, CameraSizeFor(1200, 1000));
			Assert.Equal(5f, CameraSizeFor(2560, 1080));
			// With _FrameDelay 2 the size is still 5 on activation and after one tick, and becomes
			// 7 after the second.
			Assert.Equal(5f, CameraSizeFor(1280, 720, 2));
			Tick();
			Assert.Equal(5f, Camera.main.orthographicSize);
			Tick();
			Assert.Equal(7f, Camera.main.orthographicSize);
		}

		[Fact]
		public void SetBigPanelSize_DelayClampAndCachedCamera() {
			var cam = MainCamera().GetComponent<Camera>();
			var big = Off().AddComponent<SetBigPanelSize>();
			big.withDelay = true; big.delay = 0.5f; big.panelWidth = 10f; big.panelHeigth = 5f;
			big.gameObject.SetActive(true);
			// 20 ticks are short of the 0.5 s delay and 40 pass it. The first result is 1.2.
			Tick(20);
			Assert.Equal(Vector3.one, big.transform.localScale);
			Tick(20);
			Assert.Equal(1.2f, big.transform.localScale.x);
			cam.orthographicSize = 1f;
			big.maxScale = 2f;
			Tick();
			// 1.7778 equals 1280 / 720. Raising maxScale to 2 lifts the 1.2 result, and the camera
			// size change to 1 does not lower it.
			Assert.Equal(1.7778f, big.transform.localScale.x, 3);
		}

		[Fact]
		public void SetPanelSizeByScreen_SmallLargeAndBetween() {
			float Scale(int w) {
				Engine.SetScreen(w, 720, 320f);
				var ps = Off().AddComponent<SetPanelSizeByScreen>();
				ps.MinWidth = 3f; ps.MaxWidth = 6f; ps.MaxScale = 1f; ps.MinScale = 0.5f;
				ps.gameObject.SetActive(true);
				Tick();
				return ps.transform.localScale.x;
			}
			// 640 px at 320 dpi is 2 inches, under MinWidth, giving MaxScale. 2560 px is 8 inches,
			// over MaxWidth, giving MinScale. 1440 px is 4.5 inches, halfway, giving 1 - 0.5 * 0.5
			// = 0.75.
			Assert.Equal(1f, Scale(640));
			Assert.Equal(0.5f, Scale(2560));
			Assert.Equal(0.75f, Scale(1440), 4);
		}

		[Fact]
		public void CameraMove_TiltClampedAndStepLimited_AlphaWrittenOnlyOnChange() {
			var go = new GameObject("t");
			var mv = go.AddComponent<CameraMove>();
			mv.Go = go;
			Engine.acceleration = new Vector3(2f, 0f, 0f);
			Tick();
			Assert.Equal(new Vector3(1f, 0f, 0f), go.transform.position);
			mv.Move_s = 1000f;
			Tick();
			Assert.Equal(new Vector3(100f, 0f, 0f), go.transform.position);
			var img = go.AddComponent<Image>();
			var a = go.AddComponent<AlphaInImage>();
			a.go = img; a.alpha = 0.5f;
			// The first tick writes alpha 0.5. Resetting the colour to white and ticking again
			// leaves alpha at 1, since alpha did not change; setting alpha to 0 is written on the
			// next tick.
			Tick();
			img.color = Color.white;
			Tick();
			Assert.Equal(1f, img.color.a);
			a.alpha = 0f;
			Tick();
			Assert.Equal(0f, img.color.a);
		}

		[Fact]
		public void J25_CrossPromoBanner() {
			var got = new List<string>();
			Messenger.AddListener<CPStampAction, bool>("mg_cpStampAction", (a, s) => got.Add(a + ":" + s));
			var b = new GameObject("banner").AddComponent<ShowCPAppBanner>();
			// Nothing is sent while show is false; setting it sends Show:True, and the Hide
			// message sends Show:False.
			Tick(3);
			Assert.Empty(got);
			b.show = true;
			Tick(6);
			Assert.Equal(new[] { "Show:True" }, got);
			b.gameObject.SendMessage("Hide");
			Tick(6);
			Assert.Equal(new[] { "Show:True", "Show:False" }, got);
		}

		[Fact]
		public void J26_PlayMakerGlobals() {
			// A fresh global set, so variables from other tests do not leak in.
			FsmVariables.GlobalVariables = new FsmVariables();
			var lang = FsmVariables.GlobalVariables.Add(new FsmString { Name = "Lang" });
			var letter = FsmVariables.GlobalVariables.Add(new FsmInt { Name = "CurrentLetter" });
			var s = new GameObject("s").AddComponent<SetPMGlobalString>();
			s.Name = "Lang"; s.Value = "ru";
			// Set with no argument writes Value; with an argument it writes the argument.
			s.gameObject.SendMessage("Set");
			Assert.Equal("ru", lang.Value);
			s.gameObject.SendMessage("Set", "en");
			Assert.Equal("en", lang.Value);
			// The letter comes from the object's name, 7.
			new GameObject("7").AddComponent<LettersSetCurrentLetter>().SendMessage("Set");
			Assert.Equal(7, letter.Value);
			s.Name = "Missing";
			// An unknown global name changes nothing and throws nothing.
			s.Set();
			var l = new GameObject("3").AddComponent<LettersSetCurrentLetter>();
			l.Name = "Missing";
			l.Set();
			Assert.Equal("en", lang.Value);
			Assert.Equal(7, letter.Value);
		}

		static void LoadScene(string name) {
			SceneManager.LoadScene(name);
			// One tick after the load so the scene's objects start.
			Tick();
		}

		[Fact]
		public void J27_ClickStatistics() {
			LoadScene("Songs");
			var b = new GameObject("b").AddComponent<ButtonsClickStatComponent>();
			b.btn = ButtonsClickStat.StatBtns.PlayPause;
			b.SendMessage("Click");
			var mm = new GameObject("mm").AddComponent<ButtonsMMClickStatComponent>();
			mm.btn = ButtonsMMClickStat.StatBtns.Buy;
			mm.SendMessage("Click");
			var pm = new GameObject("fsm").AddComponent<PlayMakerFSM>();
			var a1 = new ELTELIO_ButtonsClickStat();
			var a2 = new ELTELIO_ButtonsMMClickStat();
			pm.Fsm.AddState("Click", a1, a2);
			a1.button = ButtonsClickStat.StatBtns.Repeat;
			a2.button = ButtonsMMClickStat.StatBtns.Buy;
			LevelStatComponent.Instance.LevelComplite();
			// 30 ticks of 0.1 s make 3 s, past the 2 s threshold, so pausing sends the stats and
			// Time is over 2.9.
			Tick(30, 0.1f);
			Engine.Pause(true);
			// PlayPause comes from the component and Repeat from the FSM action. Sound is present
			// with 0, though never clicked.
			Assert.Equal(1, Sent("SongsBtns", "PlayPause")["PlayPause"]);
			Assert.Equal(1, Sent("SongsBtns", "PlayPause")["Repeat"]);
			Assert.Equal(0, Sent("SongsBtns", "PlayPause")["Sound"]);
			// Buy counts 2: once from the component, once from the FSM action. All three events
			// make up the whole analytics list.
			Assert.Equal(2, Sent("SongsBtns", "Buy")["Buy"]);
			var stat = Sent("SongsStat", "Time");
			Assert.Equal(1, stat["Finished"]);
			Assert.True((float)stat["Time"] > 2.9f);
			Assert.Equal(3, Engine.analytics.Count);
		}

		[Fact]
		public void ClickStats_SentOnlyAfterTwoSeconds_OnPauseQuitAndDestroy() {
			LoadScene("Draw");
			var cs = ButtonsClickStat.Instance;
			var mm = ButtonsMMClickStat.Instance;
			var lv = LevelStatComponent.Instance;
			cs.Click(ButtonsClickStat.StatBtns.PlayPause);
			cs.Click(ButtonsClickStat.StatBtns.HelpOn);
			// 10 ticks of 0.1 s make 1 s, under 2 s, so pausing sends nothing.
			Tick(10, 0.1f);
			Engine.Pause(true);
			Assert.Empty(Engine.analytics);
			Engine.Pause(false);
			cs.Click(ButtonsClickStat.StatBtns.HelpOn);
			Tick(25, 0.1f);
			Engine.Quit();
			// Quit after 3.5 s sends three events. PlayPause is not among Draw's keys, and
			// Finished is 0 before LevelComplite.
			Assert.Equal(3, Engine.analytics.Count);
			Assert.False(Sent("DrawBtns", "HelpOn").ContainsKey("PlayPause"));
			Assert.Equal(1, Sent("DrawBtns", "HelpOn")["HelpOn"]);
			Assert.Equal(0, Sent("DrawStat", "Finished")["Finished"]);
			// A second Quit sends nothing more.
			Engine.Quit();
			Assert.Equal(3, Engine.analytics.Count);
			Engine.Pause(false);
			lv.LevelComplite();
			Tick(25, 0.1f);
			// Loading Menu destroys the Draw instances, which send three more events with Finished
			// 1.
			LoadScene("Menu");
			Assert.Equal(6, Engine.analytics.Count);
			Assert.Equal(1, Engine.analytics[5].Value["Finished"]);
			Assert.True(cs == null && mm == null);
			// Menu's instance sends nothing on pause, even after 2.5 s.
			ButtonsClickStat.Instance.Click(ButtonsClickStat.StatBtns.Sound);
			Tick(25, 0.1f);
			Engine.Pause(true);
			Assert.Equal(6, Engine.analytics.Count);
		}

		[Fact]
		public void ButtonsClickStat_TracksTheScenesButtons() {
			LoadScene("FaS");
			var cs = ButtonsClickStat.Instance;
			cs.Click(ButtonsClickStat.StatBtns.LeftRight);
			cs.Click(ButtonsClickStat.StatBtns.HelpOff);
			Tick(25, 0.1f);
			Engine.Quit();
			var sent = Sent("FaSBtns", "HelpOff");
			// FaS reports exactly these three keys; the LeftRight click is not among them.
			Assert.Equal(new[] { "HelpOff", "HelpOn", "Sound" }, new SortedSet<string>(sent.Keys));
			Assert.Equal(1, sent["HelpOff"]);
		}

		[Fact]
		public void J28_SmallHelpers() {
			PlayerPrefs.SetInt("a", 1);
			new GameObject("del").AddComponent<DeleteAllPlayerPrefsBtn>();
			// A tap near the top-left corner misses the button.
			Tap(new Vector2(100, 700));
			Assert.True(PlayerPrefs.HasKey("a"));
			// Screen y counts from the bottom. This tap is 10 px right of a sixth of the width and
			// 10 px below a fifth of the height from the top, and it clears the prefs.
			Tap(new Vector2(1280 / 6f + 10f, 720 - (720 / 5f + 10f)));
			Assert.False(PlayerPrefs.HasKey("a"));
			PlayerPrefsAddon.SetBool("b", true);
			PlayerPrefsAddon.SetInt("i", 2);
			Assert.True(PlayerPrefsAddon.GetBool("b"));
			// An int of 2 stored with SetInt reads as false through GetBool; missing keys give the
			// defaults passed in.
			Assert.False(PlayerPrefsAddon.GetBool("i"));
			Assert.True(PlayerPrefsAddon.GetBool("none", true));
			Assert.Equal(5, PlayerPrefsAddon.GetInt("none", 5));
			Assert.Equal(2, PlayerPrefsAddon.GetInt("i", 5));
			var go = new GameObject("x");
			go.DestroyThisGameObject(1f);
			// 30 ticks keep the object and 61 remove it, bracketing the 1 s delay.
			Tick(30);
			Assert.True(go != null);
			Tick(31);
			Assert.True(go == null);
			var now = new GameObject("y");
			now.DestroyThisGameObject();
			// Without a delay the object is still there right after the call and gone after the
			// next tick.
			Assert.True(now != null);
			Tick();
			Assert.True(now == null);
			var t = Off().AddComponent<TESTVALUES>();
			t.v2_1 = new Vector2(1f, 2f);
			t.v3_1 = new Vector3(3f, 4f, 5f);
			// Activation copies the instance fields into the static ones.
			t.gameObject.SetActive(true);
			Assert.Equal(new Vector2(1f, 2f), TESTVALUES.v2_1_);
			Assert.Equal(new Vector3(3f, 4f, 5f), TESTVALUES.v3_1_);
		}
	}
}
