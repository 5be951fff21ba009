//战斗场景用到的层
public enum LAYER
{
    /// <summary>
    /// Each member aliases a LayerConst constant, so its numeric value follows that class.
    /// </summary>
    DEFAULT = LayerConst.Default,
    BATTLE_PLAYER = LayerConst.BattleMember,
    BATTLE_BOMB = LayerConst.BattleCaster,
    BATTLE_EDGE = LayerConst.Floor,
    BATTLE_CULLING = LayerConst.Destructible,
}
