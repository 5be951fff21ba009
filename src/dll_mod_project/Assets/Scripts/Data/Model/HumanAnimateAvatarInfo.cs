/*
 * Avatar info whose parts fall back to the local player's. Init copies every part listed in
 * SelfPlayer's defaultAvatarParts from SelfPlayer's avatar. The indexer setter treats 0 as "use
 * the local player's id for this part". A PartsChange event fires only when the stored id actually
 * changes.
 */
using UnityEngine;

public class HumanAnimateAvatarInfo : AnimateAvatarInfo
{
    public HumanAnimateAvatarInfo()
    {
        Init();
    }

    protected override void Init()
    {
        base.Init();
        if (SelfPlayer.inst != null && SelfPlayer.inst.defaultAvatarParts != null && SelfPlayer.inst.animateAvatarInfo != null)
        {
            foreach (AvatarPartsType item in SelfPlayer.inst.defaultAvatarParts.Keys)
            {
                this[item] = SelfPlayer.inst.animateAvatarInfo[item];
            }
        }
    }

    public override int this[AvatarPartsType p]
    {
        set
        {
            int a = value;
            // Example: setting part p to 0 stores the self player's id for p instead, when that
            // player and its avatar exist; otherwise 0 is stored.
            if (a == 0 && SelfPlayer.inst != null && SelfPlayer.inst.animateAvatarInfo != null)
                a = SelfPlayer.inst.animateAvatarInfo[p];
            if (mAvatar.ContainsKey(p) == false || mAvatar[p] != a)
            {
                mAvatar[p] = a;
                ModelReuseTemplate mrTemplate = TemplateManager.inst.GetTemplate<ModelReuseTemplate>(a);
                // Colorize is true only when a ModelReuseTemplate exists for the id and its
                // blend_texture_id is 0 or greater. This step needs mColorInfo to already hold an
                // entry for p.
                mColorInfo[p].Colorize = mrTemplate == null ? false : mrTemplate.blend_texture_id > -1;
                DispatchEvent(new AvatarEvent(AvatarEvent.PartsChange, p));
            }
        }
        get
        {
            return mAvatar.ContainsKey(p) ? mAvatar[p] : 0;
        }
    }
}
