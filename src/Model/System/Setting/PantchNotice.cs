/*
 * Pop-up that shows patch notes in its body label and hides itself when its close button is
 * clicked. ToShow turns on a nearly transparent cover panel before the base show. It then removes
 * any scale button effect and scale tween found on the patchInfo child, so that element is not
 * scaled.
 */
using UnityEngine;

public class PatchNotice : PopContainer
{
    private UIButton closeButton;
    private UILabel mLabel;

    void Awake()
    {
        this.closeButton = this.Find<UIButton>("closeButton");
        this.closeButton.onClick.Add(new EventDelegate(delegate() {
            Show(false);
        }));

        mLabel = this.Find<UILabel>("body");
    }

    protected override void ToShow()
    {
        isShowCoverPanel = true;
        coverAlpha = 0.01f;
        base.ToShow();

        removeScaleEffect();
    }

    private void removeScaleEffect() 
    {
        UIButtonScaleCustom scaler = this.Find<UIButtonScaleCustom>("patchInfo");
        TweenScale tScale = this.Find<TweenScale>("patchInfo");

        // Either component may be absent, and each is destroyed only if it was found.
        if (scaler != null)
        {
            Destroy(scaler);
        }

        if(tScale != null)
        {
            Destroy(tScale);
        }
    }

}
