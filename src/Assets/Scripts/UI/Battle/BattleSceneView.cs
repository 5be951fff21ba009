/*
 * Keeps one overhead HUD per battle object, cloned from a hidden "playerHUD" template child and
 * keyed by the object's obj_id. Setup must supply the BattleModel before the view is shown,
 * because showing subscribes to the model's object-update and attack-action events. Those events
 * refresh HP bars and pop damage numbers on the matching HUD. Hiding unsubscribes and destroys
 * every HUD, so HUDs have to be added again through AddPlayerHUD after each show. Turn
 * highlighting and the lookup by unique id scan all entries.
 */
using Interface.Base;
using System.Collections.Generic;
using pb;
using System;
using UnityEngine;

/// <summary>
/// 战场视图
/// </summary>
public class BattleSceneView : PopContainer
{
    private BattleModel model;

    private GameObject HUDOriginal;

    private Dictionary<int, BattlePlayerHUD> playerHUDDict = new Dictionary<int, BattlePlayerHUD>();

    protected void Awake()
    {
        this.HUDOriginal = this.Find("playerHUD");
        // The template is hidden so it never appears over any player itself; every HUD is a clone
        // of it, and the template is never put into the dictionary.
        this.HUDOriginal.SetActive(false);
    }

    public void Setup(BattleModel bm)
    {
        this.model = bm;
    }

    /// <summary>
    /// 添加玩家头顶HUD
    /// </summary>
    /// <param name="fo"></param>
    /// <param name="bpu"></param>
    public void AddPlayerHUD(fight_object fo, BattlePlayerUnit bpu)
    {
        // A HUD is created only on the first call for an obj_id; later calls reuse it and only
        // rerun Setup with the new data.
        if (!this.playerHUDDict.ContainsKey(fo.obj_id))
        {
            this.playerHUDDict[fo.obj_id] = NGUITools.AddMissingComponent<BattlePlayerHUD>(GameUITools.AddNewChild(this.gameObject, this.HUDOriginal));
            // For obj_id 5 the name is "playerHUD5"; BattleSkillView's guide check accepts guide
            // targets whose name contains "playerHUD".
            this.playerHUDDict[fo.obj_id].name = "playerHUD" + fo.obj_id;
        }

        this.playerHUDDict[fo.obj_id].Setup(fo, bpu, model);
    }
    /// <summary>
    /// 销毁玩家头顶HUD
    /// </summary>
    /// <param name="id"></param>
    public void RemovePlayerHUD(int id)
    {
        // Unknown ids are ignored.
        if (this.playerHUDDict.ContainsKey(id))
        {
            this.playerHUDDict[id].DoClose();
            // The GameObject is read before the component is destroyed, because reading gameObject
            // from a destroyed component throws in Unity.
            GameObject c = this.playerHUDDict[id].gameObject;
            UnityEngine.Object.DestroyImmediate(this.playerHUDDict[id]);
            DestroyUtil.Destroy(c);
            this.playerHUDDict.Remove(id);
        }
    }

    /// <summary>
    /// 刷新
    /// </summary>
    /// <param name="objId"></param>
    /// <param name="isMyTurn"></param>
    public void UpdateTurns(int objId, bool isMyTurn)
    {
        // Only the HUD whose key equals objId is switched on, and only when isMyTurn is true;
        // every other HUD, or all of them when isMyTurn is false, is switched off.
        foreach (var pair in this.playerHUDDict)
        {
            if (pair.Key == objId && isMyTurn)
            {
                pair.Value.IsYourTurn(true);
            }
            else
            {
                pair.Value.IsYourTurn(false);
            }
        }
    }

    /// <summary>
    /// 刷新血条
    /// </summary>
    /// <param name="e"></param>
    private void UpdateBattleObject(IEvent e)
    {
        // eventData is an object array: index 0 holds the changed field and index 1 the obj_id.
        // Only hp changes for objects that have a HUD have any effect.
        object[] args = (object[])e.eventData;
        BattleConst.BattleUpdateObjectField field = (BattleConst.BattleUpdateObjectField)args[0];
        int objId = (int)args[1];
        if (this.playerHUDDict.ContainsKey(objId))
        {
            if (field == BattleConst.BattleUpdateObjectField.hp)
            {
                this.playerHUDDict[objId].UpdatePlayerHp();
            }
        }
    }

    /// <summary>
    /// 血条伤害表现
    /// </summary>
    /// <param name="e"></param>
    private void UpdateBattleObjectAttackAction(IEvent e)
    {
        fight_action fa = (fight_action)e.eventData;
        if (this.playerHUDDict.ContainsKey(fa.obj_id))
        {
            bool isCrit, flag;
            // Only effect_type 1 produces a number; types 0, 2 and any other value are skipped.
            for (int i = 0; i < fa.effect_list.Count; i++)
            {
                int type = fa.effect_list[i].effect_type;
                switch (type)
                {
                    case 0:
                        break;
                    case 1:
                        isCrit = false;
                        // extra 1 marks a critical hit.
                        if (fa.effect_list[i].extra == 1)
                            isCrit = true;
                        // The sign picks the second argument: -120 passes false, 80 passes true.
                        if (fa.effect_list[i].effect_value < 0)
                        {
                            this.playerHUDDict[fa.obj_id].UpdateNumberInfo(fa.effect_list[i].effect_value, false, isCrit);
                        }
                        else if (fa.effect_list[i].effect_value > 0)
                        {
                            this.playerHUDDict[fa.obj_id].UpdateNumberInfo(fa.effect_list[i].effect_value, true, isCrit);
                        }
                        else
                        {
                            // For a zero value the flag comes from extra instead: true only when
                            // extra is 2, false otherwise.
                            flag = false;
                            if (fa.effect_list[i].extra == 2)
                            {
                                flag = true;
                            }
                            else if (fa.effect_list[i].extra == 3)
                            {
                                flag = false;
                            }
                            this.playerHUDDict[fa.obj_id].UpdateNumberInfo(fa.effect_list[i].effect_value, flag, isCrit);
                        }
                        break;
                    case 2:
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Uses the model given to Setup, so Setup has to run before the view is shown.
    /// </summary>
    private void RegisterEventHandlers()
    {
        this.model.AddEventListener("EVENT_BATTLE_UPDATE_BATTLE_OBJECT", this.UpdateBattleObject);
        this.model.AddEventListener("EVENT_BATTLE_UPDATE_BATTLE_OBJECT_ATTACK_ACTION", this.UpdateBattleObjectAttackAction);
    }

    private void UnregisterEventHandlers()
    {
        this.model.RemoveEventListener("EVENT_BATTLE_UPDATE_BATTLE_OBJECT", this.UpdateBattleObject);
        this.model.RemoveEventListener("EVENT_BATTLE_UPDATE_BATTLE_OBJECT_ATTACK_ACTION", this.UpdateBattleObjectAttackAction);
    }

    private void DoShow()
    {
        this.RegisterEventHandlers();
    }

    private void DoClose()
    {
        this.UnregisterEventHandlers();

        // HUDs are destroyed inside the loop, but the dictionary is cleared only afterwards,
        // because removing entries while enumerating a Dictionary throws.
        foreach (var pair in this.playerHUDDict)
        {
            pair.Value.DoClose();
            GameObject c = pair.Value.gameObject;
            UnityEngine.Object.DestroyImmediate(pair.Value);
            DestroyUtil.Destroy(c);
        }

        this.playerHUDDict.Clear();
    }

    protected override void ToShow()
    {
        base.ToShow();

        // isShowing decides whether this call subscribes, or unsubscribes and destroys all HUDs.
        if (this.isShowing)
        {
            this.DoShow();
        }
        else
        {
            this.DoClose();
        }
    }

    /// <summary>
    /// Linear search by the player's unique_id rather than the obj_id key; returns null when no HUD
    /// matches.
    /// </summary>
    public BattlePlayerHUD getBattlePlayerUnitWithCharacId(long playerId)
    {
        foreach (KeyValuePair<int, BattlePlayerHUD> pair in playerHUDDict)
        {
            BattlePlayerHUD hud = pair.Value;
            long id = hud.GetPlayer().selfFo.unique_id;
            if(id == playerId)
            {
                return hud;
            }
        }
        return null;
    }

}
