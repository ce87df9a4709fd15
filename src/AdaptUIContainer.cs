using UnityEngine;

// Fits the UI container to the screen: scales it down when the camera is narrower than the views' design aspect.
public class AdaptUIContainer : MonoBehaviour {

	public float designAspect = 16f / 9f;

	void Start() {
		var scale = Mathf.Min(1f, Camera.main.aspect / designAspect);
		transform.localScale = new Vector3(scale, scale, 1f);
	}
}
