/*
 * Pop-up where the player types a gift code, which is sent to the server as cs_12400 on confirm.
 * The sc_12400 reply is turned into a message by SystemSettingController. The close button hides
 * the pop-up, and ToShow turns on a nearly transparent cover before the base show.
 */
using UnityEngine;

public class RedeemGift : PopContainer
{
    private UIButton closeButton;
    private UIButton confirmButton;
    private UILabel giftCode;

    void Awake()
    {
        this.closeButton = this.Find<UIButton>("closeButton");
        this.confirmButton = this.Find<UIButton>("confirmButton");
        this.giftCode = this.Find<UILabel>("inputValue");

        this.closeButton.onClick.Add(new EventDelegate(delegate() 
        {
            Show(false);
        }));

        this.confirmButton.onClick.Add(new EventDelegate(submitGiftCode));
    }

    protected override void ToShow()
    {
        isShowCoverPanel = true;
        coverAlpha = 0.01f;
        base.ToShow();
    }

    private void submitGiftCode() 
    {
        // The first string is the same text the empty-code message uses, so a label still showing
        // it counts as empty and nothing is sent.
        if(giftCode.text == "请输入序列号" || giftCode.text == "")
        {
            GameUITools.ShowMsg("请输入序列号");
        }
        else
        {
            pb.cs_12400 cs = new pb.cs_12400();
            cs.gift_code = giftCode.text;
            Manager.Instance.socketManager.Send(12400, cs);
        }

    }
}
