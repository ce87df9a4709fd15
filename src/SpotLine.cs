/*
 * Moves this object along a series of targets, each target being a drag track. Init reads the
 * current target's StartPoint, FinishPoint, CurrentPoint, LineRenderer child and
 * PolygonCollider2D, then parks this object at StartPoint plus offset in state wait. A press over
 * this object (OnMouseDown) starts move: while the pointer stays inside the target's collider,
 * CurrentPoint follows it along the target's local y axis, and the line's second vertex and this
 * object trail it. Reaching FinishPoint advances to the next target. Releasing the pointer or
 * leaving the collider switches to back, which slides CurrentPoint to StartPoint and waits again.
 */
using UnityEngine;

public class SpotLine : MonoBehaviour {
    public enum SpotLineStateStruct
    {
        none,
        wait,
        pause,
        move,
        back,
        finish,
        moveToNewPoint
    }
    /// <summary>
    /// Visited in order by CurrentTarget; each entry must have the named children and a
    /// PolygonCollider2D that Init looks up.
    /// </summary>
    public GameObject[] Targets;

    public int CurrentTarget = 0;
    /// <summary>
    /// Distance in 2D at which CurrentPoint counts as having reached FinishPoint; it is compared
    /// squared in Update.
    /// </summary>
    public float MinDiff;
    public GameObject StartPoint;
    public GameObject FinishPoint;
    public GameObject CurrentPoint;

    public PolygonCollider2D FonCollider;
    public LineRenderer Line_Renderer;
    public SpotLineStateStruct State;

    public Vector3 offset;
    public float MoveBackSpeed;

    Vector2 lastPoint, newPoint;
    int count = 0;
    Vector3 lastPointV3 = Vector3.zero;

	// Use this for initialization
	void Start () {
        Init();
        // Init runs with the inspector value of CurrentTarget; the counter is set to 0 only
        // afterwards.
        CurrentTarget = 0;
	}
    void Init()
    {
        // Past the last target, tracking stops in state none and the point references keep the
        // previous target's objects.
        if(CurrentTarget >= Targets.Length)
        {
            State = SpotLineStateStruct.none;
            Debug.Log("Finish all targets");
            return;
        }
        if(Targets[CurrentTarget] == null)
        {
            State = SpotLineStateStruct.none;
            Debug.LogError("No target");
            return;
        }
        StartPoint = Targets[CurrentTarget].FindChild("StartPoint");
        FinishPoint = Targets[CurrentTarget].FindChild("FinishPoint");
        CurrentPoint = Targets[CurrentTarget].FindChild("CurrentPoint");
        FonCollider = Targets[CurrentTarget].GetComponent<PolygonCollider2D>();
        Line_Renderer = Targets[CurrentTarget].FindChild("LineRenderer").GetComponent<LineRenderer>();

        State = SpotLineStateStruct.wait;
        // This object always sits at a track point shifted by offset; the same shift is reapplied
        // wherever it moves.
        transform.position = StartPoint.transform.position + offset;
    }
    void Update () {
        if (Input.touchCount >= 0)
        {
            if (State == SpotLineStateStruct.move)
            {
                Vector3 pointerPosition = Camera.main.ScreenToWorldPoint(InputMT.mousePosition);

                if (FonCollider.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
                {
                    CurrentPoint.transform.position = pointerPosition;
                    // After copying the pointer's world position, local x is forced to 0 and z to
                    // StartPoint's, so CurrentPoint only follows the pointer along the target's
                    // local y axis.
                    CurrentPoint.transform.localPosition = new Vector3(0, CurrentPoint.transform.localPosition.y, StartPoint.transform.localPosition.z);
                    transform.position = CurrentPoint.transform.position + offset;

                    Line_Renderer.SetPosition(1, CurrentPoint.transform.position);
                    Vector2 toFinish = (Vector2)CurrentPoint.transform.position - (Vector2)FinishPoint.transform.position;

                    // Compared squared, so MinDiff 0.5 means a squared distance of 0.25 or less;
                    // the line then snaps to FinishPoint.
                    if (toFinish.sqrMagnitude <= MinDiff * MinDiff)
                    {
                        Line_Renderer.SetPosition(1, FinishPoint.transform.position);
                        State = SpotLineStateStruct.finish;
                    }
                }
                else
                {
                    // Leaving the collider is handled as a release, which turns move into back.
                    OnMouseUp();
                }
            }

            
        }
        else
        {
            if(State == SpotLineStateStruct.move)
            {
                State = SpotLineStateStruct.back;
            }
        }

        if (State == SpotLineStateStruct.back)
        {
            // Moves at most MoveBackSpeed world units per second toward StartPoint, independent of
            // frame rate.
            CurrentPoint.transform.position = Vector3.MoveTowards(CurrentPoint.transform.position, StartPoint.transform.position,
                MoveBackSpeed * Time.deltaTime);

            // A squared distance of 10 means within about 3.16 units; there it snaps home, hides
            // the line by setting zero vertices, and waits.
            if (((Vector2)CurrentPoint.transform.position - (Vector2)StartPoint.transform.position).sqrMagnitude <= 10f)
            {
                Line_Renderer.SetPosition(1, StartPoint.transform.position);
                Line_Renderer.SetVertexCount(0);

                transform.position = StartPoint.transform.position + offset;
                State = SpotLineStateStruct.wait;
            }
            else
            {
                Line_Renderer.SetPosition(1, CurrentPoint.transform.position);
                transform.position = CurrentPoint.transform.position + offset;
            }
        }

        if (State == SpotLineStateStruct.finish)
        {
            CurrentTarget++;
            // Init either loads the next target or, past the end, sets state none, which the check
            // below uses to stop.
            Init();
            if (State != SpotLineStateStruct.none)
            {
                State = SpotLineStateStruct.moveToNewPoint;
            }
            
        }

        // moveToNewPoint lasts only within this frame: the object is placed at the new StartPoint
        // and returns to wait.
        if (State == SpotLineStateStruct.moveToNewPoint)
        {
            transform.position = StartPoint.transform.position + offset;
            State = SpotLineStateStruct.wait;
        }
    }
    /// <summary>
    /// Unity calls this on release after a press on this object's collider, and Update also calls
    /// it; only move changes state.
    /// </summary>
    void OnMouseUp()
    {
        if (State == SpotLineStateStruct.move)
        {
            State = SpotLineStateStruct.back;
        }
    }
    void OnMouseDown()
    {
        if (State == SpotLineStateStruct.wait)
        {
            State = SpotLineStateStruct.move;
            // Restores two vertices, since returning home leaves the line with zero; both start at
            // StartPoint.
            Line_Renderer.SetVertexCount(2);
            Line_Renderer.SetPosition(0, StartPoint.transform.position);
            CurrentPoint.transform.position = StartPoint.transform.position;
            Line_Renderer.SetPosition(1, CurrentPoint.transform.position);

            StartPoint.SetActive(true);
        }
    }
}
