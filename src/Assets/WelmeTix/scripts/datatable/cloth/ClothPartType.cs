// 衣服,发型部件类型
public enum ClothPartType
{
    /// <summary>
    /// Values run one to seven, and the first six match those of AvatarPartsType.
    /// </summary>
    Hair = 1,
    Head = 2,
    Body = 3,
    Weapon = 4,
    Jewelry = 5,
    Wing = 6,
    suit = 7, 
}
