/*
 * Queues award messages and shows them one at a time as popups on the message layer, at most one
 * every 0.2 seconds. Each popup fades out and then goes to a reuse cache, while older popups are
 * pushed upward, and no more than three stay on screen. The movement curve is copied from the
 * first clone that carries a TweenPosition and rebuilt for every new position tween.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class AwardMsgContainer : MonoBehaviour
{
    private List<AwardMsgInfo> infos = new List<AwardMsgInfo>();
    private List<AwardMsg> caches = new List<AwardMsg>();
    private List<AwardMsg> items = new List<AwardMsg>();

    private float delayCount = 0;
    private float delayTime = 0.2f;
    private float alphaTime = 2;
    private float stayTime = 0.9f;
    private float from = -60;
    private float to = 80;
    private float bgAlphaTime = 0.2f;
	private float bezireTime = 1;
    private float startHeight = 100;

    /// <summary>
    /// While fobid is true, Add discards incoming messages instead of queuing them.
    /// </summary>
    public bool fobid = false;

    private static AwardMsgContainer _inst;
    public static AwardMsgContainer inst
    {
        get
        {
            if (_inst == null)
            {
                GameObject o = new GameObject("AwardMsgContainer");
                GameObject.DontDestroyOnLoad(o);
                _inst = o.AddComponent<AwardMsgContainer>();
            }
            return _inst;
        }
    }

    public void Add(AwardMsgInfo showInfos,bool beTheFirst = false)
    {
		if(!fobid)
			infos.Add(showInfos);
    }
    
    public void Clear()
    {
        infos.Clear();
        // Items are walked from the end because ReturnItem removes each one from the list.
        for (int i = items.Count - 1; i >= 0; i--)
            ReturnItem(items[i]);
    }

    private void Update()
    {
        // delayCount keeps falling while the queue is empty, so a message added after a pause is
        // shown on the next frame.
        if ((delayCount -= Time.deltaTime) <= 0)
        {
            if (infos.Count > 0)
            {
                AwardMsgInfo showInfos = infos[0];
                infos.RemoveAt(0);
                
                AwardMsg newItem = GetItem();
                newItem.Show(showInfos);
                
                //背景消失
                TweenAlpha ta1 = UITweener.Begin<TweenAlpha>(newItem.gameObject, alphaTime);
                ta1.tweenGroup = 2;
                ta1.from = 1.0f;
                ta1.to = 0;
                ta1.delay = 0.5f;
                // The fade lasts alphaTime (2 s) after a 0.5 s delay, and when it ends the item
                // goes back to the cache.
                ta1.AddOnFinished(delegate() { ReturnItem(newItem); });

                
                TweenPosition tp = UITweener.Begin<TweenPosition>(newItem.gameObject, alphaTime / 10.0f);
                tp.tweenGroup = 1;
                tp.animationCurve = ToAnimationCurve();
                // The new popup rises over alphaTime / 10 = 0.2 s, from y 70 to y 100
                // (startHeight).
                tp.from = new Vector3(0, -30.0f + startHeight, 0);
                tp.to = new Vector3(0, 0 + startHeight, 0);
                

                int upLength = 50;
                int posY = 0;
                float speed = 0.4f;
                // Existing popups move up 50 units per step, starting from the newest: with two
                // shown, the newer goes to 150 and the older to 200.
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    posY += upLength;
                    AwardMsg item = items[i];
                    // Old position tweens are destroyed immediately so that only the new tween
                    // drives the item.
                    DestroyPosTweeners(item);
                    TweenPosition tp2 = UITweener.Begin<TweenPosition>(item.gameObject, speed);
					tp2.animationCurve = ToAnimationCurve();
                    tp2.tweenGroup = 1;
                    tp2.from = new Vector3(0, item.gameObject.transform.localPosition.y, 0);
                    tp2.to = new Vector3(0, posY + startHeight, 0);
                }
                items.Add(newItem);
                

                // items is ordered oldest first, so when there are four the oldest is returned,
                // leaving three.
                while (items.Count > 3)
                    ReturnItem(items[0]);
                
                delayCount = delayTime;
            }
        }
    }

    private AwardMsg GetItem()
    {
        // The cache grows only when it is empty, so the branch below always finds an item.
        if (caches.Count == 0)
            caches.Add(CreateItem());

        AwardMsg newItem = null;
        if (caches.Count > 0)
        {
            newItem = caches[0];
            caches.RemoveAt(0);
        }
        return newItem;
    }

    private AwardMsg CreateItem()
    {
        AwardMsg template = SystemController.commonView.Find<AwardMsg>("awardMsg");
        AwardMsg item = GameUITools.AddNewChild<AwardMsg>(GameUITools.message.gameObject, template.gameObject);
        item.parent = GameUITools.message.gameObject;
        // The curve is captured only while keyframe is still null, so it comes from the first
        // clone that carries a TweenPosition.
        ParseFrom(item.gameObject);
        return item;
    }

    private void ReturnItem(AwardMsg item)
    {
        UITweener[] ts = item.GetComponentsInChildren<UITweener>();
        foreach (UITweener t in ts)
            UnityEngine.Object.Destroy(t);
        // Alpha and position are reset so that a reused popup starts visible at the origin.
        item.gameObject.GetComponentInChildren<UIRect>().alpha = 1;
        item.gameObject.transform.localPosition = Vector3.zero;
        item.Show(false);
        items.Remove(item);
        caches.Add(item);
    }

    private void DestroyPosTweeners(AwardMsg item)
    {
        UITweener[] ts = item.GetComponentsInChildren<TweenPosition>();
        foreach (UITweener t in ts)
            UnityEngine.Object.DestroyImmediate(t);
    }

  
    public KeyframeHolder[] keyframe;
    public void ParseFrom(AnimationCurve curve)
    {
        keyframe = new KeyframeHolder[curve.keys.Length];
        for (int i = 0; i < curve.keys.Length; i++)
        {
            keyframe[i] = new KeyframeHolder()
            {
                time = curve.keys[i].time,
                value = curve.keys[i].value,
                inTangent = curve.keys[i].inTangent,
                outTangent = curve.keys[i].outTangent,
                tangentMode = curve.keys[i].tangentMode,
            };

        }
    }
    public void ParseFrom(GameObject go)
    {
        TweenPosition tp = go.GetComponent<TweenPosition>();
        if (tp != null && keyframe == null)
            ParseFrom(tp.animationCurve);
    }
    public AnimationCurve ToAnimationCurve()
    {
        // Returns null when no TweenPosition curve has been captured.
        if (keyframe == null)
            return null;

        Keyframe[] keyframes = new Keyframe[keyframe.Length];
        for (int i = 0; i < keyframe.Length; i++)
        {
            keyframes[i] = keyframe[i].ToKeyFrame();
        }
        return new AnimationCurve(keyframes);
    }
}
