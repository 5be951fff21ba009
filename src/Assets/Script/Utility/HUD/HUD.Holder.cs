/*
 * Captures a component's setup as serializable data and replays it onto a new component. Set
 * copies state from a live BattleHUD. AddTo adds the component to a GameObject and then calls
 * Init, which rebuilds the text and sprite parts from the stored holders.
 */
using System;
using UnityEngine;

public abstract class IHolder<T> where T : MonoBehaviour
{
    public abstract void Set(T t);

    public abstract void Init(T t);


    public T AddTo(GameObject gameObject)
    {
        T t = gameObject.AddComponent<T>();
        if (t != null)
        {
            Init(t);
        }
        return t;
    }
}

[System.Serializable]
public class HUDHolder : IHolder<BattleHUD>
{
    public HUDTextHolder text;
    public HUDSpriteHolder[] sprites;

    public override void Set(BattleHUD hud)
    {
        if (hud.text)
        {
            text = new HUDTextHolder(hud.text);
        }
        else
        {
            // A missing text clears any earlier capture, so Init then adds no text.
            text = null;
        }

        if (hud.sprites != null && hud.sprites.Count > 0)
        {
            sprites = new HUDSpriteHolder[hud.sprites.Count];
            for (int i = 0; i < hud.sprites.Count; i++)
            {
                sprites[i] = new HUDSpriteHolder(hud.sprites[i]);
            }
        }
    }

    public override void Init(BattleHUD hud)
    {
        if (text != null)
        {
            // The text component is added only inside the font-loaded callback, so it may appear
            // after the sprites, which are added right away.
            ViewUtils.LoadFont(text.font, font =>
            {
                hud.text = text.AddTo(hud.gameObject);
            });
        }
        if (sprites != null)
        {
            foreach (var holder in sprites)
            {
                var spr = holder.AddTo(hud.gameObject);
                hud.sprites.Add(spr);
            }
        }
    }
}
