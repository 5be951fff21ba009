/*
 * Guide condition checks, each class implementing Satisfy(requireValue, currValue) for one trigger
 * kind. Most compare the two values as strings, the two UI-ready checks always pass, and the
 * back-to-city check compares them as parsed integers.
 */
using UnityEngine;

public class BattleFuryFullCommond : IGuideConditionCommand
{
    public bool Satisfy(object requireValue, object currValue)
    {
        // Both casts throw InvalidCastException unless the value is a string or null; == compares
        // string contents, so two nulls also match.
        string value1 = (string)requireValue;
        string value2 = (string)currValue;
        return value1 == value2;
    }
}

public class BattleMonsterDieCommond : IGuideConditionCommand
{
    public bool Satisfy(object requireValue, object currValue)
    {
        string value1 = (string)requireValue;
        string value2 = (string)currValue;
        return value1 == value2;
    }
}

public class BattleRefreshMonsterCommond : IGuideConditionCommand
{
    public bool Satisfy(object requireValue, object currValue)
    {
        string value1 = (string)requireValue;
        string value2 = (string)currValue;
        return value1 == value2;
    }
}


public class BattleRoundAfterMotionCommond : IGuideConditionCommand
{
    public bool Satisfy(object requireValue, object currValue)
    {
        string value1 = (string)requireValue;
        string value2 = (string)currValue;
        return value1 == value2;
    }
}

public class BattleRoundBeforeMotionCommond : IGuideConditionCommand
{
    public bool Satisfy(object requireValue, object currValue)
    {
        string value1 = (string)requireValue;
        string value2 = (string)currValue;
        return value1 == value2;
    }
}

public class BattleUIReadyCommond : IGuideConditionCommand
{
    /// <summary>
    /// Ignores both values and passes whenever asked.
    /// </summary>
    public bool Satisfy(object requireValue, object currValue)
    {
        return true;
    }
}

public class BattleUIReadyMyTurnCommond : IGuideConditionCommand
{
    public bool Satisfy(object requireValue, object currValue)
    {
        return true;
    }
}

/// <summary>
/// Value is map mapId
/// </summary>
public class GuideBattleBackToCityCommand : IGuideConditionCommand
{
    public bool Satisfy(object requireValue, object currValue)
    {
        // Parsing both sides lets "07" and 7 match. Non-numeric text throws FormatException, and a
        // null currValue throws before any parsing.
        int value1 = int.Parse((string)requireValue);
        int mapId = int.Parse(currValue.ToString());
        return mapId == value1;
    }
}

/// <summary>
/// Value is game round
/// </summary>
public class GuideBattleRoundCommand : IGuideConditionCommand
{
    public bool Satisfy(object requireValue, object currValue)
    {
        // Round numbers match only as exact text, so "3" and "03" differ.
        string value1 = (string)requireValue;
        string value2 = (string)currValue;
        return value1 == value2;
    }
}
