/*
 * Holds shader name strings and a static cache that maps Shader.name to Shader objects. Add stores
 * or replaces a shader under its name. Find checks that cache first and only then falls back to
 * Unity's Shader.Find. So a shader passed to Add is returned from the cache for its exact name,
 * and other names depend on Shader.Find.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All members are static, so every caller shares the same constants and the same cache.
/// </summary>
public class ShaderConst
{
    /// <summary>
    /// The BUNDLE_ values are bare names with no slashes, unlike most values in the group further
    /// down.
    /// </summary>
    public const string BUNDLE_SCREEN_COLOR_MIX = "ScreenColorMix";
    public const string BUNDLE_EFFECT_GRAY = "EffectGray";
    public const string BUNDLE_UNLIT_TINT = "LightmapUnlitTint";
    public const string BUNDLE_2D_GRAY_SCALE = "GrayScale2D";
    public const string BUNDLE_UNLIT_GRAY_SCALE = "GrayScaleUnlit";
    public const string BUNDLE_TRANSPARENT_TINT = "UnlitTransTint";
    public const string BUNDLE_RADIAL_BLUR = "RadialBlur";
    public const string BUNDLE_UNLIT_COLOR_ADJUSTMENT = "UnlitColorAdjustment";
    public const string BUNDLE_SCREEN_GRADIENT = "ScreenGradient";
    public const string BUNDLE_GAUSSIAN_BLUR = "GaussianBlur";
    public const string BUNDLE_COLOR_BLEND_UNLIT = "ColorBlendUnlit";
    public const string BUNDLE_COLOR_BLEND_TRANSPARENT = "ColorBlendTransparent";
    public const string BUNDLE_UNLIT_TRANS_GRID = "UnlitTransGrid";
    public const string BUNDLE_TRANS_COLORED_GRADUAL = "TransparentColoredGradual";
    public const string BUNDLE_BLEND_ALPHA_CLIP = "BlendAlphaClip";
    public const string BUNDLE_MODEL_WITH_EFFECT = "ModelWithEffect";
    public const string BUNDLE_DD_CULL_MODEL_DIFFUSE = "DDCullModelDiffuse";
    public const string BUNDLE_DD_CULL_POLYGON = "DDCullPolygon";
    public const string BUNDLE_DD_CULL_POLYGON_EDGE = "DDCullPolygonEdge";
    public const string BUNDLE_INTERNAL_COLORED = "Internal-Colored";
    public const string BUNDLE_ModelPartsBrightness = "ModelUnlit";

    /// <summary>
    /// These three repeat the matching BUNDLE_ values character for character, while
    /// DD_INTERNAL_COLORED adds a "Hidden/" prefix to BUNDLE_INTERNAL_COLORED.
    /// </summary>
    public const string DD_CULL_MODEL_DIFFUSE = "DDCullModelDiffuse";
    public const string DD_CULL_POLYGON = "DDCullPolygon";
    public const string DD_CULL_POLYGON_EDGE = "DDCullPolygonEdge";
    public const string DD_INTERNAL_COLORED = "Hidden/Internal-Colored";

    /// <summary>
    /// Full shader names, mostly in slash-separated form; Find looks each up in the cache before
    /// trying Shader.Find.
    /// </summary>
    public const string SCREEN_COLOR_MIX = "WarHeros/ScreenColorMix";
    public const string EFFECT_GRAY = "WarHero/Effect/Gray";
    public const string UNLIT_TINT = "WarHero/Unlit (Color Tint)";
    public const string PARTICLE_TINT = "Particles/Additive";
    public const string GRAY_SCALE_2D = "WarHero/2D/GrayScale2D";
    public const string GRAY_SCALE_UNLIT = "WarHero/Unlit/GrayScaleUnlit";
    public const string UNLIT_TRANSPRENT_TINT = "WarHero/Unlit (Transparent Tint)";
    public const string RADIAL_BLUR = "WarHero/RadialBlur";
    public const string UNLIT_COLOR_ADJUSTMENT = "WarHero/Unlit (Transparent Color Adjustment)";
    public const string SCREEN_GRADIENT = "WarHero/ScreenGradient";
    public const string GAUSSIAN_BLUR = "WarHero/GaussianBlur";
    public const string COLOR_BLEND_UNLIT = "Hidden/RX/Unlit/ColorBlend";
    public const string COLOR_BLEND_TRANSPARENT = "Hidden/RX/Unlit/ColorBlend(Transparent)";
    public const string UNLIT_TRANS_GRID = "WarHero/Unlit (Transparent Grid)";
    public const string BlendAlphaClip = "BlendAlphaClip";
    public const string TransparentColoredGradual = "TransparentColoredGradual";
    public const string ModelWithEffect = "ModelWithEffect";
    public const string ModelPartsDefault = "Mobile/Unlit (Supports Lightmap)";
    public const string ModelPartsBrightness = "DD/Unlit/ModelUnlit";

    /// <summary>
    /// One dictionary lives for the whole process; nothing in this class removes entries, so
    /// shaders stay referenced once added.
    /// </summary>
    private static Dictionary<string, Shader> shaders = new Dictionary<string,Shader>();

    /// <summary>
    /// The indexer is used rather than Dictionary.Add, so adding a second shader with an existing
    /// name replaces the first instead of throwing.
    /// </summary>
    public static void Add(Shader shader)
    {
		shaders[shader.name] = shader;
    }

    /// <summary>
    /// Example: after Add of a shader named "WarHero/RadialBlur", Find(RADIAL_BLUR) returns that
    /// object from the cache. For a name never added, the result is whatever Shader.Find gives,
    /// which is null when Unity knows no such shader.
    /// </summary>
    public static Shader Find(string shaderName)
    {
		return shaders.ContainsKey (shaderName) ? shaders[shaderName] : Shader.Find (shaderName);
    }
}
