/*
 * Gets and releases Unity temporary render textures, capping each side at 512, e.g. 1024×300
 * becomes 512×300; GetLimitedRenderTexture asks for a 16-bit depth buffer, the other for none.
 */
using System;
using UnityEngine;

public class RenderTextureUtil
{

    public static RenderTexture GetLimitedRenderTexture(int width, int height)
    {

        return RenderTexture.GetTemporary(Math.Min(width, 512), Math.Min(height, 512), 16, RenderTextureFormat.Default);
    }

    public static RenderTexture GetRenderTextureWithoutDepth(int width, int height)
    {
        return RenderTexture.GetTemporary(Math.Min(width, 512), Math.Min(height, 512), 0, RenderTextureFormat.Default);
    }

    public static void ReleaseRenderTexture(RenderTexture temp)
    {
        RenderTexture.ReleaseTemporary(temp);
    }

}
