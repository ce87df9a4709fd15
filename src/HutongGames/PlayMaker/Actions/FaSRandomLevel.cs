using System;
using System.Collections.Generic;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("...")]
	[ActionCategory("ELTELIO")]
	public class FaSRandomLevel : FsmStateAction
	{
		[UIHint(UIHint.Variable)]
		public FsmString nameOfLevel;
		/// <summary>
		/// Static, so the pool is shared by every instance of this action and survives state
		/// re-entry; drawn names stay removed until the pool is empty.
		/// </summary>
		public static List<string> allNames;

		public FaSRandomLevel()
		{
		}

		public override void Reset()
		{
			nameOfLevel = null;
		}

		// Code that runs on entering the state.
		public override void OnEnter()
		{
			// Refilled only when empty. It holds F1 to F8 minus the loaded level, e.g. in "F3" it
			// holds seven names.
			if(allNames == null || allNames.Count<1)
			{
				allNames = new List<string>(7);
				string curname = UnityEngine.Application.loadedLevelName;
				for(int i=1; i<9; i++)
				{
					string levelName = "F"+i;

					if(levelName != curname) {allNames.Add(levelName);}
				}
			}

			if(!nameOfLevel.IsNone)
			{
				// The integer Range excludes its upper bound, so index is always valid.
				int index = UnityEngine.Random.Range(0,allNames.Count);
				nameOfLevel.Value = allNames[index];
				allNames.RemoveAt(index);
			}

			Finish();
		}
	}
}
