/// <summary>
/// Lists attribute kinds, with Hp at one and each later value one higher in declared order.
/// </summary>
public enum AttributeType
{
    Hp = 1,
    Damage,
    Attack,
    Deffence,
    Armor,
    Agility,
    Critical,
    CriticalRes,
    CriticalInc,
    DamageInc,
    Fury,
    Strength,
    Radius,
    ActValue,
    ActValueResumeRate,
    Surface,
}
