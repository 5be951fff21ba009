/*
 * Shows one shared modal alert with a message, a confirm button and an optional cancel button, and
 * calls back whichever button closes it. The static ShowAlert, ShowVip and Hide calls go through a
 * lazily resolved instance taken from SystemController.commonView and moved under the foreground
 * layer. ShowMsg sets the text, button labels and visibility and stores both callbacks. It also
 * fires a pending one-shot tween callback and can start a timer that cancels the alert. OnConfirm
 * and OnCancel hide the alert first and then run the stored callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AlertContainer : PopContainer
{
    public delegate void AlertDelegate();

    /// <summary>
    /// One-shot hook: ShowMsg calls it and sets it back to null only when the alert reports
    /// isShowing after Show(true); otherwise it stays pending.
    /// </summary>
    public static EventDelegate.Callback tweenCallBack;

    private static AlertContainer _instance;

    private static AlertContainer instance
    {
        get
        {
            if (_instance == null)
            {
                // Returns null while commonView is unavailable, which is why every static entry
                // point checks for null. Once resolved, the instance is cached and reused.
                if (SystemController.commonView == null) return null;
                _instance = SystemController.commonView.Find<AlertContainer>("alertContainer");
                _instance.parent = GameUITools.foreground.gameObject;
            }
            return _instance;
        }
    }

    public static void Hide(bool OnCancel = true)
    {
        if (instance == null) return;

        // true closes as if Cancel were clicked, running onCancel; false only hides, so neither
        // callback runs.
        if (OnCancel)
            instance.OnCancel(null);
        else
            instance.Show(false);
    }

    public static void ShowAlert(string msg, AlertDelegate onConfirm = null, AlertDelegate onCancel = null,bool isShowCancelBtn = true
        , string confirmBtnName = "确定",string cancelBtnName = "返回", int autoCloseAlertTime = 0)
    {
        if (instance == null) return;
        // Only ShowAlert raises the alert above its foreground siblings; ShowVip does not.
        GameUITools.ToTop(GameUITools.foreground.gameObject, instance.gameObject, false);
        instance.ShowMsg(msg, onConfirm, onCancel, isShowCancelBtn, false, confirmBtnName, cancelBtnName, autoCloseAlertTime);
    }

    public static void ShowVip(string msg,AlertDelegate onConfirm = null, AlertDelegate onCancel = null,bool isShowCancelBtn = true)
    {
        if (instance == null) return;

        // showVip hides the confirm button, and the button captions fall back to ShowMsg's
        // defaults, whose cancel caption differs from ShowAlert's default.
        instance.ShowMsg(msg, onConfirm, onCancel, isShowCancelBtn, true);
    }

    private UIButton btnConfirm;
    private UIButton btnCancel;
    private UILabel label;
    private UIGrid uiGrid;
    private UILabel confirmTxt;
    private UILabel cancelTxt;
    public AlertDelegate onConfirm;
    public AlertDelegate onCancel;
    private int autoCloseTime = 0;

    void Awake()
    {
        btnConfirm = Find<UIButton>("btnConfirm");
        btnCancel = Find<UIButton>("btnCancel");
        label = FindChild<UILabel>("Label");
        uiGrid = Find<UIGrid>("btnGrid");
        
        confirmTxt = Find<UILabel>("btnConfirm/Label");
        cancelTxt = Find<UILabel>("btnCancel/Label");

        // Clicks pass the clicked GameObject, which both handlers ignore.
        UIEventListener.Get(btnConfirm.gameObject).onClick = OnConfirm;
        UIEventListener.Get(btnCancel.gameObject).onClick = OnCancel;
        RegisterGuidePanel();

        LayerHelper.SetLayer(gameObject, 9);
    }

    void ShowMsg(string msg, AlertDelegate onConfirm = null, AlertDelegate onCancel = null, bool isShowCancelBtn = true, bool showVip = false
        , string confirmBtnName = "确定", string cancelBtnName = "取消", int autoCloseAlertTime = 0)
    {
        this.Show(true);
        // Each call replaces both callbacks, so those of an alert still open are dropped without
        // being called.
        this.onConfirm = onConfirm;
        this.onCancel = onCancel;
        label.text = msg;
        btnCancel.gameObject.SetActive(isShowCancelBtn);
        btnConfirm.gameObject.SetActive(!showVip);

        confirmTxt.text = confirmBtnName;
        cancelTxt.text = cancelBtnName;

        // Re-lays out the grid after buttons were switched on or off, so the visible buttons line
        // up without gaps.
        uiGrid.repositionNow = true;
        uiGrid.Reposition();

        if (isShowing)
        {
            if (tweenCallBack != null)
            {
                tweenCallBack();
                tweenCallBack = null;
            }
        }

        // Stopping by name works because the timer is started by the same string name; this keeps
        // an earlier timer from cancelling the new alert.
        if (autoClose != null)
        {
            StopCoroutine("AutoCancel");
            autoClose = null;
        }

        // Zero or less keeps the alert open until a button or Hide closes it; 3 cancels it after 3
        // seconds.
        if (autoCloseAlertTime > 0)
        {
            autoCloseTime = autoCloseAlertTime;
            autoClose = StartCoroutine("AutoCancel");
        }
    }

    IEnumerator AutoCancel()
    {
        yield return new WaitForSeconds(autoCloseTime);
        // Cleared before OnCancel, so a callback that opens a new alert sees no timer to stop.
        autoClose = null;
        OnCancel();
    }

    /// <summary>
    /// 自动关闭弹层的计数器
    /// </summary>
    private Coroutine autoClose = null;

    void OnConfirm(GameObject go = null)
    {
        // Hiding before the callback means a callback that opens another alert is not hidden
        // straight afterwards.
        this.Show(false);
        if (onConfirm != null)
        {
            onConfirm();
        }
    }

    void OnCancel(GameObject go = null)
    {
        this.Show(false);
        if (onCancel != null)
        {
            onCancel();
        }
    }

    protected override void ToShow()
    {
        // Set on every show, so the alert always has a cover panel and drops in with a tween.
        isShowCoverPanel = true;
        isShowTweenDown = true;
        base.ToShow();
    }

    /// <summary>
    /// Left empty, so clicking the cover does not close the alert; only the buttons, the timer or
    /// Hide can.
    /// </summary>
    protected override void OnCoverPanel(GameObject go)
    {
    }

    public GameObject GetElement(string key)
    {
        // Only these two keys resolve; any other key returns null.
        if (key == "btnCancel") return btnCancel.gameObject;
        if (key == "btnConfirm") return btnConfirm.gameObject;
        return null;
    }

    public bool Showing()
    {
        return this.isShowing;
    }

    public void CheckGuideOnClose()
    {

    }

    public void CheckGuideState()
    {

    }

    public void RegisterGuidePanel()
    {

    }
}
