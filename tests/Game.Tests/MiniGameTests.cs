/*
 * Plays each mini-game's behaviours through simulated frames in hand-built scenes, then checks
 * positions, FSM states, logs and played sounds. Go, Fsm and Build assemble objects and FSMs from
 * compact specs. Actions are created first, placed in states, and configured before the first Tick
 * runs them. Balloons, Lanes and Curve build the balloon, spot-line and tracing scenes on a camera
 * of one world unit per pixel, and Mouse turns a world point into a one-frame screen press.
 * Timings are counted in ticks of 1/60 s, so 30 ticks is half a second.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests {
	public class MiniGameTests : GameTest {
		static GameObject Go(string name, GameObject parent = null, float x = 0f, float y = 0f) {
			var g = new GameObject(name);
			if (parent != null) g.transform.SetParent(parent.transform, false);
			// localPosition is set after parenting, so x and y are relative to the parent when one
			// is given.
			g.transform.localPosition = new Vector3(x, y, 0f);
			return g;
		}
		static FsmOwnerDefault On(GameObject g) { return new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = g }; }
		static FsmEvent Ev(string n) { return new FsmEvent(n); }
		/// <summary>
		/// A Name with UseVariable makes the action use the FSM variable of that name instead of a
		/// constant.
		/// </summary>
		static T Var<T>(string n) where T : NamedVariable, new() { return new T { Name = n, UseVariable = true }; }
		static AnimationClip Clip(string name, float length, WrapMode mode = WrapMode.Once) {
			var c = new AnimationClip { name = name, wrapMode = mode };
			// One linear curve on localPosition.x gives the clip its length in seconds.
			c.SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0f, 0f, length, 1f));
			return c;
		}
		static T Drawn<T>(GameObject g) where T : Renderer { var r = g.AddComponent<T>(); r.material = new Material(Shader.Find("Sprites/Default")); return r; }
		/// <summary>
		/// Compares by distance, so tol bounds the error of the whole vector, not of each axis.
		/// </summary>
		static void Near(Vector3 want, Vector3 got, float tol = 0.05f) { Assert.True((want - got).magnitude <= tol, got + " is not " + want); }
		// The mini-games' camera: one world unit per screen pixel, with the AudioSource the balloons play on.
		static void PixelCamera() { MainCamera(Screen.height / 2f).AddComponent<AudioSource>(); }
		/// <summary>
		/// Converts the world point to a screen point through the main camera, then runs one tick
		/// with the button held or released.
		/// </summary>
		static void Mouse(Vector3 world, bool down = true) { Engine.SetMouse(Camera.main.WorldToScreenPoint(world), down); Tick(); }

		// States by name (the first starts) each followed by its actions; transitions "From:EVENT:To" ("*" = global).
		static Fsm Build(Fsm fsm, params object[] spec) {
			string state = null;
			var acts = new List<FsmStateAction>();
			// The appended empty string flushes the last pending state. A state is added only when
			// the next string arrives, taking every action collected since its name.
			foreach (var s in spec.Append("")) {
				if (s is FsmStateAction a) { acts.Add(a); continue; }
				if (state != null) { fsm.AddState(state, acts.ToArray()); acts.Clear(); state = null; }
				var t = ((string)s).Split(':');
				// Three parts make a transition, with "*" in front for a global one; any other
				// non-empty string opens a new state. For example "Play:BalonsEnd:End" moves Play
				// to End on BalonsEnd.
				if (t.Length == 3) { if (t[0] == "*") fsm.AddGlobalTransition(t[1], t[2]); else fsm.AddTransition(t[0], t[1], t[2]); }
				else if (t[0] != "") state = t[0];
			}
			return fsm;
		}
		static PlayMakerFSM Fsm(GameObject go, params object[] spec) { var pm = go.AddComponent<PlayMakerFSM>(); Build(pm.Fsm, spec); return pm; }

		// The balloon scene: a controller over n inactive balloons (idle and pop clips, circle collider, pop sound) reporting to fsm.
		static Balon[] Balloons(GameObject fsm, int n) {
			var root = Go("Balons");
			// Root and balloons stay inactive while built, so BalonController starts with every
			// balloon in place.
			root.SetActive(false);
			for (int i = 0; i < n; i++) {
				var b = Go("Balon" + i, root);
				b.SetActive(false);
				var an = b.AddComponent<Animation>();
				an.AddClip(Clip("N_RBF", 1f, WrapMode.Loop), "N_RBF");
				an.AddClip(Clip("N_R_LOP", 0.3f), "N_R_LOP");
				b.AddComponent<CircleCollider2D>().radius = 50f;
				// The pop sound is 4410 samples at 44100 Hz, a tenth of a second.
				b.AddComponent<Balon>().Sound = AudioClip.Create("pop", 4410, 1, 44100, false);
			}
			root.AddComponent<BalonController>().FSM = fsm;
			root.SetActive(true);
			Tick();
			// true includes balloons that are inactive.
			return root.GetComponentsInChildren<Balon>(true);
		}

		[Fact]
		public void J29_Balloons() {
			PixelCamera();
			var input = InputMT.Instance;
			var game = Go("Game");
			var pm = Fsm(game, "Play", "End", "Again", "Play:BalonsEnd:End", "End:BalonsEnd:Again");
			var b = Balloons(game, 2);
			Messenger.Broadcast("SpawnBalons");
			foreach (var x in b) {
				// ±512 is 40% of the 1280-pixel width on either side of centre; the y range lies
				// below the visible bottom at -360.
				Assert.InRange(x.transform.position.x, -512f, 512f);
				Assert.InRange(x.transform.position.y, -936f, -432f);
			}
			// Balloons rise on their own, so this waits until the first is above -300, inside the
			// view.
			Assert.True(TickUntil(() => b[0].transform.position.y > -300f));
			// A tap on the first balloon, on its side away from the other one.
			var p0 = b[0].transform.position;
			// A point 40 units from the centre, on the side away from the other balloon, stays
			// within the radius of 50 and clear of the neighbour.
			Tap(Camera.main.WorldToScreenPoint(p0 + (p0 - b[1].transform.position).normalized * 40f));
			// A hit plays N_R_LOP, turns off the collider and plays pop once.
			Assert.True(b[0].GetComponent<Animation>().IsPlaying("N_R_LOP"));
			Assert.False(b[0].GetComponent<CircleCollider2D>().enabled);
			Assert.Equal(new[] { "pop" }, Engine.playedSounds);
			Tick(50);
			Assert.False(b[0].gameObject.activeSelf);
			// After 50 ticks the popped balloon is inactive and below 400.
			Assert.True(b[0].transform.position.y < 400f);
			// The other one rises out of sight: all gone.
			Assert.True(TickUntil(() => pm.ActiveStateName == "End"));
			Assert.False(b[1].gameObject.activeSelf);
			Messenger.Broadcast("SpawnBalons");
			Tick();
			b[0].transform.parent.GetComponent<BalonController>().HideBalons();
			// Hiding pops both new balloons: one earlier pop plus two makes three sounds.
			Assert.Equal(3, Engine.playedSounds.Count);
			Tick(50);
			// The second BalonsEnd moves End to Again.
			Assert.Equal("Again", pm.ActiveStateName);
			Assert.DoesNotContain(Engine.log, l => l.StartsWith("Error:"));
		}

		[Fact]
		public void Balloon_SpawnsWithinWidthAndEndsUnwatched() {
			PixelCamera();
			var game = Go("Game");
			game.SetActive(false);
			int ends = 0;
			// ends counts BalonsEnd broadcasts through Messenger.
			Messenger.AddListener("BalonsEnd", () => ends++);
			var b = Balloons(game, 1)[0];
			Messenger.Broadcast("SpawnBalons");
			var xs = new List<float>();
			for (int i = 0; i < 300; i++) {
				b.gameObject.SetActive(false);
				// Each reactivation places the balloon anew, so 300 cycles sample the spawn x.
				b.gameObject.SetActive(true);
				xs.Add(b.transform.position.x);
			}
			// 10% to 90% of the 1280 pixels around the centre.
			Assert.InRange(xs.Min(), -512f, -400f);
			// 10% of 1280 is 128, and -640 + 128 = -512; the samples must reach within 112 units
			// of both edges of that band.
			Assert.InRange(xs.Max(), 400f, 512f);
			b.BoomAllBalons();
			Tick(60);
			// BoomAllBalons ends the round once, and sixty more ticks send no second BalonsEnd.
			Assert.Equal(1, ends);
			Tick(60);
			Assert.Equal(1, ends);
		}

		// The spot-line scene: a pen with its collider and one vertical lane per target (polygon, start, finish, current point, line).
		static SpotLine Lanes(int n) {
			PixelCamera();
			var pen = Go("Pen");
			pen.AddComponent<CircleCollider2D>().radius = 20f;
			var sl = pen.AddComponent<SpotLine>();
			// The pen is drawn at offset z -1 from the lane's current point, and back-rolls run at
			// 400 units per second.
			sl.MinDiff = 5f;
			sl.MoveBackSpeed = 400f;
			sl.offset = new Vector3(0f, 0f, -1f);
			sl.Targets = new GameObject[n];
			for (int i = 0; i < n; i++) {
				// Lanes sit at x = 400i - 200, so two targets give -200 and 200.
				var t = sl.Targets[i] = Go("Target" + i, null, 400f * i - 200f);
				// Each lane's polygon is 60 wide and 260 high, around its start at y -100 and its
				// finish at y 100.
				t.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-30, -130), new Vector2(30, -130), new Vector2(30, 130), new Vector2(-30, 130) };
				Go("StartPoint", t, 0f, -100f);
				Go("FinishPoint", t, 0f, 100f);
				Go("CurrentPoint", t, 0f, -100f);
				Drawn<LineRenderer>(Go("LineRenderer", t));
			}
			Tick();
			return sl;
		}

		[Fact]
		public void J30_SpotLine() {
			var sl = Lanes(2);
			var line = sl.Line_Renderer;
			// The pen starts at the first lane's start point, shifted by offset to z -1.
			Near(new Vector3(-200f, -100f, -1f), sl.transform.position);
			// 20-unit steps up the lane carry CurrentPoint and the line's second point along with
			// the pointer.
			for (int y = -100; y <= 0; y += 20) Mouse(new Vector3(-200f, y));
			Near(new Vector3(-200f, 0f, 0f), sl.CurrentPoint.transform.position);
			Near(new Vector3(-200f, 0f, -1f), sl.transform.position);
			Near(sl.CurrentPoint.transform.position, line.GetPosition(1));
			for (int y = 20; y <= 100; y += 20) Mouse(new Vector3(-200f, y));
			Near(new Vector3(-200f, 100f, 0f), line.GetPosition(1));
			// Reaching the finish moves on to lane 1 and puts the pen at its start.
			Assert.Equal(1, sl.CurrentTarget);
			Near(new Vector3(200f, -100f, -1f), sl.transform.position);
			Mouse(new Vector3(-200f, 100f), false);
			// Letting go halfway along the second lane rolls it back.
			for (int y = -100; y <= 20; y += 40) Mouse(new Vector3(200f, y));
			Mouse(new Vector3(200f, 20f), false);
			Assert.Equal(SpotLine.SpotLineStateStruct.back, sl.State);
			// Released at y 20 before the finish, the lane rolls back: at 400 units per second the
			// 120 units down to -100 take 0.3 s, inside the 30 ticks.
			Assert.InRange(sl.CurrentPoint.transform.position.y, -100f, 19f);
			Tick(30);
			Assert.Equal(SpotLine.SpotLineStateStruct.wait, sl.State);
			// Back in wait, the line is cleared to zero points.
			Assert.Equal(0, sl.Line_Renderer.positionCount);
			Near(new Vector3(200f, -100f, -1f), sl.transform.position);
		}

		[Fact]
		public void SpotLine_LeavingLaneRollsBackAndLastLaneEnds() {
			var sl = Lanes(1);
			Mouse(new Vector3(-200f, -100f));
			Mouse(new Vector3(-200f, -50f));
			// x -100 lies outside the lane's polygon, which spans x -230 to -170, so leaving it
			// starts the roll back.
			Mouse(new Vector3(-100f, -50f));
			Assert.Equal(SpotLine.SpotLineStateStruct.back, sl.State);
			Mouse(new Vector3(-100f, -50f), false);
			Tick(30);
			Assert.Equal(SpotLine.SpotLineStateStruct.wait, sl.State);
			for (int y = -100; y <= 100; y += 20) Mouse(new Vector3(-200f, y));
			// Finishing the only lane leaves SpotLine in none and logs the end.
			Assert.Equal(SpotLine.SpotLineStateStruct.none, sl.State);
			Assert.Contains("Log: Finish all targets", Engine.log);
		}

		// The tracing scene: level (FSM) > page > curve (VVV, its area collider and line), and the finger (GOD).
		static VVV Curve(out PlayMakerFSM level) {
			PixelCamera();
			var lv = Go("Level");
			// The level moves to Done on next and to Quick on nextNoAnim.
			level = Fsm(lv, "Trace", "Done", "Quick", "Trace:next:Done", "Trace:nextNoAnim:Quick");
			var c = Go("Curve", Go("Page", lv));
			// Built inactive so VVV starts with all its fields set.
			c.SetActive(false);
			// The area collider spans x -350 to 350 and y -150 to 250; leaving it during a trace
			// rolls the line back.
			c.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-350, -150), new Vector2(350, -150), new Vector2(350, 250), new Vector2(-350, 250) };
			var v = c.AddComponent<VVV>();
			v.Line_Renderer = Drawn<LineRenderer>(c);
			v.GOD = Go("Finger");
			v.CanExecute = true;
			v.A = new Vector2(-300f, -100f);
			v.B = new Vector2(300f, -100f);
			v.S = new Vector2(-300f, 200f);
			v.S2 = new Vector2(300f, 200f);
			c.SetActive(true);
			Tick(2);
			return v;
		}
		/// <summary>
		/// Steps t by 0.02 from 0. The 1e-4 slack keeps the end value in the loop despite float
		/// drift, so Trace(v, 1f) presses 51 points.
		/// </summary>
		static void Trace(VVV v, float to) { for (var t = 0f; t <= to + 1e-4f; t += 0.02f) Mouse(v.GetPointAt(t)); }
		/// <summary>
		/// Holds the pointer at v.B for at most 30 frames, stopping early once the level leaves
		/// Trace.
		/// </summary>
		static void HoldAtEnd(VVV v, PlayMakerFSM level) { for (int i = 0; i < 30 && level.ActiveStateName == "Trace"; i++) Mouse(v.B); }

		[Fact]
		public void J31_CurveTracing() {
			var v = Curve(out var level);
			var line = v.Line_Renderer;
			// Nothing is drawn until BeginMove is sent.
			Assert.Equal(VVV.DrawState.waite, v.Draw_State);
			v.SendMessage("BeginMove");
			Trace(v, 0.5f);
			Assert.True(line.positionCount > 3);
			// GOD is held at z -500 while tracing.
			Assert.Equal(-500f, v.GOD.transform.position.z);
			Assert.InRange(v.GOD.transform.position.x, -250f, 0f);
			// Letting go rolls the line back to A.
			v.SendMessage("StopMove");
			Tick(30);
			Assert.Equal(VVV.DrawState.waite, v.Draw_State);
			// Rolling back leaves one point, at (-300, -100), with GOD there at z -500.
			Assert.Equal(1, line.positionCount);
			Near(new Vector3(-300f, -100f, 0f), line.GetPosition(0));
			Near(new Vector3(-300f, -100f, -500f), v.GOD.transform.position);
			v.SendMessage("BeginMove");
			Trace(v, 1f);
			HoldAtEnd(v, level);
			Assert.Equal("Done", level.ActiveStateName);
			Assert.False(v.enabled);
			// A full trace ends with 22 points, the last at (300, -100), with the level in Done
			// and VVV disabled.
			Assert.Equal(22, line.positionCount);
			Near(new Vector3(300f, -100f, 0f), line.GetPosition(21));
			Assert.True(v.GOD.transform.position.x > 250f);
		}

		[Fact]
		public void VVV_LeavingOrDisallowedRollsBackAndSkipAnimSendsItsEvent() {
			var v = Curve(out var level);
			// SkipAnim makes the end send nextNoAnim, so the level goes to Quick.
			v.SkipAnim = true;
			v.SendMessage("BeginMove");
			Trace(v, 0.3f);
			// y -300 is below the collider's bottom at -150, so the line rolls back to one point.
			Mouse(new Vector3(0f, -300f));
			Tick(30);
			Assert.Equal(VVV.DrawState.waite, v.Draw_State);
			Assert.Equal(1, v.Line_Renderer.positionCount);
			// Taking CanExecute away mid-trace rolls back to none, where BeginMove does nothing.
			v.SendMessage("BeginMove");
			Trace(v, 0.3f);
			v.CanExecute = false;
			Tick(30);
			v.SendMessage("BeginMove");
			Tick(2);
			// With CanExecute taken away, the roll back ends in none, where BeginMove is ignored;
			// restoring CanExecute and one tick make BeginMove work again.
			Assert.Equal(VVV.DrawState.none, v.Draw_State);
			v.CanExecute = true;
			Tick();
			v.SendMessage("BeginMove");
			Trace(v, 1f);
			HoldAtEnd(v, level);
			Assert.Equal("Quick", level.ActiveStateName);
		}

		[Fact]
		public void J32_Song() {
			var song = Go("Song");
			// Built inactive so SongControll starts with its text, times and sources set.
			song.SetActive(false);
			var text = Go("Text", Go("Canvas", song)).AddComponent<Text>();
			var letter = Go("A", song).AddComponent<Animation>();
			letter.playAutomatically = false;
			letter.AddClip(Clip("IDLE", 1f, WrapMode.Loop), "IDLE");
			letter.AddClip(letter.clip = Clip("Dance", 1f, WrapMode.Loop), "Dance");
			var sc = song.AddComponent<SongControll>();
			// The three lines are shown in turn at 1, 2 and 3 s. A # inside a line becomes a line
			// break, so two#2 appears as two, a break, and 2.
			sc.Text = "one\ntwo#2\nthree";
			sc.Times = new[] { 1f, 2f, 3f };
			// Four seconds of silent audio at 44100 Hz, longer than the last time.
			sc.AC = AudioClip.Create("song", 44100 * 4, 1, 44100, false);
			sc.AS = song.AddComponent<AudioSource>();
			int done = 0;
			sc.FinishEvent.AddListener(() => done++);
			song.SetActive(true);
			Tick();
			song.SendMessage("Begin");
			Assert.True(letter.IsPlaying("Dance"));
			Assert.True(sc.AS.isPlaying);
			Assert.Equal("one", text.text);
			Assert.Equal(1f, text.color.a);
			Tick(45);
			// At 45 ticks, 0.75 s in, the first line is half faded on its way to the switch at 1
			// s.
			Assert.InRange(text.color.a, 0.4f, 0.6f);
			Tick(18);
			Assert.Equal("two\n2", text.text);
			// At 63 ticks, just past 1 s, the second line is up with its alpha still low.
			Assert.InRange(text.color.a, 0.01f, 0.3f);
			Tick(120);
			Assert.Equal("three", text.text);
			Assert.Equal(1, done);
			Assert.False(sc.AS.isPlaying);
			// By 183 ticks the last line is shown, FinishEvent has fired once, and both the sound
			// and the dance have stopped.
			Assert.False(letter.isPlaying);
			Assert.Equal(new[] { "song" }, Engine.playedSounds);
		}

		[Fact]
		public void J33_Puzzle() {
			// Six piece masks are written as 4x4 PNGs under Resources/PuzzleTest next to the test
			// binary and deleted again in finally; maskPath names them PuzzleTest/piece plus the
			// index.
			var dir = Path.Combine(AppContext.BaseDirectory, "Resources", "PuzzleTest");
			Directory.CreateDirectory(dir);
			for (int i = 1; i <= 6; i++) File.WriteAllBytes(Path.Combine(dir, "piece" + i + ".png"), new Texture2D(4, 4).EncodeToPNG());
			try {
				PixelCamera();
				var page = Go("Page", null, 10f, -20f);
				// The page at (10, -20) carries a 1064 by 1400 texture, the same size given to
				// create.bigTexSize.
				Drawn<MeshRenderer>(page).material.mainTexture = new Texture2D(1064, 1400) { name = "page" };
				// The pieces' template: scatter to startPos, wait, follow the pointer on DRAG, leave the picture on arrival.
				var tpl = ScriptableObject.CreateInstance<FsmTemplate>();
				var scatter = new ELTELIO_MoveTo();
				var follow = new Puzzle_FollowMouse_Puzzle();
				Build(tpl.fsm, "Scatter", scatter, "Idle", "Drag", follow, "Arrived", new Puzzle_PuzzleArriveAct(),
					"Scatter:MOVED:Idle", "Idle:DRAG:Drag", "Drag:ARRIVED:Arrived");
				tpl.fsm.Variables.Add(new FsmVector3 { Name = "validPos" });
				tpl.fsm.Variables.Add(new FsmVector3 { Name = "startPos" });
				scatter.Move_To_Position = Var<FsmVector3>("startPos");
				scatter.time = 0.2f;
				scatter.FinisEvent = Ev("MOVED");
				follow.validPos = Var<FsmVector3>("validPos");
				follow.minDist = 30f;
				follow.zpos = -50f;
				follow.arrivedEvent = Ev("ARRIVED");
				var create = new Puzzle_CreatePuzzles();
				var pos = new JALVITEC_GetPuzzlePagePos();
				var appear = new Puzzle_PuzzleAppear();
				var pm = Fsm(page, "Create", create, pos, "Appear", appear, "Play", "Clear", new Puzzle_DestroyPuzzles(),
					"Create:FINISHED:Appear", "Appear:SHOWN:Play", "Play:CLEAR:Clear");
				// Add returns the variable, which is kept here to read what pos stores.
				var pagePos = pm.FsmVariables.Add(new FsmVector3 { Name = "pagePos" });
				create.maskPath = "PuzzleTest/piece";
				create.bigTexSize = new Vector2(1064f, 1400f);
				create.currentLetter = 1;
				create.tempForPart = tpl;
				pos.longDev = true;
				pos.ZPos = -5f;
				pos.storeV3 = Var<FsmVector3>("pagePos");
				appear.time = 0.5f;
				appear.recursive = true;
				appear.finishEvent = Ev("SHOWN");
				Tick();
				Near(new Vector3(0f, 216f, -5f), pagePos.Value);
				var big = page.transform.Find("BigPuzzle");
				// BigPuzzle gets a zero-size collider and one child per mask.
				Assert.Equal(Vector3.zero, big.GetComponent<BoxCollider>().size);
				Assert.Equal(6, big.childCount);
				var piece = big.Find("piece1").gameObject;
				// Its place: the first spot plus the letter's offset, moved by the page.
				var valid = new Vector3(-203.25f + 180f + 10f, 345.75f * 0.99f - 11f + 25f - 20f, piece.transform.position.z);
				var fsm = piece.GetComponent<PlayMakerFSM>();
				Near(valid, fsm.FsmVariables.GetFsmVector3("validPos").Value);
				Near(new Vector3(266f, 216.81f, 0f), piece.GetComponent<MeshFilter>().sharedMesh.vertices[0]);
				Tick(15);
				// With appear.time 0.5 s, the pieces' alpha is near half after 15 ticks (a quarter
				// second) and full 20 ticks later.
				Assert.InRange(piece.GetComponent<Renderer>().material.GetFloat("_SliderGlobAlpha"), 0.4f, 0.6f);
				Tick(20);
				Assert.Equal(1f, piece.GetComponent<Renderer>().material.GetFloat("_SliderGlobAlpha"));
				Assert.Equal("Play", pm.ActiveStateName);
				Assert.Equal("Idle", fsm.ActiveStateName);
				// By then the 0.2 s scatter has put each piece at its startPos, and its FSM waits
				// in Idle.
				Near(fsm.FsmVariables.GetFsmVector3("startPos").Value, piece.transform.position);
				// Dragged by a point off its centre to its place.
				var grab = piece.transform.position + new Vector3(15f, -10f, 0f);
				Engine.SetMouse(Camera.main.WorldToScreenPoint(grab), true);
				fsm.SendEvent("DRAG");
				// DRAG lifts the piece to follow.zpos, -50.
				Assert.Equal(-50f, piece.transform.position.z);
				// The pointer ends offset from validPos by the same (15, -10) it was grabbed at,
				// so the piece itself lands on validPos and ARRIVED fires.
				var target = new Vector3(valid.x + 15f, valid.y - 10f);
				for (int i = 1; i <= 10; i++) Mouse(Vector3.Lerp(grab, target, i / 10f));
				Assert.Equal("Arrived", fsm.ActiveStateName);
				// On arrival the piece leaves BigPuzzle for the page itself.
				Assert.Same(page.transform, piece.transform.parent);
				pm.SendEvent("CLEAR");
				Tick();
				// CLEAR removes every child of the page, BigPuzzle and moved pieces alike.
				Assert.Equal(0, page.transform.childCount);
				Assert.Null(GameObject.Find("piece1"));
				Assert.DoesNotContain(Engine.log, l => l.StartsWith("Error:"));
			} finally {
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void J34_Movers() {
			var a = Go("a");
			// Traced: a is halfway to (4, 2) after 61 ticks, and at the end and inactive after
			// 121.
			a.AddComponent<MoveTo>().Init(a, Vector3.zero, new Vector3(4f, 2f, 0f), 1f, 0.5f, true);
			var s = Go("s");
			// ScaleTo reaches 3 within the first second and removes itself.
			s.AddComponent<ScaleTo>().Init(s, Vector3.one, new Vector3(3f, 3f, 3f), 1f);
			// ELTELIO_MoveTo by speed after a delay; a follower copies its place in LateUpdate; ELTELIO_MoveX slides x.
			var m = Go("m");
			var mv = new ELTELIO_MoveTo();
			var pm = Fsm(m, "Move", mv, "Done", "Move:DONE:Done");
			mv.Move_To_GameObject = Go("dst", null, 10f, 0f);
			// At 5 units per second after a 0.5 s delay, x is about 2.5 at 1 s and 7.5 at 2 s, and
			// it reaches 10 by 2.5 s.
			mv.speed = 5f;
			mv.delay_ = 0.5f;
			mv.FinisEvent = Ev("DONE");
			var f = Go("f");
			var follow = new ELTELIO_SetPositionTo();
			Fsm(f, "Follow", follow);
			follow.gameObject = new FsmOwnerDefault();
			follow.targetPosObject = On(m);
			// lateUpdate copies m's position after its move each frame, so f matches exactly, with
			// tolerance 0.
			follow.everyFrame = follow.lateUpdate = true;
			var x = Go("x", null, 2f, 5f);
			var mx = new ELTELIO_MoveX();
			var px = Fsm(x, "Slide", mx, "End", "Slide:SLID:End");
			mx.GO = new FsmOwnerDefault();
			// At 3 per second, the 6 units from x 2 to 8 take about two seconds: x is 5 at one
			// second, and SLID arrives within the five ticks after tick 121.
			mx.Speed = 3f;
			mx.Position = 8f;
			mx.StopOnExit = true;
			mx.FinishEvent = Ev("SLID");
			Tick(61);
			Near(new Vector3(2f, 1f, 0f), a.transform.position, 0.1f);
			Assert.Equal(new Vector3(3f, 3f, 3f), s.transform.localScale);
			Assert.Null(s.GetComponent<ScaleTo>());
			Near(new Vector3(5f, 5f, 0f), x.transform.position, 0.1f);
			Near(new Vector3(2.5f, 0f, 0f), m.transform.position, 0.25f);
			Tick(60);
			Assert.Equal(new Vector3(4f, 2f, 0f), a.transform.position);
			Assert.False(a.activeSelf);
			Near(new Vector3(7.5f, 0f, 0f), m.transform.position, 0.25f);
			Near(m.transform.position, f.transform.position, 0f);
			Assert.Equal("Slide", px.ActiveStateName);
			Tick(5);
			Assert.Equal("End", px.ActiveStateName);
			Assert.Equal(new Vector3(8f, 5f, 0f), x.transform.position);
			Tick(60);
			Assert.Equal("Done", pm.ActiveStateName);
			Assert.Equal(new Vector3(10f, 0f, 0f), m.transform.position);
			// Once the move has finished, the ELTELIO_MoveToScript helper is gone from m.
			Assert.Null(m.GetComponent<ELTELIO_MoveToScript>());
			Near(m.transform.position, f.transform.position, 0f);
		}

		[Fact]
		public void Movers_ExitRules() {
			// ELTELIO_MoveTo with stopOnExit stops where it is when its state is left.
			var m = Go("m");
			var mv = new ELTELIO_MoveTo();
			// STOP is global, so it can leave Move from any state; Stopped stays put, so no DONE
			// reaches it.
			var pm = Fsm(m, "Move", mv, "Stopped", "Done", "*:STOP:Stopped", "Move:DONE:Done", "Stopped:DONE:Done");
			mv.Move_To_Position = new Vector3(10f, 0f, 0f);
			mv.time = 1f;
			// With time 1 over 10 units, x is near 5 at 31 ticks (about half a second) when STOP
			// arrives, and it stays there.
			mv.stopOnExit = true;
			mv.FinisEvent = Ev("DONE");
			// ELTELIO_MoveX without StopOnExit finishes at once and slides on.
			var x = Go("x");
			var mx = new ELTELIO_MoveX();
			var px = Fsm(x, "Slide", mx, "Next", "Slide:FINISHED:Next");
			mx.GO = new FsmOwnerDefault();
			mx.Speed = 10f;
			mx.Position = 5f;
			// Slide leaves through FINISHED, not SLID, and x still reaches 5 at 10 units per
			// second.
			mx.FinishEvent = Ev("SLID");
			// ELTELIO_SetPositionTo once copies on entry only; with lateUpdate once, in the first LateUpdate, and finishes.
			var leader = Go("l", null, 1f, 1f);
			var once = new ELTELIO_SetPositionTo();
			var late = new ELTELIO_SetPositionTo();
			Fsm(Go("f"), "Copy", once);
			var pl = Fsm(Go("g"), "Copy", late, "Copied", "Copy:FINISHED:Copied");
			once.gameObject = late.gameObject = new FsmOwnerDefault();
			once.targetPosObject = late.targetPosObject = On(leader);
			late.lateUpdate = true;
			Tick(31);
			pm.SendEvent("STOP");
			Tick();
			var stop = m.transform.position;
			// Moving the leader after the copies shows that neither follower keeps tracking it.
			leader.transform.position = Vector3.zero;
			Tick(90);
			Assert.InRange(stop.x, 4f, 6f);
			Assert.Equal(stop, m.transform.position);
			Assert.Equal("Stopped", pm.ActiveStateName);
			Assert.Equal("Next", px.ActiveStateName);
			Assert.Equal(5f, x.transform.position.x);
			Assert.Equal(new Vector3(1f, 1f, 0f), GameObject.Find("f").transform.position);
			Assert.Equal(new Vector3(1f, 1f, 0f), GameObject.Find("g").transform.position);
			Assert.Equal("Copied", pl.ActiveStateName);

			// With ignore_Z the z it started with is kept while it moves; once a move has finished, a later
			// entry left early sends nothing into the FSM.
			var m2 = Go("m2");
			m2.transform.position = new Vector3(0f, 0f, 3f);
			var mv2 = new ELTELIO_MoveTo();
			var p2 = Fsm(m2, "Move", mv2, "Done", "Other", "Move:DONE:Done", "*:GO:Move", "*:LEAVE:Other", "Other:DONE:Done");
			mv2.Move_From_Position = Vector3.zero;
			mv2.Move_To_Position = new Vector3(10f, 0f, 0f);
			mv2.time = 1f;
			mv2.ignore_Z = true;
			mv2.FinisEvent = Ev("DONE");
			Tick(31);
			// ignore_Z keeps the starting z of 3 even though Move_From_Position has z 0.
			Assert.Equal(3f, m2.transform.position.z);
			Assert.InRange(m2.transform.position.x, 4f, 6f);
			Tick(40);
			Assert.Equal("Done", p2.ActiveStateName);
			p2.SendEvent("GO");
			Tick(10);
			// Leaving after 10 ticks removes the helper, and no DONE moves Other to Done.
			p2.SendEvent("LEAVE");
			Tick(90);
			Assert.Null(m2.GetComponent<ELTELIO_MoveToScript>());
			Assert.Equal("Other", p2.ActiveStateName);
		}

		[Fact]
		public void J35_PathTween() {
			var o = Go("o");
			// The points are held as objects, the form FsmArray.Values takes.
			var pts = new object[] { Go("p1", null, 0f, 100f), Go("p2", null, 100f, 100f), Go("p3", null, 100f, 0f) };
			var mp = new ELTELIO_MoveThruePath();
			var pm = Fsm(o, "Path", mp, "Done", "Path:ARRIVED:Done");
			mp.gameObject = new FsmOwnerDefault();
			mp.pathGameObject = new FsmArray { ElementType = VariableType.GameObject, Values = pts };
			mp.time = 3f;
			mp.finishEvent = Ev("ARRIVED");
			iTween.drawnPaths.Clear();
			mp.OnDrawActionGizmos();
			// The gizmo call records one path: the three points in order.
			Assert.Equal(new[] { new Vector3(0f, 100f, 0f), new Vector3(100f, 100f, 0f), new Vector3(100f, 0f, 0f) }, iTween.drawnPaths.Single());
			Tick(91);
			// 91 ticks is about half of the 3 s time, and (50, 100) is the middle of the 300 units
			// from the origin through p1, p2 and p3.
			Near(new Vector3(50f, 100f, 0f), o.transform.position, 2f);
			Assert.Equal("Path", pm.ActiveStateName);
			Tick(95);
			// By 186 ticks (3.1 s) the path has ended at p3 and ARRIVED has moved the FSM to Done.
			Assert.Equal("Done", pm.ActiveStateName);
			Assert.Equal(new Vector3(100f, 0f, 0f), o.transform.position);
		}

		[Fact]
		public void J36_Fades() {
			var a = Go("a");
			Drawn<MeshRenderer>(a);
			var c = Go("c", a);
			Drawn<MeshRenderer>(c);
			var fade = new Caltavel_Appear_DisAppear();
			var set = new Caltavel_SetAlphaVar();
			var pm = Fsm(Go("fsm"), "Show", fade, "Shown", "Dim", set, "Show:SHOWN:Shown", "*:DIM:Dim");
			// Starting at -0.5, alpha is applied as 0 by SetAlphaVar and holds 0 afterwards.
			var alpha = pm.FsmVariables.Add(new FsmFloat { Name = "alpha", Value = -0.5f });
			fade.objs = new[] { On(a) };
			// recursive also fades the child c.
			fade.recursive = true;
			fade.useCurrAlpha = false;
			fade.finishEvent = Ev("SHOWN");
			set.objs = new FsmGameObject[] { a, c };
			set.alpha = Var<FsmFloat>("alpha");
			Tick(31);
			// The fade from 0 to 1 is half done at 31 ticks, and complete with its helper removed
			// by 62.
			foreach (var g in new[] { a, c }) Assert.InRange(g.GetComponent<Renderer>().material.color.a, 0.45f, 0.55f);
			Tick(31);
			Assert.Equal("Shown", pm.ActiveStateName);
			foreach (var g in new[] { a, c }) {
				Assert.Equal(1f, g.GetComponent<Renderer>().material.color.a);
				Assert.Null(g.GetComponent<Caltavel_Appear_DisAppear_Script>());
			}
			pm.SendEvent("DIM");
			Assert.Equal(0f, alpha.Value);
			foreach (var g in new[] { a, c }) Assert.Equal(0f, g.GetComponent<Renderer>().material.color.a);
		}

		[Fact]
		public void Fades_FromCurrentAlphaAndSkipRendererless() {
			var a = Go("a");
			var r = Drawn<MeshRenderer>(a);
			r.material.color = new Color(1f, 1f, 1f, 0.6f);
			var bare = Go("bare");
			var b = Go("b");
			var fade = new Caltavel_Appear_DisAppear();
			var set = new Caltavel_SetAlphaVar();
			var pm = Fsm(Go("fsm"), "Hide", fade, "Next", "Set", set, "Hide:FINISHED:Next", "*:SET:Set");
			fade.objs = new[] { On(a) };
			fade.appear = false;
			// bare has no renderer and is passed over, while a and b both take 0.8.
			set.objs = new FsmGameObject[] { a, bare, Drawn<MeshRenderer>(b).gameObject };
			set.alpha = 0.8f;
			Tick();
			// No finish event: the state moves on at once while the fade runs from 0.6 down to 0.
			Assert.Equal("Next", pm.ActiveStateName);
			Tick(30);
			// Halfway through the one-second fade from 0.6, alpha is near 0.3.
			Assert.InRange(r.material.color.a, 0.25f, 0.35f);
			Tick(31);
			Assert.Equal(0f, r.material.color.a);
			pm.SendEvent("SET");
			Assert.Equal(0.8f, r.material.color.a);
			Assert.Equal(0.8f, b.GetComponent<Renderer>().material.color.a);
		}

		[Fact]
		public void J37_RandomPicks() {
			// ExRandom: a pool of 1..3 drawn by ELTELIO_ExRandom until it is empty.
			var r = Go("rnd");
			// init fills the pool with min to max inclusive, 1 to 3, and each NEXT draws one value
			// into n without repeats.
			r.AddComponent<ExRandom>();
			var init = new ELTELIO_ExRandom();
			var draw = new ELTELIO_ExRandom();
			var pick = new LA_SelectRandomString();
			var pm = Fsm(r, "Init", init, "Idle", "Draw", draw, "Empty", "Say", pick,
				"Init:FINISHED:Idle", "Draw:FINISHED:Idle", "Say:FINISHED:Idle", "Draw:EMPTY:Empty", "*:NEXT:Draw", "*:SAY:Say");
			var n = pm.FsmVariables.Add(new FsmInt { Name = "n" });
			var word = pm.FsmVariables.Add(new FsmString { Name = "word" });
			init.doInit = true;
			init.min = 1;
			init.max = 3;
			draw.result = Var<FsmInt>("n");
			draw.ifEmptyEvent = Ev("EMPTY");
			pick.strings = new FsmString[] { "a", "b", "c" };
			pick.noRepetition = true;
			pick.storeString = Var<FsmString>("word");
			Tick();
			var got = new List<int>();
			for (int i = 0; i < 3; i++) { pm.SendEvent("NEXT"); Assert.Equal("Idle", pm.ActiveStateName); got.Add(n.Value); }
			Assert.Equal(new[] { 1, 2, 3 }, got.OrderBy(v => v));
			pm.SendEvent("NEXT");
			Assert.Equal("Empty", pm.ActiveStateName);
			// A draw from the empty pool sends EMPTY and leaves n at the last value drawn.
			Assert.Equal(got[2], n.Value);
			// LA_SelectRandomString never says the same word twice in a row.
			var words = new List<string>();
			for (int i = 0; i < 40; i++) { pm.SendEvent("SAY"); words.Add(word.Value); }
			Assert.Equal(new[] { "a", "b", "c" }, words.Distinct().OrderBy(w => w));
			for (int i = 1; i < words.Count; i++) Assert.NotEqual(words[i - 1], words[i]);
			// FaSRandomLevel in level F3: the seven other levels, each once, then the pool refills.
			FsmString lvl = null;
			// Scene F3 builds the levels FSM when it is loaded, and the lambda sets lvl at that
			// point.
			Engine.RegisterScene(3, "F3", () => {
				var fa = new FaSRandomLevel();
				lvl = Fsm(Go("levels"), "Idle", "Pick", fa, "*:PICK:Pick", "Pick:FINISHED:Idle").FsmVariables.Add(new FsmString { Name = "lvl" });
				fa.nameOfLevel = Var<FsmString>("lvl");
			});
			UnityEngine.SceneManagement.SceneManager.LoadScene("F3");
			Tick();
			var fsm = GameObject.Find("levels").GetComponent<PlayMakerFSM>();
			var names = new List<string>();
			for (int i = 0; i < 8; i++) { fsm.SendEvent("PICK"); names.Add(lvl.Value); }
			Assert.Equal(new[] { "F1", "F2", "F4", "F5", "F6", "F7", "F8" }, names.Take(7).OrderBy(w => w));
			// The eighth pick comes from the refilled pool, so it repeats one of the seven.
			Assert.Contains(names[7], names.Take(7));
		}

		[Fact]
		public void J38_FrameCapture() {
			var dir = Path.Combine(prefsDir, "stickers");
			var cam = MainCamera();
			var shots = cam.AddComponent<AnimToPictures>();
			shots.path = Path.Combine(dir, "pers");
			shots.skip = 1;
			// With skip 1, five ticks leave three files, numbered from 000 in three digits.
			Tick(5);
			var files = Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(f => f).ToArray();
			Assert.Equal(new[] { "pers_000.png", "pers_001.png", "pers_002.png" }, files);
			// A blank frame of the view's size at half scale: 5 high, 8 wide at 16:9.
			var png = File.ReadAllBytes(Path.Combine(dir, "pers_002.png"));
			Assert.Equal(new byte[] { 0, 0, 0, 8, 0, 0, 0, 5 }, png.Skip(16).Take(8));
			// Time.timeScale stays 1 while play is on; clearing play stops the saving and leaves
			// timeScale at 0.
			Assert.Equal(1f, Time.timeScale);
			shots.play = false;
			Tick(4);
			Assert.Equal(3, Directory.GetFiles(dir).Length);
			Assert.Equal(0f, Time.timeScale);
		}
	}
}
