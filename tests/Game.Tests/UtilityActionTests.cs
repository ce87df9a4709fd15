/*
 * Tests PlayMaker state actions by placing them in a small state machine, ticking frames and then
 * checking the scene objects and FSM variables they touched. Each test builds its actions with
 * Act, which mimics how the editor creates them. It then puts them in a state "A" with Fsm and
 * aims them at objects through On and Child. One-shot actions are expected to finish and move the
 * machine to "Done". Actions set to run every frame are expected to hold it in "A" and follow
 * later changes to their inputs.
 */
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

namespace Game.Tests {
	public class UtilityActionTests : GameTest {
		/// <summary>
		/// Hit is private, so it is reached only by message name. Each call records its argument,
		/// which lets tests count deliveries per object.
		/// </summary>
		public class Recv : MonoBehaviour {
			public List<int> got = new List<int>();
			void Hit(int v) { got.Add(v); }
		}

		// An action as the editor leaves it: Reset when added, then its fields set.
		static T Act<T>(Action<T> set) where T : FsmStateAction, new() {
			// Reset runs before set, so any field the setter leaves alone keeps its Reset default;
			// the test with no _Variable on IntToString relies on this.
			var a = new T();
			a.Reset();
			set(a);
			return a;
		}

		// State "A" with the actions; FINISHED leads to "Done".
		static PlayMakerFSM Fsm(GameObject go, params FsmStateAction[] acts) {
			// The tests expect the machine to start in "A", the first state added.
			var pm = go.AddComponent<PlayMakerFSM>();
			pm.Fsm.AddState("A").Actions.AddRange(acts);
			pm.Fsm.AddState("Done");
			// FINISHED is reached only when every action in "A" has finished, so one everyFrame
			// action keeps the machine in "A".
			pm.Fsm.AddTransition("A", "FINISHED", "Done");
			return pm;
		}

		static FsmOwnerDefault On(GameObject go) {
			// SpecifyGameObject makes the action use go rather than the FSM's owner;
			// EnableCollider_OnOwnerAfterDelay leaves the field at its default to act on the
			// owner.
			return new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = go };
		}

		static GameObject Child(GameObject parent, string name) {
			var c = new GameObject(name);
			// Passing false keeps the child's local transform, not its world position.
			c.transform.SetParent(parent.transform, false);
			return c;
		}

		[Fact]
		public void J44_ObjectState() {
			var a = new GameObject("a");
			var p = new GameObject("p");
			var c1 = Child(p, "c1");
			var c2 = Child(c1, "c2");
			var col = new GameObject("col").AddComponent<BoxCollider>();
			var d = new GameObject("d");
			d.AddComponent<AudioSource>();
			var dc = Child(d, "dc").AddComponent<AudioSource>();
			var mf = new GameObject("m").AddComponent<MeshFilter>();
			var mesh = new Mesh();
			// seen starts true, so the later false proves is_Active wrote it.
			var seen = new FsmBool { Value = true };
			// All five actions are one-shot, so "A" finishes in the first tick and "Done" runs
			// is_Active on the now inactive a, which sends OFF to "Off".
			var pm = Fsm(new GameObject("fsm"),
				Act<Caltavel_SetActiveGO>(x => { x.gameObject = On(a); x.IsActive = false; }),
				Act<ELTELIO_on_off_all_children>(x => { x.gameObject = On(p); x.Set_Active = false; x.recurvive = true; }),
				Act<ELTELIO_Enable_Collider>(x => { x._gameObject = On(col.gameObject); x.Enable = false; }),
				Act<ELTELIO_DestroyComponents>(x => { x._gameObject = On(d); x.component = typeof(AudioSource).FullName; }),
				Act<ELTELIO_SetMesh>(x => { x.gameObject = On(mf.gameObject); x.mesh = mesh; }));
			pm.Fsm.GetState("Done").Actions.Add(Act<ELTELIO_is_Active>(x => {
				x.gameObject = On(a); x.IsActive = seen; x.Active = new FsmEvent("ON"); x.Disable = new FsmEvent("OFF");
			}));
			pm.Fsm.AddState("Off");
			pm.Fsm.AddTransition("Done", "OFF", "Off");
			Tick();
			Assert.False(a.activeSelf);
			Assert.True(p.activeSelf);
			// With recurvive set, c1 and its child c2 are both turned off while p itself stays
			// active.
			Assert.False(c1.activeSelf);
			Assert.False(c2.activeSelf);
			Assert.False(col.enabled);
			Assert.Null(d.GetComponent<AudioSource>());
			// The component on child dc is gone too; == null uses Unity's destroyed-object
			// comparison.
			Assert.True(dc == null);
			Assert.Same(mesh, mf.sharedMesh);
			Assert.False(seen.Value);
			Assert.Equal("Off", pm.ActiveStateName);
			Assert.DoesNotContain(Engine.log, l => l.StartsWith("Error:"));
		}

		[Fact]
		public void IsActive_EveryFrameInHierarchy_ChildrenOneLevel() {
			var p = new GameObject("p");
			var c = Child(p, "c");
			var seen = new FsmBool();
			var pm = Fsm(new GameObject("fsm"), Act<ELTELIO_is_Active>(x => {
				// inHierarchy makes c count as inactive once its parent p is turned off, although
				// c.activeSelf stays true.
				x.gameObject = On(c); x.inHierarchy = true; x.everyframe = true; x.IsActive = seen;
				x.Active = new FsmEvent("ON"); x.Disable = new FsmEvent("OFF");
			}));
			pm.Fsm.AddState("Off");
			pm.Fsm.AddTransition("A", "OFF", "Off");
			Tick(3);
			// ON fires each frame but "A" has no ON transition, so the state holds.
			Assert.Equal("A", pm.ActiveStateName);
			Assert.True(seen.Value);
			p.SetActive(false);
			Tick();
			Assert.False(seen.Value);
			Assert.Equal("Off", pm.ActiveStateName);

			// Not recursive: only the direct children change.
			p.SetActive(true);
			var g = Child(c, "g");
			// recurvive is left at its Reset value here, so only p's direct child c is turned off
			// and grandchild g keeps activeSelf true.
			Fsm(new GameObject("fsm2"), Act<ELTELIO_on_off_all_children>(x => { x.gameObject = On(p); x.Set_Active = false; }));
			Tick();
			Assert.False(c.activeSelf);
			Assert.True(g.activeSelf);
		}

		[Fact]
		public void EnableCollider_OnOwnerAfterDelay() {
			var go = new GameObject("col");
			var col = go.AddComponent<BoxCollider>();
			col.enabled = false;
			var pm = Fsm(go, Act<ELTELIO_Enable_Collider>(x => { x.Enable = true; x.delay = 0.5f; }));
			// Four frames of 0.1 make 0.4 s, short of the 0.5 s delay; two more reach 0.6 s, so
			// the collider is enabled and the state finishes.
			Tick(4, 0.1f);
			Assert.False(col.enabled);
			Assert.Equal("A", pm.ActiveStateName);
			Tick(2, 0.1f);
			Assert.True(col.enabled);
			Assert.Equal("Done", pm.ActiveStateName);
		}

		[Fact]
		public void J45_Values() {
			// The reading (0.5, -0.3, -1) is multiplied per component by (2, 2, 1), giving (1,
			// -0.6, -1), and X gets its x of 1.
			Engine.acceleration = new Vector3(0.5f, -0.3f, -1f);
			FsmString text = "old";
			FsmVector2 off = new FsmVector2(), v2 = new FsmVector2();
			FsmVector3 acc = new FsmVector3();
			FsmFloat ax = new FsmFloat();
			var pm = Fsm(new GameObject("fsm"),
				Act<ELTELIO_IntToString>(x => { x._Variable = -42; x._Result = text; }),
				Act<SetOffSet>(x => { x.v2 = off; x.x = 0.25f; x.y = 0.5f; x.everyFrame = false; }),
				Act<SetVector2Value>(x => { x.v2 = v2; x.x = 3f; x.y = -4f; x.everyFrame = false; }),
				Act<ELTELIO_GetAcceleration>(x => { x.multiplier = new Vector3(2f, 2f, 1f); x.vector3 = acc; x.X = ax; }),
				Act<LAWaitFewFrames>(x => x.delay = 2));
			// Everything but LAWaitFewFrames is done in the first tick; with delay 2 it still
			// holds "A" after two ticks and finishes on the third.
			Tick(2);
			Assert.Equal("-42", text.Value);
			Assert.Equal(new Vector2(0.25f, 0.5f), off.Value);
			Assert.Equal(new Vector2(3f, -4f), v2.Value);
			Assert.Equal(new Vector3(1f, -0.6f, -1f), acc.Value);
			Assert.Equal(1f, ax.Value);
			Assert.Equal("A", pm.ActiveStateName);
			Tick();
			Assert.Equal("Done", pm.ActiveStateName);
		}

		[Fact]
		public void Values_EveryFrameFollowInputs_NoneIntClears() {
			FsmString text = "old";
			FsmFloat fx = 1f, fy = 2f;
			FsmVector2 off = new FsmVector2(), v2 = new FsmVector2();
			FsmVector3 acc = new FsmVector3();
			var pm = Fsm(new GameObject("fsm"),
				Act<ELTELIO_IntToString>(x => x._Result = text),
				Act<SetOffSet>(x => { x.v2 = off; x.x = fx; x.y = fy; x.everyFrame = true; }),
				Act<SetVector2Value>(x => { x.v2 = v2; x.x = fx; x.y = fy; x.everyFrame = true; }),
				Act<ELTELIO_GetAcceleration>(x => { x.vector3 = acc; x.everyFrame = true; }),
				Act<LAWaitFewFrames>(x => x.delay = 0));
			Tick();
			// With _Variable never set after Reset, IntToString writes an empty string over "old".
			Assert.Equal("", text.Value);
			// fx is shared by both vector actions, so the next tick reads 5 for x and keeps 2 for
			// y.
			fx.Value = 5f;
			Engine.acceleration = new Vector3(0f, 1f, 0f);
			Tick();
			Assert.Equal(new Vector2(5f, 2f), off.Value);
			Assert.Equal(new Vector2(5f, 2f), v2.Value);
			Assert.Equal(new Vector3(0f, 1f, 0f), acc.Value);
			Assert.Equal("A", pm.ActiveStateName);
		}

		[Fact]
		public void J46_Reflection() {
			var go = new GameObject("t");
			var col = go.AddComponent<BoxCollider>();
			var recv = go.AddComponent<Recv>();
			var pm = Fsm(go,
				Act<SetPropertyWithDelay>(x => {
					x.delay = 0.3f; x.targetProperty.TargetObject = go.transform;
					x.targetProperty.PropertyName = "localPosition"; x.targetProperty.Vector3Parameter = new Vector3(1f, 2f, 3f);
				}),
				Act<SetPropertyWithTest>(x => {
					x.check = true; x.targetProperty.TargetObject = col;
					x.targetProperty.PropertyName = "enabled"; x.targetProperty.BoolParameter = false;
				}),
				Act<SendMessageWithTest>(x => {
					// Var1 true lets the message go out; delivery keeps its Reset value, so only
					// this object's Recv gets 7.
					x.Var1 = true; x.functionCall = new FunctionCall { FunctionName = "Hit", ParameterType = "int", IntParameter = 7 };
				}));
			Tick(2, 0.1f);
			Assert.False(col.enabled);
			Assert.Equal(new List<int> { 7 }, recv.got);
			Assert.Equal(Vector3.zero, go.transform.localPosition);
			Tick(2, 0.1f);
			Assert.Equal(new Vector3(1f, 2f, 3f), go.transform.localPosition);
			Assert.Equal("Done", pm.ActiveStateName);
		}

		[Fact]
		public void SendMessageWithTest_GateAndModes() {
			// want holds one digit per object in order up, mid, down, giving each Recv's call
			// count; the FSM sits on mid, so SendMessage reaches mid alone, Upwards adds up,
			// Broadcast adds down, and a false gate reaches none yet still finishes.
			foreach (var (mode, gate, want) in new[] {
				(SendMessageWithTest.MessageType.SendMessage, true, "010"),
				(SendMessageWithTest.MessageType.SendMessageUpwards, true, "110"),
				(SendMessageWithTest.MessageType.BroadcastMessage, true, "011"),
				(SendMessageWithTest.MessageType.BroadcastMessage, false, "000") }) {
				var up = new GameObject("up");
				var mid = Child(up, "mid");
				var down = Child(mid, "down");
				var r = new[] { up.AddComponent<Recv>(), mid.AddComponent<Recv>(), down.AddComponent<Recv>() };
				var pm = Fsm(mid, Act<SendMessageWithTest>(x => {
					x.delivery = mode; x.Var1 = gate;
					x.functionCall = new FunctionCall { FunctionName = "Hit", ParameterType = "int", IntParameter = 3 };
				}));
				Tick();
				Assert.Equal(want, string.Concat(Array.ConvertAll(r, c => c.got.Count)));
				Assert.Equal("Done", pm.ActiveStateName);
				// Each pass builds fresh objects, so removing the old hierarchy keeps it out of
				// the next pass.
				UnityEngine.Object.Destroy(up);
			}
			Assert.DoesNotContain(Engine.log, l => l.StartsWith("Error:"));
		}

		[Fact]
		public void SetPropertyWithTest_WritesOnlyWhileCheckIsTrue() {
			var col = new GameObject("c").AddComponent<BoxCollider>();
			// With check false nothing is written, yet the action still finishes.
			var pm = Fsm(col.gameObject, Act<SetPropertyWithTest>(x => {
				x.check = false; x.targetProperty.TargetObject = col;
				x.targetProperty.PropertyName = "enabled"; x.targetProperty.BoolParameter = false;
			}));
			Tick();
			Assert.True(col.enabled);
			Assert.Equal("Done", pm.ActiveStateName);
			// With everyFrame it writes only on the frames while check is true.
			var check = new FsmBool();
			Fsm(new GameObject("e"), Act<SetPropertyWithTest>(x => {
				x.check = check; x.everyFrame = true; x.targetProperty.TargetObject = col;
				x.targetProperty.PropertyName = "enabled"; x.targetProperty.BoolParameter = false;
			}));
			// check stays false for two frames, so the collider is untouched until the tick after
			// it turns true.
			Tick(2);
			Assert.True(col.enabled);
			check.Value = true;
			Tick();
			Assert.False(col.enabled);
		}
	}
}
