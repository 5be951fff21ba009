/*
 * Puts a glow effect on top of a widget. A child UITexture, a little larger than the widget and
 * one depth above it, serves as the target of a UIEffectDisplay. The constructor builds the
 * texture and plays the effect at once, and Dispose destroys both and clears the references.
 */
using UnityEngine;

public class UIGlowEffect
{
    private const int EFFECT_ID = 16573;
    private static readonly Vector3 EXPAND = new Vector3(28f, 16f);
    private UIWidget attachTo;
    private UITexture texture;
    private UIEffectDisplay glow;

    public UIGlowEffect(UIWidget attachTo)
    {
        this.attachTo = attachTo;
        this.CreateUITexture();
        this.PlayGlowEffect();
    }

    private void CreateUITexture()
    {
        GameObject gameObject = new GameObject("GlowEffect");
        Object.DontDestroyOnLoad(gameObject);
        gameObject.transform.parent = this.attachTo.transform;
        gameObject.transform.localRotation = Quaternion.identity;
        gameObject.transform.localScale = Vector3.one;
        this.texture = gameObject.AddComponent<UITexture>();
        this.texture.shader = ShaderConst.Find("Unlit/Premultiplied Colored");
        // The texture is larger than the widget by 28 by 16 units, so a 100 by 40 widget gets a
        // 128 by 56 glow.
        this.texture.SetDimensions(this.attachTo.width + Mathf.RoundToInt(EXPAND.x), this.attachTo.height + Mathf.RoundToInt(EXPAND.y));
        this.texture.pivot = UIWidget.Pivot.Center;
        this.texture.depth = this.attachTo.depth + 1;
        // Moves the centred texture to the widget's centre; a pivotOffset of (0,1) on a 100 by 40
        // widget gives (50,-20,0).
        gameObject.transform.localPosition = new Vector3((0.5f - this.attachTo.pivotOffset.x) * this.attachTo.width, (0.5f - this.attachTo.pivotOffset.y) * this.attachTo.height, 0f);
    }

    private void PlayGlowEffect()
    {
        this.glow = this.texture.gameObject.AddComponent<UIEffectDisplay>();
        this.glow.targetTexture = this.texture;
        this.glow.PlayEffect(EFFECT_ID, new Vector3(0.005f, 0.005f, 0.13f), delegate (GameObject effect)
        {
            // Skips the scaling if the effect or the texture is gone; otherwise it widens the
            // effect by the texture's aspect ratio times 0.4.
            if (effect != null && this.texture != null)
            {
                effect.transform.localScale = new Vector3(this.texture.aspectRatio * 0.4f, 1f, 0f);
            }
        }, false, false, 1f);
    }

    public void Dispose()
    {
        if (this.glow != null)
        {
            this.glow.DestroyEffect();
        }
        if (this.texture != null)
        {
            GameUITools.Destroy(this.texture.gameObject);
        }
        this.attachTo = null;
        this.glow = null;
        this.texture = null;
    }
}
