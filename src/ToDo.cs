/*
 * Fires a UnityEvent for each lifecycle, mouse, trigger and collision callback, but only when that
 * callback's paired bool is ticked in the Inspector. Every handler follows the same
 * check-then-invoke pattern and shares no other state.
 */
using UnityEngine;
using UnityEngine.Events;

public class ToDo : MonoBehaviour
{
    [Tooltip("______________________")]
    public bool onStart;
    public UnityEvent _onStart;

    public bool onEnable;
    public UnityEvent _onEnable;
    public bool onDisable;
    public UnityEvent _onDisable;
    public bool onDestroy;
    public UnityEvent _onDestroy;


    public bool onMouseOver;
    public UnityEvent _onMouseOver;
    public bool onMouseExit;
    public UnityEvent _onMouseExit;

    public bool onMouseDown;
    public UnityEvent _onMouseDown;
    public bool onMouseUp;
    public UnityEvent _onMouseUp;
    public bool onMouseUpAsButton;
    public UnityEvent _onMouseUpAsButton;

    public bool onTriggerEnter;
    public UnityEvent _onTriggerEnter;
    public bool onTriggerExit;
    public UnityEvent _onTriggerExit;
    public bool onCollisionEnter;
    public UnityEvent _onCollisionEnter;
    public bool onCollisionExit;
    public UnityEvent _onCollisionExit;

    public bool onExit;
    public UnityEvent _onExit;

    void Start()
    {
        if (onStart) _onStart.Invoke();
    }

    /// <summary>
    /// Unity calls OnEnable before Start, so on first activation _onEnable fires before _onStart,
    /// and each later re-enable fires it again.
    /// </summary>
    void OnEnable()
    {
        if (onEnable) _onEnable.Invoke();
    }
    void OnDisable()
    {
        if (onDisable) _onDisable.Invoke();
    }
    /// <summary>
    /// Destroying an enabled component disables it first, so with both flags set _onDisable runs
    /// before _onDestroy.
    /// </summary>
    void OnDestroy()
    {
        if (onDestroy) _onDestroy.Invoke();
    }

    /// <summary>
    /// Unity does not send messages under these MT names itself, so they run only when another
    /// component calls them by name, such as through SendMessage.
    /// </summary>
    void OnMouseOverMT()
    {
        if (onMouseOver) _onMouseOver.Invoke();
    }
    void OnMouseExitMT()
    {
        if (onMouseExit) _onMouseExit.Invoke();
    }
    void OnMouseDownMT()
    {
        if (onMouseDown) _onMouseDown.Invoke();
    }
    void OnMouseUpMT()
    {
        if (onMouseUp) _onMouseUp.Invoke();
    }
    void OnMouseUpAsButtonMT()
    {
        if (onMouseUpAsButton) _onMouseUpAsButton.Invoke();
    }

    /// <summary>
    /// Unity accepts these parameterless forms, so the event fires without passing on the Collider
    /// or Collision.
    /// </summary>
    void OnTriggerEnter()
    {
        if (onTriggerEnter) _onTriggerEnter.Invoke();
    }
    void OnTriggerExit()
    {
        if (onTriggerExit) _onTriggerExit.Invoke();
    }
    void OnCollisionEnter()
    {
        if (onCollisionEnter) _onCollisionEnter.Invoke();
    }
    void OnCollisionExit()
    {
        if (onCollisionExit) _onCollisionExit.Invoke();
    }
    /// <summary>
    /// Like the MT handlers, this is not a Unity message name.
    /// </summary>
    void OnExit_()
    {
        if (onExit) _onExit.Invoke();
    }
}
