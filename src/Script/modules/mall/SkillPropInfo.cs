/*
 * Wraps a skill props network record and lazily looks up three skill templates by its skill_id,
 * caching each one once a lookup returns a non-null template.
 */
using UnityEngine;

/// <summary>
/// 描述：临时数据
/// </summary>
public class SkillPropInfo
{
    public pb.skill_props_info netData;
    private SkillTemplate mSkillTemplate;
    private SkillDataTemplate mSkillDataTemplate;
    private SkillUpgradeTemplate mSkillUpgradeTemplate;
    public SkillTemplate skillTemplate
    {
        get
        {
            // A null lookup is not cached, so it is retried on the next read; without netData the
            // getter returns whatever the constructor stored.
            if (mSkillTemplate == null && netData != null && TemplateManager.inst != null)
            {
                mSkillTemplate = TemplateManager.inst.GetTemplate<SkillTemplate>(netData.skill_id);
            }
            return mSkillTemplate;
        }
    }
    public SkillDataTemplate skillDataTemplate
    {
        get
        {
            if (mSkillDataTemplate == null && netData != null && TemplateManager.inst != null)
            {
                mSkillDataTemplate = TemplateManager.inst.GetTemplate<SkillDataTemplate>(netData.skill_id);
            }
            return mSkillDataTemplate;
        }
    }
    public SkillUpgradeTemplate skillUpgradeTemplate
    {
        get
        {
            if (mSkillUpgradeTemplate == null && netData != null && TemplateManager.inst != null)
            {
                mSkillUpgradeTemplate = TemplateManager.inst.GetTemplate<SkillUpgradeTemplate>(netData.skill_id);
            }
            return mSkillUpgradeTemplate;
        }
    }

    public SkillPropInfo(pb.skill_props_info netData)
    {
        this.netData = netData;
    }

    /// <summary>
    /// Sets only the skill template; netData stays null, so skillDataTemplate and
    /// skillUpgradeTemplate always return null. Unlike the getters, this does not check
    /// TemplateManager.inst for null.
    /// </summary>
    public SkillPropInfo(int id)
    {
        mSkillTemplate = TemplateManager.inst.GetTemplate<SkillTemplate>(id);
    }

   
}
