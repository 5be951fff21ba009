/*
 * A RoleEffect for a role's shadow that is always positioned Absolutely and reports the RoleShadow
 * item type. SceneRole creates it from its shadowId setter.
 */
using System;

using Interface.Base;

using UE = UnityEngine;

using VisitValidator = System.Func<Role, System.Object, System.Boolean>;

public class RoleShadow
    : RoleEffect
{
    public RoleShadow(BoxItemLocate locate)
        : base(locate, BoxItemPositionType.Absolutely)
    {

    }

    public override BoxItemType type
    {
        get
        {
            return BoxItemType.RoleShadow;
        }
    }
}
