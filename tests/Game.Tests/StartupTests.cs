/*
 * Exercises the app's startup, settings, purchases, view modes, language, scene loading, parental
 * gate and remote app-id sync against the engine simulation that GameTest provides, with one
 * behaviour per fact. Facts that need the network open a local TestServer first, because
 * AppState's start downloads the app ids; StartApp then waits until that request is seen, so the
 * download ends before the server is disposed. Restart models a relaunch: it resets the engine on
 * the same prefsDir and drops the cached singletons, so only saved state reaches the next launch.
 * Results are read back from Engine.log, Engine.analytics, Engine.loadedScenes and
 * Engine.openedUrls.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZalteRex.Services.DynamicLinks;

namespace Game.Tests {
	public class StartupTests : GameTest {
		/// <summary>
		/// Server path of the remote app ids; the J10 facts assert that a run of the controller
		/// requests this path and nothing else.
		/// </summary>
		const string RemoteIds = "/services/dynamiclinks/appsidstate-v1.json";
		/// <summary>
		/// InAppProducts offers All, Pack2 and Pack3 for sale; Pack1 is unlocked without a
		/// purchase, and buying All marks every pack as bought (see the J03 facts).
		/// </summary>
		const string Pack1 = "com.example.kidslite.pack1", Pack2 = "com.example.kidslite.pack2", Pack3 = "com.example.kidslite.pack3", All = "com.example.kidslite.all";
		/// <summary>
		/// Store address that GetFullVersionUri returns and that the Get Full Version view opens
		/// once the parental gate is passed.
		/// </summary>
		const string StoreUri = "market://details?id=com.example.kids";

		// The remote app ids answer 404 unless given: AppState.Start downloads them.
		static TestServer Server(string appsIds = null) {
			var files = new Dictionary<string, string>();
			// Only a non-null body maps the path, so Server() and Server(null) give the
			// refused-download case that J10_RemoteRefusedKeepsState relies on.
			if (appsIds != null) files[RemoteIds] = appsIds;
			return new TestServer(files);
		}

		static string AppsIds(string version, string bundleId) {
			// Builds a one-entry document with a string dataVersion and an identifiers array whose
			// only entry is tagged kids with the given bundle id; values are joined in without
			// escaping, so callers pass plain ids.
			return "{\"dataVersion\":\"" + version + "\",\"identifiers\":[{\"_tagName\":\"kids\",\"_bundleId\":\"" + bundleId + "\"}]}";
		}

		// A new launch of the program on the same device: the world, the settings and the local prefs are loaded anew.
		void Restart() {
			// Keeps prefsDir so files written before the reset are read again on the next launch.
			Engine.Reset(prefsDir);
			// Clearing each private static _instance forces the next .instance to load from disk;
			// without it the restarted test would get the objects from before and would not see
			// what was persisted.
			foreach (var t in new[] { typeof(MgLocalPrefs), typeof(InAppProducts), typeof(AppSettings) })
				t.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		}

		// The app started and its download of the app ids asked, so that it ends while the test's server runs.
		static AppState StartApp(TestServer server) {
			// The camera comes first because AppState hangs its UI container under the main camera
			// (see J11_PatchDuidContainerAspect).
			MainCamera();
			var app = AppState.instance;
			// Twenty frames let the startup sequence run before the wait for the first request
			// begins.
			Tick(20);
			// Fails here if the app never calls the server, instead of letting a late download hit
			// an already disposed server.
			Assert.True(TickUntil(() => server.requests.Count > 0));
			return app;
		}

		static int Count(string analyticsEvent, string action = null) {
			// With an action given, only events whose "action" value equals it are counted; with
			// null, every event of that key counts.
			return Engine.analytics.Count(e => e.Key == analyticsEvent && (action == null || (string)e.Value["action"] == action));
		}

		static void NoErrors() {
			// Any logged line beginning with "Error:" fails the fact, so facts that expect a
			// logged error don't call this.
			Assert.DoesNotContain(Engine.log, l => l.StartsWith("Error:"));
		}

		[Fact]
		public void J01_AppStart() {
			using (var server = Server()) {
				// Scene 0 plays the role of the logo scene: loading it creates the camera and a
				// fresh AppState, so startup runs as it does at a real launch.
				Engine.RegisterScene(0, "Logo", () => { MainCamera(); new GameObject("AppState").AddComponent<AppState>(); });
				SceneManager.LoadScene(0);
				var services = new[] { "AppDomainController", "AppsIdContoller", "GFVController", "IAPProxyController", "FVTSwitchAppController", "InputMT", "CPStateController" };
				var at = new Dictionary<string, int>();
				// Records the first frame on which each service's object exists, under either the
				// auto-global prefix or its plain name.
				for (var frame = 0; frame < 20; frame++) {
					Tick();
					foreach (var s in services)
						if (!at.ContainsKey(s) && (GameObject.Find(AppConfig.prefixAutoGlobalSingleton + s) ?? GameObject.Find(s)) != null) at[s] = frame;
				}
				// Services first seen on the same frame are joined with "+" and frames with "|",
				// in frame order; so the two first controllers appear together, and
				// IAPProxyController, watched but absent from the expected string, must not appear
				// in these 20 frames.
				var order = string.Join("|", at.GroupBy(p => p.Value).OrderBy(g => g.Key).Select(g => string.Join("+", g.Select(p => p.Key))));
				Assert.Equal("AppDomainController+AppsIdContoller|GFVController|FVTSwitchAppController|InputMT|CPStateController", order);

				var app = AppState.instance;
				Assert.Equal("AppState", app.name);
				Assert.IsType<ParentalGateService>(app.parentalGateSvc);
				var prefs = MgLocalPrefs.instance;
				// On a first run firstVer and curVer both take the current version, and both
				// first-run times hold the same moment, within a minute of now.
				Assert.Equal("1.0.0", prefs["firstVer"]);
				Assert.Equal("1.0.0", prefs["curVer"]);
				Assert.True((System.DateTime.UtcNow - prefs["firstRunApp"].ToUtcDateTime()).TotalMinutes < 1);
				Assert.Equal(prefs["firstRunApp"], prefs["firstRunCurVer"]);
				// DeviceInfo is sent exactly once on a first run.
				var info = Assert.Single(Engine.analytics, e => e.Key == "DeviceInfo").Value;
				Assert.Equal("android", info["Platform"]);
				Assert.Equal("1.78", info["Aspect"]);
				Assert.Equal("4.6", info["ScreenSize"]);
				Assert.Equal(60, Application.targetFrameRate);
				Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
				Assert.Equal(1, app.loadingSceneIndex);
				// The first day of use the fuzzy services sleep, and cross-promotion with them.
				Assert.True(AppSettings.instance.fuzzyRunServices.disableRun);
				Assert.Equal(DLCLoader.LoadingState.Stop, CPStateController.updateState);
				// Startup also requests the remote app ids; waiting for it keeps the download
				// inside the using block.
				Assert.True(TickUntil(() => server.requests.Contains(RemoteIds)));
				NoErrors();
			}
		}

		[Fact]
		public void J01_LaterRunOfNewVersion() {
			// Seeds the prefs as an earlier version's first run, and marks DeviceInfo as already
			// sent through ua_DeviceInfo.
			var prefs = MgLocalPrefs.instance;
			prefs["firstVer"] = prefs["curVer"] = "0.9.0";
			prefs["firstRunApp"] = prefs["firstRunCurVer"] = "2020.01.02 03:04:05.678";
			prefs.SetInt("ua_DeviceInfo", 1);
			// Save(true) writes to disk before Restart drops the in-memory prefs, which would
			// otherwise be lost.
			prefs.Save(true);
			Restart();
			using (var server = Server()) {
				var app = StartApp(server);
				// Restart replaced the singleton, so the prefs are read again from the new
				// instance.
				prefs = MgLocalPrefs.instance;
				// A new version keeps the original first version and first-run time, moves curVer
				// on and stamps a fresh firstRunCurVer.
				Assert.Equal("0.9.0", prefs["firstVer"]);
				Assert.Equal("2020.01.02 03:04:05.678", prefs["firstRunApp"]);
				Assert.Equal("1.0.0", prefs["curVer"]);
				Assert.NotEqual("2020.01.02 03:04:05.678", prefs["firstRunCurVer"]);
				// The saved ua_DeviceInfo flag stops the event from being sent again.
				Assert.Equal(0, Count("DeviceInfo"));
				// Past the first day the fuzzy services run and cross-promotion reaches Ready,
				// unlike in J01_AppStart.
				Assert.False(AppSettings.instance.fuzzyRunServices.disableRun);
				Assert.Equal(DLCLoader.LoadingState.Ready, CPStateController.updateState);
				// Saved on leaving: a later launch reads what this one wrote.
				Object.Destroy(app.gameObject);
				// One frame lets the destroy take effect, which is when the prefs are written.
				Tick();
				Restart();
				Assert.Equal("1.0.0", MgLocalPrefs.instance["curVer"]);
				NoErrors();
			}
		}

		[Fact]
		public void J02_Settings() {
			// The build's project settings choose the android std assets, which is why the
			// settings asset is named AppSettings_android_std.
			var prj = PrjSettings.instance;
			Assert.Equal(MageAppBrand.MAGE, prj.brand);
			Assert.Equal(MageAppStore.std, prj.activePlatformSettings.appStore);
			Assert.Equal("AppSettings_android_std", AppSettings.assetFullName);
			// A platform without its own entry takes the default settings.
			JsonUtility.FromJsonOverwrite("{\"_platformSettings\":{\"ios\":{\"_appStore\":\"amazon\"}}}", prj);
			Assert.Equal(MageAppStore.std, prj.activePlatformSettings.appStore);
			var settings = AppSettings.instance;
			Assert.Equal(AppSettings.assetFullName, settings.name);
			Assert.True(settings.usingInputMT);
			var info = settings.appInfo;
			Assert.Equal(MageAppType.free, info.activeAppType);
			Assert.Equal("Example Kids Lite", info.productName);
			Assert.Equal("com.example.kidslite", info.appId);
			Assert.Equal("com.example.kids", info.fullVersionAppId);
			Assert.Equal(StoreUri, info.GetFullVersionUri());
			// The full version's short id chooses as fullVersionAppId does, in a freemium build too.
			JsonUtility.FromJsonOverwrite("{\"_activeAppType\":\"freemium\"}", info);
			Assert.Equal("com.example.kids", info.fullVersionAppId);
			Assert.Equal("kids", info.fullVersionShortBundleId);
			// Restores the free type on the shared settings instance before the remaining checks.
			JsonUtility.FromJsonOverwrite("{\"_activeAppType\":\"free\"}", info);
			Assert.True(info.trackFullVersion);
			Assert.Equal(2, settings.scene.bannerIndex);
			Assert.True(settings.pns.enabled);
			Assert.False(settings.iap.enabled);
			Assert.Equal("UI/Prefabs/GetFullUIView_P", settings.iap.getFullVersionUriPrefabs[MageAppUILang.ru]);
			Assert.Equal(MageAppUIViewMode.BuyFullVersionView, settings.iap.getFullVersionViewMode);
			var langs = settings.ui.supportedLang;
			// Eighteen languages are listed, each with an on/off flag: ru is on, de is off.
			Assert.Equal(18, langs.Count);
			Assert.True(langs[MageAppUILang.ru] && !langs[MageAppUILang.de]);
			var products = InAppProducts.instance;
			Assert.Equal("InAppProducts_android_std", products.name);
			Assert.True(products.CanIapPurchaseAll);
			Assert.Equal(All, products.ProductIdPurchaseAll);
			NoErrors();
		}

		[Fact]
		public void J02_MissingAssetFallsBack() {
			// The asset is moved aside rather than deleted, and the finally block puts it back so
			// later facts load the real settings.
			var asset = Path.Combine(System.AppContext.BaseDirectory, "Resources", "Settings", "AppSettings_android_std.asset");
			File.Move(asset, asset + ".off");
			try {
				var settings = AppSettings.instance;
				// Without the asset the instance still loads, but under a different name.
				Assert.NotEqual(AppSettings.assetFullName, settings.name);
				File.Move(asset + ".off", asset);
				// Once loaded, the instance is cached: putting the asset back does not cause a
				// reload.
				Assert.Same(settings, AppSettings.instance);
			} finally {
				if (File.Exists(asset + ".off")) File.Move(asset + ".off", asset);
			}
		}

		[Fact]
		public void J03_InAppUnlocks() {
			var iap = InAppProducts.instance;
			// Pack1 is not offered because it is unlocked from the start; empty and unknown ids
			// report locked.
			Assert.Equal(new[] { All, Pack2, Pack3 }, iap.GetInAppProductIds());
			Assert.True(iap.GetUnlock(Pack1));
			Assert.False(iap.GetUnlock(Pack2));
			Assert.False(iap.GetUnlock(""));
			Assert.False(iap.GetUnlock("com.example.other"));
			// The free Pack1 does not count as bought.
			Assert.Equal(0, iap.GetCountBoughtProducts());

			// A purchase unlocks only its own pack and survives a relaunch through the local
			// prefs.
			iap.UpdateBoughtProduct(Pack2);
			Assert.True(iap.GetUnlock(Pack2));
			Assert.False(iap.GetUnlock(Pack3));
			Restart();
			iap = InAppProducts.instance;
			Assert.True(iap.GetUnlock(Pack2));
			Assert.False(iap.GetUnlock(Pack3));
			Assert.Equal(1, iap.GetCountBoughtProducts());

			// Buying All marks all three offered ids bought, so the count is 3 even though Pack2
			// was bought already.
			iap.UpdateBoughtProduct(All);
			Assert.Equal(3, iap.GetCountBoughtProducts());
			Restart();
			iap = InAppProducts.instance;
			Assert.True(iap.GetUnlock(Pack3));
			Assert.Equal(3, iap.GetCountBoughtProducts());
			// Purchases don't change the app type; it stays free.
			Assert.Equal(MageAppType.free, AppSettings.instance.appInfo.activeAppType);
		}

		[Fact]
		public void J03_BoughtStateSources() {
			// A purchase kept by an older build in PlayerPrefs counts and moves into the local prefs; a 0 does not.
			PlayerPrefs.SetInt(Pack3, 1);
			// A stored 0 is not a purchase and is not copied into the local prefs.
			PlayerPrefs.SetInt(Pack2, 0);
			var iap = InAppProducts.instance;
			Assert.True(iap.GetUnlock(Pack3));
			Assert.False(iap.GetUnlock(Pack2));
			var n = 0;
			// GetInt reports whether the key exists and passes the value out through n.
			Assert.True(MgLocalPrefs.instance.GetInt(Pack3, ref n) && n == 1);
			Assert.False(MgLocalPrefs.instance.HasKey(Pack2));
			// A batch of receipts: unknown ids are skipped; one holding the purchase-all id unlocks everything.
			iap.UpdateBoughtProducts(new List<string> { "com.example.other" });
			Assert.Equal(1, iap.GetCountBoughtProducts());
			// Buying an unknown id through the proxy changes nothing either.
			IAPProxyController.instance.Purchase("com.example.other");
			Assert.Equal(1, iap.GetCountBoughtProducts());
			// The batch contains All, so the count reaches 3 and All itself is stored as 1.
			iap.UpdateBoughtProducts(new List<string> { Pack2, All });
			Assert.Equal(3, iap.GetCountBoughtProducts());
			Assert.True(MgLocalPrefs.instance.GetInt(All, ref n) && n == 1);
		}

		[Fact]
		public void J04_ViewModes() {
			var app = AppState.instance;
			// Setting HelpView before the listener exists makes the next identical assignment a
			// no-op: only the |= that changes the flags broadcasts, and it sends the combined
			// value.
			app.uiViewMode = MageAppUIViewMode.HelpView;
			var got = new List<MageAppUIViewMode>();
			Messenger.AddListener<MageAppUIViewMode>("MageAppUIViewMode", got.Add);
			app.uiViewMode = MageAppUIViewMode.HelpView;
			app.uiViewMode |= MageAppUIViewMode.ParentalGateView;
			Assert.Equal(new[] { MageAppUIViewMode.HelpView | MageAppUIViewMode.ParentalGateView }, got);
			Assert.True(app.isShowUIView && app.isShowParentalGate);
			Assert.False(app.isShowBuyFullVersion || app.isShowInAppUIView || app.isShowCrossPromotion);
			// With a real view up, ApplyPlayMakerUIView does nothing and returns false.
			Assert.False(app.ApplyPlayMakerUIView());

			// The dummy view alone counts as no view shown.
			app.uiViewMode = MageAppUIViewMode.DummyView;
			Assert.False(app.isShowUIView);
			Assert.True(app.isShowDummyView);
			// With only the dummy view shown, Apply changes the mode so that a view counts as
			// shown; Reset then returns the mode to the dummy view.
			Assert.True(app.ApplyPlayMakerUIView());
			Assert.True(app.isShowUIView);
			app.ResetPlayMakerUIView();
			Assert.Equal(MageAppUIViewMode.DummyView, app.uiViewMode);

			app.uiViewMode = MageAppUIViewMode.InfoWithInAppView | MageAppUIViewMode.BuyFullVersionView;
			Assert.True(app.isShowInAppUIView && app.isShowBuyFullVersion);
			app.lockWidgets = app.breakScroll = true;
			// ResetState clears the view flags, widget lock and scroll break, and brings
			// loadingSceneIndex back to 1 after LoadScene(5).
			app.LoadScene(5);
			app.ResetState();
			Assert.Equal(MageAppUIViewMode.None, app.uiViewMode);
			Assert.False(app.lockWidgets || app.breakScroll);
			Assert.Equal(1, app.loadingSceneIndex);
			NoErrors();
		}

		[Fact]
		public void J05_Language() {
			var app = AppState.instance;
			Assert.Equal(MageAppUILang.en, app.defaultLang);
			Assert.Equal("en", app.currentLangStr);
			var got = new List<MageAppUILang>();
			Messenger.AddListener<MageAppUILang>("MageAppUIViewEvent.LangUI", got.Add);
			// Setting the string updates the enum, broadcasts once and stores the name in
			// PlayerPrefs under the event's own name.
			app.currentLangStr = "ru";
			Assert.Equal(MageAppUILang.ru, app.currentLang);
			Assert.Equal(new[] { MageAppUILang.ru }, got);
			Assert.Equal("ru", PlayerPrefs.GetString("MageAppUIViewEvent.LangUI"));

			// After a relaunch the language comes back from PlayerPrefs.
			Restart();
			Assert.Equal(MageAppUILang.ru, AppState.instance.currentLang);
		}

		[Fact]
		public void J05_UnknownRefusedAndBadSavedLang() {
			var app = AppState.instance;
			// The language is set before the listener is added, so only broadcasts from the
			// refused assignment would be recorded.
			app.currentLang = MageAppUILang.ru;
			var got = new List<MageAppUILang>();
			Messenger.AddListener<MageAppUILang>("MageAppUIViewEvent.LangUI", got.Add);
			// unknown is refused: the language, the saved name and the listeners stay as they
			// were, and an error is logged, so this fact does not call NoErrors.
			app.currentLang = MageAppUILang.unknown;
			Assert.Equal(MageAppUILang.ru, app.currentLang);
			Assert.Empty(got);
			Assert.Equal("ru", PlayerPrefs.GetString("MageAppUIViewEvent.LangUI"));
			Assert.Contains(Engine.log, l => l.StartsWith("Error:") && l.Contains("CurrentLang: attempt set") && l.EndsWith("unknown"));

			// A saved name that is no language falls back to the default.
			PlayerPrefs.SetString("MageAppUIViewEvent.LangUI", "klingon");
			// Saved before Restart so the relaunch reads the bad name from PlayerPrefs.
			PlayerPrefs.Save();
			Restart();
			Assert.Equal(MageAppUILang.en, AppState.instance.currentLang);
			// The default follows a supported device language.
			Engine.SetSystemLanguage(SystemLanguage.Russian);
			Assert.Equal(MageAppUILang.ru, AppState.instance.defaultLang);
		}

		[Fact]
		public void J06_Scenes() {
			using (Server()) {
				var cpAtLoad = DLCLoader.LoadingState.None;
				// Records the cross-promotion state when the main scene loads, to show it is still
				// stopped on a first day.
				Engine.RegisterScene(1, "Main", () => cpAtLoad = CPStateController.updateState);
				MainCamera();
				var logo = new GameObject("Logo");
				var clip = new AnimationClip { name = "logo" };
				// A 1.5 s clip on the logo; MageLogoController waits for it before loading the
				// main scene.
				clip.SetCurve("", typeof(Transform), "localScale.x", AnimationCurve.Linear(0f, 0f, 1.5f, 1f));
				logo.AddComponent<Animation>().clip = clip;
				logo.AddComponent<MageLogoController>();
				// Eighty frames are still too soon for the clip to end, so no scene has loaded
				// yet.
				Tick(80);
				Assert.Empty(Engine.loadedScenes);
				Assert.True(TickUntil(() => SceneManager.GetActiveScene().buildIndex == 1));
				Assert.Equal(new[] { "1" }, Engine.loadedScenes);
				Assert.Equal(DLCLoader.LoadingState.Stop, cpAtLoad);
				Assert.Equal(1, AppState.instance.loadingSceneIndex);

				// T_LoadScene also loads by scene name.
				new GameObject("Loader").AddComponent<T_LoadScene>().Load("Main");
				Tick();
				Assert.Equal("Main", SceneManager.GetActiveScene().name);
				Assert.Equal(new[] { "1", "Main" }, Engine.loadedScenes);
				NoErrors();
			}
		}

		[Fact]
		public void J06_BannerRuleAndLogoReturn() {
			using (var server = Server()) {
				var app = StartApp(server);
				// true loads the banner scene "2" and false loads "1"; forceLoadBanner turns
				// LoadScene(3) into a banner load, clears the flag and still records 3 as the
				// loading index.
				app.LoadScene(true);
				app.LoadScene(false);
				app.forceLoadBanner = true;
				app.LoadScene(3);
				Assert.False(app.forceLoadBanner);
				Assert.Equal(3, app.loadingSceneIndex);
				// A negative index loads scene "1" and resets the loading index to 1.
				app.LoadScene(-4);
				Assert.Equal(1, app.loadingSceneIndex);
				Assert.Equal(new[] { "2", "1", "2", "1" }, Engine.loadedScenes);

				// Back in the logo scene later, the logo is not replayed: the main scene follows at once.
				Tick();
				Engine.loadedScenes.Clear();
				// First visit with a 0.1 s clip and second with a 30 s clip: both load the main
				// scene within 100 frames, so the long clip is not waited for.
				for (var visit = 0; visit < 2; visit++) {
					var logo = new GameObject("Logo");
					var clip = new AnimationClip { name = "logo" };
					clip.SetCurve("", typeof(Transform), "localScale.x", AnimationCurve.Linear(0f, 0f, visit == 0 ? 0.1f : 30f, 1f));
					logo.AddComponent<Animation>().clip = clip;
					logo.AddComponent<MageLogoController>();
					Tick(100);
					Assert.Equal(visit + 1, Engine.loadedScenes.Count);
					Object.Destroy(logo);
				}
				NoErrors();
			}
		}

		[Fact]
		public void J07_FullLiteGate() {
			var go = new GameObject("Gate");
			var todo = go.AddComponent<ToDoIfFullLite>();
			var calls = new List<string>();
			todo.ifFull.AddListener(() => calls.Add("full"));
			todo.ifLite.AddListener(() => calls.Add("lite"));
			var pm = go.AddComponent<PlayMakerFSM>();
			var action = new ELTELIO_FullLite();
			pm.Fsm.AddState("Check", action);
			pm.Fsm.AddState("Full");
			pm.Fsm.AddState("Lite");
			pm.Fsm.AddTransition("Check", "FULL", "Full");
			pm.Fsm.AddTransition("Check", "LITE", "Lite");
			action.isFullVersion = new FsmBool { Name = "isFull", Value = true };
			action.FullVervsion = new FsmEvent("FULL");
			action.LiteVervsion = new FsmEvent("LITE");
			Tick(2);
			Assert.Equal(new[] { "lite" }, calls);
			Assert.Equal("Lite", pm.Fsm.ActiveStateName);
			Assert.False(action.isFullVersion.Value);
			Assert.Equal(MageAppType.free, AppSettings.instance.appInfo.activeAppType);
			NoErrors();
		}

		// The Get Full Version view: its buy button sits at world (0,-1), its close button at (3,2).
		static readonly Vector2 BuyButton = new Vector2(640f, 288f), CloseButton = new Vector2(856f, 504f);

		static GameObject OpenGfv(AppState app) {
			// Asks the GFV controller to build its view under the app's UI container; one frame
			// lets the prefab appear.
			Messenger.Broadcast<GameObject, GameObject>("mg_gfvCreateUIView", app.uiContainer, null);
			Tick();
			return GameObject.Find("GetFullUIView_P");
		}

		static void Back() {
			// Press and release over two frames so Escape counts as one Back press.
			Engine.SetKey(KeyCode.Escape, true);
			Tick();
			Engine.SetKey(KeyCode.Escape, false);
			Tick();
		}

		[Fact]
		public void J08_GetFullVersion() {
			using (var server = Server()) {
				var app = StartApp(server);
				var shown = new List<bool>();
				Messenger.AddListener<bool>("mg_gfvShowUIView", shown.Add);
				var view = OpenGfv(app);
				Assert.NotNull(view);
				Assert.Same(app.uiContainer.transform, view.transform.parent);
				Assert.True(app.isShowBuyFullVersion);
				// Opening the view broadcasts true once.
				Assert.Equal(new[] { true }, shown);

				// Tapping buy logs a touch and only raises the parental gate; no store page opens
				// before the answer.
				Tap(BuyButton);
				Assert.Equal(1, Count("GetFullVersionButton", "touch"));
				var gate = Object.FindObjectOfType<ParentalGateUIView>();
				Assert.NotNull(gate);
				Assert.Empty(Engine.openedUrls);
				// The right answer opens the store address and logs an open event; after 30 frames
				// the view is gone and the mode is None.
				gate.Answer(gate.rightAnswer);
				Assert.Equal(new[] { StoreUri }, Engine.openedUrls);
				Assert.Equal(1, Count("GetFullVersionButton", "open"));
				Tick(30);
				Assert.Null(GameObject.Find("GetFullUIView_P"));
				Assert.Equal(MageAppUIViewMode.None, app.uiViewMode);

				// Closing by its button and by Back waits timeWaitBeforeClose (0.2 s).
				foreach (var byBack in new[] { false, true }) {
					OpenGfv(app);
					if (byBack) Back(); else Tap(CloseButton);
					Assert.NotNull(GameObject.Find("GetFullUIView_P"));
					Tick(15);
					Assert.Null(GameObject.Find("GetFullUIView_P"));
					Assert.False(app.isShowBuyFullVersion);
				}
				Assert.Equal(2, Count("GetFullVersionButton", "close"));
				// Closing opens nothing and buys nothing.
				Assert.Single(Engine.openedUrls);
				Assert.False(InAppProducts.instance.GetUnlock(Pack2));

				// With the full version installed, the buy button switches to it without the gate.
				Engine.installedApps.Add("com.example.kids");
				OpenGfv(app);
				Tap(BuyButton);
				Assert.Null(Object.FindObjectOfType<ParentalGateUIView>());
				Assert.Equal("com.example.kids://", Engine.openedUrls[1]);
				NoErrors();
			}
		}

		[Fact]
		public void J08_GateRejectAndRepeats() {
			using (var server = Server()) {
				var app = StartApp(server);
				var shown = new List<bool>();
				Messenger.AddListener<bool>("mg_gfvShowUIView", shown.Add);
				OpenGfv(app);
				// A second open while the view is up broadcasts false and builds no second view.
				OpenGfv(app);
				Assert.Equal(new[] { true, false }, shown);
				Assert.Single(Object.FindObjectsOfType<GFVCloseView>());

				// Back while the gate is up leaves the view; a wrong answer opens nothing.
				Tap(BuyButton);
				var gate = Object.FindObjectOfType<ParentalGateUIView>();
				// Back with the gate up leaves the Get Full Version view in place.
				Back();
				Tick(15);
				Assert.NotNull(GameObject.Find("GetFullUIView_P"));
				// A wrong answer opens nothing, and the view and its mode remain.
				gate.Answer(gate.rightAnswer + 1);
				Tick(15);
				Assert.Empty(Engine.openedUrls);
				Assert.NotNull(GameObject.Find("GetFullUIView_P"));
				Assert.Equal(MageAppUIViewMode.BuyFullVersionView, app.uiViewMode);

				// The gate, in front of the view, takes the tap on its own close button.
				Tap(BuyButton);
				Tap(CloseButton);
				Tick(15);
				Assert.Null(Object.FindObjectOfType<ParentalGateUIView>());
				Assert.NotNull(GameObject.Find("GetFullUIView_P"));

				// A locked widget ignores the touch.
				app.lockWidgets = true;
				// With widgets locked the tap neither raises a gate nor logs a touch, so the count
				// stays at the two earlier taps.
				Tap(BuyButton);
				Assert.Null(Object.FindObjectOfType<ParentalGateUIView>());
				Assert.Equal(2, Count("GetFullVersionButton", "touch"));
				NoErrors();
			}
		}

		[Fact]
		public void J09_ParentalGate() {
			using (var server = Server()) {
				var app = StartApp(server);
				var events = new List<string>();
				Messenger.AddListener<bool>("mg_pgShowUIView", s => events.Add("show"));
				Messenger.AddListener("mg_pgSuccess", () => events.Add("mg_pgSuccess"));
				Messenger.AddListener("mg_pgReject", () => events.Add("mg_pgReject"));
				// The view is a prefab clone, hence the (Clone) suffix used to find it.
				app.parentalGateSvc.CreateUIView(v => events.Add("success"), v => events.Add("reject"));
				var view = GameObject.Find("parentalGateUIView_P(Clone)");
				Assert.NotNull(view);
				Assert.True(app.isShowParentalGate);
				var gate = view.GetComponent<ParentalGateUIView>();
				gate.Answer(gate.rightAnswer);
				Tick();
				Assert.Null(GameObject.Find("parentalGateUIView_P(Clone)"));
				Assert.False(app.isShowParentalGate);
				// The callback runs before the mg_pgSuccess broadcast, after the show event.
				Assert.Equal(new[] { "show", "success", "mg_pgSuccess" }, events);
				NoErrors();
			}
		}

		[Fact]
		public void J09_WrongAnswerOrCloseRejects() {
			using (var server = Server()) {
				var app = StartApp(server);
				var events = new List<string>();
				Messenger.AddListener("mg_pgSuccess", () => events.Add("mg_pgSuccess"));
				Messenger.AddListener("mg_pgReject", () => events.Add("mg_pgReject"));
				// Round 0 answers wrongly, round 1 taps close and round 2 destroys the gate from
				// outside; each must reject once.
				for (var close = 0; close < 3; close++) {
					app.parentalGateSvc.CreateUIView(v => events.Add("success"), v => events.Add("reject"));
					// A second request while the gate is up shows no second gate.
					app.parentalGateSvc.CreateUIView(v => events.Add("success2"), v => events.Add("reject2"));
					var gates = Object.FindObjectsOfType<ParentalGateUIView>();
					// The second request's callbacks never run: the events hold only the first
					// request's reject.
					Assert.Single(gates);
					// A gate destroyed by other code rejects and clears its mode too.
					if (close == 2) Object.Destroy(gates[0].gameObject); else if (close == 1) Tap(CloseButton); else gates[0].Answer(gates[0].rightAnswer + 1);
					Tick();
					Assert.Empty(Object.FindObjectsOfType<ParentalGateUIView>());
					Assert.False(app.isShowParentalGate);
				}
				// Each round gives the callback's reject followed by the mg_pgReject broadcast.
				Assert.Equal(new[] { "reject", "mg_pgReject", "reject", "mg_pgReject", "reject", "mg_pgReject" }, events);
				NoErrors();
			}
		}

		[Fact]
		public void J10_AppIds() {
			using (var server = Server(AppsIds("2", "com.example.kids2"))) {
				// Before the download ends the bundled ids are in use, with version 1 and the lite
				// app as its second entry.
				AppsIdContoller.Run();
				var dl = AppSettings.instance.dynamicLinks;
				Assert.Equal("1", dl.appsId.dataVersion);
				Assert.Equal("com.example.kidslite", dl.appsId.identifiers[1].appId);
				// The controller's auto-global object removes itself once the sync is done.
				Assert.True(TickUntil(() => GameObject.Find("_autoGlobal_AppsIdContoller") == null));
				Assert.Equal(new[] { RemoteIds }, server.requests);
				// The served version 2 replaces the bundled ids.
				Assert.Equal("2", dl.appsId.dataVersion);
				Assert.Equal("com.example.kids2", dl.appsId.identifiers[0].appId);
			}
			// The next launch starts from the saved state.
			Restart();
			// The server has no body this time, so the ids seen at start come from the state saved
			// by the earlier launch.
			using (Server()) {
				AppsIdContoller.Run();
				Assert.Equal("com.example.kids2", AppSettings.instance.dynamicLinks.appsId.identifiers[0].appId);
				Assert.True(TickUntil(() => GameObject.Find("_autoGlobal_AppsIdContoller") == null));
			}
			NoErrors();
		}

		[Fact]
		public void J10_RemoteRefusedKeepsState() {
			// A broken saved file falls back to the bundled state and is left as it is.
			var local = Path.Combine(prefsDir, "dynamiclinks", "appsidstate-v1.json");
			Directory.CreateDirectory(Path.GetDirectoryName(local));
			File.WriteAllText(local, "garbage");
			// A refused request, a body that is not JSON and a body with the same dataVersion as
			// the bundled ids each leave the bundled state in place; the changed id in the third
			// body is not applied.
			foreach (var body in new[] { null, "not json", AppsIds("1", "com.example.changed") }) {
				using (var server = Server(body)) {
					AppsIdContoller.Run();
					Assert.True(TickUntil(() => GameObject.Find("_autoGlobal_AppsIdContoller") == null));
					// Each run makes a single request, with no retry.
					Assert.Single(server.requests);
					var ids = AppSettings.instance.dynamicLinks.appsId;
					Assert.Equal("1", ids.dataVersion);
					Assert.Equal("com.example.kids", ids.identifiers[0].appId);
					Assert.Equal("garbage", File.ReadAllText(local));
				}
			}
			NoErrors();
		}

		[Fact]
		public void J11_PatchDuidContainerAspect() {
			using var server = Server();
			var app = AppState.instance;
			// Defaults: the patch is off and checkDUID is 1.
			Assert.Equal(0, app.inAppPatch);
			Assert.Equal(1, app.checkDUID);
			// The patch and the checkDUID change persist through a relaunch; ResetInAppPatch
			// returns both to their defaults after the next one.
			app.ApplyInAppPatch();
			app.checkDUID = 0;
			Restart();
			app = AppState.instance;
			Assert.Equal(1, app.inAppPatch);
			Assert.Equal(0, app.checkDUID);
			app.ResetInAppPatch();
			Restart();
			app = AppState.instance;
			Assert.Equal(0, app.inAppPatch);
			Assert.Equal(1, app.checkDUID);

			var cam = MainCamera();
			var ui = app.uiContainer;
			// The container is created under the camera at local z 10, and later reads return the
			// same object.
			Assert.Same(cam.transform, ui.transform.parent);
			Assert.Equal(AppConfig.nameUIContainer, ui.name);
			Assert.Equal(new Vector3(0f, 0f, 10f), ui.transform.localPosition);
			Assert.Same(ui, app.uiContainer);
			Assert.Equal(MageAppAspectRatio.Aspect16by9, app.aspect);
			Assert.Equal(4, app.aspectIndex);
			// The aspect is cached: a new screen size has no effect until ResetAspect.
			Engine.SetScreen(1024, 768, 132f);
			Assert.Equal(MageAppAspectRatio.Aspect16by9, app.aspect);
			app.ResetAspect();
			Assert.Equal(MageAppAspectRatio.Aspect4by3, app.aspect);
			Assert.Equal(0, app.aspectIndex);
			// The container's scale follows the new aspect only after a frame.
			Tick();
			Assert.Equal(0.75f, ui.transform.localScale.x, 3);
		}

		[Fact]
		public void J11_ContainerAndAspectEdges() {
			var app = AppState.instance;
			var cam = MainCamera();
			// A container of the expected name already under the camera is used as is.
			var own = new GameObject(AppConfig.nameUIContainer);
			own.transform.parent = cam.transform;
			Assert.Same(own, app.uiContainer);

			Object.DestroyImmediate(own);
			// With forced creation off and no container, uiContainer is null.
			app.forceCreateUIContainer = false;
			Assert.Null(app.uiContainer);

			// Portrait counts by its long side; a ratio off the list is AspectOthers with the nearest index.
			Engine.SetScreen(720, 1280, 320f);
			app.ResetAspect();
			Assert.Equal(MageAppAspectRatio.Aspect16by9, app.aspect);
			Engine.SetScreen(1000, 720, 320f);
			app.ResetAspect();
			Assert.Equal(MageAppAspectRatio.AspectOthers, app.aspect);
			Assert.Equal(0, app.aspectIndex);
		}
	}
}
