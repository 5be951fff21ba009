/*
 * Maps condition key strings to condition checkers. The singleton creates one checker per key up
 * front, and MakeCommand hands out that shared instance, so every caller asking for the same key
 * gets the same object. Each of the fourteen keys selects its own checker.
 */
using UnityEngine;

public class GuideConditionCommandFactory : Singleton<GuideConditionCommandFactory>
{
    /// <summary>
    /// Checkers are created once with the singleton and reused on every lookup, so any state a
    /// checker keeps is shared by all guides using its key.
    /// </summary>
    GuideLevelCommand guideLevelCommand = new GuideLevelCommand();

    GuideCompleteGuideGroupCommand completeGuideGroupCommand = new GuideCompleteGuideGroupCommand();

    GuideDressEquipmentCommand dressEquipmentCommand = new GuideDressEquipmentCommand();

    GuideUpSkillCommand upSkillCommand = new GuideUpSkillCommand();

    GuideBattleRoundCommand guideBattleRoundCommond = new GuideBattleRoundCommand();

    BattleRoundBeforeMotionCommond battleRoundBeforeMotionCommond = new BattleRoundBeforeMotionCommond();

    BattleRoundAfterMotionCommond battleRoundAfterMotionCommond = new BattleRoundAfterMotionCommond();

    BattleFuryFullCommond battleFuryFullCommond = new BattleFuryFullCommond();

    BattleRefreshMonsterCommond battleRefreshMonsterCommond = new BattleRefreshMonsterCommond();

    GuideBattleBackToCityCommand guideBattleBackToCityCommand = new GuideBattleBackToCityCommand();

    BattleUIReadyCommond battleUIReadyCommond = new BattleUIReadyCommond();

    GuideClosePanelCommond guideClosePanelCommond = new GuideClosePanelCommond();

    BattleMonsterDieCommond battleMonsterDieCommond = new BattleMonsterDieCommond();

    BattleUIReadyMyTurnCommond battleUIReadyMyTurnCommond = new BattleUIReadyMyTurnCommond();

    /// <summary>
    /// Returns the shared checker only for an exact, case-sensitive key match. An unknown key
    /// returns null, which makes GuideConditionHandler fail and report the condition as not
    /// satisfied.
    /// </summary>
    public IGuideConditionCommand MakeCommand(string key)
    {
        IGuideConditionCommand guideCondition = null;

        switch (key)
        {
            case "BattleRound":
                guideCondition = guideBattleRoundCommond;
                break;

            case "Level":
                guideCondition = guideLevelCommand;
                break;

            case "CompleteGuideGroup":
                guideCondition = completeGuideGroupCommand;
                break;

            case "DressEquipment":
                guideCondition = dressEquipmentCommand;
                break;

            case "UpSkill":
                guideCondition = upSkillCommand;
                break;

            case "BattleRoundBeforeMotion":
                guideCondition = battleRoundBeforeMotionCommond;
                break;

            case "BattleRoundAfterMotion":
                guideCondition = battleRoundAfterMotionCommond;
                break;

            case "BattleFuryFull":
                guideCondition = battleFuryFullCommond;
                break;

            case "BattleRefreshMonster":
                guideCondition = battleRefreshMonsterCommond;
                break;

            // The key is BattleRoundBackToCity, not the checker's class name, so callers must use
            // this exact spelling.
            case "BattleRoundBackToCity":
                guideCondition = guideBattleBackToCityCommand;
                break;

            case "BattleUIReady":
                guideCondition = battleUIReadyCommond;
                break;

            // CloseUiPanel selects the close-panel checker, which compares plain strings.
            case "CloseUiPanel":
                guideCondition = guideClosePanelCommond;
                break;

            case "BattleMonsterDie":
                guideCondition = battleMonsterDieCommond;
                break;

            case "BattleUIReadyMyTurn":
                guideCondition = battleUIReadyMyTurnCommond;
                break;
        }
    
        return guideCondition;
    }
}
