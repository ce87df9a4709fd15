/*
 * Lets the player trace a cubic Bezier curve, with the drawn line and a marker object (GOD)
 * following the pointer along it. The curve runs from A to B with control points S and S2, all in
 * local space. Awake samples it into draw_points, and Update runs a state machine: none → waite →
 * draw → back or finish. During draw, each frame FastFindPoint projects the pointer onto the
 * curve, the result is smoothed, and line_upd rebuilds the LineRenderer from the samples plus the
 * live point. Reaching draw_end_point fills the line and notifies the PlayMakerFSM on the
 * grandparent transform; leaving the collider or losing CanExecute rewinds along the curve to A.
 */
using UnityEngine;
using System;
using HutongGames.PlayMaker;

public class VVV : MonoBehaviour {

    public enum DrawState
    {
        none,
        waite,
        draw,
        back,
        finish
    }
    /// <summary>
    /// One curve sample: at_curve is the Bezier parameter in 0..1, and at_space is the local-space
    /// point GetPointAt returns for it.
    /// </summary>
    public struct Draw_point
    {
        public float at_curve;
        public Vector2 at_space;
    }
    [Header("SYSTEM")]
    public LineRenderer Line_Renderer;
    public bool CanExecute;
    public bool SkipAnim;
    public GameObject GOD;
    [Header("EDIT")]
    public Vector2 Point_A;
    public Vector2 Point_B;
    public Vector2 Point_S;
    public Vector2 Point_S2;

    [Header("DRAWING")]
    public Color Line_Color = new Color(1f,0f,0f);
    [Range(0.01f, 0.2f)]
    public float draw_step = 0.05f;
    [Range(0.0f, 0.99f)]
    public float draw_end_point = 0.95f;
    /// <summary>
    /// Half-width of FastFindPoint's coarse three-point probe and the starting size that
    /// AccurateSearch halves.
    /// </summary>
    public float big_step = 0.01f;
    /// <summary>
    /// AccurateSearch stops once its halved step falls to this size or below.
    /// </summary>
    public float minimal_step = 0.0005f;
    [Range(0.1f, 1f)]
    public float move_smoth = 0.3f;
    /// <summary>
    /// Desired rewind speed in local distance units per second; Start and SetDraw convert it into
    /// _MoveBackSpeed, which is in curve-parameter units.
    /// </summary>
    public float MoveBackSpeed = 600f;

    [HideInInspector]
    public Vector3 start_GOD_Position;
    [HideInInspector]
    public Vector2 A;
    [HideInInspector]
    public Vector2 B;
    [HideInInspector]
    public Vector2 S;
    [HideInInspector]
    public Vector2 S2;
    [HideInInspector]
    public bool CanExecuteEditor;
    [HideInInspector]
    public Draw_point[] draw_points;
    /// <summary>
    /// Index into draw_points of the next sample line_upd considers; it is walked back whenever the
    /// sample lies past the current parameter.
    /// </summary>
    int current_draw_point;
    public float HeaderSize = 10f;
    private float current_point_at_curve;
    private bool end_fs;
    private bool NeedReset;
    public DrawState Draw_State;

    DrawState drawState;
    Vector2 last_draw_point;
    /// <summary>
    /// Distance threshold used by line_upd: a sample within this many units of the live point is
    /// replaced by it rather than drawn alongside it.
    /// </summary>
    float cone_check = 10f;
    public string FinishEvent = "next";
    public string FinishEventWithOutAnim = "nextNoAnim";
    public float _MoveBackSpeed;
    PolygonCollider2D FonCollider;
    /// <summary>
    /// Set by Start or SetDraw so their setup runs once; if SetDraw runs first, Start returns
    /// without undoing it.
    /// </summary>
    bool NotNeedInit = false;
    Vector3 _toV3;

    void Awake()
    {
        // The marker sits 500 units toward the camera on z from the curve start in world space;
        // every GOD placement below applies the same offset.
        start_GOD_Position = transform.TransformPoint(ToV3(A)) + new Vector3(0f, 0f, -500f);
        RecalculateSegments();
    }
    void Start()
    {
        if (NotNeedInit)
        {
            return;
        }
        NotNeedInit = true;
        CanExecuteEditor = false;
        enabled = true;

        drawState = DrawState.none;
        // Assigns a fresh copy of the material, so setting sharedMaterial.color tints only this
        // renderer's copy.
        Line_Renderer.material = new Material(Line_Renderer.material);
        Line_Renderer.sharedMaterial.color = Line_Color;

        FonCollider = GetComponent<PolygonCollider2D>();

        last_draw_point = A;
        Line_Renderer.SetVertexCount(1);
        Line_Renderer.SetPosition(0, ToV3(A));

        start_GOD_Position = transform.TransformPoint(ToV3(A)) + new Vector3(0f, 0f, -500f);

        // Estimates the curve length as ten times the chord to t=0.1 and divides the speed by it,
        // giving parameter units per second. Example: a chord of 50 and MoveBackSpeed 600 give
        // 600/500 = 1.2, which the floor raises to 1.5, so a full rewind takes about 0.67 s. A
        // zero chord yields infinity, which rewinds in one frame.
        _MoveBackSpeed = (1f / ((Vector2.Distance(A, GetPointAt(0.1f)) * 10f) / MoveBackSpeed));
        if(_MoveBackSpeed < 1.5f)
        {
            _MoveBackSpeed = 1.5f;
        }
    }
    // Update is called once per frame
	void Update () {
        // Mirrors the private state into the public field before the switch, so the inspector
        // shows the state this frame started in.
        Draw_State = drawState;
        switch (drawState)
        {
            case DrawState.none:
                {
                    if (CanExecute)
                    {
                        drawState = DrawState.waite;
                    }
                    break;
                }
            case DrawState.waite:
                {
                    if (CanExecute)
                    {
                    }
                    break;
                }
            case DrawState.draw:
                {
                    if (!CanExecute)
                    {
                        drawState = DrawState.back;
                        break;
                    }

                    // The pointer is checked against this object's PolygonCollider2D; leaving that
                    // shape during a trace starts the rewind.
                    Vector3 mouse_pos = Camera.main.ScreenToWorldPoint(InputMT.mousePosition);
                    if (!FonCollider.OverlapPoint(mouse_pos))
                    {
                        drawState = DrawState.back;
                        break;
                    }
                    // Converted into local space, because A, B, S, S2 and all samples are local.
                    Vector2 t_pos = transform.InverseTransformPoint(mouse_pos);

                    float former_pos = current_point_at_curve;
                    current_point_at_curve = FastFindPoint(t_pos, current_point_at_curve);
                    // Smoothing example: with a previous value of 0.2, a found value of 0.4 and
                    // move_smoth 0.3, the new parameter is 0.2 + 0.3·0.2 = 0.26.
                    current_point_at_curve = former_pos + move_smoth * (current_point_at_curve - former_pos);

                    last_draw_point = GetPointAt(current_point_at_curve);
                    if (current_point_at_curve >= draw_end_point)
                    {
                        // On completion, the whole sampled curve replaces the partial line, the
                        // marker is placed, and Finish sends the FSM event and disables this
                        // component.
                        Fill_Line();
                        GOD.transform.position = transform.TransformPoint(ToV3(last_draw_point)) + new Vector3(0f, 0f, -500f);

                        drawState = DrawState.finish;
                        Finish();
                        break;
                    }
                    GOD.transform.position = transform.TransformPoint(ToV3(last_draw_point)) + new Vector3(0f, 0f, -500f);

                    line_upd(last_draw_point, current_point_at_curve);

                    break;
                }
            case DrawState.back:
                {
                    // Rewinds in parameter space rather than along the line in space, so the
                    // marker moves back along the curve toward A.
                    current_point_at_curve -= _MoveBackSpeed * Time.deltaTime;
                    // At or past the start, the line collapses to the single vertex A. The machine
                    // goes to waite if execution is still allowed, otherwise to none.
                    if (current_point_at_curve <= 0f)
                    {
                        last_draw_point = A;
                        GOD.transform.position = transform.TransformPoint(ToV3(A)) + new Vector3(0f, 0f, -500f);

                        Line_Renderer.SetVertexCount(1);
                        Line_Renderer.SetPosition(0, ToV3(A));

                        if (CanExecute)
                        {
                            drawState = DrawState.waite;
                        }
                        else
                        {
                            drawState = DrawState.none;
                        }
                        break;
                    }
                    last_draw_point = GetPointAt(current_point_at_curve);
                    GOD.transform.position = transform.TransformPoint(ToV3(last_draw_point)) + new Vector3(0f, 0f, -500f);

                    line_upd(last_draw_point, current_point_at_curve);

                    break;
                }
                case DrawState.finish:
                {
                        break;
                }
        }
	}
    /// <summary>
    /// Starts a trace only from waite; any other state ignores the call. It rewinds the parameter,
    /// sample index and line to A.
    /// </summary>
    public void BeginMove()
    {
        if (drawState == DrawState.waite)
        {
            drawState = DrawState.draw;
            last_draw_point = A;
            current_point_at_curve = 0f;
            current_draw_point = 0;
            Line_Renderer.SetVertexCount(1);
            Line_Renderer.SetPosition(0, new Vector3(A.x, A.y, 0f));

            Line_Renderer.sharedMaterial.color = Line_Color;
        }
    }
    /// <summary>
    /// Combines Start's setup with BeginMove's reset and enters draw directly, skipping the waite
    /// state. It also sets NotNeedInit, so a later Start does nothing, and destroys the previous
    /// material instance after copying it.
    /// </summary>
    public void SetDraw()
    {
        NotNeedInit = true;
        CanExecuteEditor = false;
        enabled = true;

        drawState = DrawState.none;
        Material oldMaterial = Line_Renderer.material;
        Line_Renderer.material = new Material(oldMaterial);
        Destroy(oldMaterial);
        Line_Renderer.sharedMaterial.color = Line_Color;

        FonCollider = GetComponent<PolygonCollider2D>();

        last_draw_point = A;
        Line_Renderer.SetVertexCount(1);
        Line_Renderer.SetPosition(0, ToV3(A));

        start_GOD_Position = transform.TransformPoint(ToV3(A)) + new Vector3(0f, 0f, -500f);

        _MoveBackSpeed = (1f / ((Vector2.Distance(A, GetPointAt(0.1f)) * 10f) / MoveBackSpeed));
        if (_MoveBackSpeed < 1.5f)
        {
            _MoveBackSpeed = 1.5f;
        }

        drawState = DrawState.draw;
        last_draw_point = A;
        current_point_at_curve = 0f;
        current_draw_point = 0;
        Line_Renderer.SetVertexCount(1);
        Line_Renderer.SetPosition(0, new Vector3(A.x, A.y, 0f));

        Line_Renderer.sharedMaterial.color = Line_Color;
    }
    /// <summary>
    /// Only an active trace is sent back; calls in other states are ignored.
    /// </summary>
    public void StopMove()
    {
        if (drawState == DrawState.draw)
        {
            drawState = DrawState.back;
        }
    }
    /// <summary>
    /// Rebuilds the line as the stored samples up to current_draw_point followed by the live point
    /// draw_pos. First it steps the index back past any sample whose parameter exceeds
    /// pos_at_curve. If that sample lies within cone_check of draw_pos, it is dropped in favour of
    /// draw_pos, so two nearly coincident vertices aren't drawn. Otherwise the sample is kept and
    /// draw_pos is appended. The index is then advanced one step for the next call, which the
    /// walk-back corrects if it is ahead.
    /// </summary>
    void line_upd(Vector2 draw_pos, float pos_at_curve)
    {
        while (draw_points[current_draw_point].at_curve > pos_at_curve & current_draw_point > 0)
        {
            current_draw_point--;
        }
        if ((draw_points[current_draw_point].at_space - draw_pos).sqrMagnitude < cone_check * cone_check)
        {
            Line_Renderer.SetVertexCount(current_draw_point + 1);
            for (int ii = 0; ii < current_draw_point; ii++)
            {
                Line_Renderer.SetPosition(ii, ToV3(draw_points[ii].at_space));
            }
            Line_Renderer.SetPosition(current_draw_point, ToV3(draw_pos));
        }
        else
        {
            Line_Renderer.SetVertexCount(current_draw_point + 1 + 1);
            for (int ii = 0; ii <= current_draw_point; ii++)
            {
                Line_Renderer.SetPosition(ii, ToV3(draw_points[ii].at_space));
            }
            Line_Renderer.SetPosition(current_draw_point + 1, ToV3(draw_pos));
        }
        current_draw_point++;
    }
    /// <summary>
    /// Halts tracing and marks the component for a reset the next time OnEnable runs.
    /// </summary>
    public void StopWork()
    {
        drawState = DrawState.none;
        NeedReset = true;
    }
    public void Finish()
    {
        if (SkipAnim)
        {
            // The event goes to a PlayMakerFSM on the grandparent transform; SkipAnim selects
            // which of the two event names is sent.
            transform.parent.parent.GetComponent<PlayMakerFSM>().SendEvent(FinishEventWithOutAnim);
        }
        else
        {
            transform.parent.parent.GetComponent<PlayMakerFSM>().SendEvent(FinishEvent);
        }
        // Disabling triggers OnDisable, which sets NeedReset, so re-enabling restores the line to
        // A.
        enabled = false;
        last_draw_point = A;
        current_point_at_curve = 0f;
        current_draw_point = 0;
    }
    /// <summary>
    /// Re-enables the component and puts the line back at A with a new material copy. It doesn't
    /// reset the curve parameter or the sample index; BeginMove does that.
    /// </summary>
    public void Reset_Lines()
    {
        enabled = true;

        drawState = DrawState.none;
        Material oldMaterial = Line_Renderer.material;
        Line_Renderer.material = new Material(oldMaterial);
        Destroy(oldMaterial);
        Line_Renderer.sharedMaterial.color = Line_Color;

        Line_Renderer.SetVertexCount(1);
        Line_Renderer.SetPosition(0, ToV3(A));
        last_draw_point = A;
    }
    public void RecalculateSegments()
    {
        // Sample count is the number of whole steps plus the two fixed ends. Example: draw_step
        // 0.125 gives 2 + 8 = 10 samples, with indices 1–8 at 0.125…1.0 and index 9 fixed at B
        // with parameter 1.
        int segments_num = 2 + (int)((1f) / draw_step);
        draw_points = new Draw_point[segments_num];
        draw_points[0].at_curve = 0;
        draw_points[0].at_space = A;
        draw_points[segments_num - 1].at_curve = 1;
        draw_points[segments_num - 1].at_space = B;
        for (int ii = 1; ii < segments_num - 1; ii++)
        {
            // Clamp01 keeps the inner samples within the curve when steps would overshoot 1.
            float _at_curve = Mathf.Clamp01(ii * draw_step);
            draw_points[ii].at_curve = _at_curve;
            draw_points[ii].at_space = GetPointAt(_at_curve);
        }
    }
    /// <summary>
    /// Evaluates the cubic Bezier u³A + 3u²tS + 3ut²S2 + t³B with u = 1 − t, factored to share
    /// products. Example: t = 0.5 gives 0.125A + 0.375S + 0.375S2 + 0.125B. Values of t outside
    /// 0..1 aren't clamped here.
    /// </summary>
    public Vector2 GetPointAt(float t)
    {
        Vector2 p;
        float u = 1 - t;
        float tt = t * t;
        p.x = u * (u * u * A.x + 3 * (u * t * S.x + tt * S2.x)) + tt * t * B.x;
        p.y = u * (u * u * A.y + 3 * (u * t * S.y + tt * S2.y)) + tt * t * B.y;
        return p;
    }

    /// <summary>
    /// Finds the curve parameter nearest t_pos, starting from c_pos. It compares squared distances
    /// at c_pos − big_step (d1), c_pos (d3) and c_pos + big_step (d2), walking one big_step at a
    /// time toward the closer side and reusing two of the three distances after each move. It
    /// returns early when d1 and d2 differ by less than 80, or on exact ties. Once the minimum is
    /// bracketed, it samples half a step either side and hands off to AccurateSearch.
    /// </summary>
    public float FastFindPoint(Vector2 t_pos, float c_pos)
    {
        float d1 = 0;
        float d2 = 0;
        float d3 = 0;
        bool is_p1_need_calc = true;
        bool is_p2_need_calc = true;
        bool is_p3_need_calc = true;
        end_fs = false;
        while (!end_fs)
        {
            if (is_p1_need_calc)
            {
                d1 = (t_pos - GetPointAt(Mathf.Clamp01(c_pos - big_step))).sqrMagnitude;
            }
            if (is_p3_need_calc)
            {
                d3 = (t_pos - GetPointAt(Mathf.Clamp01(c_pos))).sqrMagnitude;
            }
            if (is_p2_need_calc)
            {
                d2 = (t_pos - GetPointAt(Mathf.Clamp01(c_pos + big_step))).sqrMagnitude;
            }
            // Near-equal distances on both sides mean c_pos already sits close to the nearest
            // point, so the search stops at once.
            if (Mathf.Abs(d1 - d2) < 80f)
            {
                return c_pos;
            }

            if (d3 < d2)
            {
                if (d1 < d3)
                {
                    c_pos = Mathf.Clamp01(c_pos - big_step);
                    d2 = d3;
                    is_p2_need_calc = false;
                    d3 = d1;
                    is_p3_need_calc = false;
                    is_p1_need_calc = true;
                    continue;
                }
                else
                {
                    // A tie here happens at t = 0, where c_pos − big_step clamps to c_pos; the
                    // midpoint toward the left is returned, which clamps back to 0.
                    if (d1 == d3)
                    {
                        return Mathf.Clamp01(c_pos - (big_step * 0.5f));
                    }
                    else
                        end_fs = true;
                }
            }
            else
            {
                // A tie here occurs at t = 1 for the same clamping reason, on the right side.
                if (d3 == d2)
                {
                    return Mathf.Clamp01(c_pos + (big_step * 0.5f));
                }
                c_pos = Mathf.Clamp01(c_pos + big_step);
                d1 = d3;
                is_p1_need_calc = false;
                d3 = d2;
                is_p3_need_calc = false;
                is_p2_need_calc = true;
                continue;
            }
        }
        d1 = (t_pos - GetPointAt(Mathf.Clamp01(c_pos - (big_step * 0.5f)))).sqrMagnitude;
        d2 = (t_pos - GetPointAt(Mathf.Clamp01(c_pos + (big_step * 0.5f)))).sqrMagnitude;

        c_pos = AccurateSearch(d1, d2, c_pos, big_step, t_pos);

        return c_pos;
    }
    //Рекурсивная функция, динамически позволяет находить оптимальный вариант.
    private float AccurateSearch(float d1, float d2, float p, float _step, Vector2 t_pos)
    {
        // Each call halves the step and moves the center by half of the new step toward the
        // smaller distance. With big_step 0.01 and minimal_step 0.0005, the steps 0.005, 0.0025,
        // 0.00125 and 0.000625 each produce a move, and 0.0003125 ends the recursion, so at most
        // four moves totalling 0.0046875.
        _step /= 2f;
        if (_step <= minimal_step)
        {
            return p;
        }

        float d3 = (t_pos - GetPointAt(Mathf.Clamp01(p))).sqrMagnitude;

        if (d1 < d2)
        {
            //сдвиг влево на один шаг, cтавим в дабл д3, тогда новый третий будет равен предыдущему центру
            return AccurateSearch(d1, d3, p - (0.50f * _step), _step, t_pos);
        }
        else if (d1 == d2)
        {
            // Equal side distances mean the current center is kept as the answer.
            return p;
        }
        else
        {
            //сдвиг вправо на один шаг, д1 значем д3, и на новом центре d3 = предыдущий центр
            return AccurateSearch(d3, d2, p + (0.50f * _step), _step, t_pos);
        }
    }
    /// <summary>
    /// Flags that the next OnEnable must restore the idle line and state.
    /// </summary>
    void OnDisable()
    {
        NeedReset = true;
    }

    void OnEnable()
    {
        // NeedReset isn't cleared here, so once it is set, every later enable repeats this reset.
        if (!NeedReset)
        {
            return;
        }
        CanExecuteEditor = false;
        enabled = true;
        drawState = DrawState.none;
        last_draw_point = A;
        Line_Renderer.SetVertexCount(1);
        Line_Renderer.SetPosition(0, ToV3(A));

        start_GOD_Position = transform.TransformPoint(ToV3(A)) + new Vector3(0f, 0f, -500f);
    }
    public void Fill_Line()
    {
        // Without a renderer there is nothing to fill, and the call returns without touching
        // state.
        if (Line_Renderer == null)
        {
            return;
        }
        Line_Renderer.SetVertexCount(draw_points.Length);
        for (int i = 0; i < draw_points.Length - 1; i++)
        {
            Line_Renderer.SetPosition(i, ToV3(draw_points[i].at_space));
        }
        // The last vertex is set from B directly rather than from the stored sample.
        Line_Renderer.SetPosition(draw_points.Length - 1, ToV3(B));
    }

    /// <summary>
    /// Samples 20 world-space points at t = (i+1)/22, from about 0.045 to 0.909, leaving both ends
    /// of the curve uncovered. It writes them into the FSM's helpPath array if that variable exists
    /// and does nothing to the FSM otherwise.
    /// </summary>
    public void GetPathForHelp(PlayMakerFSM fsm)
    {
        Vector3[] helpPoints = new Vector3[20];
        for (int i = 0; i < 20; ++i)
        {
            helpPoints[i] = transform.TransformPoint(ToV3(GetPointAt((i + 1f) / 22f)));
        }

        FsmArray helpPath = fsm.FsmVariables.FindFsmArray("helpPath");
        if (helpPath != null)
        {
            helpPath.SetType(VariableType.Vector3);
            helpPath.Resize(20);
            for (int i = 0; i < 20; ++i)
            {
                helpPath.Set(i, helpPoints[i]);
            }
        }
    }
    /// <summary>
    /// Lifts a 2D point to z = 0 through a reused field. The returned struct is a copy, so callers
    /// don't share it.
    /// </summary>
    Vector3 ToV3(Vector2 v2)
    {
        _toV3.x = v2.x; _toV3.y = v2.y; _toV3.z = 0;
        return _toV3;
    }
}
