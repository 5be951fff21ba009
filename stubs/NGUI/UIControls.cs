// Stands in for NGUI's controls: UIWidgetContainer, UIButtonColor, UIButton, UIButtonScale, UIToggle, UIInput (with the studio's OnReturnKey.Next/Send), UIProgressBar, UISlider, UIScrollBar.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer
{
    public GameObject tweenTarget;
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;

    Color mDefaultColor = Color.white;
    bool mInitDone;

    public Color defaultColor
    {
        get { Init(); return mDefaultColor; }
        set { Init(); mDefaultColor = value; }
    }

    void Init()
    {
        if (mInitDone) return;
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        UIWidget w = tweenTarget.GetComponent<UIWidget>();
        if (w != null) mDefaultColor = w.color;
    }

    protected void SetColor(Color c)
    {
        Init();
        UIWidget w = tweenTarget.GetComponent<UIWidget>();
        // The color is set at once; NGUI's UIButtonColor fades to it with a TweenColor and also
        // changes color on hover.
        if (w != null) w.color = c;
    }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string pressedSprite;
    public string disabledSprite;

    string mNormalSprite;
    UISprite mSprite;

    UISprite sprite { get { if (mSprite == null) mSprite = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UISprite>(); return mSprite; } }

    public string normalSprite
    {
        get { return mNormalSprite ?? (sprite != null ? sprite.spriteName : null); }
        set
        {
            mNormalSprite = value;
            if (sprite != null && isEnabled) sprite.spriteName = value;
        }
    }

    /// A button works while it is enabled and its collider is.
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            else enabled = value;
            SetColor(value ? defaultColor : disabledColor);
            if (sprite != null) sprite.spriteName = value || string.IsNullOrEmpty(disabledSprite) ? normalSprite : disabledSprite;
        }
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (!isEnabled) return;
        SetColor(isPressed ? pressed : defaultColor);
        if (sprite != null && !string.IsNullOrEmpty(pressedSprite)) sprite.spriteName = isPressed ? pressedSprite : normalSprite;
    }

    protected virtual void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }
}

public class UIButtonScale : MonoBehaviour
{
    public Transform tweenTarget;
    public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
    public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
    public float duration = 0.2f;

    Vector3 mScale;
    bool mStarted;

    void Start()
    {
        if (mStarted) return;
        mStarted = true;
        if (tweenTarget == null) tweenTarget = transform;
        mScale = tweenTarget.localScale;
    }

    void OnDisable()
    {
        if (mStarted && tweenTarget != null)
        {
            TweenScale tc = tweenTarget.GetComponent<TweenScale>();
            if (tc != null)
            {
                tc.value = mScale;
                tc.enabled = false;
            }
        }
    }

    /// <summary>
    /// This stub only reacts to press; NGUI's UIButtonScale also scales on hover and on select.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if (!enabled) return;
        if (!mStarted) Start();
        TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed)
            : (UICamera.IsHighlighted(gameObject) ? Vector3.Scale(mScale, hover) : mScale)).method = UITweener.Method.EaseInOut;
    }
}

public class UIToggle : UIWidgetContainer
{
    public static BetterList<UIToggle> list = new BetterList<UIToggle>();
    public static UIToggle current;

    public int group;
    public UIWidget activeSprite;
    public bool startsActive;
    public bool optionCanBeNone;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive = true;
    bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value || optionCanBeNone) Set(value);
        }
    }

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }

    void Start()
    {
        if (mStarted) return;
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive);
    }

    void OnClick()
    {
        if (enabled) value = !value;
    }

    void Set(bool state)
    {
        if (!mStarted)
        {
            mIsActive = startsActive = state;
            if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
            return;
        }
        if (mIsActive == state) return;
        if (group != 0 && state)
        {
            for (int i = 0; i < list.size;)
            {
                UIToggle cb = list[i];
                if (cb != this && cb.group == group) cb.Set(false);
                if (list.size != 0 && list[i] == cb) i++;
            }
        }
        mIsActive = state;
        // The active sprite shows or hides at once; NGUI's UIToggle fades it with a TweenAlpha
        // unless the change is instant.
        if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
        if (current == null)
        {
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }
}

public class UIInput : MonoBehaviour
{
    public enum InputType { Standard, Password = 2 }
    public enum OnReturnKey { Default, Next = 3, Send }

    public static UIInput current;
    public static UIInput selection;

    public UILabel label;
    public InputType inputType = InputType.Standard;
    public OnReturnKey onReturnKey = OnReturnKey.Default;
    public int characterLimit;
    public Color activeTextColor = Color.white;
    /// <summary>
    /// No code in this stub reads keys or runs onSubmit, and onReturnKey is never read; NGUI's
    /// UIInput takes typed text while selected and submits on Return.
    /// </summary>
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] string mValue = "";
    string mDefaultText;
    int mSelectionStart;
    int mSelectionEnd;

    public string defaultText
    {
        get { Init(); return mDefaultText; }
        set { mDefaultText = value; UpdateLabel(); }
    }

    /// The label's first text is the default text, shown while the input is empty.
    void Init()
    {
        if (mDefaultText == null && label != null) mDefaultText = label.text;
    }

    public string value
    {
        get { return mValue; }
        set
        {
            if (value == null) value = "";
            if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
            if (mValue == value) return;
            Init();
            mValue = value;
            mSelectionStart = mSelectionEnd = value.Length;
            UpdateLabel();
            ExecuteOnChange();
        }
    }

    public bool isSelected
    {
        get { return selection == this; }
        set
        {
            if (value) UICamera.selectedObject = gameObject;
            else if (UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
        }
    }

    public int cursorPosition { get { return isSelected ? mSelectionEnd : mValue.Length; } set { mSelectionEnd = Mathf.Clamp(value, 0, mValue.Length); } }

    public int selectionStart { get { return isSelected ? mSelectionStart : mValue.Length; } set { mSelectionStart = Mathf.Clamp(value, 0, mValue.Length); } }

    void OnSelect(bool isSelected)
    {
        if (isSelected)
        {
            Init();
            selection = this;
        }
        else if (selection == this)
        {
            selection = null;
        }
        UpdateLabel();
    }

    void ExecuteOnChange()
    {
        if (current != null) return;
        current = this;
        EventDelegate.Execute(onChange);
        current = null;
    }

    /// Shows the value on the label (stars for a password, the default text when empty and not selected).
    public void UpdateLabel()
    {
        if (label == null) return;
        string text;
        if (string.IsNullOrEmpty(mValue)) text = isSelected ? "" : defaultText;
        else text = inputType == InputType.Password ? new string('*', mValue.Length) : mValue;
        label.text = text;
    }
}

public class UIProgressBar : UIWidgetContainer
{
    public delegate void OnDragFinished();

    public static UIProgressBar current;

    public UIWidget foregroundWidget;
    public UIWidget backgroundWidget;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public OnDragFinished onDragFinished;

    [SerializeField] protected float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mValue == val) return;
            mValue = val;
            ForceUpdate();
            if (current == null)
            {
                current = this;
                EventDelegate.Execute(onChange);
                current = null;
            }
        }
    }

    /// Shows the value on the foreground widget.
    public virtual void ForceUpdate()
    {
        UIBasicSprite sprite = foregroundWidget as UIBasicSprite;
        // A foreground that is not a filled sprite gets a new width here; NGUI's progress bar sets
        // that widget's drawRegion instead.
        if (sprite != null && sprite.type == UIBasicSprite.Type.Filled) sprite.fillAmount = value;
        else if (foregroundWidget != null && backgroundWidget != null)
            foregroundWidget.width = Mathf.RoundToInt(backgroundWidget.width * value);
    }

    void OnDragEnd()
    {
        if (onDragFinished != null) onDragFinished();
    }
}

public class UISlider : UIProgressBar
{
    /// A finger dragged along the slider moves the value by the dragged share of the bar's width (a pixel is a UI unit).
    void OnDrag(Vector2 delta)
    {
        // NGUI's slider sets the value from where the finger is on the bar; this stub adds drag
        // deltas instead and ignores presses.
        if (backgroundWidget != null && backgroundWidget.width > 0) value += delta.x / backgroundWidget.width;
    }
}

public class UIScrollBar : UISlider
{
    [SerializeField] protected float mSize = 1f;

    public float barSize
    {
        get { return mSize; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mSize == val) return;
            mSize = val;
            ForceUpdate();
        }
    }

    public override void ForceUpdate()
    {
        if (foregroundWidget != null && backgroundWidget != null)
        {
            // Only the bar length follows the size here; NGUI's scroll bar also places the
            // foreground along the background by value.
            foregroundWidget.width = Mathf.RoundToInt(backgroundWidget.width * mSize);
        }
    }
}
