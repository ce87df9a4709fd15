/*
 * Stores a randomly chosen entry of strings in storeString on entry and finishes, optionally
 * avoiding the previous pick.
 */
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("BabyWizard")]
	[Tooltip("Select a Random String from an array of Strings.")]
	public class LA_SelectRandomString : FsmStateAction {

		public FsmString[] strings;

		public bool noRepetition;

		[RequiredField]
		[UIHint(UIHint.Variable)]
		public FsmString storeString;


		/// <summary>
		/// -1 means there is no earlier pick, so the first choice is never restricted.
		/// </summary>
		private int _previousIndex = -1;

		
		public override void Reset() {
			strings = new FsmString[3];
			noRepetition = false;
			storeString = null;
		}
		
		public override void OnEnter() {
			if (strings == null || strings.Length == 0 || storeString == null) {
				Finish();
				return;
			}

			// A single entry is copied without a draw and leaves _previousIndex unchanged.
			if (strings.Length == 1) {
				storeString.Value = strings[0].Value;
			}
			else {
				var options = new System.Collections.Generic.List<int>();
				for (int idx = 0; idx < strings.Length; idx++) {
					options.Add(idx);
				}

				if (noRepetition && options.Contains(_previousIndex)) {
					// Each value in options equals its position, so RemoveAt drops the previous
					// index. With 3 strings and previous 1, the draw is between 0 and 2.
					options.RemoveAt(_previousIndex);
				}

				_previousIndex = options[UnityEngine.Random.Range(0, options.Count)];

				storeString.Value = strings[_previousIndex].Value;
			}
			Finish();
		}

	}
}
