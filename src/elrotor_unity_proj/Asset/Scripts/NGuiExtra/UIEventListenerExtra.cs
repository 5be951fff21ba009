/*
 * Extends the NGUI event listener to split a press into a short or long click by how long it was
 * held, and to fire a one-shot callback once a press is held past the same threshold. OnPress
 * records the press time and fires the click on release, while Update watches the held press. Get
 * returns the listener already on the object or adds one.
 */
using UnityEngine;

class UIEventListenerExtra : UIEventListener
{
    public VoidDelegate onShortClick;
    public VoidDelegate onLongClick;
    public VoidDelegate onLongContinueClick;
    
    private float mLastPressTime;
    private float mLastPressTimeForContinueClick;
    
    private const float LONG_CLICK_DURATION = 1f;

    private bool mIsPressed = false;

    void OnPress(bool isPressed)
    {
        mIsPressed = isPressed;
        if (onPress != null) onPress(gameObject, isPressed);

        if (isPressed)
        {
            mLastPressTime = Time.realtimeSinceStartup;
            mLastPressTimeForContinueClick = Time.realtimeSinceStartup;
        }
        else
        {            
            mLastPressTimeForContinueClick = -1;
            // A release more than one second after the press is a long click; e.g. pressed at 10.0
            // and released at 11.2 fires onLongClick, released at 10.8 fires onShortClick.
            if (Time.realtimeSinceStartup > LONG_CLICK_DURATION + mLastPressTime)
            {
                if (onLongClick != null) onLongClick(gameObject);
            }
            else
            {
                if (onShortClick != null) onShortClick(gameObject);
            }
        }
    }

    void Update()
    {
        if (mIsPressed &&
            mLastPressTimeForContinueClick > 0 &&
            Time.realtimeSinceStartup > LONG_CLICK_DURATION + mLastPressTimeForContinueClick)
        {
            // Set to -1 so the continue callback fires at most once per press; the
            // greater-than-zero check above then blocks it until the next press.
            mLastPressTimeForContinueClick = -1;
            if (onLongContinueClick != null) onLongContinueClick(gameObject);
        }
    }

    static public new UIEventListenerExtra Get(GameObject go)
    {
        var listener = go.GetComponent<UIEventListenerExtra>();
        if (listener == null) listener = go.AddComponent<UIEventListenerExtra>();
        return listener;
    }
}
