/*
 * Pops a short notice on the message layer. Each ShowUp call copies the noticeAlert template under
 * that layer, stores the text and shows the copy. ToShow writes the text into the label. A click
 * on the cover panel clears the text, destroys the label and background, and hides the copy.
 * Adjust sizes the background to the label plus fixed gaps.
 */
using UnityEngine;

class NoticeAlert : PopContainer
{
    private const int BOTTOM_GAP = 40;
    private const int TOP_GAP = 40;
    private const int LEFT_GAP = 10;
    private const int RIGHT_GAP = 10;
    private const int HEIGHT = 160;
    private const int WIDTH = 490;

    private UILabel msgTxt;
    private UISprite bg;

    public static void ShowUp(string msg)
    {
        Show(msg);
    }

    public string msg = "";

    static private void Show(string msg)
    {
        // A null or empty message, or no commonView, shows nothing.
        if (msg == null || "" == msg || null == SystemController.commonView) return;

        var container = SystemController.commonView.Find<NoticeAlert>("noticeAlert");
        // A fresh copy is made on every call, so several notices can be on screen at once while
        // the template itself stays untouched.
        var takeTip= GameUITools.AddNewChild<NoticeAlert>(GameUITools.message.gameObject, container.gameObject);
        takeTip.parent = GameUITools.message.gameObject;
        takeTip.msg = msg;
        takeTip.Show(true);
    }

    void Awake()
    {
        msgTxt = Find<UILabel>("Label");
        bg = Find<UISprite>("bg");
    }

    protected override void ToShow()
    {
        isShowCoverPanel = true;
        base.ToShow();
        if (isShowing)
        {
            // msg has to be set before Show(true), as Show does above.
            msgTxt.text = msg ?? "";
        }
    }

    protected override void OnCoverPanel(GameObject go)
    {
        msg = "";
        // Destroys the copy's label and background, so that copy cannot show text again.
        Object.Destroy(msgTxt.gameObject);
        Object.Destroy(bg.gameObject);
        this.Show(false);
        base.OnCoverPanel(go);
    }

    private void Adjust()
    {
        Vector3 msgTxtPos = msgTxt.transform.localPosition;
        // A 300x40 label gives a 320x120 background, which is centred on the label.
        float bgWidth = msgTxt.width + LEFT_GAP + RIGHT_GAP;
        float bgHeight = msgTxt.height + BOTTOM_GAP + TOP_GAP;

        bg.width = (int)bgWidth;
        bg.height = (int)bgHeight;

        bg.transform.localPosition = msgTxtPos;
    }
}
