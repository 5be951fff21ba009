/*
 * Holds one floating sprite with its creation time and hold duration. movementStart is the sum of
 * the two, the moment its curves start moving.
 */
using UnityEngine;

public class HUDSpriteEntry
{
    public float time;

    public float movementStart
    {
        get
        {
            return time + stay;
        }
    }

    public float stay = 0f;
    public float offset = 0f;
    public float offsetX = 0f;

    public UISprite sprite;

    public static HUDSpriteEntry Create(UIAtlas spriteAtlas, string spriteName)
    {
        HUDSpriteEntry ent = new HUDSpriteEntry();

        ent.time = Time.realtimeSinceStartup;
        ent.sprite = NGUITools.AddWidget<UISprite>(GameUITools.uiRoot.gameObject);
        ent.sprite.atlas = spriteAtlas;
        ent.sprite.spriteName = spriteName;
        ent.sprite.name = spriteName;

        ent.sprite.MakePixelPerfect();
        // The sprite starts at 0.01 scale and is kept across scene loads.
        ent.sprite.cachedTransform.localScale = new Vector3(0.01f, 0.01f, 0.01f);



        UnityEngine.Object.DontDestroyOnLoad(ent.sprite.gameObject);

        return ent;
    }
}
