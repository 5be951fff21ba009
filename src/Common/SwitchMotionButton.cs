/*
 * Drives a two-position slider switch: a press starts a position tween toward the opposite end,
 * and when the tween finishes, the state, the label visibility and the stored value are settled
 * and the change callback fires. A four-state machine tracks both resting ends and the two moving
 * phases, so presses made during a move are ignored. The value is true at the right end and false
 * at the left. Init must run before any press or move call, because it finds the child objects
 * that every other member uses.
 */
using UnityEngine;

public class SwitchMotionButton : MonoBehaviour
{
    private const float mLeftPosX = 30;
    private const float mRightPosX = 85;
    private const float mMotionTime = 0.3f;
    private const string mLeftBgName = "";

    public delegate void onChangeDelegate(bool isLock);
    private onChangeDelegate mOnChange;
    private bool mValue = false;

    private enum MotionState
    {
        Left,
        MovingToRight,
        Right,
        MovingToLeft,
    }
    private MotionState mMotionState = MotionState.Left;

    private Transform mButtonTrf;
    private TweenPosition mTp;
    private UISprite mLockBg;
    private UIButton mLockButton;
    private GameObject mLockLabel;
    private GameObject mUnlockLabel;

    //初始化
    public void Init()
    {
        mLockBg = transform.FindChild("lockBg").GetComponent<UISprite>();
        mLockButton = transform.FindChild("btn_lock").GetComponent<UIButton>();
        mLockLabel = transform.FindChild("right_label").gameObject;
        mUnlockLabel = transform.FindChild("left_label").gameObject;
        mButtonTrf = mLockButton.gameObject.transform;
        UIEventListener.Get(mLockButton.gameObject).onPress = OnPress;
    }

    private void OnPress(GameObject ob, bool isPress)
    {
        // Only the press-down edge toggles the switch; releases are ignored, and so are presses
        // while the button is moving.
        if (!isPress) return;
        if (mMotionState == MotionState.Left)
        {
            MoveToRight();
        }
        else if (mMotionState == MotionState.Right)
        {
            MoveToLeft();
        }
    }

    // 右滑
    public void MoveToRight()
    {
        Vector3 pos = mButtonTrf.localPosition;
        if (mMotionState == MotionState.MovingToRight || mMotionState == MotionState.Right)
        {
            return;
        }

        // Tween time scales with the remaining distance and has a floor of 0.1 s: from x=30 it is
        // (85-30)/55*0.3=0.3 s, and from x=70 it is 15/55*0.3≈0.08 s, raised to 0.1 s.
        float time = Mathf.Max((mRightPosX - pos.x) / (mRightPosX - mLeftPosX) * mMotionTime, 0.1f);
        mMotionState = MotionState.MovingToRight;
        mTp = TweenPosition.Begin(mButtonTrf.gameObject, time, new Vector3(mRightPosX, pos.y, pos.z));
        // The finish callback is what moves the state from MovingToRight to Right; until it runs,
        // further MoveToRight calls return early.
        mTp.SetOnFinished(SetToRight);
    }

    private void SetToRight()
    {
        StopTween();
        mMotionState = MotionState.Right;
        Vector3 pos = mButtonTrf.localPosition;
        mUnlockLabel.SetActive(true);
        mLockLabel.SetActive(false);
        mButtonTrf.localPosition = new Vector3(mRightPosX, pos.y, pos.z);
        // The callback fires only when the value changes from false to true and a handler is set;
        // otherwise the value is just stored.
        if (mValue == false && mOnChange != null)
        {
            mValue = true;
            mOnChange(mValue);
        }
        else
            mValue = true;
    }

    //左滑
    public void MoveToLeft()
    {
        Vector3 pos = mButtonTrf.localPosition;
        if (mMotionState == MotionState.MovingToLeft || mMotionState == MotionState.Left)
        {
            return;
        }
        float time = Mathf.Max((pos.x - mLeftPosX) / (mRightPosX - mLeftPosX) * mMotionTime, 0.1f);
        mMotionState = MotionState.MovingToLeft;
        mTp = TweenPosition.Begin(mButtonTrf.gameObject, time, new Vector3(mLeftPosX, pos.y, pos.z));
        mTp.SetOnFinished(SetToLeft);
    }

    private void SetToLeft()
    {
        StopTween();
        mMotionState = MotionState.Left;
        mUnlockLabel.SetActive(false);
        mLockLabel.SetActive(true);
        Vector3 pos = mButtonTrf.localPosition;
        mButtonTrf.localPosition = new Vector3(mLeftPosX, pos.y, pos.z);
        if (mValue == true && mOnChange != null)
        {
            mValue = false;
            mOnChange(mValue);
        }
        else
            mValue = false;
    }
    public void SetToDefault()
    {
        SetToLeft();
    }

    private void StopTween()
    {}

    public onChangeDelegate OnChange
    {
        get { return mOnChange; }
        set { mOnChange = value; }
    }
}
