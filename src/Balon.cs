/*
 * Drives one balloon. Each time it is enabled, it is placed at a random x within the middle 80% of
 * screen width and 10–80% of a screen height below the bottom edge, and it then rises at moveSpeed
 * units per second. A tap or BoomAllBalons plays the pop clip and Sound, and turns off the
 * collider so it cannot be popped twice. The object is then deactivated after the pop clip's
 * length plus a random 0–0.5 s. Rising past the top limit deactivates it with no delay.
 */
using UnityEngine;
using System.Collections;

public class Balon : MonoBehaviour
{
	public AudioClip Sound;
	public float moveSpeed = 600f;
	float step = 0f;
	Collider2D collider;
	AudioSource audioSource;
	Animation animation;
	float hideDelay = 0f;
	Vector3 topPosition;
	
	
	void Awake ()
	{
		animation = transform.GetComponent<Animation>();
		hideDelay = Random.Range(0f, 0.5f) + animation.GetClip("N_R_LOP").length;
		audioSource = Camera.main.GetComponent<AudioSource>();
		collider = GetComponent<CircleCollider2D>();
		// The top limit is 20% of a screen height above the top edge and is fixed at Awake.
		topPosition = Camera.main.ScreenToWorldPoint(new Vector3(0f, Screen.height * 1.2f));
	}


	void OnEnable ()
	{
		transform.position = new Vector3
		(
			Random.Range(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.1f, 0f)).x, Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.9f, 0f)).x),
			Random.Range(Camera.main.ScreenToWorldPoint(new Vector3(0f, -Screen.height * 0.1f)).y, Camera.main.ScreenToWorldPoint(new Vector3(0f, -Screen.height * 0.8f)).y),
			transform.position.z
		);

		step = Mathf.Abs(transform.position.y) + Camera.main.ScreenToWorldPoint(new Vector3(0f, Screen.height * 1.3f)).y;
		step *= Random.Range(0.94f, 1.06f);

		// Starting the loop clip at a random time keeps balloons out of phase with each other.
		animation["N_RBF"].time = Random.Range(0f, animation["N_RBF"].length);
		animation.Play("N_RBF");
		collider.enabled = true;
	}


	void OnMouseDownMT ()
	{
		animation.Play("N_R_LOP");
		StartCoroutine("DisableSelf", hideDelay);
		audioSource.PlayOneShot(Sound);
		collider.enabled = false;
	}
	
	
	IEnumerator DisableSelf (float t)
	{
		yield return new WaitForSeconds(t);
		gameObject.SetActive(false);
	}
	
	
	void Update ()
	{
		transform.position += Vector3.up * moveSpeed * Time.deltaTime;
		
		if(transform.position.y > topPosition.y)
			StartCoroutine("DisableSelf", 0f);
	}
	
	
	public void BoomAllBalons ()
	{
		animation.Play("N_R_LOP");
		StartCoroutine("DisableSelf", hideDelay);
		audioSource.PlayOneShot(Sound);
		collider.enabled = false;
	}
}
