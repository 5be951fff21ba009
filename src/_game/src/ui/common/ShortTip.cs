/*
 * Shows a single-message popup. The first read of instance takes it from the common view and
 * reparents it onto the message UI layer. ShowMsg shows the popup first and then sets the label
 * text. ToShow adds a 0.3-alpha cover that closes the tip when clicked.
 */
using UnityEngine;

public class ShortTip : PopContainer
{
    static ShortTip _instance;

    public static ShortTip instance
    {
        get
        {
            if (_instance == null && SystemController.commonView != null)
            {
                _instance = SystemController.commonView.Find<ShortTip>("shortTip");

                //Add to UILayer Message
                _instance.parent = GameUITools.message.gameObject;
            }
            return _instance;
        }
    }

    UILabel label;
    string text
    {
        get
        {
            return label.text;
        }
        set
        {
            label.text = value;
        }
    }

    void Awake()
    {
        label = this.Find<UILabel>("Label");
    }

    public void ShowMsg(string tips, int labelWidth = 270)
    {
        Show(true);
        text = tips;
    }

    protected override void ToShow()
    {
        isClickCoverClose = isShowCoverPanel = true;
        coverAlpha = 0.3f;
        base.ToShow();
    }
}
