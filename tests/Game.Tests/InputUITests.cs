/*
 * Drives input and UI behaviours through simulated frames. Mouse and key state are set on Engine
 * and delivered by ticks. The tests then check what InputMT, the FSM mouse actions, ButtonWidget,
 * ButtonAnim, the back-key handlers and the volume sliders do in response. Press, Release and Esc
 * each put their change in its own frame. Statics such as ButtonWidget.countTouchInProcess and
 * ButtonAnim.LOCK_ALL_BUTTONS start fresh in every test through GameTest.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests {
	public class InputUITests : GameTest {
		/// <summary>
		/// center is the screen point over the world origin, where the test buttons sit; away lies
		/// off every button.
		/// </summary>
		static readonly Vector2 center = new Vector2(640f, 360f), away = new Vector2(100f, 100f);

		// Records the OnMouse*MT messages InputMT sends to its object.
		public class Rec : MonoBehaviour {
			public List<string> got = new List<string>();
			void OnMouseDownMT() { got.Add("Down"); }
			void OnMouseUpAsButtonMT() { got.Add("UpAsButton"); }
			void OnMouseUpMT() { got.Add("Up"); }
			void OnMouseExitMT() { got.Add("Exit"); }
			/// <summary>
			/// Over repeats every frame while the pointer stays, so only its first arrival is
			/// recorded.
			/// </summary>
			void OnMouseOverMT() { if (!got.Contains("Over")) got.Add("Over"); }
		}

		static GameObject Button(string name, Vector3 pos, Transform parent = null) {
			var go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.position = pos;
			// A default BoxCollider is a one-unit cube, so a button at the origin covers the
			// center point.
			go.AddComponent<BoxCollider>();
			return go;
		}

		static void Press(Vector2 p) { Engine.SetMouse(p, true); Tick(); }
		static void Release(Vector2 p) { Engine.SetMouse(p, false); Tick(); }
		static void Esc() { Engine.SetKey(KeyCode.Escape, true); Tick(); Engine.SetKey(KeyCode.Escape, false); Tick(); }

		static PlayMakerFSM MakeFsm(FsmStateAction read, string ev) {
			var pm = new GameObject("fsm").AddComponent<PlayMakerFSM>();
			// The first state added, Read, is the one the FSM starts in; ev moves it to Hit.
			pm.Fsm.AddState("Read", read);
			pm.Fsm.AddState("Hit");
			pm.Fsm.AddTransition("Read", ev, "Hit");
			return pm;
		}

		[Fact]
		public void J17_Multitouch() {
			MainCamera();
			var mt = InputMT.Instance;
			var rec = Button("b", Vector3.zero).AddComponent<Rec>();
			var read = new GetMouseButtonDownMT();
			// A trueEvent with everyFrame keeps polling the left button and moves the FSM to Hit
			// on the frame the button goes down.
			var pm = MakeFsm(read, "DOWN");
			read.button = GetMouseButtonDownMT.button_mod.Left;
			read.trueEvent = new FsmEvent("DOWN");
			read.everyFrame = true;
			Tick();
			Assert.Equal("Read", pm.ActiveStateName);
			Press(center);
			Assert.True(InputMT.GetMouseButton());
			Assert.Equal(center.x, InputMT.mousePosition.x);
			Assert.Equal("Hit", pm.ActiveStateName);
			Release(center);
			Assert.False(InputMT.GetMouseButton(0));
			Engine.SetMouse(away, false);
			Tick();
			// One press and release over the button, then a move away with the button up, give
			// this order, with Over seen once.
			Assert.Equal(new[] { "Down", "Over", "UpAsButton", "Up", "Exit" }, rec.got);
		}

		[Fact]
		public void MouseButtonActions_MidIsButton2_FalseEvent() {
			var held = new GetMouseButtonMT();
			var pm = MakeFsm(held, "ON");
			held.button = GetMouseButtonMT.button_mod.Mid;
			held.trueEvent = new FsmEvent("ON");
			held.everyFrame = true;
			var down = new GetMouseButtonDownMT();
			var pm2 = MakeFsm(down, "ON");
			down.button = GetMouseButtonDownMT.button_mod.Mid;
			down.trueEvent = new FsmEvent("ON");
			down.everyFrame = true;
			// result is bound by name to pm2's variable r, so its value after the press is read
			// through res.
			down.result = new FsmBool { Name = "r", UseVariable = true };
			var res = new FsmBool { Name = "r" };
			pm2.Fsm.Variables.Add(res);
			var none = new GetMouseButtonMT();
			var pm3 = MakeFsm(none, "OFF");
			// none has no trueEvent and nothing is pressed at first, so its falseEvent moves pm3
			// to Hit on the first tick.
			none.falseEvent = new FsmEvent("OFF");
			Tick();
			Assert.Equal("Hit", pm3.ActiveStateName);
			// Button 1 leaves both Mid readers in Read; only button 2 triggers them, as the
			// asserts that follow show.
			Engine.SetMouseButton(1, true);
			Tick();
			Assert.Equal("Read", pm.ActiveStateName);
			Assert.Equal("Read", pm2.ActiveStateName);
			Engine.SetMouseButton(2, true);
			Tick();
			Assert.Equal("Hit", pm.ActiveStateName);
			Assert.Equal("Hit", pm2.ActiveStateName);
			Assert.True(res.Value);
		}

		public class Widget : ButtonWidget {
			public int touches, pressed;
			public bool refuse;
			/// <summary>
			/// refuse adds one more reason to break the touch on top of the base class's.
			/// </summary>
			protected override bool DoBreakTouch() { return base.DoBreakTouch() || refuse; }
			/// <summary>
			/// pressed records countTouchInProcess at the moment the touch runs. The tests see 0,
			/// so the touch runs after the press counter has dropped.
			/// </summary>
			protected override void DoTouch() { touches++; pressed = countTouchInProcess; }
		}

		[Fact]
		public void J18_Widgets() {
			MainCamera();
			var app = AppState.instance;
			var mt = InputMT.Instance;
			var prefab = Button("SettingsUIView_P", new Vector3(50f, 0f, 0f));
			// Button sets the world position after parenting, so Close keeps an offset of (0, 3,
			// -1) from the prefab in every clone.
			Button("Close", new Vector3(50f, 3f, -1f), prefab.transform).AddComponent<CloseUIView>().uiViewMode = MageAppUIViewMode.SettingsView;
			var open = Button("open", Vector3.zero).AddComponent<OpenUIView>();
			open.uiViewPrefab = prefab;
			open.uiViewMode = MageAppUIViewMode.SettingsView;
			Press(center);
			Assert.Equal(1, ButtonWidget.countTouchInProcess);
			Release(center);
			Assert.Equal(0, ButtonWidget.countTouchInProcess);
			var view = GameObject.Find("SettingsUIView_P(Clone)");
			Assert.NotNull(view);
			// Opening clones the prefab into app.uiContainer and sets uiViewMode to SettingsView.
			Assert.Same(app.uiContainer.transform, view.transform.parent);
			Assert.Equal(MageAppUIViewMode.SettingsView, app.uiViewMode);
			Tap(center); // refused while a view is shown: still the prefab's and one clone's
			Assert.Equal(2, Object.FindObjectsOfType<CloseUIView>().Length);
			// the close button of the clone sits 3 units above its view
			view.transform.localPosition = new Vector3(0f, -3f, 0f);
			// Close now lies under the center tap at z -1, nearer the camera than the open button
			// at z 0, so the tap reaches Close.
			Tap(center);
			// Destroyed objects compare equal to null only through the engine's overloaded ==,
			// which Assert.Null does not use.
			Assert.True(view == null);
			Assert.Equal(MageAppUIViewMode.None, app.uiViewMode);
			var cp = Button("CPUIViewControl_P", new Vector3(0f, 0f, -1f), app.uiContainer.transform);
			cp.AddComponent<CPUIViewClose>();
			// Two flags are set. The tap on CPUIViewClose destroys its object and clears only
			// CrossPromotionView, leaving DummyView.
			app.uiViewMode = MageAppUIViewMode.CrossPromotionView | MageAppUIViewMode.DummyView;
			Tap(center);
			Assert.True(cp == null);
			Assert.Equal(MageAppUIViewMode.DummyView, app.uiViewMode);
			Assert.DoesNotContain(Engine.log, l => l.StartsWith("Error:"));
		}

		[Fact]
		public void Widget_BreakTouch_ReleaseOutside_Destroy() {
			MainCamera();
			var app = AppState.instance;
			var mt = InputMT.Instance;
			var w = Button("w", Vector3.zero).AddComponent<Widget>();
			// A plain tap runs DoTouch once. Each of the next three taps is refused in turn, by
			// refuse, by canExecute false and by lockWidgets, so touches stays 1.
			Tap(center);
			Assert.Equal(1, w.touches);
			Assert.Equal(0, w.pressed);
			w.refuse = true;
			Tap(center);
			w.refuse = false;
			w.widgetSettings.canExecute = false;
			Tap(center);
			w.widgetSettings.canExecute = true;
			app.lockWidgets = true;
			Tap(center);
			app.lockWidgets = false;
			Press(center);
			// A press that ends away from the widget touches nothing and still clears the counter.
			Release(away);
			Assert.Equal(1, w.touches);
			Assert.Equal(0, ButtonWidget.countTouchInProcess);
			Press(center);
			// Deactivating mid-press drops the counter at once, while destroying needs the frame
			// that carries out the Destroy.
			w.gameObject.SetActive(false);
			Assert.Equal(0, ButtonWidget.countTouchInProcess);
			w.gameObject.SetActive(true);
			Press(center);
			Object.Destroy(w.gameObject);
			Tick();
			Assert.Equal(0, ButtonWidget.countTouchInProcess);
		}

		static ButtonAnim Anim(string name, Vector3 pos, List<string> log) {
			var a = Button(name, pos).AddComponent<ButtonAnim>();
			// Each anim logs its own name with start and finish, so tests can check which button
			// ran and in what order.
			a.OnStart.AddListener(() => log.Add(name + " start"));
			a.OnFinish.AddListener(() => log.Add(name + " finish"));
			return a;
		}

		[Fact]
		public void J19_ButtonBounce() {
			MainCamera();
			var app = AppState.instance;
			var mt = InputMT.Instance;
			var log = new List<string>();
			var a = Anim("a", Vector3.zero, log);
			Press(center);
			// The press alone scales the button to 1.2; start waits for the release.
			Assert.Equal(new Vector3(1.2f, 1.2f, 1f), a.transform.localScale);
			Release(center);
			Assert.Equal(new[] { "a start" }, log);
			Assert.True(app.lockWidgets);
			Tick(2);
			// Traced scale: 1.2 to 1.25 two ticks after release, 0.8 to 1 six ticks later, and
			// back to 1 with finish logged within twenty more, when lockWidgets clears.
			Assert.InRange(a.transform.localScale.x, 1.2f, 1.25f);
			Tick(6);
			Assert.InRange(a.transform.localScale.x, 0.8f, 1f);
			Tick(20);
			Assert.Equal(new[] { "a start", "a finish" }, log);
			Assert.Equal(1f, a.transform.localScale.x, 2);
			Assert.False(app.lockWidgets);
			// A Target bounces in place of the button, on every tap.
			a.Target = new GameObject("target");
			for (var i = 0; i < 2; i++) {
				Press(center);
				Assert.Equal(new Vector3(1.2f, 1.2f, 1f), a.Target.transform.localScale);
				Release(center);
				Tick(8);
				Assert.Equal(Vector3.one, a.transform.localScale);
				Tick(20);
			}
		}

		[Fact]
		public void ButtonAnim_OneAtATime_Lock_ExitCancels() {
			MainCamera();
			var mt = InputMT.Instance;
			var log = new List<string>();
			var a = Anim("a", Vector3.zero, log);
			var b = Anim("b", new Vector3(3f, 0f, 0f), log);
			a.StartAnimation();
			// While a animates, b.StartAnimation and b.TryDoWithoutAnimations are both ignored, so
			// only a logs.
			b.StartAnimation();
			b.TryDoWithoutAnimations();
			Tick(40);
			Assert.Equal(new[] { "a start", "a finish" }, log);
			b.TryDoWithoutAnimations();
			Assert.Equal("b finish", log[2]);
			log.Clear();
			Press(center);
			// Dragging off the button while it is held cancels the press: the scale is back to 1
			// and releasing away logs nothing.
			Engine.SetMouse(away, true);
			Tick();
			Assert.Equal(1f, a.transform.localScale.x);
			Release(away);
			Press(center);
			Release(center);
			Assert.Equal(new[] { "a start" }, log);
			Tick(40);
			log.Clear();
			var pm = new GameObject("fsm").AddComponent<PlayMakerFSM>();
			var lk = new LockAnimButtons();
			pm.Fsm.AddState("Lock", lk);
			lk.Lock = true;
			// With delay 0.5 s, ten ticks (about 0.17 s) is too early and forty ticks (about 0.67
			// s) is past it.
			lk.delay = 0.5f;
			Tick(10);
			Assert.False(ButtonAnim.LOCK_ALL_BUTTONS);
			Tick(30);
			Assert.True(ButtonAnim.LOCK_ALL_BUTTONS);
			// With LOCK_ALL_BUTTONS set, neither a tap nor StartAnimation logs or scales anything.
			Tap(center);
			a.StartAnimation();
			Tick(40);
			Assert.Empty(log);
			Assert.Equal(1f, a.transform.localScale.x);
		}

		[Fact]
		public void J20_MessageToEvent() {
			MainCamera();
			var mt = InputMT.Instance;
			var log = new List<string>();
			var go = Button("todo", Vector3.zero);
			// Components are added while the object is inactive, so the listeners are in place
			// before SetActive(true) below fires the enable event.
			go.SetActive(false);
			var todo = go.AddComponent<ToDo>();
			todo.onEnable = todo.onMouseDown = todo.onMouseUpAsButton = true;
			todo._onEnable.AddListener(() => log.Add("enable"));
			todo._onMouseDown.AddListener(() => log.Add("down"));
			// onMouseUp is left off, so this listener never runs.
			todo._onMouseUp.AddListener(() => log.Add("up (off)"));
			todo._onMouseUpAsButton.AddListener(() => log.Add("click"));
			go.SetActive(true);
			Tap(center);
			Assert.Equal(new[] { "enable", "down", "click" }, log);
			Button("exit", new Vector3(3f, 0f, 0f)).AddComponent<Exit>();
			// With size 5 and a 720-pixel-high view a unit spans 72 pixels, so x 3 maps to 640 +
			// 216.
			Tap(new Vector2(640f + 3f * 72f, 360f));
			Assert.Equal(1, Engine.quitCount);
			var key = new GameObject("key").AddComponent<KeyTriger>();
			key.Key = KeyCode.Space;
			key.Events.AddListener(() => log.Add("key"));
			var trig = new GameObject("trig").AddComponent<DoWithTrigger>();
			trig.Do.AddListener(() => log.Add("trigger"));
			Engine.SetKey(KeyCode.Space, true);
			Tick();
			// Still three entries: the key listener has not run on the press frame and shows up
			// only after the release ticks below.
			Assert.Equal(3, log.Count);
			Engine.SetKey(KeyCode.Space, false);
			trig.Trigger = true;
			Tick(2);
			Assert.Equal(new[] { "enable", "down", "click", "key", "trigger" }, log);
			Assert.False(trig.Trigger);
		}

		[Fact]
		public void J21_BackKey() {
			MainCamera();
			var app = AppState.instance;
			var prefab = new GameObject("ExitUIView_P");
			var close = new GameObject("Close").AddComponent<CloseUIView>();
			close.uiViewMode = MageAppUIViewMode.HelpView;
			close.transform.SetParent(prefab.transform, false);
			var host = new GameObject("esc");
			// The host is inactive while both components are added, so ESCController becomes
			// instance with OpenUIView already beside it.
			host.SetActive(false);
			var esc = host.AddComponent<ESCController>();
			var exitView = host.AddComponent<OpenUIView>();
			exitView.uiViewPrefab = prefab;
			exitView.uiViewMode = MageAppUIViewMode.HelpView;
			host.SetActive(true);
			Assert.Same(esc, ESCController.instance);
			var log = new List<string>();
			var item = new GameObject("item").AddComponent<ESCItem>();
			item.CloseEvent.AddListener(() => log.Add("item"));
			new GameObject("do").AddComponent<ESCDoWhenPresEsc>().DoWhenPressEsc.AddListener(() => log.Add("do"));
			Tick();
			Esc();
			// The exit view comes before the waiting item, and the press ends there.
			Assert.Empty(log);
			Assert.Equal(MageAppUIViewMode.HelpView, app.uiViewMode);
			Assert.NotNull(GameObject.Find("ExitUIView_P(Clone)"));
			// The second back key reaches the clone's Close, whose HelpView mode matches, and
			// removes the view.
			Esc();
			Tick();
			Assert.Null(GameObject.Find("ExitUIView_P(Clone)"));
			Assert.Equal(MageAppUIViewMode.None, app.uiViewMode);
			// Without OpenUIView, the item takes the next back key and EscSeq is empty afterwards;
			// the key after that reaches ESCDoWhenPresEsc.
			Object.Destroy(host.GetComponent<OpenUIView>());
			Tick();
			Esc();
			Assert.Equal(new[] { "item" }, log);
			Assert.Empty(esc.EscSeq);
			Esc();
			Assert.Equal(new[] { "item", "do" }, log);
		}

		[Fact]
		public void UIViewRecognizer_BackKey() {
			MainCamera();
			var app = AppState.instance;
			var blocker = new GameObject("blocker");
			var popup = new GameObject("popup");
			var exit = new GameObject("exit");
			exit.SetActive(false);
			var rec = new GameObject("rec").AddComponent<UIViewRecognizer>();
			// blocker, popup and exit are handled in that order of priority, one per back key, as
			// the asserts below show.
			rec.BreakEscIfActive = new[] { blocker };
			rec.CloseWhenPressEsc = new[] { popup };
			rec.OpenWhenPressEsc = new[] { exit };
			rec.CanOpenExit = true;
			// While ParentalGateView is among the flags, the back key closes this gate through its
			// CloseUIView and clears only that flag.
			var gate = new GameObject("parentalGateUIView_P(Clone)");
			var close = Button("x", new Vector3(0f, 0f, -1f), gate.transform).AddComponent<CloseUIView>();
			close.uiViewMode = MageAppUIViewMode.ParentalGateView;
			app.uiViewMode = MageAppUIViewMode.ParentalGateView | MageAppUIViewMode.SettingsView;
			Tick();
			Esc();
			Tick();
			Assert.True(gate == null);
			Assert.Equal(MageAppUIViewMode.SettingsView, app.uiViewMode);
			app.uiViewMode = MageAppUIViewMode.None;
			// An active blocker stops the back key, so popup stays open.
			Esc();
			Assert.True(popup.activeSelf);
			// Once blocker is off, one back key closes popup without opening exit; the next one
			// opens exit, allowed by CanOpenExit.
			blocker.SetActive(false);
			Esc();
			Assert.False(popup.activeSelf);
			Assert.False(exit.activeSelf);
			Esc();
			Assert.True(exit.activeSelf);
		}

		[Fact]
		public void J22_Volume() {
			var go = new GameObject("settings");
			// Built inactive so VolumeInit reads its fields when SetActive(true) runs.
			go.SetActive(false);
			var src = go.AddComponent<AudioSource>();
			var slider = go.AddComponent<Slider>();
			var init = go.AddComponent<VolumeInit>();
			var toGame = go.AddComponent<SliderVolumeToGame>();
			init.Fon_AS = src;
			init.Fon_Slider = slider;
			toGame.invert = true;
			slider.onValueChanged.AddListener(toGame.change);
			// The listener writes 1 - v to both the stored volume and the source.
			toGame.notInvertedFloat.AddListener(v => { init.Fon_volume = 1f - v; src.volume = 1f - v; });
			var muted = 0;
			toGame.zero.AddListener(() => muted++);
			go.SetActive(true);
			Assert.Equal(0.5f, slider.value);
			Assert.Equal(0.5f, src.volume);
			// With invert on, slider 1 counts as zero: zero fires once and the volume ends at 0.
			slider.value = 1f;
			Assert.Equal(1, muted);
			Assert.Equal(0f, src.volume);
			slider.value = 0.25f;
			Assert.Equal(0.75f, VolumeMemory.instance.static_Fon);
			var go2 = new GameObject("again");
			go2.SetActive(false);
			var init2 = go2.AddComponent<VolumeInit>();
			init2.Voice_AS = go2.AddComponent<AudioSource>();
			init2.Fon_Slider = go2.AddComponent<Slider>();
			go2.SetActive(true);
			// init2 shows 0.25 on its slider, the inverse of the stored 0.75, and its voice source
			// stays at 1.
			Assert.Equal(0.25f, init2.Fon_Slider.value);
			Assert.Equal(1f, init2.Voice_AS.volume);
		}

		[Fact]
		public void SliderVolume_ClampsAndEnds() {
			var s = new GameObject("s").AddComponent<SliderVolumeToGame>();
			var got = new List<string>();
			s.notInvertedFloat.AddListener(v => got.Add("raw " + v));
			s.inverted_float.AddListener(v => got.Add("inv " + v));
			s.zero.AddListener(() => got.Add("zero"));
			s.notZero.AddListener(() => got.Add("notZero"));
			s.one.AddListener(() => got.Add("one"));
			// 1.5 is clamped to 1 and -2 to 0 before any event is sent.
			s.change(1.5f);
			Assert.Equal(1f, s.Value);
			s.change(-2f);
			Assert.Equal(0f, s.Value);
			s.change(0.5f);
			// Each change sends the inverted value, then the raw one, then zero or notZero, and
			// one only at exactly 1; for 1.5 that is inv 0, raw 1, notZero, one.
			Assert.Equal(new[] { "inv 0", "raw 1", "notZero", "one", "inv 1", "raw 0", "zero", "inv 0.5", "raw 0.5", "notZero" }, got);
		}
	}
}
