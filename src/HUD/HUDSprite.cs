/*
 * Plays pooled floating sprites under this object. Each Add takes a sprite from the pool, gives it
 * a hold time and keeps the list sorted by when movement starts. Every frame, Update drives
 * offset, alpha and scale from the curves and returns finished entries to the pool. CaculateCurve
 * must run first; otherwise totalEndTime stays 0 and entries vanish as soon as their hold ends.
 */
using System.Collections.Generic;
using Define;
using UnityEngine;

/// 动态精灵
public class HUDSprite : MonoBehaviour
{
    ///精灵类型:暴击背景、暴击、击杀奖励、技能伤害、miss、魔法免疫、怒气、未命中、物理免疫
    public enum SpriteType
    {
        暴击背景,
        暴击,
        击杀奖励,
        技能伤害,
        MISS,
        魔法免疫,
        怒气,
        未命中,
        物理免疫
    }

    ///精灵类型
    public SpriteType spriteType;

    public string spriteName;

    public UIAtlas spriteAtlas;

    static int Comparison(HUDSpriteEntry a, HUDSpriteEntry b)
    {
        if (a.movementStart < b.movementStart) return -1;
        else if (a.movementStart > b.movementStart) return 1;
        return 0;
    }

    public AnimationCurve offsetCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 40));

    public AnimationCurve offsetXCurve = new AnimationCurve(new Keyframe(0, 0));

    public AnimationCurve alphaCurve = new AnimationCurve(new Keyframe(1, 1f), new Keyframe(1, 0));

    public AnimationCurve scaleCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.25f, 1f));

    List<HUDSpriteEntry> mList = new List<HUDSpriteEntry>();

    /// isVisible 属性
    public bool isVisible { get { return mList.Count != 0; } }

    int counter = 0;

    float totalEndTime;

    Dictionary<HUDSpriteEntry, Vector3> cachePositionDic = new Dictionary<HUDSpriteEntry, Vector3>();

    /// 创建实体
    HUDSpriteEntry Create()
    {
        HUDSpriteEntry ent = Singleton<HUDPool>.inst.GetHUDSpriteEntry(spriteAtlas, spriteName);

        ent.time = Time.realtimeSinceStartup;

        ent.sprite.transform.parent = gameObject.transform;
        // Depth is set 1000 above the next free depth under this object, so the sprite draws over
        // its siblings.
        ent.sprite.depth = NGUITools.CalculateNextDepth(gameObject) + 1000;
        ent.sprite.gameObject.SetActive(true);

        ent.offset = 0f;
        ent.offsetX = 0f;

        mList.Add(ent);

        return ent;
    }

    ///删除实体
    void Delete(HUDSpriteEntry ent)
    {
        mList.Remove(ent);
        Singleton<HUDPool>.inst.ReturnSprite(ent);
    }

    ///添加跳动:没有坐标(会被显示底层)
    public void Add(float stayDuration)
    {
        HUDSpriteEntry ent = Create();
        ent.stay = stayDuration;

        cachePositionDic[ent] = Vector3.zero;
        ent.sprite.transform.localPosition = cachePositionDic[ent];

        mList.Sort(Comparison);
    }

    /// 添加跳动:带坐标
    public void Add(float stayDuration, Vector3 position)
    {
        HUDSpriteEntry ent = Create();
        ent.stay = stayDuration;

        ent.sprite.transform.position = position;
        Vector3 localPos = ent.sprite.transform.localPosition;
        // Setting the world position and reading back the local one converts it into this object's
        // space. X and y are rounded to whole units, and z is set to 0.
        cachePositionDic[ent] = new Vector3(Mathf.RoundToInt(localPos.x), Mathf.RoundToInt(localPos.y), 0);
        ent.sprite.transform.localPosition = cachePositionDic[ent];

        mList.Sort(Comparison);
    }

    /// 动画时间曲线初始化
    public void CaculateCurve()
    {
        //计算每条动画曲线最长时间
        var offsetKeys = offsetCurve.keys;
        var offsetXKeys = offsetXCurve.keys;
        var alphaKeys = alphaCurve.keys;
        var scaleKeys = scaleCurve.keys;

        // Each curve needs at least one key, because an empty curve throws here. The last key's
        // time is taken as that curve's length.
        float s1 = offsetKeys[offsetKeys.Length - 1].time;
        float s2 = offsetXKeys[offsetXKeys.Length - 1].time;
        float s3 = alphaKeys[alphaKeys.Length - 1].time;
        float s4 = scaleKeys[scaleKeys.Length - 1].time;

        // Example: with the default curves this is max(1, 0, 1, 0.25) = 1 second.
        totalEndTime = Mathf.Max(s1, s2, s3, s4);
    }

    /// 更新每一条
    void Update()
    {
        //当前时间
        float curTime = Time.realtimeSinceStartup;

        int i = mList.Count;

        // Walking the list from the end lets Delete remove the current entry without skipping the
        // next one.
        while (i > 0)
        {
            HUDSpriteEntry ent = mList[--i];
            // This is negative while the entry is still in its hold time. Offset, alpha and
            // deletion all depend on this value.
            float movementDuration = curTime - ent.movementStart;
            ent.offset = offsetCurve.Evaluate(movementDuration);
            ent.offsetX = offsetXCurve.Evaluate(movementDuration);
            ent.sprite.alpha = alphaCurve.Evaluate(movementDuration);
            // Scale runs from creation time, not from movement start, so the scale-in plays during
            // the hold.
            float scale = scaleCurve.Evaluate(curTime - ent.time);
            if (scale < 0.001f) scale = 0.001f;
            ent.sprite.cachedTransform.localScale = new Vector3(scale, scale, scale);

            // Example: created at 10 s with stay 0.5 and totalEndTime 1, movement starts at 10.5,
            // and the entry is returned to the pool once more than 11.5 s have passed.
            if (movementDuration > totalEndTime)
                Delete(ent);
            else
                ent.sprite.enabled = true;
        }

        // Positions are set in a second pass over the entries still alive. Each one adds the curve
        // offsets to its cached base position.
        i = mList.Count;
        while (i > 0)
        {
            HUDSpriteEntry ent = mList[--i];
            Vector3 offsetPos = cachePositionDic.ContainsKey(ent) ? cachePositionDic[ent] : Vector3.zero;
            ent.sprite.cachedTransform.localPosition = offsetPos + new Vector3(ent.offsetX, ent.offset, 0);
        }
    }

    /// 清除所有
    public void Clear()
    {
        int i = mList.Count;


        while (i > 0)
        {
            // Deleting from the end empties the list one entry at a time and returns each sprite
            // to the pool.
            Delete(mList[--i]);
        }
    }
}
