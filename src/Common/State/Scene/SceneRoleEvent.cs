/*
 * Event names for SceneRole changes. ActionTypeChange through LocalScaleChange match the SceneRole
 * setters that dispatch them. CullingChange is shared by the selfCulling, filterCulling and
 * extendCulling setters, so it does not say which flag changed.
 */
using Interface.Base;

public class SceneRoleEvent
    : CustomEvent
{
    public const string ActionTypeChange = "ActionTypeChange";

    public const string DefaultActionTypeChange = "DefaultActionTypeChange";

    public const string CullingChange = "CullingChange";

    public const string ActiveChange = "ActiveChange";

    public const string LayerChange = "LayerChange";

    public const string PathChange = "PathChange";

    public const string LocalPositionChange = "LocalPositionChange";

    public const string LocalEulerAnglesChange = "LocalEulerAnglesChange";

    public const string LocalScaleChange = "LocalScaleChange";

    public const string PauseChange = "PauseChange";

    public const string SpeedChange = "SpeedChange";

    public const string effectChange = "effectChange";

    public const string ShadowIdChange = "ShadowIdChange";

    public const string OnClick = "OnClick";

    public SceneRoleEvent(string type, object data = null)
        : base(type, data)
    {

    }
}
