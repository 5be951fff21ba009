/*
 * Builds the standard show and hide animations for views: either a scale tween or a slide-in
 * position tween. Durations come from GetDuration or GetScaleDuration, and curves are copied from
 * template tweeners found under SystemController.commonView. The curves are looked up lazily and
 * cached in static fields, so every view uses them once found. Both view helpers add their tween
 * component only once and reuse it afterwards, so the start and end recorded on the first call
 * stay in force.
 */
using UnityEngine;

public class UITweenUtils
{
    private static AnimationCurve _downCurve;
    private static AnimationCurve _upCurve;
    private static AnimationCurve _downCurve2;
    private static AnimationCurve _scaleCurve1;
    private static AnimationCurve _scaleCurve2;
    private static AnimationCurve _scaleCurve3;
    private static AnimationCurve _scaleCurveStronger3;

    public static float GetDuration(bool forward, int type)
    {
        float num = 0f;
        // Forward lasts 0.6 seconds, or 0.2 when type is 2; reverse lasts 0.3 seconds for any
        // type.
        if (forward)
        {
            num = 0.6f;
            if (type == 2)
            {
                num = 0.2f;
            }
        }
        else
        {
            num = 0.3f;
        }
        return num;
    }

    public static float GetScaleDuration(bool forward)
    {
        float num = 0f;
        if (forward)
        {
            num = 0.6f;
        }
        else
        {
            num = 0.3f;
        }
        return num;
    }

    public static TweenScale ViewTweenScale(GameObject tag, bool forward)
    {
        TweenScale scale = tag.GetComponent<TweenScale>();
        if (scale == null)
        {
            scale = tag.AddComponent<TweenScale>();
            scale.to = tag.transform.localScale;
            scale.from = Vector3.zero;
        }
        // Forward takes 0.6 seconds with scaleCurve3; reverse takes 0.3 seconds with downCurve2.
        scale.duration = GetScaleDuration(forward);
        if (forward)
        {
            scale.animationCurve = scaleCurve3;
            scale.PlayForward();
        }
        else
        {
            scale.animationCurve = downCurve2;
            scale.PlayReverse();
        }
        scale.enabled = true;
        return scale;
    }

    public static TweenPosition ViewTweenPosition(GameObject tag, bool forward, Movement movement = Movement.up, int type = 1)
    {
        TweenPosition position = tag.GetComponent<TweenPosition>();
        if (position == null)
        {
            // On the first call only, the current local position becomes the end, and movement
            // picks an offscreen start one full UI height or width away on one axis while keeping
            // the other. For example, to (100,50,0) with movement left and uiWidth 1280 gives from
            // (-1280,50,0). Later calls ignore movement.
            position = tag.AddComponent<TweenPosition>();
            position.to = tag.transform.localPosition;
            switch (movement)
            {
                case Movement.up:
                    position.from = new Vector3(position.to.x, GameUITools.uiHeight, 0f);
                    break;

                case Movement.down:
                    position.from = new Vector3(position.to.x, -GameUITools.uiHeight, 0f);
                    break;

                case Movement.left:
                    position.from = new Vector3(-GameUITools.uiWidth, position.to.y, 0f);
                    break;

                case Movement.right:
                    position.from = new Vector3(GameUITools.uiWidth, position.to.y, 0f);
                    break;
            }
        }
        position.duration = GetDuration(forward, type);
        if (forward)
        {
            // Forward uses downCurve, or downCurve2 for type 2 to match its 0.2 second duration;
            // reverse uses upCurve.
            position.animationCurve = downCurve;
            if (type == 2)
            {
                position.animationCurve = downCurve2;
            }
            position.PlayForward();
        }
        else
        {
            position.animationCurve = upCurve;
            position.PlayReverse();
        }
        position.enabled = true;
        return position;
    }

    private static AnimationCurve downCurve
    {
        get
        {
            // Stays null and is retried on each access while commonView is null; once read, the
            // curve is cached for all later calls.
            if (_downCurve == null && SystemController.commonView != null)
            {
                TweenPosition position = SystemController.commonView.Find<TweenPosition>("viewDown");
                _downCurve = position.animationCurve;
            }
            return _downCurve;
        }
    }

    private static AnimationCurve upCurve
    {
        get
        {
            if (_upCurve == null && SystemController.commonView != null)
            {
                TweenPosition position = SystemController.commonView.Find<TweenPosition>("viewUp");
                _upCurve = position.animationCurve;
            }
            return _upCurve;
        }
    }

    private static AnimationCurve downCurve2
    {
        get
        {
            if (_downCurve2 == null && SystemController.commonView != null)
            {
                TweenPosition position = SystemController.commonView.Find<TweenPosition>("viewDown2");
                _downCurve2 = position.animationCurve;
            }
            return _downCurve2;
        }
    }

    public static AnimationCurve scaleCurve1
    {
        get
        {
            if (_scaleCurve1 == null && SystemController.commonView != null)
            {
                // Unlike the other getters, this one reads its curve from a TweenAlpha; if the
                // template is missing the cache stays null and the lookup is retried next time.
                TweenAlpha alpha = SystemController.commonView.Find<TweenAlpha>("tweenScales/scale_1");
                if (alpha != null)
                {
                    _scaleCurve1 = alpha.animationCurve;
                }
            }
            return _scaleCurve1;
        }
    }

    public static AnimationCurve scaleCurve2
    {
        get
        {
            if (_scaleCurve2 == null && SystemController.commonView != null)
            {
                TweenPosition position = SystemController.commonView.Find<TweenPosition>("tweenScales/scale_2");
                if (position != null)
                {
                    _scaleCurve2 = position.animationCurve;
                }
            }
            return _scaleCurve2;
        }
    }

    public static AnimationCurve scaleCurve3
    {
        get
        {
            if (_scaleCurve3 == null && SystemController.commonView != null)
            {
                // This template supplies the curve that ViewTweenScale uses when playing forward.
                TweenScale scale = SystemController.commonView.Find<TweenScale>("tweenScales/viewScaleDown");
                if (scale != null)
                {
                    _scaleCurve3 = scale.animationCurve;
                }
            }
            return _scaleCurve3;
        }
    }

    public static AnimationCurve scaleCurveStronger3
    {
        get
        {
            if (_scaleCurveStronger3 == null && SystemController.commonView != null)
            {
                // Uses the same lazy lookup as scaleCurve3, but from a separate template under
                // tweenScales.
                TweenScale scale = SystemController.commonView.Find<TweenScale>("tweenScales/viewScaleDownStronger");
                if (scale != null)
                {
                    _scaleCurveStronger3 = scale.animationCurve;
                }
            }
            return _scaleCurveStronger3;
        }
    }

    public enum Movement
    {
        up,
        down,
        right,
        left
    }

    public delegate void UITweenUtilsDelegate();
}
