/// <summary>
/// Keys for a player's game statistics, such as arena times, wins and kills.
/// </summary>
public enum PlayerGameDataType
{
    arenaTimes,
    winTimes,
    bestPrize,
    currentPrize,
    totalKills,
    quadraKill,
    tripleKill,
    doubleKill,
    averageHit,
    mvpTimes,
    loseMvpTimes,
    sharpShooter
}
