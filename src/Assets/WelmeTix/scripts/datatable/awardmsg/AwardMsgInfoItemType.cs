/// <summary>
/// Kinds of item in an award message entry: block, label or sprite.
/// </summary>
public enum AwardMsgInfoItemType
{
    Block,
    Label,
    Sprite,
}
