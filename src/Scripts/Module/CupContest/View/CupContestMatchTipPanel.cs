/*
 * Match-waiting popup shown on the foreground layer with a cover at alpha 0.5. It counts down from
 * 30.8 seconds and cycles one to three dots. Only the room leader sees the cancel button, which
 * asks the model to cancel the match using roomID and hides the popup at once. The popup also
 * hides when the model reports a successful cancel, or when the battle model reports the player is
 * in battle.
 */
using System.Collections.Generic;
using Interface.Base;
using UnityEngine;

public class CupContestMatchTipPanel : CupContestBaseInjectPopView
{
    private UILabel mTime;
    private GameObject mBtnCancle;
    private GameObject mContentHolder;
    public override void InjectOtherModels(List<IModel> modelsI)
    {
        base.InjectOtherModels(modelsI);
        mCupContestModel.AddEventListener("EVENT_CUP_CANCLE_MATCH_SUCCESS", CancleMatch);
        if (mBattleModel != null)
        {
            mBattleModel.AddEventListener("EVENT_BATTLE_IS_IN_BATTLE", BattleStateChangeHandler);
        }
        if (isShowing)
        {
            DoShow();
        }
    }
    public override void Dispose()
    {
        mCupContestModel.RemoveEventListener("EVENT_CUP_CANCLE_MATCH_SUCCESS", CancleMatch);
        if (mBattleModel != null)
        {
            mBattleModel.RemoveEventListener("EVENT_BATTLE_IS_IN_BATTLE", BattleStateChangeHandler);
        }
        base.Dispose();
    }
    private void CancleMatch(IEvent e)
    {
        Show(false);
    }
    private void BattleStateChangeHandler(IEvent e)
    {
        if (mBattleModel.isInBattle)
        {
            if (isShowing)
            {
                Show(false);
            }
        }
    }
    protected override void ToShow()
    {
        isShowCoverPanel = true;
        coverAlpha = 0.5f;
        parent = GameUITools.foreground.gameObject;
        base.ToShow();
        if (isShowing)
        {
            // The countdown restarts from each show.
            mStartTime = Time.realtimeSinceStartup;
            DoShow();
        }
    }
    private void Update()
    {
        float passedTime = Time.realtimeSinceStartup - mStartTime;
        // Clamped at zero and floored for display. Ten seconds after showing, 30.8 - 10 = 20.8, so
        // the label shows 20.
        float leftTime = Mathf.Max(0.0f, mTotTime - passedTime);
        // Every 0.6 seconds the dot index advances and wraps from 2 back to 0.
        if (Time.realtimeSinceStartup > mLastTime + mAddPointTimeGap)
        {
            mPointNum++;
            if (mPointNum >= pointStr.Length) mPointNum = 0;
            mLastTime = Time.realtimeSinceStartup;
        }
        if (mTime != null) mTime.text = "倒计时：" + Mathf.Floor(leftTime) + pointStr[mPointNum];
    }
    protected void DoShow()
    {
        if (mCupContestModel == null) return;
        mBtnCancle.SetActive(mCupContestModel.IsSelfBeTheLeader());
        mContentHolder.transform.localPosition = new Vector3(0, 0, 0);
        // When the cancel button is hidden for a non-leader, the content is moved down 40 units;
        // otherwise it is reset to the origin.
        if (!mCupContestModel.IsSelfBeTheLeader()) mContentHolder.transform.localPosition = new Vector3(0, -40, 0);
    }
    /*构造*/
    private void Awake()
    {
        mTime = Find<UILabel>("time");
        mBtnCancle = Find("btnCancle");
        mContentHolder = Find("contentHolder");
        UIEventListener.Get(Find("btnCancle")).onClick = delegate (GameObject go)
        {
            if (mCupContestModel != null && mCupContestModel.roomID != -1) mCupContestModel.DispatchEvent(new CustomEvent("EVENT_CUP_REQUIRE_CANCLE_MATCH", mCupContestModel.roomID));
            Show(false);
        };
    }
    private float mStartTime = 0;
    /// <summary>
    /// Total countdown length in seconds.
    /// </summary>
    private float mTotTime = 30.8f;
    private int mPointNum = 0;
    private float mLastTime = 0;
    private float mAddPointTimeGap = 0.6f;
    private string[] pointStr = new string[] { "·", "··", "···" };
}
