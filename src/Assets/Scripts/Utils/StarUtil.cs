/*
 * Rebuilds a grid of level icons by cloning a template sprite once per moon, each worth MOON_LEVEL
 * levels, then once per leftover star, and finally asks the grid to lay itself out again.
 */
using UnityEngine;
using Assets.Scripts.UI;

class StarUtil
{
    public static int MOON_LEVEL = 5;
    //显示星星需求等级图标
    public static void ShowStarLv(int level, UISprite child, UIGrid parent)
    {
        if (child == null || parent == null)
        {
            DebugUtil.LogWarning("StarUtil child 和parent 有一个为空");
            return;
        }
        // Old icons are removed first so that repeated calls replace the display instead of
        // stacking.
        GameUITools.ClearChild(parent.gameObject);

        //需要对应的月亮个数，必须保证是整数
        int moonNum = level / MOON_LEVEL;
        //星星的数量
        int moonRemain = level % MOON_LEVEL;
        bool repositionFlag = false;
        if(moonNum !=0 || moonRemain!= 0)
        {
            repositionFlag = true;
        }

        //添加月亮
        while (moonNum > 0)
        {
            moonNum--;
            UISprite spriteMoon = GameUITools.AddNewChild<UISprite>(parent.gameObject, child.gameObject);
            IconUtils.LoadIcon(spriteMoon, "CommonViewAtlas", "panel_moon");

        }
        //添加星星
        while (moonRemain > 0)
        {
            moonRemain--;
            UISprite spriteStar = GameUITools.AddNewChild<UISprite>(parent.gameObject, child.gameObject);
            IconUtils.LoadIcon(spriteStar, "CommonViewAtlas", "icon-xingxing1-a");
        }

        if(repositionFlag)
        {
            parent.repositionNow = true;
        }
        
    }
}
