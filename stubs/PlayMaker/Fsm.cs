// Stand-in for PlayMaker (HutongGames.PlayMaker): Fsm, the state machine of states, actions, transitions and variables.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace HutongGames.PlayMaker {
	[Serializable]
	public class Fsm {
		public string Name = "FSM";
		public string StartState;
		public List<FsmState> States = new List<FsmState>();
		public Dictionary<string, string> GlobalTransitions = new Dictionary<string, string>();
		public FsmVariables Variables = new FsmVariables();
		[NonSerialized] PlayMakerFSM owner;
		[NonSerialized] FsmState activeState;
		[NonSerialized] int switches, depth;
		[NonSerialized] bool exiting;

		public PlayMakerFSM FsmComponent { get { return owner; } internal set { owner = value; } }
		public GameObject GameObject { get { return owner != null ? owner.gameObject : null; } }
		public string ActiveStateName { get { return activeState != null ? activeState.Name : null; } }
		// Set by an action's OnPreprocess; without it no action's OnLateUpdate is called.
		public bool HandleLateUpdate { get; set; }

		// Host side: builds the machine as the editor would; each added action gets its editor-time Reset.
		public FsmState AddState(string name, params FsmStateAction[] actions) {
			FsmState state = new FsmState { Name = name };
			foreach (FsmStateAction action in actions) {
				action.Fsm = this;
				action.Reset();
				state.Actions.Add(action);
			}
			States.Add(state);
			if (StartState == null) StartState = name;
			return state;
		}

		public void AddTransition(string fromState, string eventName, string toState) {
			GetState(fromState).Transitions[eventName] = toState;
		}

		public void AddGlobalTransition(string eventName, string toState) {
			GlobalTransitions[eventName] = toState;
		}

		public FsmState GetState(string name) {
			return States.Find(s => s.Name == name);
		}

		public void Start() {
			activeState = null;
			foreach (FsmState state in States)
				foreach (FsmStateAction action in state.Actions) { action.Fsm = this; action.OnPreprocess(); }
			if (States.Count > 0) SwitchState(GetState(StartState ?? States[0].Name));
		}

		public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault) {
			if (ownerDefault == null) return null;
			return ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner ? GameObject : ownerDefault.GameObject.Value;
		}

		public void Event(FsmEvent fsmEvent) {
			if (fsmEvent != null) Event(fsmEvent.Name);
		}

		public void Event(string eventName) {
			if (activeState == null || exiting || string.IsNullOrEmpty(eventName)) return;
			string to;
			if (activeState.Transitions.TryGetValue(eventName, out to) || GlobalTransitions.TryGetValue(eventName, out to))
				SwitchState(GetState(to));
		}

		public void Update() { Run(false); }

		public void LateUpdate() { if (HandleLateUpdate) Run(true); }

		void Run(bool late) {
			if (activeState == null) return;
			int mark = switches;
			foreach (FsmStateAction action in activeState.Actions.ToArray()) {
				if (action.Finished) continue;
				if (late) action.OnLateUpdate(); else action.OnUpdate();
				if (switches != mark) return;
			}
			CheckFinished();
		}

		void CheckFinished() {
			if (activeState.Actions.TrueForAll(a => a.Finished)) Event("FINISHED");
		}

		void SwitchState(FsmState to) {
			if (depth >= 1000) {
				Debug.LogError("Fsm " + Name + ": too many transitions in one frame, at state " + to.Name);
				return;
			}
			depth++;
			try {
				if (activeState != null) {
					exiting = true;
					try { foreach (FsmStateAction action in activeState.Actions) action.OnExit(); } finally { exiting = false; }
				}
				activeState = to;
				int mark = ++switches;
				foreach (FsmStateAction action in to.Actions) {
					action.Fsm = this;
					action.Finished = false;
					Prepare(action, 0);
				}
				foreach (FsmStateAction action in to.Actions) {
					action.OnEnter();
					if (switches != mark) return;
				}
				CheckFinished();
			} finally {
				depth--;
			}
		}

		// What loading a serialized action gives: null variables become "None", null arrays empty,
		// and variables that name an FSM (or global) variable are bound to it. A class without
		// [Serializable] is not stored, so it stays as the action left it.
		void Prepare(object target, int level) {
			// Nesting below five levels is left unfilled here, a shallower limit than Unity's
			// serializer keeps.
			if (level > 4) return;
			foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				if (field.IsNotSerialized || field.IsInitOnly) continue;
				Type type = field.FieldType;
				object value = field.GetValue(target);
				if (type.IsArray) {
					Type elementType = type.GetElementType();
					Array array = (Array)value ?? Array.CreateInstance(elementType, 0);
					if (value == null) field.SetValue(target, array);
					if (!Fillable(elementType)) continue;
					for (int i = 0; i < array.Length; i++) array.SetValue(PrepareValue(array.GetValue(i), elementType, level), i);
				} else if (Fillable(type)) {
					field.SetValue(target, PrepareValue(value, type, level));
				}
			}
		}

		object PrepareValue(object value, Type type, int level) {
			if (value == null) {
				value = Activator.CreateInstance(type);
				NamedVariable created = value as NamedVariable;
				if (created != null) created.UseVariable = true;
			}
			NamedVariable variable = value as NamedVariable;
			if (variable != null && variable.UseVariable && !string.IsNullOrEmpty(variable.Name))
				return Variables.Find(variable.Name, type) ?? FsmVariables.GlobalVariables.Find(variable.Name, type) ?? value;
			if (variable == null) Prepare(value, level + 1);
			return value;
		}

		static bool Fillable(Type type) {
			if (!type.IsClass || !type.IsSerializable || type.IsAbstract || type == typeof(FsmEvent) || typeof(UnityEngine.Object).IsAssignableFrom(type)
				|| type.GetConstructor(Type.EmptyTypes) == null) return false;
			// A serializable class from another assembly is left null here, though Unity's
			// serializer would create it.
			return type.Assembly == typeof(Fsm).Assembly || (type.IsNested && typeof(FsmStateAction).IsAssignableFrom(type.DeclaringType));
		}

		// A copy as Unity serialization would give: own containers and variables, shared assets and events.
		internal static object Copy(object source, Dictionary<object, object> done) {
			if (source == null || source is string || source is Type || source is FsmEvent || source is Delegate
				|| source is UnityEngine.Object || source.GetType().IsValueType) return source;
			object copy;
			if (done.TryGetValue(source, out copy)) return copy;
			Array array = source as Array;
			if (array != null) {
				Array arrayCopy = (Array)array.Clone();
				done[source] = arrayCopy;
				for (int i = 0; i < array.Length; i++) arrayCopy.SetValue(Copy(array.GetValue(i), done), i);
				return arrayCopy;
			}
			copy = memberwiseClone.Invoke(source, null);
			done[source] = copy;
			for (Type t = source.GetType(); t != null; t = t.BaseType) {
				foreach (FieldInfo field in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
					if (field.IsNotSerialized) field.SetValue(copy, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
					else if (!field.FieldType.IsValueType) field.SetValue(copy, Copy(field.GetValue(source), done));
				}
			}
			return copy;
		}

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance);
	}
}
