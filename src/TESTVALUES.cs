using UnityEngine;

public class TESTVALUES : MonoBehaviour {
	public Vector2 v2_1;
	public static Vector2 v2_1_;
	public Vector3 v3_1;
	public static Vector3 v3_1_;
	/// <summary>
	/// Awake copies the inspector values into the static fields so other code can read them without
	/// a reference.
	/// </summary>
	void Awake()
		{
		 v2_1_ = v2_1;
		 v3_1_ = v3_1;
		}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
