/*
 * A single shared confirmation dialog. The static Create overloads and ShowMsg all funnel into
 * SetValue, which fetches the shared instance and shows it. SetValue then stores the callbacks and
 * countdown settings, sets the labels and which buttons are visible, and re-anchors the background
 * and buttons to the content label. When a countdown type is set, FixedUpdate calls CountDown
 * about once a second; it writes the remaining seconds into a button label and, at zero, either
 * fires the matching click or re-enables a button whose collider was shrunk to zero. Clicks hide
 * the dialog before invoking onConfirm, onCancel, or, for the close button, onCls or onCancel as
 * closeMeansCancel selects.
 */
using UnityEngine;
public class PopupConfirmView : PopContainer
{
    public enum CountDownType
    {
        DEFAULT_NORMAL,			//倒计时结束什么都不做 
        DEFAULT_CLICK_CONFIRM,	//倒计时结束执行点击确认按钮功能匹配 
        DEFAULT_CLICK_CANCEL,	//倒计时结束执行点击取消按钮功能匹配 
        ENABLE_CLICK_CONFIRM,	//激活确定按钮 
        ENABLE_CLICK_CANCEL,	//激活取消按钮 
    }

    static PopupConfirmView _instance;
    private int viewId;
    /// <summary>
    /// Incremented on every SetValue, so a value read earlier no longer matches once another
    /// message has been shown in the shared dialog.
    /// </summary>
    public int ViewId { get { return viewId; } protected set { viewId = value; } }
	/// <summary>
	/// Looks up the dialog under SystemController.commonView only while no instance is cached, and
	/// returns null if commonView is missing. Every access re-parents it to the foreground and
	/// re-enables the scale tween, so these two settings are reapplied on each use rather than
	/// carried over.
	/// </summary>
	public static PopupConfirmView instance
	{
		get
		{
			if(_instance == null)
			{
				if (SystemController.commonView == null) 
					return null;
				_instance = SystemController.commonView.Find<PopupConfirmView>("popupConfirmView");
			}
			
			_instance.parent = GameUITools.foreground.gameObject;
			_instance.isShowTweenScale = true;
			return _instance;
		}
	}
    UIButton btnConfirm;
    BoxCollider boxColliderConfirm;
    /// <summary>
    /// Collider sizes recorded in Awake; SetValue and CountDown restore these after a button was
    /// disabled by zeroing its collider.
    /// </summary>
    Vector3 boxColliderConfirmSizeOriginal;
    UIButton btnSigleConfirm;
    UIButton btnCancel;
    BoxCollider boxColliderCancel;
    Vector3 boxColliderCancelSizeOriginal;
    UIButton btnClose;
    UILabel contentTxt;
    UILabel richContentTxt;
    UILabel titleTxt;
    UILabel txtConfirm;
    UILabel txtCancel;
    UISprite spSeperateLine;
    UISprite bg;
    /// <summary>
    /// Remaining seconds; SetValue sets it and CountDown decrements it before checking for zero.
    /// </summary>
    int countDownTime = -1;
    /// <summary>
    /// Only read in Start; SetValue passes the countdown behaviour through type instead.
    /// </summary>
    bool isConfirmCountDown = false;
    bool isCancelCountDown = false;
    public delegate void PopupDelegate();
    public PopupDelegate onConfirm;
    public PopupDelegate onCancel;
    public PopupDelegate onCls;
    /// <summary>
    /// When true, the close button runs onCancel; when false it runs onCls.
    /// </summary>
    public bool closeMeansCancel;
    CountDownType type = CountDownType.DEFAULT_NORMAL;
    /// <summary>
    /// Turned on by SetValue for any type other than DEFAULT_NORMAL and off by CountDown once the
    /// count reaches zero; FixedUpdate only ticks while it is set.
    /// </summary>
    bool isBeginCountDown = false;

    protected override void ToShow()
	{
		base.ToShow();
	}
    /// <summary>
    /// Converts the two bool flags to a CountDownType, with confirm taking precedence when both are
    /// true, so only DEFAULT_NORMAL and the two DEFAULT_CLICK types can come from here. The
    /// countdown length is stored even when no countdown runs.
    /// </summary>
    public void ShowMsg(string contentMsg, string title="", PopupDelegate onConfirm = null, PopupDelegate onCancel = null, bool isShowCancelBtn = true, int countDownTime = 9, bool isConfirmCountDown = false, bool isCancelCountDown = false, string strConfirm="确定",string strCancel="取消", bool closeMeansCancel=true, PopupDelegate onCls=null)
    {
        CountDownType type = CountDownType.DEFAULT_NORMAL;
        if (isConfirmCountDown)
        {
            type = CountDownType.DEFAULT_CLICK_CONFIRM;
        }
        else if (isCancelCountDown)
        {
            type = CountDownType.DEFAULT_CLICK_CANCEL;
        }
        SetValue(contentMsg, title, onConfirm, strConfirm, onCancel, strCancel, isShowCancelBtn, type, countDownTime,closeMeansCancel, onCls);
    }

    /// <summary>
    /// Leaves isShowCancelBtn at SetValue's default of false, so only the single confirm button is
    /// shown.
    /// </summary>
    public static void Create(string ContentMsg, string title, PopupDelegate onConfirm)
	{
        SetValue(ContentMsg, title, onConfirm, "确定", null, "取消");
	}
    /// <summary>
    /// Passes true for isShowCancelBtn, showing the confirm and cancel pair instead of the single
    /// confirm button.
    /// </summary>
    public static void Create(string ContentMsg, string title, PopupDelegate onConfirm, PopupDelegate onCancel)
	{
        SetValue(ContentMsg, title, onConfirm, "确定", onCancel, "取消",true);
	}
    public static void Create(string ContentMsg, string title, PopupDelegate onConfirm, string strConfirm, PopupDelegate onCancel)
	{
        SetValue(ContentMsg, title, onConfirm, strConfirm, onCancel, "取消", true);
	}
    public static void Create(string ContentMsg, string title, PopupDelegate onConfirm, PopupDelegate onCancel, int countDownTime, CountDownType type)
	{
        SetValue(ContentMsg, title, onConfirm, "确定", onCancel, "取消", true, type, countDownTime);
	}
    /// <summary>
    /// SetValue always activates the close button, so the visibility set here has to come after
    /// that call.
    /// </summary>
    public static void Create(string ContentMsg, string title, PopupDelegate onConfirm, bool showCloseBtn)
    {
        SetValue(ContentMsg, title, onConfirm, "确定", null, "取消");
        instance.btnClose.gameObject.SetActive(showCloseBtn);
    }
    public void StartAddUnit()
    {

    }
    public void AddRichTextUnit(string contentMsg)
    {

    }
    public void AddRichIconUnit(int icon)
    {

    }
    /// <summary>
    /// Re-anchors the background and both buttons to the rich-content label instead of the plain
    /// content label that SetValue anchors to.
    /// </summary>
    public void FinishAddUnit()
    {
        bg.SetAnchor(richContentTxt.transform);
        btnConfirm.GetComponent<UISprite>().SetAnchor(richContentTxt.transform);
        btnCancel.GetComponent<UISprite>().SetAnchor(richContentTxt.transform);
    }
    /// <summary>
    /// Works on the shared instance, so showing a new message replaces the callbacks and countdown
    /// of one still open. Collider sizes are restored before the countdown branch, so a button
    /// disabled by an earlier countdown becomes clickable again unless this call disables it.
    /// </summary>
    static void SetValue(string contentMsg, string title = "", PopupDelegate onConfirm = null, string strConfirm = "确定",
                         PopupDelegate onCancel = null, string strCancel = "取消", bool isShowCancelBtn = false, CountDownType type = CountDownType.DEFAULT_NORMAL,
                         int countDownTime = 9, bool closeMeansCancel = true, PopupDelegate onCls=null)
    {
        instance.Show(true);
        instance.onConfirm = onConfirm;
        instance.onCancel = onCancel;
        instance.onCls = onCls;
        instance.closeMeansCancel = closeMeansCancel;
        instance.countDownTime = countDownTime;
        instance.type = type;
        instance.setMsg(title, contentMsg);
        // The single confirm button and the confirm/cancel pair are shown mutually exclusively.
        instance.btnSigleConfirm.gameObject.SetActive(!isShowCancelBtn);
        instance.txtConfirm.text = strConfirm;
        instance.txtCancel.text = strCancel;
        instance.btnConfirm.gameObject.SetActive(isShowCancelBtn);
        instance.btnCancel.gameObject.SetActive(isShowCancelBtn);
        instance.bg.SetAnchor(instance.contentTxt.transform);
        instance.btnConfirm.GetComponent<UISprite>().SetAnchor(instance.contentTxt.transform);
        instance.btnCancel.GetComponent<UISprite>().SetAnchor(instance.contentTxt.transform);
        instance.btnClose.gameObject.SetActive(true);
        instance.boxColliderConfirm.size = instance.boxColliderConfirmSizeOriginal;
        instance.boxColliderCancel.size = instance.boxColliderCancelSizeOriginal;
        if (type != CountDownType.DEFAULT_NORMAL)
        {
            // Starting the accumulator at 1 makes the first FixedUpdate tick at once: with
            // countDownTime 9, CountDown immediately decrements to 8 and the label shows "(8)".
            instance.deltaTime = 1;
            instance.isBeginCountDown = true;
            if (type == CountDownType.ENABLE_CLICK_CONFIRM)
            {
                // A zero-sized collider receives no clicks; CountDown restores the original size
                // when the count reaches zero.
                instance.boxColliderConfirm.size = Vector3.zero;
            }
            else if (type == CountDownType.ENABLE_CLICK_CANCEL)
            {
                instance.boxColliderCancel.size = Vector3.zero;
            }
        }
        instance.ViewId++;
    }

    /// <summary>
    /// Decrements first, so a countdown of 9 shows 8 down to 1 and acts on the ninth call. Before a
    /// new number is appended, text from the first "(" onward is cut: "OK(5)" becomes "OK", then
    /// "OK(4)". A "(" at index 0, or no "(", keeps the whole text.
    /// </summary>
    private void CountDown()
    {
        countDownTime--;
        if (countDownTime <= 0)
        {
            if (type == CountDownType.DEFAULT_CLICK_CONFIRM)
            {
                OnConfirm();
            }
            else if (type == CountDownType.DEFAULT_CLICK_CANCEL)
            {
                OnCancel();
            }
            else if (type == CountDownType.ENABLE_CLICK_CONFIRM)
            {
                txtConfirm.text = txtConfirm.text.Substring(0, txtConfirm.text.IndexOf("(") > 0 ? txtConfirm.text.IndexOf("(") : txtConfirm.text.Length);
                instance.boxColliderConfirm.size = instance.boxColliderConfirmSizeOriginal;
            }
            else if (type == CountDownType.ENABLE_CLICK_CANCEL)
            {
                txtCancel.text = txtCancel.text.Substring(0, txtCancel.text.IndexOf("(") > 0 ? txtCancel.text.IndexOf("(") : txtCancel.text.Length);
                instance.boxColliderCancel.size = instance.boxColliderCancelSizeOriginal;
            }
            // Stops FixedUpdate from calling this again.
            isBeginCountDown = false;
        }
        else
        {
            if (type == CountDownType.DEFAULT_CLICK_CONFIRM || type == CountDownType.ENABLE_CLICK_CONFIRM)
            {
                txtConfirm.text = txtConfirm.text.Substring(0, txtConfirm.text.IndexOf("(") > 0 ? txtConfirm.text.IndexOf("(") : txtConfirm.text.Length);
                txtConfirm.text += "(" + countDownTime + ")";
            }
            else if (type == CountDownType.DEFAULT_CLICK_CANCEL || type == CountDownType.ENABLE_CLICK_CANCEL)
            {
                txtCancel.text = txtCancel.text.Substring(0, txtCancel.text.IndexOf("(") > 0 ? txtCancel.text.IndexOf("(") : txtCancel.text.Length);
                txtCancel.text += "(" + countDownTime + ")";
            }
        }
    }

    void setMsg(string title, string msg)
	{
		contentTxt.text = msg;
		titleTxt.text = title;
        // Content 28 units tall or less is centred; taller text is centred only if it contains an
        // explicit line break, otherwise it is left-aligned.
        if (contentTxt.height <= 28)
        {
            contentTxt.alignment = NGUIText.Alignment.Center;
        }
        else
        {
            if (msg.Contains("\n"))
                contentTxt.alignment = NGUIText.Alignment.Center;
            else
                contentTxt.alignment = NGUIText.Alignment.Left;
        }
	}
    /// <summary>
    /// Caches child widgets by path, records the original collider sizes before any countdown can
    /// zero them, and wires both the single and the paired confirm buttons to the same handler.
    /// </summary>
    void Awake()
    {
		btnConfirm = Find<UIButton>("btnConfirm");
        btnSigleConfirm = Find<UIButton>("btnSingleConfirm"); 
        btnCancel = Find<UIButton>("btnCancel");
        btnClose = Find<UIButton>("btnClose");
        contentTxt = Find<UILabel>("content");
        richContentTxt = Find<UILabel>("richContent");
        titleTxt = Find<UILabel>("title");
        txtConfirm = Find<UILabel>("btnConfirm/txtConfirm");
        txtCancel = Find<UILabel>("btnCancel/txtCancel");
        boxColliderConfirm = btnConfirm.gameObject.GetComponent<BoxCollider>();
        boxColliderConfirmSizeOriginal = boxColliderConfirm.size;
        boxColliderCancel = btnCancel.gameObject.GetComponent<BoxCollider>();
        boxColliderCancelSizeOriginal = boxColliderCancel.size;
        spSeperateLine = Find<UISprite>("seperateLine");
        bg = Find<UISprite>("bg");
		UIEventListener.Get(btnConfirm.gameObject).onClick = OnConfirm;
        UIEventListener.Get(btnSigleConfirm.gameObject).onClick = OnConfirm;
		UIEventListener.Get(btnCancel.gameObject).onClick = OnCancel;
		UIEventListener.Get(btnClose.gameObject).onClick = OnClose;
    }

    /// <summary>
    /// Accumulates frame time until at least one second has passed, then calls CountDown and resets
    /// to zero, discarding any excess over one second.
    /// </summary>
    public void FixedUpdate()
    {
        if(isBeginCountDown)
        {
            deltaTime += Time.deltaTime;
            if (1 - deltaTime <= 0)
            {
                CountDown();
                deltaTime = 0;
            }
        }
    }
    /// <summary>
    /// Repeats CountDown every second only if these flags are already set at start; SetValue drives
    /// the countdown through FixedUpdate instead.
    /// </summary>
    void Start()
    {
        if (isConfirmCountDown || isCancelCountDown)
            InvokeRepeating("CountDown", 0, 1);
    }
    /// <summary>
    /// Hides before calling back, so the callback can show the shared dialog again with a new
    /// message.
    /// </summary>
    void OnConfirm(GameObject go = null)
    {
        Show(false);
        if (onConfirm != null)
        {
            onConfirm();
		}
	}
	void OnCancel(GameObject go=null)
	{
        Show(false);
        if (onCancel != null)
		{
            onCancel();
		}
	}
    /// <summary>
    /// The base close runs first; then exactly one of onCls or onCancel is invoked, depending on
    /// closeMeansCancel, and a null callback is skipped.
    /// </summary>
    protected override void OnClose(GameObject go = null)
    {
        base.OnClose(go);
        if (!closeMeansCancel)
        {
            if (onCls != null)
            {
                onCls();
            }
        }
        else
        {
            if (onCancel != null)
            {
                onCancel();
            }
        }
    }
    /// <summary>
    /// Seconds accumulated since the last CountDown call; SetValue presets it to 1.
    /// </summary>
    private float deltaTime = 0;

  
}
