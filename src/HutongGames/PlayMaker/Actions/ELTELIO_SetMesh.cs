/*
 * Assigns mesh to the target's MeshFilter once on enter, then finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("ELTELIO")]
	[Tooltip("Sets the mesh on a game object.")]
	public class ELTELIO_SetMesh : ComponentAction<MeshFilter>
	{
		[RequiredField]
		[CheckForComponent(typeof(MeshFilter))]
		public FsmOwnerDefault gameObject;
		[ObjectType(typeof(Mesh))]
		[RequiredField]
		public FsmObject mesh;

		public override void Reset()
		{
			gameObject = null;
			mesh = null;
		}

		public override void OnEnter()
		{
			DoSetMesh();

			Finish();
		}

		void DoSetMesh()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			// Returns without changes when UpdateCache reports failure.
			if (!UpdateCache(go))
			{
				return;
			}

			MeshFilter mf = go.GetComponent<MeshFilter>();
			if (mf == null)
			{
				return;
			}

			// The as cast yields null when the object is not a Mesh, which clears the filter's
			// mesh.
			mf.mesh = mesh.Value as Mesh;
		}
	}
}
