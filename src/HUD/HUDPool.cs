/*
 * Pools HUD sprite entries in stacks keyed by atlas name, "/" and sprite name, with a null atlas
 * giving an empty prefix, so atlas "Main" and sprite "hp" share key "Main/hp". GetHUDSpriteEntry
 * pops from the matching stack, discarding entries whose sprite is null, and creates one when none
 * is left; ReturnSprite hides the sprite, reparents it under the UI root, resets stay and pushes
 * it under its current key.
 */
using System.Collections.Generic;
using UnityEngine;

/// 动态精灵池:按图集和精灵名回收复用
public class HUDPool
{
    Dictionary<string, Stack<HUDSpriteEntry>> mSpritePool = new Dictionary<string, Stack<HUDSpriteEntry>>();

    static string Key(UIAtlas spriteAtlas, string spriteName)
    {
        return (spriteAtlas == null ? "" : spriteAtlas.name) + "/" + spriteName;
    }

    /// 取出实体:池中没有则新建
    public HUDSpriteEntry GetHUDSpriteEntry(UIAtlas spriteAtlas, string spriteName)
    {
        Stack<HUDSpriteEntry> pool;
        if (mSpritePool.TryGetValue(Key(spriteAtlas, spriteName), out pool))
        {
            while (pool.Count > 0)
            {
                HUDSpriteEntry ent = pool.Pop();
                if (ent.sprite != null)
                    return ent;
            }
        }
        return HUDSpriteEntry.Create(spriteAtlas, spriteName);
    }

    /// 回收实体
    public void ReturnSprite(HUDSpriteEntry ent)
    {
        if (ent.sprite == null)
            return;
        ent.sprite.gameObject.SetActive(false);
        ent.sprite.transform.parent = GameUITools.uiRoot.transform;
        ent.stay = 0f;

        string key = Key(ent.sprite.atlas, ent.sprite.spriteName);
        Stack<HUDSpriteEntry> pool;
        if (!mSpritePool.TryGetValue(key, out pool))
        {
            pool = new Stack<HUDSpriteEntry>();
            mSpritePool[key] = pool;
        }
        pool.Push(ent);
    }
}
