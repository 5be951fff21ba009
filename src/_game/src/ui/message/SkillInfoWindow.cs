/*
 * Shows a popup with a skill's name, its cost followed by "怒气", and its description, placed at an
 * offset from a given UI object. The first read of inst takes the window from the common view,
 * reparents it to the message layer and caches its labels. regClickEvents makes pressing the
 * object fill, place and show the window, and releasing it hide the window. Show(GameObject, ...)
 * does the same fill and place once.
 */
using UnityEngine;
public class SkillInfoWindow : PopContainer
{
    static SkillInfoWindow _inst;

    UILabel mSkillName;
    UILabel mSkillCost;
    UILabel mSkillInfo;

    public static SkillInfoWindow inst
    {
        get
        {
            if (_inst == null && SystemController.commonView != null)
            {
                _inst = SystemController.commonView.Find<SkillInfoWindow>("skillInfoWindowView");

                //Add to UILayer Message
                _inst.parent = GameUITools.message.gameObject;
                _inst.init();
            }
            return _inst;
        }
    }

    private void init()
    {
        mSkillName = Find<UILabel>("skillName");
        mSkillCost = Find<UILabel>("skillCost");
        mSkillInfo = Find<UILabel>("content");
    }

    public void setSkillInfo(string skillName, string skillCost, string skillInfo)
    {
        mSkillName.text = skillName;
        mSkillCost.text = skillCost + "怒气";
        mSkillInfo.text = skillInfo;
    }

    /// <summary>
    /// Snaps to the anchor's world position first, then adds the offset in local space; e.g. an
    /// offset of (0,120,0) places the window 120 local units above the anchor.
    /// </summary>
    private void setWindowPosition(Vector3 origin, Vector3 newPosition)
    {
        transform.position = origin;
        transform.localPosition = transform.localPosition + newPosition;
    }

    public void regClickEvents(GameObject go, string skillName, string skillCost, string skillInfo, Vector3 newLocalPosition)
    {
        // Replaces any onPress already on go; the texts and offset are captured at registration
        // time.
        UIEventListener.Get(go).onPress = delegate(GameObject gameObject, bool b)
         {
             if (b)
             {
                 //点击获得技能信息  
                 setSkillInfo(skillName, skillCost, skillInfo);
                 setWindowPosition(go.transform.position, newLocalPosition);
             }

             Show(b);

         };
    }

    public void Show(GameObject go, string skillName, string skillCost, string skillInfo, Vector3 newLocalPosition)
    {
        //点击获得技能信息  
        setSkillInfo(skillName, skillCost, skillInfo);
        setWindowPosition(go.transform.position, newLocalPosition);
        Show(true);
    }
}
