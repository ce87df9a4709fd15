/*
 * Builds one textured quad object: it sits at centerPos plus posOnTex, pushed |deltaZPos| along
 * -z, with a texSize mesh centered on it whose UVs pick the matching rectangle of rendTex around
 * posOnTex, taking the texture's center as origin. Its material uses the given shader with
 * rendTex, _Mask and _AlphaMap, uv2 spans 0 to 1 over the quad, and a trigger BoxCollider is added
 * last.
 */
using UnityEngine;

public class Caltavel_UniShit : MonoBehaviour {

	public static GameObject newPuzzle(Texture rendTex, Vector2 rendTexSize, Texture MaskTex, Vector2 texSize, Vector3 centerPos, Vector2 posOnTex, float deltaZPos, string name, Shader shad, Texture alphaMap)
		{
		 Vector3 pos = centerPos + (Vector3)posOnTex + Vector3.back*Mathf.Abs(deltaZPos);
		 
		 GameObject Go = new GameObject();
		 Go.name = name;
		 Go.transform.position = pos;
		 MeshRenderer mr = Go.AddComponent<MeshRenderer>();
		 Material mat = new Material(shad); mat.name = name+"_mat";
		 mat.mainTexture = rendTex;
		 mr.material = mat;
		 MeshFilter mf = Go.AddComponent<MeshFilter>();
		 Mesh m = new Mesh(); m.name = rendTex.name+"_Mesh";
		 Vector3[] verts = new Vector3[] {};
		 Vector2[] uvs = new Vector2[]{};
		 int[] tris = new int[]{};
		 Vector2 stUvPos;
		 // wid and hei are half the quad's size in UV units, e.g. texSize.x 500 on rendTexSize.x
		 // 1000 gives wid 0.25.
		 float wid = texSize.x/rendTexSize.x/2;
		 float hei = texSize.y/rendTexSize.y/2;
	
		 stUvPos = new Vector2(0.5f + posOnTex.x / rendTexSize.x, 0.5f + posOnTex.y / rendTexSize.y);
		 
		 verts = new Vector3[]{
			   texSize/2,
			   new Vector3(texSize.x/2, -texSize.y/2,0),
			  -texSize/2,
			   new Vector3(-texSize.x/2,texSize.y/2,0)};
			
		 uvs = new Vector2[]{
			  stUvPos + new Vector2(wid, hei),
		      stUvPos + new Vector2(wid, -hei),
			  stUvPos + new Vector2(-wid, -hei),
			  stUvPos + new Vector2(-wid, hei)};
			
		 tris  = new int[]{0,1,2,0,2,3};
		 
		 mat.SetTexture("_Mask",MaskTex);
		 mat.SetTexture("_AlphaMap",alphaMap);
		 
		 m.vertices = verts;
		 m.uv = uvs;
		 m.uv2=new Vector2[]{Vector2.one,new Vector2(1,0),Vector2.zero,new Vector2(0,1)};
		  
		 m.triangles = tris;
		 mf.mesh = m;
		 
		 BoxCollider bc = Go.AddComponent<BoxCollider>();
		 bc.center+=new Vector3(0,0,-1);
		 bc.size+=new Vector3(1,1,1);
		 bc.isTrigger = true;
	return Go;
		}
	}
