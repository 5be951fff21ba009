/*
 * Builds the label UI over a scene item, with one of two layouts chosen by the item's template id.
 * Template 1 shows five progress pips driven by the role's guideProcess, and a hint that appears
 * 10 seconds after the last change unless the progress is complete. Template 2 shows a stage
 * sprite. A separate cup panel shows cupInfo when it is nonzero. OnInit caches the child objects
 * that the handlers use, and Listen adds an ActiveChange listener so the UI's visibility follows
 * the item.
 */
using Interface.Base;
using UnityEngine;

public class SceneItemUI : SceneRoleUI<SceneItem>
{
    private GameObject mTrainBg;
    /// <summary>
    /// Task id of the pending hint; -1 means none, and only positive ids are cancelled.
    /// </summary>
    private int mTrainTipTimer = -1;
    private GameObject nNameSp1;
    private UISprite mNameSp2;
    private UILabel mProcessLabel;
    /// <summary>
    /// One pip per guide step, matching the "/5" total in the label.
    /// </summary>
    private GameObject[] processSpArr = new GameObject[5];
    private UISprite mCurPlayersSp;
    private GameObject mCupDi;

    protected override void Listen()
    {
        base.Listen();

        mSceneRole.AddEventListener("ActiveChange", ActiveChangeHandler);
    }

    protected override void UnListen()
    {
        base.UnListen();

        mSceneRole.RemoveEventListener("ActiveChange", ActiveChangeHandler);
    }

    /// <summary>
    /// Shows or hides the whole UI object to match the item's active flag.
    /// </summary>
    protected virtual void ActiveChangeHandler(IEvent e)
    {
        gameObject.SetActive(mSceneRole.active);
    }

    protected override void OnInit()
    {
        base.OnInit();

        this.mTrainBg = transform.Find("trainBg").gameObject;
        this.mTrainBg.SetActive(false);
        this.mName.fontSize = 32;
        this.nNameSp1 = transform.Find("nameSp1").gameObject;
        this.mNameSp2 = transform.Find("nameSp2").GetComponent<UISprite>();
        // The child paths are 1-based: i = 0 finds spDi1/di1 and i = 4 finds spDi5/di1.
        for (int i = 0; i < processSpArr.Length; i++)
        {
            int index = i + 1;
            this.processSpArr[i] = transform.Find(
                string.Format("nameSp1/process/di/spDi{0}/di1", index.ToString()))
                    .gameObject;
        }
        this.mProcessLabel = transform.Find("nameSp1/process/num").GetComponent<UILabel>();
        this.mCurPlayersSp = transform.Find("nameSp2/cupDi/curPlayersSp").GetComponent<UISprite>();
        this.mCupDi = transform.Find("nameSp2/cupDi").gameObject;
        this.mCupDi.gameObject.SetActive(false);
    }

    protected override void OnDispose()
    {
        // Cancels a pending hint so its callback cannot fire after disposal.
        if (mTrainTipTimer > 0) TimerUtils.ins.DelTask(mTrainTipTimer);
        base.OnDispose();
    }

    protected override void NameChangeHandler(IEvent e)
    {
        SceneItem sceneItem = mSceneRole as SceneItem;
        // Template id 1 uses the nameSp1 progress layout and id 2 uses the nameSp2 stage sprite;
        // any other id leaves both as they were.
        if (sceneItem.item.template.id == 1)
        {
            this.nNameSp1.gameObject.SetActive(true);
            this.mNameSp2.gameObject.SetActive(false);
        }
        else if (sceneItem.item.template.id == 2)
        {
            this.nNameSp1.gameObject.SetActive(false);
            this.mNameSp2.gameObject.SetActive(true);
            // Stage 3, for example, selects the sprite word_jieshu_3.
            this.mNameSp2.spriteName = string.Format("word_jieshu_{0}", sceneItem.item.stage);
        }
    }

    protected override void CupInfoChangeHandler(IEvent e)
    {
        // A missing role or a zero cupInfo hides the cup panel.
        if (mSceneRole == null || mSceneRole.role.cupInfo == 0)
        {
            mCupDi.gameObject.SetActive(false);
            return;
        }

        SceneItem sceneItem = mSceneRole as SceneItem;
        // A cupInfo of 4 selects the sprite word_renshu_4.
        mCurPlayersSp.spriteName = "word_renshu_" + sceneItem.item.cupInfo;
        mCupDi.gameObject.SetActive(true);
    }

    protected override void GuideProcessChangeHandler(IEvent e)
    {
        if (this.mSceneRole == null)
        {
            this.nNameSp1.gameObject.SetActive(false);
            return;
        }
        SceneItem sceneItem = this.mSceneRole as SceneItem;
        if (sceneItem.item.template.id == 1)
        {
            // With guideProcess 3, the label reads "3/5", pips 0 to 2 are shown, pips 3 and 4 are
            // hidden, and the hint timer restarts.
            int guideProcess = this.mSceneRole.role.guideProcess;
            this.mProcessLabel.text = guideProcess.ToString() + "/5";
            for (int i = 0; i < 5; i++)
            {
                this.processSpArr[i].SetActive(i < guideProcess);
            }
            // On completion all five pips are lit, and the hint is cancelled and hidden with no
            // new timer.
            if (guideProcess == 5)
            {
                if (this.mTrainTipTimer > 0) TimerUtils.ins.DelTask(this.mTrainTipTimer);
                this.mTrainBg.SetActive(false);
                return;
            }
            // Each change below 5 cancels the old timer and hides the hint, so the hint reappears
            // only 10 seconds after the latest change.
            if (this.mTrainTipTimer > 0)
            {
                TimerUtils.ins.DelTask(this.mTrainTipTimer);
            }
            this.mTrainBg.SetActive(false);
            this.mTrainTipTimer = TimerUtils.ins.AddTask(10f, delegate()
            {
                this.mTrainBg.SetActive(true);
            }, 1);
        }
        else
        {
            // Items with any other template id never show the progress layout.
            this.nNameSp1.gameObject.SetActive(false);
        }
    }
}
