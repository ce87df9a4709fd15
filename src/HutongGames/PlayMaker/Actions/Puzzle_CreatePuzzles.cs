/*
 * PlayMaker action that cuts the owner's main texture into six pieces plus a backing BigPuzzle
 * image, all built with Caltavel_UniShit.newPuzzle. Piece places, sizes and start spots come from
 * fixed tables; the start spots are shuffled and every place is shifted by the Moves entry for
 * currentLetter. BigPuzzle is created under the owner once and reused on later runs. Each piece
 * becomes a child of BigPuzzle, gets a PlayMaker FSM from tempForPart, and has its target and
 * start positions written into that FSM's variables.
 */
using UnityEngine;
using System;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Puzzle")]
    public class Puzzle_CreatePuzzles : FsmStateAction
	{
	public FsmOwnerDefault GoWithTex;
	public FsmString maskPath;
	public FsmVector2 bigTexSize;
	/// <summary>
	/// pieceSizes, piecePlaces and startSpots are matched by index: piece size, place on the picture, and random start spot.
	/// </summary>
	private Vector2[] pieceSizes;
	private Vector2[] piecePlaces;
	private Vector3[] startSpots;
	public FsmInt currentLetter;
	
	public FsmTemplate tempForPart;
	
	public FsmString shadPath;
	
	public override void OnEnter()
		{
		 Transform GO = Fsm.GetOwnerDefaultTarget(GoWithTex).transform;
		 Texture rendTex = GO.GetComponent<Renderer>().material.mainTexture;
		
		
         piecePlaces = new Vector2[] { new Vector2(-203.25f, 345.75f), new Vector2(219.75f, 334.75f), new Vector2(-220.25f, -6.25f), new Vector2(203.75f, -33.25f), new Vector2(-203.25f, -350.25f), new Vector2(219.75f, -361.25f) };
         startSpots=new Vector3[] {new Vector3(-400,630,0),
						new Vector3(000,740,0),
						new Vector3(400,630,0),
						new Vector3(-400,240,0),
						new Vector3(000,330,0),
						new Vector3(400,240,0)};
		
		
		Vector2[] Moves =new Vector2[] {
			new Vector2(180, 25),
			new Vector2(180, 0),
			new Vector2(127, 0),
			new Vector2(180, -63),
			new Vector2(180, -87),
			new Vector2(180, -91),
			new Vector2(144, -44),
			new Vector2(124, -67),
			new Vector2(180, 0),
			new Vector2(152, -47),
			new Vector2(180, -32),
			new Vector2(223, -44),
			new Vector2(-321, -42),
			new Vector2(180, -61),
			new Vector2(153, -46),
			new Vector2(180, -96),
			new Vector2(96, -84),
			new Vector2(93, -73),
			new Vector2(146, -140),
			new Vector2(96, -100),
			new Vector2(196, -110),
			new Vector2(-175, -56),
			new Vector2(145, -113),
			new Vector2(83, -63),
			new Vector2(180, -91),
			new Vector2(211, -76),
			new Vector2(256, -68),
			new Vector2(180, 0),
			new Vector2(75, -105),
			new Vector2(180, -75),
			new Vector2(180, -22),
			new Vector2(196, -53),
			new Vector2(180, -32),
		};
		 
			// Swaps each start spot with a random one to shuffle them; piecePlaces and startSpots have the same
			// length.
			for (int i = 0; i < piecePlaces.Length; i++)
		   {
			// Integer Random.Range excludes the upper bound, so other is a valid index; other may
			// equal i, leaving that spot in place.
			int other = UnityEngine.Random.Range(0, startSpots.Length);
			Vector3 t=startSpots[i];
			startSpots[i]=startSpots[other];
			startSpots[other]=t;
		   }
		
		 
		 pieceSizes=new Vector2[]
		 {
			new Vector2 (532,438), 
			new Vector2 (499,459), 
			new Vector2 (498,452), 
			new Vector2 (532,477), 
			new Vector2 (532,424), 
			new Vector2 (500,403),
		 };
		 
		 // Place y and size y shrink by 0.99 and places move down 11 units; each start spot's z
		 // becomes owner z minus i+1, e.g. owner z 0 gives -1 through -6.
		 for (int i = 0; i < piecePlaces.Length; i++)
			{
			 piecePlaces[i].y*=0.99f;
			 piecePlaces[i]+=Vector2.down*11;
			 pieceSizes[i].y*=0.99f;
			 startSpots[i].z=GO.transform.position.z-i-1;
			}
			
			for (int i = 0; i < piecePlaces.Length; i++)
			{
				// currentLetter indexes Moves from 1, and Moves has 33 entries, so it must be 1 to
				// 33; the same offset is added to every place.
				piecePlaces[i]+=Moves[currentLetter.Value - 1];
			}
		//SEARCH IF BIGTEXTURE IS CREATED//
		Transform BigTexTr;
		// BigPuzzle is built only when FindChild finds no object of that name under the owner, so
		// later runs reuse the existing one.
		if (global::MgUnityExtension.FindChild(GO.gameObject, "BigPuzzle") == null)
		{
            Texture bigmask = Resources.Load( "PuzzleData/effect_nozh") as Texture;
			
				// The big image uses a fixed 919 by 1100 quad, offset by the same Moves entry,
				// pushed 1 unit along -z.
				BigTexTr = Caltavel_UniShit.newPuzzle(
                rendTex, bigTexSize.Value,
                bigmask,
                new Vector2(919,1100),
				GO.transform.position,Moves[currentLetter.Value - 1], 1,"BigPuzzle",Shader.Find("Caltavel/WhitePuzzleShader"), GO.GetComponent<MeshRenderer>().material.GetTexture("_MainTex_Alpha")).transform;
				
					BigTexTr.GetComponent<Renderer>().material.SetFloat("_SliderA",0);// set shit alpha
					BigTexTr.parent = GO;
					// Parenting keeps the world position, so the local x and y are then multiplied
					// by the owner's scale and the local scale is reset to one.
					BigTexTr.localPosition = new Vector3(
						BigTexTr.localPosition.x*GO.localScale.x,
						BigTexTr.localPosition.y*GO.localScale.y,
						BigTexTr.localPosition.z);
					BigTexTr.localScale = Vector3.one;
			
		}
		else
			BigTexTr = global::MgUnityExtension.FindChild ( GO.gameObject,"BigPuzzle").transform;
			
		// The BigPuzzle trigger is shrunk to zero size on every run, while the pieces keep their
		// enlarged triggers.
		BigTexTr.GetComponent<BoxCollider>().size=Vector3.zero;
		
		for (int i = 1;i<startSpots.Length+1;i++ )
			{
			 // With maskPath P, pieces 1 to 6 load the textures P1 to P6, and each mask's name
			 // becomes its piece's name.
			 Texture bigmask = Resources.Load(maskPath.Value+i) as Texture;

			 // deltaZPos i+1 pushes piece i further along -z than the big image, e.g. piece 1 by 2
			 // units and piece 6 by 7.
			 Transform tr = Caltavel_UniShit.newPuzzle(
                rendTex, bigTexSize.Value,
                bigmask,
                pieceSizes[i - 1],
                GO.transform.position,piecePlaces[i-1],i+1,bigmask.name, Shader.Find("Caltavel/WhitePuzzleShader1"),GO.GetComponent<MeshRenderer>().material.GetTexture("_MainTex_Alpha")).transform;
				
				tr.GetComponent<Renderer>().material.SetFloat("_SliderGlobAlpha", 0); // set vozdushnost
				tr.parent = BigTexTr;
				PlayMakerFSM FSM = tr.gameObject.AddComponent<PlayMakerFSM>();
				FSM.SetFsmTemplate(tempForPart);
				
				// Scales the place by the owner's scale and adds the owner's position, e.g. place
				// x 100, scale 0.5, owner x 10 gives 60; z stays as newPuzzle set it.
				Vector3 validPosition = new Vector3(piecePlaces[i - 1].x*GO.localScale.x+GO.position.x, piecePlaces[i - 1].y*GO.localScale.y+GO.position.y, tr.position.z);
				tr.position = validPosition;
				tr.localScale = Vector3.one; //чоб не сбивалось
				// The template's FSM is looked up by name for Vector3 variables validPos and
				// startPos.
				FSM.FsmVariables.GetFsmVector3("validPos").Value = validPosition;
				FSM.FsmVariables.GetFsmVector3("startPos").Value = startSpots[i - 1];
			}
		Finish();
		}
	}
}
