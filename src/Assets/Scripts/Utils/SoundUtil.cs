/*
 * Forwards sound loads to a shared resource manager, which must be set through the write-only
 * property beforehand.
 */
using Utils;
using UnityEngine;
using System;

public class SoundUtil
{
	// 资源加载中心
    private static ResourceManager _resourceManager;
    public static ResourceManager resourceManager { set { _resourceManager = value; } }

	public static void LoadSound(int soundName, Action<GameObject> CallBack)
    {
        // Fixed at false, so every call currently reaches the manager.
        bool noAudioEffect = false;

        if (!noAudioEffect)
        {
            _resourceManager.GetSound(soundName, CallBack);
        }
    }
}
