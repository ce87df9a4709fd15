using UnityEngine;

public class SetPanelSizeByScreen : MonoBehaviour {
	public float MinWidth; // при каком но HARDWARE canvas будет меньше
	public float MaxScale; // какой scale будет у canvas при минимальном размере экрана.
	public float MaxWidth; // при каком но HARDWARE canvas будет больше
	public float MinScale; // какой scale будет у canvas при максимальном размере экрана.
	
	void Start () {
		// Screen width in inches.
		float DpiWidth = Screen.width / Screen.dpi;
		if( DpiWidth <= MinWidth) transform.localScale = new Vector3(MaxScale,MaxScale,1); 
		else if( DpiWidth >= MaxWidth) { transform.localScale = new Vector3(MinScale,MinScale,1); } 
		else {
			// Linear between MaxScale at MinWidth and MinScale at MaxWidth. With widths 3..6 and
			// scales 1..0.5, a 4.5 inch screen gives 0.75.
			float VScale = MaxScale - (MaxScale - MinScale) * ((DpiWidth-MinWidth) / (MaxWidth-MinWidth));
			transform.localScale = new Vector3(VScale, VScale, 1);
		}
	}

}
