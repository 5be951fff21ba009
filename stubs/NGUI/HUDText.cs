// Stands in for NGUI's HUDText (floating text), with the studio's offsetXCurve and CaculateCurve.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
    class Entry
    {
        public float time;
        public float stay;
        public Vector3 position;
        public UILabel label;
        public float movementStart { get { return time + stay; } }
    }

    public UIFont font;
    public int fontSize = 20;
    public UILabel.Effect effect = UILabel.Effect.None;

    public AnimationCurve offsetCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(3f, 40f));
    /// The studio's sideways drift of each entry over its life.
    public AnimationCurve offsetXCurve = new AnimationCurve(new Keyframe(0f, 0f));
    public AnimationCurve alphaCurve = new AnimationCurve(new Keyframe(1f, 1f), new Keyframe(3f, 0f));
    public AnimationCurve scaleCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 1f));

    readonly List<Entry> mList = new List<Entry>();
    float totalEndTime = 3f;

    /// The studio's: the life of an entry is the longest of the four curves.
    public void CaculateCurve()
    {
        totalEndTime = Mathf.Max(LastTime(offsetCurve), LastTime(offsetXCurve), LastTime(alphaCurve), LastTime(scaleCurve));
    }

    static float LastTime(AnimationCurve curve)
    {
        Keyframe[] keys = curve != null ? curve.keys : null;
        return keys != null && keys.Length > 0 ? keys[keys.Length - 1].time : 0f;
    }

    Entry Create(string text, float stayDuration)
    {
        Entry ent = new Entry { time = Time.realtimeSinceStartup, stay = stayDuration };
        ent.label = NGUITools.AddWidget<UILabel>(gameObject);
        ent.label.name = "HUDText";
        ent.label.bitmapFont = font;
        ent.label.fontSize = fontSize;
        ent.label.effectStyle = effect;
        ent.label.overflowMethod = UILabel.Overflow.ResizeFreely;
        ent.label.text = text;
        ent.label.cachedTransform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        mList.Add(ent);
        mList.Sort((a, b) => a.movementStart.CompareTo(b.movementStart));
        return ent;
    }

    /// <summary>
    /// Add takes plain text and no color here; NGUI's HUDText.Add takes an object and a color, and
    /// adds a number into a matching recent entry instead of making a new one.
    /// </summary>
    public void Add(string text, float stayDuration)
    {
        Create(text, stayDuration);
    }

    /// Adds an entry at a world position.
    public void Add(string text, float stayDuration, Vector3 position)
    {
        Entry ent = Create(text, stayDuration);
        ent.label.cachedTransform.position = position;
        Vector3 local = ent.label.cachedTransform.localPosition;
        ent.position = new Vector3(Mathf.RoundToInt(local.x), Mathf.RoundToInt(local.y), 0f);
        ent.label.cachedTransform.localPosition = ent.position;
    }

    void Delete(Entry ent)
    {
        mList.Remove(ent);
        if (ent.label != null) Object.Destroy(ent.label.gameObject);
    }

    void Update()
    {
        float time = Time.realtimeSinceStartup;
        for (int i = mList.Count; i > 0;)
        {
            Entry ent = mList[--i];
            float movement = time - ent.movementStart;
            float scale = Mathf.Max(scaleCurve.Evaluate(time - ent.time), 0.001f);
            ent.label.alpha = alphaCurve.Evaluate(movement);
            ent.label.cachedTransform.localScale = new Vector3(scale, scale, scale);
            // Each entry stays at its own position plus the curve offsets; NGUI's HUDText also
            // pushes each entry above the others still showing so they don't overlap, which this
            // stub does not do.
            ent.label.cachedTransform.localPosition = ent.position + new Vector3(offsetXCurve.Evaluate(movement), offsetCurve.Evaluate(movement), 0f);
            if (movement > totalEndTime) Delete(ent);
        }
    }

    public void Clear()
    {
        for (int i = mList.Count; i > 0;) Delete(mList[--i]);
    }
}
