/*
 * Builds a skill's visual setup from a SkillDisplayTemplate: it strips whitespace from the
 * template's display string and deserializes it with JsonFx into a SkillDisplayNode tree. That
 * tree holds a skill type table, a list of bullets and a list of caster effects. Each lookup scans
 * a dictionary whose keys are the result ids and whose values are weapon lists, and returns the
 * first key whose list matches the given weapon and sex. If no list matches, the lookup returns
 * that object's fixed default value.
 */
using System;
using System.Collections.Generic;
using JsonFx.Serialization;

public class SkillDisplay
{
    public int displayId;
    public SkillDisplayNode node;
    public SkillDisplay(SkillDisplayTemplate sdt)
    {
        displayId = sdt.id;
        String str = sdt.display;
        // Every space is removed, including spaces inside JSON string values, so ids and names in
        // the display data cannot keep spaces.
        str = str.Replace("\n", "").Replace("\t", "").Replace("\r", "").Replace(" ", "");
        try
        {
            // If deserialization throws, the error is logged and node stays null, so readers of
            // node must allow for null.
            node = JsonReader.Deserialize<SkillDisplayNode>(str);
        }
        catch(Exception e)
        {
            DebugUtil.LogError("SkillDisplay Deserialize Failed id: " + displayId + " string: " + str + "  err: " + e);
        }
    }
}

//解析type
public class SkillDisplayNode
{
    /// <summary>
    /// The field initializers give empty collections and the "item" type when the JSON leaves these
    /// keys out.
    /// </summary>
    public SkillDisplayType skill_type = new SkillDisplayType();

    public List<SkillDisplayBullet> skill_bullets = new List<SkillDisplayBullet>();

    public List<SkillDisplayBaseEffect> skill_base_effects = new List<SkillDisplayBaseEffect>();

    //获取子弹
    public SkillDisplayBullet GetSkillDisplayBulletById(String id)
    {
        //默认数据
        SkillDisplayBullet sdbDefault = null;
        //查找匹配数据
        for (int i = 0; i < skill_bullets.Count; i++)
        {
            // A bullet with id "0" is kept as the fallback while the scan goes on. For ids
            // ["0","5"], a query for "7" returns the "0" bullet, and a query for "5" returns the
            // "5" bullet.
            if (skill_bullets[i].bullet_id == "0")
                sdbDefault = skill_bullets[i];
            if (skill_bullets[i].bullet_id == id)
                return skill_bullets[i];
        }
        // Returns null when nothing matches and no bullet has id "0".
        return sdbDefault;
    }
}
//武器
public class SkillDisplayWeapons
{
    //武器或武器+性别列表
    public List<string> weapon_ids = new List<string>();

    //判断是否在此列表
    public bool IsContainsWeapon(string weapon, string sex)
    {
        for (int i = 0; i < weapon_ids.Count; i++)
        {
            // An entry "a_b" splits into two parts and must match both weapon and sex. Parts after
            // the second are ignored, so "a_b_c" is compared as a and b.
            String[] SplitStr = weapon_ids[i].Split('_');
            if (SplitStr.Length > 1)
            {
                if (SplitStr[0] == weapon && SplitStr[1] == sex)
                    return true;
            }
            else if (SplitStr.Length == 1)
            {
                if (SplitStr[0] == weapon)
                    return true;
            }
        }

        return false;
    }
}
//类型
public class SkillDisplayType
{
    //武器类型
    public Dictionary<string, SkillDisplayWeapons> type = new Dictionary<string, SkillDisplayWeapons>();
    //默认类型
    public string fixed_type = "item";
    //获取武器对应的列表
    public string GetSkillDisplayType(string weapon, string sex)
    {
        // If a weapon appears under several keys, the first key met while enumerating the
        // dictionary wins.
        foreach (var item in type)
        {
            if (item.Value.IsContainsWeapon(weapon, sex))
                return item.Key;
        }
        return fixed_type;
    }
}
//子弹
public class SkillDisplayBullet
{
    //子弹id
    public string bullet_id = "0";
    //子弹模型
    public Dictionary<string, SkillDisplayWeapons> model_id = new Dictionary<string, SkillDisplayWeapons>();
    //子弹模型对性格武器的固化值
    public string fixed_model_id = "0";
    public Dictionary<string, SkillDisplayWeapons> boom_effect_id = new Dictionary<string, SkillDisplayWeapons>();
    public string fixed_boom_effect_id = "0";
    public Dictionary<string, SkillDisplayWeapons> edge_id = new Dictionary<string, SkillDisplayWeapons>();

    public string fixed_edge_id = "0";
    //获取子弹模型
    public string GetSkillDisplayBulletModel(string weapon, string sex)
    {
        // The same first-match-or-fixed-default pattern is used for the model, boom effect and
        // edge lookups below.
        foreach (var item in model_id)
        {
            if (item.Value.IsContainsWeapon(weapon, sex))
                return item.Key;
        }
        return fixed_model_id;
    }
    //获取子弹爆炸贴图ID
    public string GetSkillDisplayBulletBoomEffectId(string weapon, string sex)
    {
        foreach (var item in boom_effect_id)
        {
            if (item.Value.IsContainsWeapon(weapon, sex))
                return item.Key;
        }
        return fixed_boom_effect_id;
    }
    //获取子弹爆炸边缘表现
    public string GetSkillDisplayBulletBoomEdgeId(string weapon, string sex)
    {
        foreach (var item in edge_id)
        {
            if (item.Value.IsContainsWeapon(weapon, sex))
                return item.Key;
        }
        return fixed_edge_id;
    }
}
//施法者动态表现
public class SkillDisplayBaseEffect
{
    public Dictionary<string, SkillDisplayWeapons> effect_id = new Dictionary<string, SkillDisplayWeapons>();

    public string effect_type = "normal";

    public string fixed_effect_id = "0";

    public string position_type = "absolute";

    /// <summary>
    /// Offsets, scales, action speed and colour channels are stored as strings as read from the
    /// JSON. They default to 0 for position and 1 for scale, speed and colour.
    /// </summary>
    public string position_x = "0";

    public string position_y = "0";

    public string position_z = "0";

    public string scale_x = "1";

    public string scale_y = "1";

    public string scale_z = "1";

    public string obj_action_speed = "1";

    public string obj_color_r = "1";

    public string obj_color_g = "1";

    public string obj_color_b = "1";
    //获取特效ID
    public string GetSkillDisplayBaseEffectId(string weapon, string sex)
    {
        foreach (var item in effect_id)
        {
            if (item.Value.IsContainsWeapon(weapon, sex))
                return item.Key;
        }
        return fixed_effect_id;
    }
}
