/*
 * Plays decorative effects on a timer while a rate view is shown. After startDelay seconds, the
 * first tick plays startEffectObj's animation and a sound loaded from Resources/Sounds by
 * animClipName. Later ticks each play a random child particle system of otherEffectsObj after a
 * fresh random delay between minDelay and maxDelay. Messenger messages pause the effects when
 * mg_pgShowUIView reports true and resume them with a restarted timer on mg_pgSuccess or
 * mg_pgReject.
 */
using UnityEngine;

public class RateUIViewParticleStars : MonoBehaviour
{
    public float startDelay = 2.5f;
    public float minDelay = 4f;
    public float maxDelay = 7f;
    public GameObject startEffectObj;

    public string animClipName;

    public GameObject otherEffectsObj;

    bool _noEffect = false;
    private bool _firstRun = true;
    private float _effectDelay;
    private float _timer;

    #region handlers
    void OnPgShowUIView(bool result)
    {
        // A false result leaves the current state unchanged.
        if (result) _noEffect = true;
    }

    void OnPgSuccessOrReject()
    {
        _noEffect = false;
        _timer = 0;
    }
    #endregion


    void Awake()
    {
        _effectDelay = startDelay;
        _timer = 0;
        _noEffect = false;

        Messenger.AddListener<bool>("mg_pgShowUIView", OnPgShowUIView);
        Messenger.AddListener("mg_pgSuccess", OnPgSuccessOrReject);
        Messenger.AddListener("mg_pgReject", OnPgSuccessOrReject);
    }

	// Update is called once per frame
	void Update ()
    {
	    // While paused the timer does not advance, so the pending delay resumes from zero only
	    // after a success or reject message.
	    if (_noEffect) return;

        if (_timer >= _effectDelay)
        {
            if (_firstRun)
            {
                _firstRun = false;
                if (startEffectObj != null)
                {
                    startEffectObj.GetComponent<Animation>().Play();

                    var audioClip = Resources.Load("Sounds/" + animClipName) as AudioClip;
                    AudioSource.PlayClipAtPoint(audioClip, new Vector3(0, 0, Camera.main.nearClipPlane + 10));
                }
            }
            else
            {
                if (otherEffectsObj != null)
                {
                    // The integer Random.Range excludes its maximum, so four children give an
                    // index from 0 to 3.
                    var childIndex = Random.Range(0, otherEffectsObj.transform.childCount);
                    var effTrans = otherEffectsObj.transform.GetChild(childIndex);
                    if (effTrans != null)
                    {
                        var effPartSystem = effTrans.GetComponent<ParticleSystem>();
                        if (effPartSystem != null)
                        {
                            effPartSystem.Play(true);
                        }
                    }
                }
            }

            // With the defaults, the next effect comes 4 to 7 seconds later.
            _effectDelay = Random.Range(minDelay, maxDelay);
            _timer = 0;
        }

         _timer += Time.deltaTime;

	}

    void OnDestroy()
    {
        // Each removal runs only if the event table still has an entry for that message.
        if (Messenger.eventTable.ContainsKey("mg_pgShowUIView"))
            Messenger.RemoveListener<bool>("mg_pgShowUIView", OnPgShowUIView);

        if (Messenger.eventTable.ContainsKey("mg_pgSuccess"))
            Messenger.RemoveListener("mg_pgSuccess", OnPgSuccessOrReject);

        if (Messenger.eventTable.ContainsKey("mg_pgReject"))
            Messenger.RemoveListener("mg_pgReject", OnPgSuccessOrReject);
    }
}
