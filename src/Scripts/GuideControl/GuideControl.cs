/*
 * Holds a guide id together with an Action callback.
 */
using System;

public class GuideActionInfo
{
    public int guideId;
    public Action catchGuideAciton;
    
}
