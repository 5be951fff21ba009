/*
 * Builds an avatar from a server list of part entries, storing each part's model id and dye color.
 * It replays the default action whenever animation stops.
 */
using pb;
using System.Collections.Generic;

public class ClothAnimateAvatarInfo : AnimateAvatarInfo
{
    public string defaultActionType = "CommonState.idle";

    public ClothAnimateAvatarInfo()
        : base()
    {
    }

    public ClothAnimateAvatarInfo(List<model_info_send> avatarParts)
        : base()
    {
        for (int i = 0; i < avatarParts.Count; ++i)
        {
            model_info_send item = avatarParts[i];
            AvatarPartsType part = (AvatarPartsType)item.type;
            this[part] = item.avator_id;
            SetColor(part, ClothModel.GetDyeColorById(item.color_index));
        }

        // Only this constructor registers the listener, so an instance made with the parameterless
        // constructor never falls back to the default action.
        AddEventListener("StateChange", OnAnimationStateChange);
    }

    private void OnAnimationStateChange(Interface.Base.IEvent e)
    {
        // Setting defaultActionType to null or empty turns the fallback off.
        if (ActionState == ActionState.Stop && !string.IsNullOrEmpty(defaultActionType))
            base.Play(defaultActionType);
    }

}
