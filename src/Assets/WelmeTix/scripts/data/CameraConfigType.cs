/// <summary>
/// Kinds of camera configuration: custom, castle or role creation.
/// </summary>
public enum CameraConfigType
{
    Custom,
    Castle,
    CreateRole
}
