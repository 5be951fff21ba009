/*
 * Shows a connecting popup over a dimmed cover, with a spinner icon that turns in eight discrete
 * steps. The steps are timed with real time, so the spinner keeps moving when the time scale
 * changes. The single instance is found lazily in the common view and moved under the foreground
 * layer.
 */
using UnityEngine;

public class ConnectView : PopContainer {

    private static ConnectView _instance;

    public static ConnectView instance {
        get {
            // Stays null until SystemController.commonView exists, and later calls try again.
            if (_instance == null && SystemController.commonView != null) {
                _instance = SystemController.commonView.Find<ConnectView>("connectView");
                _instance.parent = GameUITools.foreground.gameObject;
            }
            return _instance;
        }
    }

    public float speed = 2.5f;//连接图标旋转一圈需要的时间(一秒从下一帧开始)
    public int flip = -1;//旋转方向

    static int mRotationTotIndex = 8;//连接图标旋转分割数量

    float mLastRotationTime = -1f;//上一次旋转时间
    float mChangeIntervalTime = 2f / mRotationTotIndex;//每次旋转间隔时间
    int mCurRotationIndex = 0;//当前旋转下标

    UISprite mConnectIcon;//转圈圈图标
    UILabel mTip;

    void Awake() {
        mTip = this.Find<UILabel>("tip");
        if (mTip != null) mTip.text = "连接中";
        mConnectIcon = this.Find<UISprite>("juhua");
    }

    protected override void ToShow() {
        isShowCoverPanel = true;
        coverAlpha = 0.8f;
        base.ToShow();
        // Resetting the clock and index makes each showing start from the zero-angle frame.
        mLastRotationTime = Time.realtimeSinceStartup;
        mCurRotationIndex = 0;
        mChangeIntervalTime = speed / mRotationTotIndex;
    }

    void Update() {
        if (mLastRotationTime + mChangeIntervalTime <= Time.realtimeSinceStartup) {
            mChangeIntervalTime = speed / mRotationTotIndex;
            float t = Time.realtimeSinceStartup - mLastRotationTime;
            int count = Mathf.FloorToInt(t / mChangeIntervalTime);
            // Only whole steps are used. With speed 2.5 each step is 0.3125s, so after 0.7s count
            // is 2 and the leftover 0.075s carries over.
            mLastRotationTime += count * mChangeIntervalTime;
            mCurRotationIndex += count * flip;
            // With flip -1 the index goes from 0 to -2 and wraps to 6.
            if (mCurRotationIndex < 0)
                mCurRotationIndex += mRotationTotIndex;
            mCurRotationIndex %= mRotationTotIndex;
            // Index 6 sets the icon to 270 degrees.
            if (mConnectIcon != null)
                mConnectIcon.transform.localEulerAngles = new Vector3(0, 0, 360f / mRotationTotIndex * mCurRotationIndex);
        }
    }
}
