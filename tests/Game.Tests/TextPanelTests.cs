/*
 * Tests the localized label, the rounded panel, the value accumulators, the child filter on
 * GameObjectGroup, the scenario tree and a few inspector-control parts, all against the simulated
 * engine. Label and Panel build components the way a scene does; Block reads back the per-instance
 * values the components write into a renderer's MaterialPropertyBlock; Near compares vectors
 * within 1e-4. Facts that check logged errors call NoErrors and assert on its result.
 */
using System;
using System.Linq;
using Beldero.Utils;
using FullInspector;
using FullInspector.Internal;
using FullInspector.Serializers.FullSerializer;
using UnityEngine;
using Xunit;

namespace Game.Tests {
	public class TextPanelTests : GameTest {
		// A label as a scene holds it: key set while inactive, then enabled (Awake, OnEnable).
		static BelderoUIText Label(string key, Transform parent = null) {
			var go = new GameObject("label");
			go.SetActive(false);
			if (parent != null) go.transform.SetParent(parent, false);
			var t = go.AddComponent<BelderoUIText>();
			// Adding BelderoUIText leaves a MeshRenderer on the object; it receives a Text
			// material before the object is enabled.
			go.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Text"));
			t.Key = key;
			go.SetActive(true);
			return t;
		}

		static BelderoUIPrimitive Panel(float radius) {
			var go = new GameObject("panel");
			var p = go.AddComponent<BelderoUIPrimitive>();
			var mat = new Material(Shader.Find("UI/Rounded"));
			// The base radius and a border alpha of 0.5 are what the panel and shadow values below
			// are measured against.
			mat.SetFloat("_BorderRadius", radius);
			mat.SetColor("_BorderColor", new Color(1f, 1f, 1f, 0.5f));
			go.GetComponent<SkinnedMeshRenderer>().sharedMaterial = mat;
			return p;
		}

		static MaterialPropertyBlock Block(Renderer r) {
			var b = new MaterialPropertyBlock();
			r.GetPropertyBlock(b);
			return b;
		}

		static void Near(Vector3 e, Vector3 a) { Assert.True((e - a).magnitude < 1e-4f, e + " != " + a); }

		static bool NoErrors() { return !Engine.log.Any(l => l.StartsWith("Error:")); }

		[Fact]
		public void J47_LocalizedText() {
			var label = Label("hello");
			var tm = label.GetComponent<TextMesh>();
			// The label's object takes the key as its name, and the font changes with the
			// language.
			Assert.Equal(("Hello", "en", "hello"), (tm.text, tm.font.name, label.name));
			AppState.instance.currentLang = MageAppUILang.ru;
			Assert.Equal(("Привет", "ru"), (tm.text, tm.font.name));
			Assert.True(NoErrors());
		}

		[Fact]
		public void LabelMissingKeyLanguagePinAndDestroy() {
			var label = Label("hello");
			var tm = label.GetComponent<TextMesh>();
			// A missing key keeps the previous text and name and logs an error.
			label.Key = "nope";
			Assert.Equal(("Hello", "hello"), (tm.text, label.name));
			Assert.Contains("Error: Key nope not present in the translations table!", Engine.log);
			label.Key = "play";
			// A missing language logs an error and the label shows the English text.
			label.Language = "de";
			Assert.Equal("Play", tm.text);
			Assert.Contains("Error: Language de not present in the translations table!", Engine.log);
			label.UseGlobalLanguage = true;
			// Turning the global language on and back off pins the label to the current global
			// language, en, so the switch to ru leaves it unchanged until it follows the global
			// language again.
			label.UseGlobalLanguage = false;
			Assert.Equal("en", label.Language);
			AppState.instance.currentLang = MageAppUILang.ru;
			Assert.Equal("Play", tm.text);
			label.UseGlobalLanguage = true;
			Assert.Equal("Играть", tm.text);
			label.UseShadow = true;
			label.ShadowOffset = 0.25f;
			label.UpdateText();
			// The shadow is a child named Shadow with the same text and font.
			var sh = label.transform.Find("Shadow");
			Assert.Equal(("Играть", "ru", new Vector3(0f, 0f, 0.5f)), (sh.GetComponent<TextMesh>().text, sh.GetComponent<TextMesh>().font.name, sh.localPosition));
			var sb = Block(sh.GetComponent<Renderer>());
			Assert.Equal((0.5f, -0.25f), (sb.GetColor("_Color").a, sb.GetFloat("_Threshold")));
			UnityEngine.Object.Destroy(label.gameObject);
			Tick();
			// Destroying the label removes its language listener from the Messenger table.
			Assert.False(Messenger.eventTable.ContainsKey("MageAppUIViewEvent.LangUI"));
		}

		[Fact]
		public void J48_RoundedPanel() {
			MainCamera();
			var p = Panel(1f);
			p.FitToText = true;
			p.ColliderType = BelderoUIPrimitive.ColliderTypes.Box;
			p.UseShadow = true;
			p.ShadowOffset = 0.5f;
			Label("hello", p.transform);
			Tick(2);
			// "Hello": 3.25 x 1.3 from the top-left anchor; radius 1 adds 2*(1-1/sqrt2) and keeps 2 radii.
			var box = p.GetComponent<BoxCollider>();
			// Centre (1.625, -0.65) is half the text's 3.25 x 1.3 size, measured from the top-left
			// anchor.
			Near(new Vector3(1.625f, -0.65f, 0f), box.center);
			// Width 3.25 + 2*(1 - 1/sqrt2) = 3.8358; height 1.3 is below two radii, so it becomes
			// 2.
			Near(new Vector3(3.8358f, 2f, 0.1f), box.size);
			var q = Block(p.GetComponent<SkinnedMeshRenderer>()).GetVector("_QuadXYWH");
			Assert.Equal(2f, q.w);
			var shadow = p.transform.Find("Shadow");
			Assert.Equal(new Vector3(0f, 0f, 0.5f), shadow.localPosition);
			// The shadow gets a larger quad and radius than the panel (height 3, radius 1.5) and
			// half its border alpha.
			var sb = Block(shadow.GetComponent<SkinnedMeshRenderer>());
			Assert.Equal(3f, sb.GetVector("_QuadXYWH").w);
			Assert.Equal(1.5f, sb.GetFloat("_BorderRadius"));
			Assert.Equal(0.25f, sb.GetColor("_BorderColor").a);
			// A radius override of 0 draws square corners, so the panel fits the text itself.
			p.overrides.borderRadiusOverride = true;
			p.overrides.borderRadius = 0f;
			Tick();
			Near(new Vector3(3.25f, 1.3f, 0.1f), box.size);
			Assert.True(NoErrors());
		}

		[Fact]
		public void PanelCapsuleOverridesShadowReuseAndColliderRemoval() {
			MainCamera();
			var p = Panel(1f);
			// The existing BoxCollider and the existing Shadow child must be replaced and reused
			// rather than added to.
			p.gameObject.AddComponent<BoxCollider>();
			var old = new GameObject("Shadow").AddComponent<SkinnedMeshRenderer>();
			old.transform.SetParent(p.transform, false);
			p.Center = new Vector2(1f, 2f);
			p.Size = new Vector2(4f, 2f);
			p.UseShadow = true;
			p.overrides.borderRadiusOverride = true;
			p.overrides.borderRadius = 3f;
			p.ColliderType = BelderoUIPrimitive.ColliderTypes.Capsule;
			Tick();
			var cap = p.GetComponents<Collider>().Single() as CapsuleCollider;
			// Capsule from a 4 x 2 size: height 2 and radius 2, centred on Center.
			Assert.Equal((2f, 2f, new Vector3(1f, 2f, 0f)), (cap.height, cap.radius, cap.center));
			Assert.Equal(3f, Block(p.GetComponent<SkinnedMeshRenderer>()).GetFloat("_BorderRadius"));
			// The existing Shadow child is reused, so there is still one child, and it takes the
			// overridden radius 3.
			Assert.Equal(1, p.transform.childCount);
			Assert.Equal(3f, Block(old).GetFloat("_BorderRadius"));
			p.ColliderType = BelderoUIPrimitive.ColliderTypes.None;
			Tick();
			// ColliderTypes.None removes the collider.
			Assert.Empty(p.GetComponents<Collider>());
		}

		[Fact]
		public void J49_Accumulators() {
			var acc = Accumulator<byte>.Create();
			Assert.IsType<ByteAccumulator>(acc);
			// A weight scales the added value: 100*0.5 + 51 = 101; Get(0.5) turns 50.5 into 51.
			acc.Add(100, 0.5f);
			acc.Add(51);
			Assert.Equal((101, 51), (acc.Get(), acc.Get(0.5f)));
			var col = Accumulator<Color>.Create();
			col.Add(Color.red);
			col.Add(Color.blue, 3f);
			// Red + 3*blue - (0,0,1,0) = (1,0,2,4), and Get(0.5) halves each channel.
			col.Sub(new Color(0f, 0f, 1f, 0f));
			Assert.Equal(new Color(0.5f, 0f, 1f, 2f), col.Get(0.5f));
			Assert.Equal(new Color(1f, 0f, 2f, 4f), col.Get());
		}

		[Fact]
		public void AccumulatorRoundingClampingAndNoSubclass() {
			var b = Accumulator<byte>.Create();
			b.Add(200);
			b.Add(100);
			// Byte results are clamped: 300 reads as 255, and subtracting 355 reads as 0.
			Assert.Equal(255, b.Get());
			b.Sub(255);
			b.Sub(100);
			Assert.Equal(0, b.Get());
			// Reset starts the sum from zero again.
			b.Reset();
			b.Add(3);
			Assert.Equal(3, b.Get());
			var s = Accumulator<sbyte>.Create();
			s.Add(-3, 0.9f);
			// -3*0.9 = -2.7 rounds to -3.
			Assert.Equal(-3, s.Get());
			var i = Accumulator<int>.Create();
			i.Add(5, 0.5f);
			// Halves round up: 2.5 gives 3, 2.5*0.2 = 0.5 gives 1, and 2.5 - 5 = -2.5 gives -2.
			Assert.Equal((3, 1), (i.Get(), i.Get(0.2f)));
			i.Sub(5);
			Assert.Equal(-2, i.Get());
			var f = Accumulator<float>.Create();
			f.Add(0.25f);
			f.Add(1f, 0.5f);
			Assert.Equal(0.75f, f.Get());
			// Create returns a new accumulator on each call, and null for a type without one.
			Assert.NotSame(b, Accumulator<byte>.Create());
			Assert.Null(Accumulator<string>.Create());
			Assert.Null(Accumulator<string>.Create());
		}

		// Group/{A(tag Player)/{A1(layer 5)}, B(layer 5), Item2}
		static GameObjectGroup Tree() {
			var g = new GameObject("Group").AddComponent<GameObjectGroup>();
			// Local helper placing a named child on a given layer under a parent.
			GameObject Child(string name, Transform parent, int layer) {
				var c = new GameObject(name);
				c.layer = layer;
				c.transform.SetParent(parent, false);
				return c;
			}
			Child("A", g.transform, 0).tag = "Player";
			Child("A1", g.transform.Find("A"), 5);
			Child("B", g.transform, 5);
			Child("Item2", g.transform, 0);
			return g;
		}

		static string Names(GameObjectGroup g) { return string.Join(",", g.FilteredChildren().Select(t => t.name)); }

		[Fact]
		public void J50_ChildFilter() {
			var g = Tree();
			// Without filtering, only direct children are listed, in order.
			Assert.Equal("A,B,Item2", Names(g));
			g.FilterChildren = true;
			g.FilterRegex = true;
			// With filtering on, the whole tree is searched, so the regex ^[AB] also finds A1
			// under A.
			g.FilterName = "^[AB]";
			Assert.Equal("A,A1,B", Names(g));
			var walked = "";
			// WalkFiltered visits the same objects in the same order.
			g.WalkFiltered(t => walked += t.name + ",");
			Assert.Equal("A,A1,B,", walked);
		}

		[Fact]
		public void ChildFilterLayerTagPathInverse() {
			var g = Tree();
			g.FilterChildren = true;
			// The layer mask finds nested A1 as well as B; Inverse yields the other objects.
			g.FilterLayers = 1 << 5;
			Assert.Equal("A1,B", Names(g));
			g.FilterInverse = true;
			Assert.Equal("A,Item2", Names(g));
			g.FilterInverse = false;
			g.FilterLayers = -1;
			g.FilterName = "A";
			// A plain name "A" matches A but not A1.
			Assert.Equal("A", Names(g));
			// Path mode matches against the path from the group's name, so "A" also finds A1
			// through Group/A/A1, and "p/A/" finds only A1.
			g.FilterPath = true;
			Assert.Equal("A,A1", Names(g));
			g.FilterName = "p/A/";
			Assert.Equal("A1", Names(g));
			g.FilterRegex = true;
			// The regex path ^Group/[A-Z]$ matches only single-letter direct children.
			g.FilterName = "^Group/[A-Z]$";
			Assert.Equal("A,B", Names(g));
			g.FilterRegex = g.FilterPath = false;
			g.FilterName = "";
			g.FilterTag = "Player";
			Assert.Equal("A", Names(g));
			// With descent off, the inverted tag filter still applies to direct children, dropping
			// A.
			g.FilterChildren = false;
			g.FilterInverse = true;
			Assert.Equal("B,Item2", Names(g));
		}

		[Fact]
		public void J51_ScenarioTree() {
			var hero = new GameObject("Hero");
			hero.transform.SetParent(new GameObject("Stage").transform, false);
			var root = new ScenarioEntry("root");
			root.Add("walk");
			root.Add(hero);
			root.subentries[0].Add("say \"hi\"");
			// Steps, tracing the list: [walk, copy, hero], then the copy is renamed run, then
			// [run, walk, hero], [run, hero, walk], and x is added and removed again.
			root.Duplicate(0);
			root.subentries[1].val_data = "run";
			root.MoveDown(0);
			root.MoveUp(2);
			root.Add("x");
			root.Remove(3);
			// An object entry prints its type and hash, its parent's and its own name, with no
			// indent tabs.
			var heroLine = "GameObject#" + hero.GetHashCode() + "\tStage\tHero\t\t";
			// Text values are quoted with inner quotes doubled.
			var say = "\"say \"\"hi\"\"\"";
			Assert.Equal(string.Join(Environment.NewLine, "\t\t\troot", "\t\t\t\trun", "\t\t\t\t\t" + say,
				heroLine, "\t\t\t\twalk", "\t\t\t\t\t" + say), root.ToText());
			// ToText(true) leaves the root out and starts one level shallower.
			Assert.StartsWith("\t\t\trun" + Environment.NewLine + "\t\t\t\t" + say, root.ToText(true));
		}

		[Fact]
		public void ScenarioDeepCopyBoundsAndObjects() {
			var e = new ScenarioEntry();
			Assert.Equal(0, e.subentries_count);
			// On an empty list, Remove and MoveUp are no-ops while Duplicate throws.
			e.Remove(0);
			e.MoveUp(0);
			Assert.Throws<ArgumentOutOfRangeException>(() => e.Duplicate(0));
			var go = new GameObject("Thing");
			e.Add(go.transform);
			e.subentries[0].Add("a");
			// Duplicate copies child entries deeply but shares the object reference.
			e.Duplicate(0);
			e.subentries[1].subentries[0].val_data = "b";
			Assert.Equal("a", e.subentries[0].subentries[0].val_data);
			Assert.Same(e.subentries[0].obj_data, e.subentries[1].obj_data);
			// Moving the last entry down and the first entry up changes nothing.
			e.MoveDown(1);
			e.MoveUp(0);
			Assert.Equal("b", e.subentries[1].subentries[0].val_data);
			Assert.Equal("Transform\t\tThing\t" + Environment.NewLine + "\t\t\t\ta", e.subentries[0].ToText());
		}

		class Upper : tkControl<string, int> {
			/// <summary>
			/// Test control: shown when the text is longer than the context, edited to upper case
			/// plus the context, 10 units of height per character plus the context.
			/// </summary>
			public override bool ShouldShow(string obj, int ctx, fiGraphMetadata m) { return obj.Length > ctx; }
			protected override string DoEdit(Rect r, string obj, int ctx, fiGraphMetadata m) { return obj.ToUpper() + ctx; }
			protected override float DoGetHeight(string obj, int ctx, fiGraphMetadata m) { return obj.Length * 10f + ctx; }
		}

		[Fact]
		public void J52_FullInspectorParts() {
			var proxy = new tkTypeProxy<string, int, object, object>(new Upper());
			var md = new fiGraphMetadata();
			// "abc" with 2 gives ABC2, height 3*10 + 2 = 32, and it shows for 2 but not for 3.
			Assert.Equal("ABC2", proxy.Edit(new Rect(), "abc", 2, md));
			Assert.Equal(32f, proxy.GetHeight("abc", 2, md));
			Assert.Equal((true, false), (proxy.ShouldShow("abc", 2, md), proxy.ShouldShow("abc", 3, md)));
			var ed = new tkControlEditor(proxy);
			Assert.Equal((0, false), (proxy.Id, ed.Debug));
			IGraphMetadataItemPersistent fold = new tkFoldoutMetadata { IsExpanded = true };
			// An expanded foldout reports that it needs no saving, while a new one does.
			Assert.False(fold.ShouldSerialize());
			Assert.True(((IGraphMetadataItemPersistent)new tkFoldoutMetadata()).ShouldSerialize());
			fiILoadedSerializers ls = new fiLoadedSerializers();
			// FullSerializerMetadata is the only serializer provider loaded, and the default.
			Assert.Equal(typeof(FullSerializerMetadata), ls.DefaultSerializerProvider);
			Assert.Equal(new[] { typeof(FullSerializerMetadata) }, ls.AllLoadedSerializerProviders);
		}

		[Fact]
		public void TypeProxyWrongTypesThrow() {
			var proxy = new tkTypeProxy<string, int, object, object>(new Upper());
			// The proxy casts its arguments to the wrapped control's types: an int as the object
			// and a long as the int context both throw InvalidCastException.
			Assert.Throws<InvalidCastException>(() => proxy.Edit(new Rect(), 5, 2, null));
			Assert.Throws<InvalidCastException>(() => proxy.GetHeight("abc", 2L, null));
		}
	}
}
