/*
 * Names the UI atlases and maps lookup keys to sprite names inside them. The dictionary is created
 * and filled once on the first read of COMMON_NAME_DIC, then shared. Keys are a prefix plus a
 * number, such as "quality_rect_9". Some keys map to the literal text "null" or to an empty string
 * rather than to a sprite. Any key not listed makes the indexer throw KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResConst
{
    public const string ICON_HERO_HEAD = "HeroHeadAtlas";//头像使用TGAFileToShare去灰
    public const string COMMON_VIEW_ATLAS = "CommonViewAtlas";
	public const string MAIN_VIEW_ATLAS = "MainViewAtlas";
    public const string ICON_GOODS = "Icon_Goods";
    public const string ICON_SKILL = "Icon_Skill";
    public const string ICON_FASHION = "Icon_Fashion";
    public const string BATTLE_VIEW_ATLAS = "BattleViewAtlas";
    public const string BATTLE_TEXT_ATLAS = "BattleTextAtlas";
	/// <summary>
	/// A single string holding two atlas names joined by '|', so it has to be split before either
	/// name can be used alone.
	/// </summary>
	public const string HERO_COMMON_ATLAS = "HeroCommonViewAtlas|HeroCommonViewAtlas1";

    //临时使用颜色在Atlas里面对应的文件名
    private static Dictionary<string, string> _COMMON_NAME_DIC = null;
    /// <summary>
    /// All keys below are distinct; adding a duplicate would throw ArgumentException the first time
    /// this property is read.
    /// </summary>
    public static Dictionary<string, string> COMMON_NAME_DIC
    {
        get
        {
            if (_COMMON_NAME_DIC == null)
            {
                _COMMON_NAME_DIC = new Dictionary<string, string>();
                // Seven color keys, from 0 to 6, each mapped to its own frame sprite.
                _COMMON_NAME_DIC.Add("color_0", "panel-kuanghui");
                _COMMON_NAME_DIC.Add("color_1", "panel-kuangbai");
                _COMMON_NAME_DIC.Add("color_2", "panel-kuanglv");
                _COMMON_NAME_DIC.Add("color_3", "panel-kuanglan");
                _COMMON_NAME_DIC.Add("color_4", "panel-kuangzi");
                _COMMON_NAME_DIC.Add("color_5", "panel-kuangcheng");
                _COMMON_NAME_DIC.Add("color_6", "panel-kuanghong");

                // Sixteen quality levels fold into five frames: 0–1, 2–3, 4–6, 7–10 and 11–15
                // share a sprite within each band. For example, "quality_rect_9" gives the same
                // name as "quality_rect_7".
                _COMMON_NAME_DIC.Add("quality_rect_0", "panel-kuangbai");//if条件为空时的返回值
                _COMMON_NAME_DIC.Add("quality_rect_1", "panel-kuangbai");
                _COMMON_NAME_DIC.Add("quality_rect_2", "panel-kuanglv");
                _COMMON_NAME_DIC.Add("quality_rect_3", "panel-kuanglv");
                _COMMON_NAME_DIC.Add("quality_rect_4", "panel-kuanglan");
                _COMMON_NAME_DIC.Add("quality_rect_5", "panel-kuanglan");
                _COMMON_NAME_DIC.Add("quality_rect_6", "panel-kuanglan");
                _COMMON_NAME_DIC.Add("quality_rect_7", "panel-kuangzi");
                _COMMON_NAME_DIC.Add("quality_rect_8", "panel-kuangzi");
                _COMMON_NAME_DIC.Add("quality_rect_9", "panel-kuangzi");
                _COMMON_NAME_DIC.Add("quality_rect_10", "panel-kuangzi");
                _COMMON_NAME_DIC.Add("quality_rect_11", "panel-kuangcheng");
                _COMMON_NAME_DIC.Add("quality_rect_12", "panel-kuangcheng");
                _COMMON_NAME_DIC.Add("quality_rect_13", "panel-kuangcheng");
                _COMMON_NAME_DIC.Add("quality_rect_14", "panel-kuangcheng");
                _COMMON_NAME_DIC.Add("quality_rect_15", "panel-kuangcheng");

                // Qualities 0, 1, 2, 4, 7 and 11 map to the four-letter text "null", not a null
                // reference, so string.IsNullOrEmpty does not detect them. The other qualities add
                // a numbered overlay that counts up within each band.
                _COMMON_NAME_DIC.Add("quality_over_0", "null");
                _COMMON_NAME_DIC.Add("quality_over_1", "null");
                _COMMON_NAME_DIC.Add("quality_over_2", "null");
                _COMMON_NAME_DIC.Add("quality_over_3", "panel_100x100kuanglv+1");
                _COMMON_NAME_DIC.Add("quality_over_4", "null");
                _COMMON_NAME_DIC.Add("quality_over_5", "panel_100x100kuanglan+1");
                _COMMON_NAME_DIC.Add("quality_over_6", "panel_100x100kuanglan+2");
                _COMMON_NAME_DIC.Add("quality_over_7", "null");
                _COMMON_NAME_DIC.Add("quality_over_8", "panel_100x100kuangzi+1");
                _COMMON_NAME_DIC.Add("quality_over_9", "panel_100x100kuangzi+2");
                _COMMON_NAME_DIC.Add("quality_over_10", "panel_100x100kuangzi+3");
                _COMMON_NAME_DIC.Add("quality_over_11", "null");
                _COMMON_NAME_DIC.Add("quality_over_12", "panel_100x100kuangcheng+1");
                _COMMON_NAME_DIC.Add("quality_over_13", "panel_100x100kuangcheng+2");
                _COMMON_NAME_DIC.Add("quality_over_14", "panel_100x100kuangcheng+3");
                _COMMON_NAME_DIC.Add("quality_over_15", "panel_100x100kuangcheng+4");

                // category_0 is an empty string, and only 1 to 3 name a sprite.
                _COMMON_NAME_DIC.Add("category_0", "");//add 大于0 -> x2莽a3智
                _COMMON_NAME_DIC.Add("category_1", "icon_shuxingli2");
                _COMMON_NAME_DIC.Add("category_2", "icon_shuxingmin2");
                _COMMON_NAME_DIC.Add("category_3", "icon_shuxingzhi2");

                // There are no entries for cost_2, cost_8 or cost_14, so these keys throw on
                // lookup; the existing comment says type 8 is loaded from the network, so it needs
                // handling before the lookup. cost_5 and cost_6 share a sprite, as do cost_12 and
                // cost_15.
                _COMMON_NAME_DIC.Add("cost_0", "");//通用 cost_0 1钻石 3银币 4金币 5坐骑经验 6骑术经验 7随从经验 10学分 11捐赠令 12试炼币 13岛屿印记 8为网络加载的图片
                _COMMON_NAME_DIC.Add("cost_1", "panel-zuanshi");
                _COMMON_NAME_DIC.Add("cost_3", "panel-yinbi");
                _COMMON_NAME_DIC.Add("cost_4", "panel-gold");
                _COMMON_NAME_DIC.Add("cost_5", "panel-zuoqishuxingexp");
                _COMMON_NAME_DIC.Add("cost_6", "panel-zuoqishuxingexp");
                _COMMON_NAME_DIC.Add("cost_7", "suicongEXP");
                _COMMON_NAME_DIC.Add("cost_10", "icon-xuefanbi");
                _COMMON_NAME_DIC.Add("cost_11", "icon_juanzhang");
                _COMMON_NAME_DIC.Add("cost_12", "icon-shilianbi");
                _COMMON_NAME_DIC.Add("cost_13", "icon_daoshiyinji");
                _COMMON_NAME_DIC.Add("cost_15", "icon-shilianbi");
                _COMMON_NAME_DIC.Add("cost_16", "icon_longhunbi");
                _COMMON_NAME_DIC.Add("cost_17", "icon-dianjuanA");
                _COMMON_NAME_DIC.Add("cost_9999", "icon-jingjichangjifen");
				 // Insertion order does not matter for lookups, so adding cost_18 after cost_9999
				 // changes nothing.
				 _COMMON_NAME_DIC.Add("cost_18", "panel_mojing");
                
                // Only categories 3 and 5 map to a sprite; every other category maps to the text
                // "null".
                _COMMON_NAME_DIC.Add("item_category_0", "null");//物品类型  装备（1），宝石（2)，材料（3），书籍（4），特殊（5），藏宝图（6)，灵魂石（7），超市（8）
                _COMMON_NAME_DIC.Add("item_category_1", "null");
                _COMMON_NAME_DIC.Add("item_category_2", "null");
                _COMMON_NAME_DIC.Add("item_category_3", "icon_linghunshi");
                _COMMON_NAME_DIC.Add("item_category_4", "null");
                _COMMON_NAME_DIC.Add("item_category_5", "panel_suipian");
                _COMMON_NAME_DIC.Add("item_category_6", "null");
                _COMMON_NAME_DIC.Add("item_category_7", "null");
                _COMMON_NAME_DIC.Add("item_category_8", "null");
                
                // Careers 1 to 3 only; there is no role_career_0.
                _COMMON_NAME_DIC.Add("role_career_1", "panel-zhanshi");//职业  战士  ，弓箭手（2）  牧师（3）
                _COMMON_NAME_DIC.Add("role_career_2", "panel-lieren");
                _COMMON_NAME_DIC.Add("role_career_3", "panel-mushi");

                // Qualities 1 to 4 only; icon_quality_0 has no entry.
                _COMMON_NAME_DIC.Add("icon_quality_1", "equip_quality_1");
                _COMMON_NAME_DIC.Add("icon_quality_2", "equip_quality_2");
                _COMMON_NAME_DIC.Add("icon_quality_3", "equip_quality_3");
                _COMMON_NAME_DIC.Add("icon_quality_4", "equip_quality_4");
            }

            return _COMMON_NAME_DIC;
        }
        
    }
}
