/*
 * Converts Unity animation curves to and from plain serializable arrays of keyframe fields, so
 * curve data can be kept in config objects. ParseFrom, or the curve constructor, fills the
 * keyframe array from a curve. ToAnimationCurve builds a new AnimationCurve from that array, one
 * Keyframe per entry through KeyframeHolder.ToKeyFrame.
 */
using System;
using UnityEngine;

#region config

[System.Serializable]
public class CurveHolder
{
    public CurveHolder() { }
    public CurveHolder(AnimationCurve curve)
    {
        ParseFrom(curve);
    }

    public KeyframeHolder[] keyframe;

    public AnimationCurve ToAnimationCurve()
    {
        // A holder that was never parsed yields null rather than an empty curve. An empty array
        // gives a curve with no keys.
        if (keyframe == null) return null;

        var _curveKeyFrame = new Keyframe[keyframe.Length];
        for (int i = 0; i < keyframe.Length; i++)
        {
            _curveKeyFrame[i] = keyframe[i].ToKeyFrame();
        }

        return new AnimationCurve(_curveKeyFrame);
    }

    public void ParseFrom(AnimationCurve curve)
    {
        // The curve must not be null. Time, value, both tangents and tangent mode are copied for
        // each key, in key order.
        keyframe = new KeyframeHolder[curve.keys.Length];
        for (int i = 0; i < curve.keys.Length; i++)
        {
            keyframe[i] = new KeyframeHolder()
            {
                time = curve.keys[i].time,
                value = curve.keys[i].value,
                inTangent = curve.keys[i].inTangent,
                outTangent = curve.keys[i].outTangent,
                tangentMode = curve.keys[i].tangentMode
            };
        }
    }
}

[System.Serializable]
public class KeyframeHolder
{
    public float time;
    public float value;
    public float inTangent;
    public float outTangent;
    public int tangentMode;

    public Keyframe ToKeyFrame()
    {
        return new Keyframe(time, value)
        {
            inTangent = inTangent,
            outTangent = outTangent,
            tangentMode = tangentMode
        };
    }
}
#endregion
