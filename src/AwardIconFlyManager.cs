/*
 * Flies an item icon from a start point to the bag button and pulses the bag when it lands. Awake
 * finds the hidden flyIcon template, the bag's TweenScale under the parent, and this object's own
 * TweenScale, which serves as the pulse settings. Each DoFlyIcon clones the template, loads the
 * item's icon into the clone and attaches an IconFlyingScript. That script gets the curve points
 * and DoBagAnimation as the bag callback. The clone destroys itself when the flight ends. FlyIcon
 * is the event entry point and takes the template id from the event data.
 */
using UnityEngine;

public class AwardIconFlyManager : MonoBehaviour
{
    /// <summary>
    /// Template sprite, kept inactive; only its clones are activated and flown.
    /// </summary>
    private UISprite mFlyIcon;
    //背包的动画组件
    private TweenScale mBagTweenScale;
    //本身的动画组件
    private TweenScale mTweenScaleControl;
    //贝塞尔曲线的控制点
    public Vector3[] mControlPos = new Vector3[]
                                    {
                                        new Vector3(-508,240),
                                        new Vector3(-434,29.8f),
                                        new Vector3(-179.5f,156.7f),
                                        new Vector3(-53.4f,125.73f)
                                    };

    private void Awake()
    {
        //获取Icon Prefab
        mFlyIcon = GameUITools.FindChild<UISprite>(gameObject, "flyIcon");
        mFlyIcon.gameObject.SetActive(false);
        mFlyIcon = gameObject.transform.FindChild("flyIcon").GetComponent<UISprite>();
        //获取背包图标
        mBagTweenScale = GameUITools.FindChild<TweenScale>(gameObject.transform.parent.gameObject, "bagButton");

        mTweenScaleControl = GetComponent<TweenScale>();
    }

    private void Start()
    {
    }

    //对象销毁时
    private void Destory()
    {
    }

    public void SetModel()
    {

    }

    private void FlyIcon(Interface.Base.IEvent evt)
    {
        // eventData must hold a boxed int; any other type throws here.
        int templateID = (int)evt.eventData;
        DoFlyIcon(templateID);
    }

    /// <summary>
    /// 播放背包动画
    /// </summary>
    private void DoBagAnimation()
    {
        // All settings are copied on every call, so edits to this object's tween also change the
        // bag pulse.
        mBagTweenScale.duration = this.mTweenScaleControl.duration;
        mBagTweenScale.animationCurve = this.mTweenScaleControl.animationCurve;
        mBagTweenScale.from = mTweenScaleControl.from;
        mBagTweenScale.to = mTweenScaleControl.to;

        // Resetting restarts the pulse from the beginning even if an earlier pulse is still
        // running.
        mBagTweenScale.ResetToBeginning();
        mBagTweenScale.Play();
    }

    /// <summary>
    /// 创建物品飞行动画
    /// </summary>
    /// <param name="templateID"></param>
    private void DoFlyIcon(int templateID)
    {
        // When this object or the bag button is inactive, no icon is created and the request is
        // dropped.
        if (this.isActiveAndEnabled &&
           this.gameObject != null &&
           gameObject.activeInHierarchy &&
           this.mBagTweenScale != null &&
            this.mBagTweenScale.gameObject != null &&
            this.mBagTweenScale.gameObject.activeInHierarchy)
        {

            GameObject go = GameObject.Instantiate(mFlyIcon.gameObject) as GameObject;
            // The clone already carries the template's UISprite, which this returns rather than
            // adding a second one.
            UISprite newIcon = go.AddMissingComponent<UISprite>();
            GameUITools.AddChild(gameObject, newIcon.gameObject);
            IconUtils.LoadItemIcon(newIcon, templateID);
            go.SetActive(true);
            IconFlyingScript script = go.AddComponent<IconFlyingScript>();
            // A script that did not come up active never flies, so the clone is destroyed right
            // away instead of lingering.
            if (script.isActiveAndEnabled && go.activeInHierarchy)
            {
                script.SetControlPos(this.mControlPos);
                script.SetBagCallBack(DoBagAnimation);
                script.FlyInTheSky(delegate
                {
                    GameObject.Destroy(go);
                });

            }
            else
            {
                GameObject.Destroy(go);
            }
        }
    }
}
