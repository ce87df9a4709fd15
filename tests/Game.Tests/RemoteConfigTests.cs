/*
 * Checks that remote config files for counter ads, the info view and the rate prompt are fetched
 * from a local test server, stored in PlayerPrefs and static loader fields, and then drive board
 * rotation, PlayMaker actions, view switching, the parental gate and star effects. Each test
 * starts a loader through Load, which serves at most one file under Dir and ticks frames until the
 * loader has removed itself. Later calls in the same test see what earlier ones stored, which the
 * failure tests use to show that cached values survive a bad download. The helpers below build ad
 * boards and child objects and read back shown children and analytics events.
 */
using System.Collections.Generic;
using System.Threading;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;
using Mode = RateUIViewModeLoader.ViewMode;

namespace Game.Tests {
	public class RemoteConfigTests : GameTest {
		/// <summary>
		/// Path prefix used both as the server's file key and in the request check, so a loader
		/// fetching any other path fails the assertion in Load.
		/// </summary>
		const string Dir = "/App/Android/kidslite/";

		// Starts a loader through its starter component and ticks half-second frames (retry waits pass quickly) until it has removed itself.
		static void Load<T>(string file, string body) where T : MonoBehaviour {
			var files = new Dictionary<string, string>();
			// A null body leaves the file off the server, which the failure tests use to reach the
			// failed-download path.
			if (body != null) files[Dir + file] = body;
			using (var server = new TestServer(files)) {
				new GameObject("run").AddComponent<T>();
				Tick();
				var end = System.DateTime.UtcNow.AddSeconds(10);
				// The ten-second wall-clock limit stops a loader that never finishes from hanging
				// the test; it then fails the null check below.
				while (UnityEngine.Object.FindObjectOfType<DLCLoader>() != null && System.DateTime.UtcNow < end) { Tick(1, 0.5f); Thread.Sleep(2); }
				Assert.Null(UnityEngine.Object.FindObjectOfType<DLCLoader>());
				// The request must have been made even when the file was absent.
				Assert.Contains(Dir + file, server.requests);
			}
		}

		static void Ads(string body) { Load<RunCounterAdsLoader>("CounterAdSettings.json", body); }
		static void Rating(string body) { Load<RunRateUIViewLoader>("Rating.json", body); }

		/// <summary>
		/// Each step records the ad shown before counting one call, so with frequency 2 and ads
		/// a,b,c seven calls give a a b b c c a.
		/// </summary>
		static List<string> Rotate(int board, int calls) {
			var seen = new List<string>();
			for (var i = 0; i < calls; i++) { seen.Add(CounterAdsLoader.GetCurrentAd(board)); CounterAdsLoader.IncCurrentAdCallsNum(board); }
			return seen;
		}

		static GameObject Child(GameObject parent, string name) {
			var go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return go;
		}

		// A board switcher with one inactive child per ad name, enabled at the end.
		static GameObject Board(AdShowObjectSwitcher.BoardEnum board, bool incCount, params string[] ads) {
			var host = new GameObject("board");
			// The host stays inactive while children are added, so the switcher's enable-time
			// logic first runs at the SetActive(true) below, with Pairs already filled.
			host.SetActive(false);
			var sw = host.AddComponent<AdShowObjectSwitcher>();
			sw.Board = board;
			sw.IncCount = incCount;
			sw.Pairs.Value = new Dictionary<string, GameObject>();
			foreach (var ad in ads) {
				sw.Pairs.Value[ad] = Child(host, ad);
				// Children start hidden so that Shown reports only what the switcher turned on.
				sw.Pairs.Value[ad].SetActive(false);
			}
			host.SetActive(true);
			return host;
		}

		static bool Shown(GameObject board, string ad) { return board.transform.Find(ad).gameObject.activeSelf; }

		/// <summary>
		/// Returns null once the gate view has been closed, which the reject test relies on.
		/// </summary>
		static GameObject Gate() { return GameObject.Find("parentalGateUIView_P(Clone)"); }

		static bool Sent(string key, string value) {
			// Matches only RateSystem events whose payload maps the key to exactly this string.
			return Engine.analytics.Exists(e => e.Key == "RateSystem" && e.Value.ContainsKey(key) && (string)e.Value[key] == value);
		}

		[Fact]
		public void J12_CounterAds() {
			var updates = 0;
			Messenger.AddListener(CounterAdsLoader.UPDATE_MESSAGE, () => updates++);
			Ads("{\"EnableBoard1\":true,\"Board1ChangeFrequency\":2,\"Board1Ads\":[\"a\",\"b\",\"c\"]}");
			Assert.Equal("Finished", CounterAdsLoader.LastUdpadeStatus);
			Assert.NotEqual(0, updates);
			Assert.Equal("a,b,c", PlayerPrefs.GetString(CounterAdsLoader._PLAYER_PREFS_ADS_BOARD_ + "1"));
			Assert.Equal(2, PlayerPrefs.GetInt(CounterAdsLoader._PLAYER_PREFS_CHANGE_FREQUENCY_BOARD + "1"));
			Assert.True(CounterAdsLoader.IsAdBoardEnabled(1));
			// Frequency 2 keeps each ad for two calls: calls 0–1 show a, 2–3 b, 4–5 c, and call 6
			// wraps to a.
			Assert.Equal("a a b b c c a".Split(' '), Rotate(1, 7));
			// After seven increments the stored counter reads 1, which is consistent with a wrap
			// at 2 × 3 = 6 calls.
			Assert.Equal(1, PlayerPrefs.GetInt(CounterAdsLoader._PLAYER_PREFS_CURRENT_CALLS + "1"));
		}

		[Fact]
		public void J13_AdBoards() {
			Ads("{\"EnableBoard1\":true,\"Board1ChangeFrequency\":1,\"Board1Ads\":[\"a\",\"b\"]}");
			// IncCount is true, so enabling the board shows a and also counts one call; the next
			// ad becomes b.
			var board = Board(AdShowObjectSwitcher.BoardEnum.Board_1, true, "a", "b");
			Assert.True(Shown(board, "a"));
			Assert.False(Shown(board, "b"));
			Assert.Equal("b", CounterAdsLoader.GetCurrentAd(1));
			// The counter hook fires when deactivated, and with frequency 1 over two ads, one more
			// call brings rotation back to a.
			var inc = new GameObject("inc").AddComponent<CounterAdsCallsInc>();
			inc.IncOn = CounterAdsCallsInc.IncOnEnum.OnDisable;
			inc.gameObject.SetActive(false);
			Assert.Equal("a", CounterAdsLoader.GetCurrentAd(1));

			// Read runs both actions on board 1; the action fields bind to the FSM variables by
			// name, and the enabled check picks the ON or OFF event.
			var pm = new GameObject("fsm").AddComponent<PlayMakerFSM>();
			var ad = pm.Fsm.Variables.Add(new FsmString { Name = "ad" });
			var on = pm.Fsm.Variables.Add(new FsmBool { Name = "on" });
			var get = new GetCounterAd();
			var enabled = new GetCounterAdBoardEnabled();
			pm.Fsm.AddState("Read", get, enabled);
			pm.Fsm.AddState("On");
			pm.Fsm.AddState("Off");
			pm.Fsm.AddTransition("Read", "ON", "On");
			pm.Fsm.AddTransition("Read", "OFF", "Off");
			get.Board = enabled.Board = AdShowObjectSwitcher.BoardEnum.Board_1;
			get.currentAd = new FsmString { Name = "ad", UseVariable = true };
			enabled.isEnabled = new FsmBool { Name = "on", UseVariable = true };
			enabled.IsEnabled = new FsmEvent("ON");
			enabled.IsDisabled = new FsmEvent("OFF");
			// One frame starts the FSM; it should move to On, with a as the current ad.
			Tick();
			Assert.Equal("On", pm.Fsm.ActiveStateName);
			Assert.Equal("a", ad.Value);
			Assert.True(on.Value);
		}

		[Fact]
		public void J14_InfoView() {
			// A boolean show of true is cached as 1 under InfoUIView.
			Load<InfoUIViewLoaderRun>("Info.json", "{\"AppConfig\":{\"show\":true}}");
			Assert.True(InfoUIViewLoader.Show);
			Assert.Equal(1, PlayerPrefs.GetInt("InfoUIView"));
			var said = new List<string>();
			var view = new GameObject("info").AddComponent<InfoUIViewComponent>();
			// Listeners are added before the first frame so they catch the event the component
			// raises when it starts.
			view.isEnable.AddListener(() => said.Add("enable"));
			view.isDisable.AddListener(() => said.Add("disable"));
			Tick();
			Assert.Equal(new[] { "enable" }, said);
		}

		[Fact]
		public void J15_RateConfig() {
			var updates = 0;
			Messenger.AddListener(RateUIViewModeLoader.UPDATE_MESSAGE, () => updates++);
			// startFrequency 2 sets when the prompt first appears; regularFrequency 3 sets the
			// interval after that.
			Rating("{\"AppConfig\":{\"en\":true,\"mode\":\"SafeShort\",\"startFrequency\":2,\"regularFrequency\":3}}");
			Assert.Equal(1, updates);
			Assert.Equal(Mode.SafeShort, RateUIViewModeLoader.mode);
			Assert.Equal("SafeShort", PlayerPrefs.GetString("RateViewMode"));
			Assert.Equal(3, PlayerPrefs.GetInt("RateViewRegularFrequency"));
			var answers = new List<bool>();
			for (var i = 0; i < 5; i++) answers.Add(RateUIViewModeLoader.ShouldShowUIViewNow);
			// The second call answers true (start frequency 2), and then every third call (regular
			// frequency 3) does.
			Assert.Equal(new[] { false, true, false, false, true }, answers);
			// Once the start phase is used up, the stored start flag becomes 0.
			Assert.Equal(0, PlayerPrefs.GetInt("RateViewIsStartFrequency"));
		}

		[Fact]
		public void J16_RateView() {
			MainCamera();
			var app = AppState.instance;
			Tick();
			RateUIViewModeLoader.mode = Mode.SafeShort;
			// Frequency 1 lets the prompt open on its first check.
			RateUIViewModeLoader.frequency = 1;
			var prefabs = new GameObject("prefabs");
			// The template sits under an inactive parent so its own components never run; only the
			// clone made by OpenUIView does.
			prefabs.SetActive(false);
			var prefab = Child(prefabs, "RateUIView_P");
			var sw = prefab.AddComponent<RateUIViewObjectSwitcher>();
			sw.pairs.dictionary = new Dictionary<Mode, GameObject> { { Mode.SafeShort, Child(prefab, "short") }, { Mode.SafeLong, Child(prefab, "long") } };
			prefab.AddComponent<CloseUIView>().uiViewMode = MageAppUIViewMode.HelpView;
			prefab.AddComponent<RateUIViewCloser>();
			Child(prefab, "rate").AddComponent<RateButton>().widgetSettings.parentalGate = true;
			var host = new GameObject("rateHost");
			var open = host.AddComponent<OpenUIView>();
			open.uiViewPrefab = prefab;
			open.uiViewMode = MageAppUIViewMode.HelpView;
			// OpenUIView starts disabled, and OpenRateUIView decides whether to enable it; the
			// disable-for-good test shows it stays off when views are disabled.
			open.enabled = false;
			host.AddComponent<OpenRateUIView>();
			Tick(2);
			var view = GameObject.Find("RateUIView_P(Clone)");
			Assert.Same(app.uiContainer.transform, view.transform.parent);
			Assert.Equal(MageAppUIViewMode.HelpView, app.uiViewMode);
			Assert.True(view.transform.Find("short").gameObject.activeSelf);
			Assert.False(view.transform.Find("long").gameObject.activeSelf);

			// With parentalGate set, touching the button opens the gate instead of the store link.
			view.GetComponentInChildren<RateButton>().Touch();
			var gate = GameObject.Find("parentalGateUIView_P(Clone)").GetComponent<ParentalGateUIView>();
			Assert.Empty(Engine.openedUrls);
			// Only the right answer opens the store URL, and it also disables further rate views.
			gate.Answer(gate.rightAnswer);
			Assert.Equal(new[] { "market://details?id=com.example.kidslite" }, Engine.openedUrls);
			Assert.True(RateUIViewModeLoader.uiViewDisabled);
			// The test expects a pause and resume, then two frames, to remove the view and reset
			// the mode to None.
			Engine.Pause(true);
			Engine.Pause(false);
			Tick(2);
			Assert.Null(GameObject.Find("RateUIView_P(Clone)"));
			Assert.Equal(MageAppUIViewMode.None, app.uiViewMode);
			Assert.DoesNotContain(Engine.log, l => l.StartsWith("Error:"));
		}

		[Fact]
		public void CounterAds_FailedDownloadKeepsStoredBoards() {
			Ads("{\"EnableBoard2\":true,\"Board2ChangeFrequency\":1,\"Board2Ads\":[\"x\",\"y\"]}");
			// One counted call moves board 2 to y, giving a value to check later.
			CounterAdsLoader.IncCurrentAdCallsNum(2);
			Ads(null);
			// When the file is missing, the status stays Loading and the stored board settings are
			// kept.
			Assert.Equal("Loading", CounterAdsLoader.LastUdpadeStatus);
			Assert.True(CounterAdsLoader.IsAdBoardEnabled(2));
			Assert.Equal("y", CounterAdsLoader.GetCurrentAd(2));
			// An unparsable body sets a status starting with Fail! and leaves the stored ad list
			// and rotation as they were.
			Ads("no settings here");
			Assert.StartsWith("Fail!", CounterAdsLoader.LastUdpadeStatus);
			Assert.Equal("x,y", PlayerPrefs.GetString(CounterAdsLoader._PLAYER_PREFS_ADS_BOARD_ + "2"));
			Assert.Equal("y", CounterAdsLoader.GetCurrentAd(2));
		}

		[Fact]
		public void CounterAds_EachBoardRotatesByItsOwnFrequency() {
			// Board 1 is enabled but has no ads, board 2 changes every call and board 3 every
			// third call.
			Ads("{\"EnableBoard1\":true,\"Board1Ads\":[],\"EnableBoard2\":true,\"Board2ChangeFrequency\":1,\"Board2Ads\":[\"p\",\"q\"]," +
				"\"EnableBoard3\":true,\"Board3ChangeFrequency\":3,\"Board3Ads\":[\"r\",\"s\"]}");
			// An enabled board with an empty ad list counts as disabled and reports none.
			Assert.False(CounterAdsLoader.IsAdBoardEnabled(1));
			Assert.Equal("none", CounterAdsLoader.GetCurrentAd(1));
			// Both the default board and board 4, which has no config, are reported disabled.
			Assert.False(CounterAdsLoader.IsAdBoardEnabled());
			Assert.False(CounterAdsLoader.IsAdBoardEnabled(4));
			Assert.Equal("p q p".Split(' '), Rotate(2, 3));
			// Frequency 3 keeps each of r and s for three calls and then wraps.
			Assert.Equal("r r r s s s r".Split(' '), Rotate(3, 7));
			// Board 2's three calls left it on its second ad, and the calls on board 3 did not
			// change that.
			Assert.Equal("q", CounterAdsLoader.GetCurrentAd(2));
		}

		[Fact]
		public void CounterAds_EachHookCountsOnceAndDisabledBoardShowsNothing() {
			Ads("{\"EnableBoard3\":true,\"Board3ChangeFrequency\":1,\"Board3Ads\":[\"0\",\"1\",\"2\",\"3\",\"4\"]}");
			// Board 1 has no ads in this config, so it shows neither child; board 3 has IncCount
			// false, so it shows 0 without counting a call.
			var off = Board(AdShowObjectSwitcher.BoardEnum.Board_1, true, "none", "0");
			var on = Board(AdShowObjectSwitcher.BoardEnum.Board_3, false, "0");
			Assert.False(Shown(off, "none") || Shown(off, "0"));
			Assert.True(Shown(on, "0"));
			for (var i = 0; i < 4; i++) {
				var go = new GameObject("inc");
				go.SetActive(false);
				var inc = go.AddComponent<CounterAdsCallsInc>();
				// Casts 0–3 to cover each hook kind; whichever event it waits for, one
				// enable–frame–destroy–frame cycle should count exactly one call.
				inc.IncOn = (CounterAdsCallsInc.IncOnEnum)i;
				inc.Board = AdShowObjectSwitcher.BoardEnum.Board_3;
				go.SetActive(true);
				Tick();
				UnityEngine.Object.Destroy(go);
				Tick();
				Assert.Equal((i + 1).ToString(), CounterAdsLoader.GetCurrentAd(3));
			}
			// A config that lists only Board3Ads replaces the stored list, and with one ad, yak is
			// current.
			Ads("{\"Board3Ads\":[\"yak\"]}");
			Assert.Equal("yak", CounterAdsLoader.GetCurrentAd(3));
		}

		[Fact]
		public void InfoView_FailedDownloadKeepsCacheAndNonBoolTurnsOff() {
			PlayerPrefs.SetInt("InfoUIView", 1);
			// A missing file keeps the cached 1, so Show stays true.
			Load<InfoUIViewLoaderRun>("Info.json", null);
			Assert.True(InfoUIViewLoader.Show);
			// A show value that is a string rather than a boolean turns the view off and caches 0.
			Load<InfoUIViewLoaderRun>("Info.json", "{\"AppConfig\":{\"show\":\"yes\"}}");
			Assert.False(InfoUIViewLoader.Show);
			Assert.Equal(0, PlayerPrefs.GetInt("InfoUIView"));
			var said = new List<string>();
			var view = new GameObject("info").AddComponent<InfoUIViewComponent>();
			view.isEnable.AddListener(() => said.Add("enable"));
			view.isDisable.AddListener(() => said.Add("disable"));
			Tick();
			Assert.Equal(new[] { "disable" }, said);
		}

		[Fact]
		public void RateConfig_LanguageSwitchAndUnknownMode() {
			// An English device has no entry of its own and takes the default; a Russian one reads its "ru".
			Rating("{\"AppConfig\":{\"ru\":false,\"default\":true,\"mode\":\"SafeShort\"}}");
			Assert.Equal(Mode.SafeShort, RateUIViewModeLoader.mode);
			// Under Russian the ru entry (false) takes precedence over the default and sets the
			// mode to Nothing.
			Engine.SetSystemLanguage(SystemLanguage.Russian);
			Rating("{\"AppConfig\":{\"ru\":false,\"default\":true,\"mode\":\"SafeShort\"}}");
			Assert.Equal(Mode.Nothing, RateUIViewModeLoader.mode);
			Assert.Equal("Nothing", PlayerPrefs.GetString("RateViewMode"));
			// The frequency takes startFrequency 4, not regularFrequency 6.
			Rating("{\"AppConfig\":{\"default\":true,\"mode\":\"SafeLong\",\"startFrequency\":4,\"regularFrequency\":6}}");
			Assert.Equal(Mode.SafeLong, RateUIViewModeLoader.mode);
			Assert.Equal(4, RateUIViewModeLoader.frequency);
			// Sometimes leaves the earlier mode and frequency unchanged.
			Rating("{\"AppConfig\":{\"default\":true,\"mode\":\"Sometimes\"}}");
			Assert.Equal(Mode.SafeLong, RateUIViewModeLoader.mode);
			Assert.Equal(4, RateUIViewModeLoader.frequency);
			// Dangerous turns the view off and marks that no view is needed.
			Rating("{\"AppConfig\":{\"default\":true,\"mode\":\"Dangerous\"}}");
			Assert.Equal(Mode.Nothing, RateUIViewModeLoader.mode);
			Assert.True(RateUIViewModeLoader.NoViewNeeded);
		}

		[Fact]
		public void RateConfig_DisableUIViewsForGood() {
			RateUIViewModeLoader.mode = Mode.SafeShort;
			RateUIViewModeLoader.DisableUIViews();
			// The second call sends nothing more; only one RateSystem event is recorded, tagged
			// with the current mode.
			RateUIViewModeLoader.DisableUIViews();
			Assert.Single(Engine.analytics, e => e.Key == "RateSystem");
			Assert.True(Sent("Rate", "SafeShort"));
			// Clearing the in-memory flag and reloading a config that enables the view still
			// leaves the flag set after one frame.
			RateUIViewModeLoader.uiViewDisabled = false;
			using (var server = new TestServer(new Dictionary<string, string> { { Dir + "Rating.json", "{\"AppConfig\":{\"ru\":true,\"mode\":\"SafeShort\"}}" } })) {
				new GameObject("run").AddComponent<RunRateUIViewLoader>();
				Tick();
				Assert.Null(UnityEngine.Object.FindObjectOfType<DLCLoader>());
			}
			Assert.True(RateUIViewModeLoader.uiViewDisabled);
			var host = new GameObject("rateHost");
			host.AddComponent<OpenUIView>().enabled = false;
			host.AddComponent<OpenRateUIView>();
			Tick();
			// While views are disabled, OpenRateUIView leaves OpenUIView switched off, so no view
			// opens.
			Assert.False(host.GetComponent<OpenUIView>().enabled);
		}

		[Fact]
		public void RateView_GateRejectAndRefusal() {
			MainCamera();
			var app = AppState.instance;
			Tick();
			RateUIViewModeLoader.mode = Mode.SafeLong;
			// The view is a plain child of the UI container, set up by hand in place of a prefab
			// clone.
			var view = Child(app.uiContainer, "RateUIView");
			app.uiViewMode = MageAppUIViewMode.HelpView;
			var rate = Child(view, "rate").AddComponent<RateButton>();
			rate.widgetSettings.parentalGate = true;
			rate.Touch();
			var gate = Gate().GetComponent<ParentalGateUIView>();
			// A wrong answer closes the gate, opens no URL, keeps views enabled and logs
			// RateButRejectPG with the current mode.
			gate.Answer(gate.rightAnswer + 1);
			Tick();
			Assert.Null(Gate());
			Assert.Empty(Engine.openedUrls);
			Assert.False(RateUIViewModeLoader.uiViewDisabled);
			Assert.True(Sent("RateButRejectPG", "SafeLong"));
			var refuse = Child(view, "no").AddComponent<RateUIViewRefusalBtn>();
			refuse.uiViewMode = MageAppUIViewMode.HelpView;
			// Refusal removes the view, resets the mode to None and logs Refuse with the mode.
			refuse.Touch();
			Tick();
			Assert.Null(GameObject.Find("RateUIView"));
			Assert.Equal(MageAppUIViewMode.None, app.uiViewMode);
			Assert.True(Sent("Refuse", "SafeLong"));
		}

		[Fact]
		public void RateView_StarsWaitTheirDelaysAndTheGate() {
			MainCamera();
			var host = new GameObject("stars");
			host.SetActive(false);
			var stars = host.AddComponent<RateUIViewParticleStars>();
			stars.startDelay = 1f;
			// Equal min and max delays make the spark interval a fixed 2 seconds.
			stars.minDelay = stars.maxDelay = 2f;
			var anim = Child(stars.gameObject, "start").AddComponent<Animation>();
			anim.playAutomatically = false;
			anim.wrapMode = WrapMode.Loop;
			anim.clip = new AnimationClip { name = "shine" };
			stars.startEffectObj = anim.gameObject;
			stars.otherEffectsObj = Child(stars.gameObject, "others");
			var sparks = Child(stars.otherEffectsObj, "sparks").AddComponent<ParticleSystem>();
			host.SetActive(true);
			// Two half-second frames (1 s) are not yet enough for the 1 s start delay; the third
			// frame starts the animation.
			Tick(2, 0.5f);
			Assert.False(anim.isPlaying);
			Tick(1, 0.5f);
			Assert.True(anim.isPlaying);
			// Three more frames leave the sparks off, and the fourth starts them.
			Tick(3, 0.5f);
			Assert.False(sparks.isPlaying);
			Tick(1, 0.5f);
			Assert.True(sparks.isPlaying);
			sparks.Stop();
			// While the gate is shown the sparks stay off, even across ten frames.
			Messenger.Broadcast("mg_pgShowUIView", true);
			Tick(10, 0.5f);
			Assert.False(sparks.isPlaying);
			// After the gate's reject message the sparks stay off for four frames and come back on
			// the fifth.
			Messenger.Broadcast("mg_pgReject");
			Tick(4, 0.5f);
			Assert.False(sparks.isPlaying);
			Tick(1, 0.5f);
			Assert.True(sparks.isPlaying);
		}
	}
}
