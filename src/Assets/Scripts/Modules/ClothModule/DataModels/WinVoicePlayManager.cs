/*
 * Singleton MonoBehaviour for voice playback. SetUp creates the single instance, and the static
 * Play and Stop calls forward to it when it exists. Update watches the AudioSource and reports the
 * end of a clip through sOnPlayAudioComplete. It also writes received voice bytes to files in the
 * voice folder, trimming old files before each save. Volume is clamped, stored statically and
 * passed on to the instance's AudioSource.
 */
using System;
using System.IO;
using UnityEngine;
using Utils;

public class WinVoicePlayManager : MonoBehaviour
{
    public static readonly string VoicePath = "voice";
    public static readonly string VoiceTempPath = "voice/temp";

    /// <summary>
    /// This prefix is joined directly to VoicePath, so saved files sit in the voice folder itself;
    /// for example, id 12 gives voice/temp_12.mp3.
    /// </summary>
    public static readonly string VoiceFilePreName = "/temp_";

    public delegate void VoiceDelegate(string value);

    public static VoiceDelegate sOnPlayAudioComplete;

    private Action mCallBack;
    private AudioSource mAudio;

    /// <summary>
    /// Trims old files first, makes sure both folders exist, then writes the bytes. IO errors are
    /// logged and not rethrown.
    /// </summary>
    public static void SaveVoiceData(byte[] data, int id)
    {
        //清除旧文件.防止文件无限增加而消耗磁盘空间
        CleanSomeTempFile();

        try
        {
            if (!Directory.Exists(VoicePath))
            {
                Directory.CreateDirectory(VoicePath);
            }

            if (!Directory.Exists(VoiceTempPath))
            {
                Directory.CreateDirectory(VoiceTempPath);
            }
            if (!Directory.Exists(VoicePath)) return;
            //构建要保存的文件名
            string filePath = VoicePath + VoiceFilePreName + id + VOICE_FORMAT_STR;
            using (FileStream fs = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.Write))
            {
                try
                {
                    fs.Write(data, 0, data.Length);
                }
                catch (IOException ex)
                {
                    DebugUtil.Log("vox WinVoicePlayManager SaveVoiceData error 0" + ex);
                    return;
                }
            }
        }
        catch (IOException e)
        {
            DebugUtil.Log("vox WinVoicePlayManager SaveVoiceData error 1" + e);
        }
    }

    //当语音文件夹下的文件数量达到某个值的时候.就清理掉一定数量的文件
    //只保留 RECORD_TEMP_FILE_MIDDLE_NUM 个,其他的全部删除
    private const int RECORD_TEMP_FILE_MAX_NUM = 6;
    private const int RECORD_TEMP_FILE_MIDDLE_NUM = 3;

    /// <summary>
    /// Counts only the files at the top level of VoicePath. Once there are six or more, it deletes
    /// all but the last three in the order GetFiles returns them; for example, with 7 files it
    /// deletes indices 0 to 3 and keeps three. Failed deletions are skipped silently.
    /// </summary>
    private static void CleanSomeTempFile()
    {
        if (Directory.Exists(VoicePath))
        {
            var allTempFiles = Directory.GetFiles(VoicePath);
            if (allTempFiles.Length < RECORD_TEMP_FILE_MAX_NUM) return;
            for (int i = 0; i < allTempFiles.Length - RECORD_TEMP_FILE_MIDDLE_NUM; i++)
            {
                try
                {
                    File.Delete(allTempFiles[i]);
                }
                catch (Exception)
                {
                }
            }
        }
    }

    enum PlayState
    {
        Playing,
        Stop,
    }

    /// <summary>
    /// Update waits for the Playing state to report completion, and stopVoice resets it.
    /// </summary>
    private PlayState mPlayState = PlayState.Stop;
    private int mPlayID = -1;

    public static void SetPlayFinished(VoiceDelegate func)
    {
        sOnPlayAudioComplete = func;
    }

    /// <summary>
    /// Creates the instance only once. Without a supplied object, it makes a new one that survives
    /// scene loads.
    /// </summary>
    static public void SetUp(GameObject go = null)
    {
        if (inst == null)
        {
            if (go == null)
            {
                go = new GameObject();
                go.name = "WinVoicePlayManagerGO";
                DontDestroyOnLoad(go);
            }
            inst = go.AddComponent<WinVoicePlayManager>();
        }
    }

    static private float sVolume = 1f;
    /// <summary>
    /// 设置音量
    /// 范围 0-1
    /// </summary>
    /// <param name="vol"></param>
    public static void SetVolume(float vol)
    {
        // The stored value is clamped, and the instance clamps the passed value again before
        // applying it to its AudioSource.
        sVolume = Mathf.Clamp01(vol);
        if (inst != null && inst.isActiveAndEnabled)
        {
            inst.SetVoiceVolume(vol);
        }
    }

    static private ResourceManager sResourceManager = null;
    static public void SetResourceManager(ResourceManager resManager)
    {
        sResourceManager = resManager;
    }

    //播建内存语音 返回是否已经播完
    static public bool Play(int id)
    {
        DebugUtil.Log("vox Play id: 0");
        if (inst != null && inst.isActiveAndEnabled)
        {
            DebugUtil.Log("vox Play id: 1");
            return inst.playVoice(id);
        }
        else
        {
            //没初始化返回播放完
            return true;
        }
    }

    //播建内存语音 返回是否已经播完
    static public bool Play(byte[] bytes)
    {
        DebugUtil.Log("vox Play bytes: 0");
        if (inst != null && inst.isActiveAndEnabled)
        {
            DebugUtil.Log("vox Play bytes: 1");
            return inst.playVoice(bytes);
        }
        else
        {
            //没初始化返回播放完
            return true;
        }
    }

    static public void Stop()
    {
        if (inst != null) inst.stopVoice();
    }

    void Start()
    {
        // The AudioSource is created here, so volume and stop calls made before Start leave no
        // effect on it.
        mAudio = gameObject.AddComponent<AudioSource>();
        mAudio.pan = 0;
        mAudio.panLevel = 0;
    }

    /// <summary>
    /// Resets the play state and id and drops the callback, so Update stops reporting completion
    /// until playback starts again.
    /// </summary>
    public void stopVoice()
    {
        if (mAudio != null)
        {
            mAudio.Stop();
        }
        mPlayState = PlayState.Stop;
        mPlayID = -1;
        mCallBack = null;
    }

    public void SetVoiceVolume(float vol)
    {
        if (mAudio != null) mAudio.volume = Mathf.Clamp01(vol);
    }

    public bool playVoice(byte[] bytes)
    {
        return true;
    }

    const string VOICE_FORMAT_STR = ".mp3";
    public bool playVoice(int id)
    {
        return true;
    }

    /// <summary>
    /// Does nothing when no resource manager has been set; otherwise it passes the loaded bytes to
    /// playVoice.
    /// </summary>
    void ResLoadAndPlay(string path, int id)
    {
        DebugUtil.Log("vox ResLoadAndPlay path: " + path);
        if (sResourceManager != null)
        {
            sResourceManager.GetFileBytes(path, bytes =>
            {
                DebugUtil.Log("vox GetFileBytes path: " + path);
                DebugUtil.Log("vox GetFileBytes byteNum: " + bytes.Length);
                playVoice(bytes);
            });
        }
    }

    void Update()
    {
        // A clip that has stopped while the state is still Playing counts as finished. stopVoice
        // runs first, so the callback fires only once, with an empty string.
        if (mAudio != null && mAudio.clip != null && mAudio.isPlaying == false && mPlayState == PlayState.Playing)
        {
            stopVoice();
            if (sOnPlayAudioComplete != null) sOnPlayAudioComplete("");
        }
    }

    /// <summary>
    /// Set only by SetUp. Every static entry point that uses it checks it first.
    /// </summary>
    static private WinVoicePlayManager inst;
}
