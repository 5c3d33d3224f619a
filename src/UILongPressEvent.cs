/*
 * Turns press, click and drag messages into click and long-press callbacks. While a press is held,
 * Update accumulates frame time, and crossing 0.35 seconds fires onLongPress once. A long press
 * that fired suppresses the click that follows release. Dragging stops the timer, and presses made
 * with more than one touch are ignored.
 */
using UnityEngine;

public class UILongPressEvent : MonoBehaviour
{
    /// <summary>
    /// Set only while callbacks run so handlers can tell which component raised the event; null at
    /// all other times.
    /// </summary>
    public static UILongPressEvent current;
    private bool _pressed = false;
    private bool _longpressed = false;
    private float _nowPressTime = 0;
    private float _prePressTime = 0;
    private float _longPressTime = 0.35f;

    [SerializeField]
    private bool _disableClick;
    [SerializeField]
    private bool _disableLongPress;

    public bool DisableClick
    {
        get
        {
            return _disableClick;
        }
        set
        {
            _disableClick = value;
        }
    }

    public bool DisableLongPress
    {
        get
        {
            return _disableLongPress;
        }
        set
        {
            _disableLongPress = value;
        }
    }

    public System.Collections.Generic.List<EventDelegate> onClick
        = new System.Collections.Generic.List<EventDelegate>();

    public System.Collections.Generic.List<EventDelegate> onLongPress
        = new System.Collections.Generic.List<EventDelegate>();


    void Awake()
    {

    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (_pressed)
        {
            _nowPressTime += Time.deltaTime;

            // Comparing previous and current totals catches the single frame the threshold is
            // crossed. Example: 0.30 to 0.36 fires, then 0.36 to 0.40 does not.
            if (_prePressTime < _longPressTime && _nowPressTime >= _longPressTime)
            {
                OnLongPress();
            }

            _prePressTime = _nowPressTime;
        }
    }


    void OnPress(bool pressed)
    {
        if (pressed && Input.touchCount > 1)
        {
            return;
        }

        // Release clears _pressed but keeps _longpressed, so the OnClick that arrives after
        // release still sees it.
        this._pressed = pressed;
        if (_pressed == true)
        {
            this._longpressed = false;
            this._nowPressTime = 0;
            this._prePressTime = 0;
        }
    }

    void OnClick()
    {

        if (this._disableClick == true)
        {
            return;
        }

        if (Input.touchCount > 1)
        {
            return;
        }

        if (this._longpressed == false)
        {
            current = this;

            EventDelegate.Execute(this.onClick);

            current = null;
        }
    }

    void OnLongPress()
    {
        // When long press is disabled, _longpressed stays false, so the click still fires after a
        // long hold.
        if (this._disableLongPress == true)
        {
            return;
        }

        current = this;
        _longpressed = true;
        EventDelegate.Execute(this.onLongPress);

        current = null;

    }

    void OnDrag(Vector2 delta)
    {
        // Dragging stops the time from accumulating, so a drag that starts before 0.35 seconds
        // never fires the long press.
        _pressed = false;
    }


}
