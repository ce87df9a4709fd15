/*
 * Sets the local scale of Target, or of this object when Target is unset. The partial setters keep
 * the axes they do not change.
 */
using UnityEngine;

public class SetScale : MonoBehaviour {
	
	public GameObject Target;

	public void setScale(Vector3 scale){
		// The fallback is stored, so later calls keep using this object until Target is assigned.
		if( Target == null ) Target = this.gameObject;
		Target.transform.localScale = scale;
	}
	public void setScale(Vector2 scale){
		if( Target == null ) Target = this.gameObject;
		Target.transform.localScale = new Vector3(scale.x,scale.y,Target.transform.localScale.z);
	}
	public void setScaleX(float scale){
		if( Target == null ) Target = this.gameObject;
		Target.transform.localScale = new Vector3(scale,Target.transform.localScale.y,Target.transform.localScale.z);
	}
	public void setScaleY(float scale){
		if( Target == null ) Target = this.gameObject;
		Target.transform.localScale = new Vector3(Target.transform.localScale.x,scale,Target.transform.localScale.z);
	}
	public void setScaleXY(float scale){
		if( Target == null ) Target = this.gameObject;
		Target.transform.localScale = new Vector3(scale,scale,Target.transform.localScale.z);
	}
}
