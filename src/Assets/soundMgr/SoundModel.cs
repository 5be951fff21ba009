/*
 * Tracks sounds started through PlaySound in one list and applies two sets of volume and mute
 * settings: one for the background track and one for every other sound. PlayBg and
 * PlayBgmIfDifferent stop the previous background by setting its state, then register the new one
 * through PlaySound, which stamps the matching settings onto it. Each setter compares, stores,
 * then pushes the new value onto the background or the other listed sounds, so changes reach
 * sounds already playing. The stop and destroy helpers only mark sounds; no method removes
 * entries, and Reset swaps in a new list.
 */
using UnityEngine;
using Interface.Base;
using System.Collections.Generic;
using System;
public class SoundModel : EventDispatcher, IModel
{
    private List<SoundInfo> _soundList;
    private SoundInfo _bg;
    private float _bgVolumn;
    private bool _bgMute;
    private float _exVolume;
    private bool _exMute;

    public SoundModel()
    {
        _soundList = new List<SoundInfo>();
        // Backing fields are set before the setters below run, so each setter's equality check
        // compares against these defaults; with no background and an empty list the setters only
        // store the values.
        _exVolume = _bgVolumn = 1;
        _exMute = _bgMute = false;
        bgVolumn = ChatModel.GetVolumeSetState(0);
        exVolumn = ChatModel.GetVolumeSetState(1);
        // A system setting that reads true means the sound is enabled, so mute is its negation.
        exMute = !SystemSettingModel.GetSystemSetState("SystemVoiceSet_EFFECT");
        bgMute = !SystemSettingModel.GetSystemSetState("SystemVoiceSet_BG");
    }

    private void ResetVoice()
    {
        // Routed through the setters so the defaults also reach the current background and listed
        // sounds whenever the stored values differ.
        bgVolumn = 1;
        exVolumn = 1;
        exMute = false;
        bgMute = false;
    }

    #region 接口
    #region bg
    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="bg">背景音乐ID</param>
    public void PlayBg(SoundInfo bg)
    {
        // Reference comparison: passing the current background again does nothing, and passing
        // null stops the current one and clears it.
        if (_bg == bg)
            return;
        if (_bg != null)
        {
            _bg.state = SoundState.Stop;
        }
        _bg = bg;
        if (_bg != null)
        {
            PlaySound(_bg);
        }
    }

    public void PlayBgmIfDifferent(SoundInfo bg)
    {
        if (_bg == bg)
            return;
        if(_bg != null)
        {
            // A different instance with the same id leaves the current track playing, and the new
            // instance is not registered.
            if(bg != null && _bg.id == bg.id)
                return;
            _bg.state = SoundState.Stop;
        }
        _bg = bg;
        if(_bg  != null)
        {
            PlaySound(_bg);
        }
    }

    /// <summary>
    /// 当前背景音乐
    /// </summary>
    public SoundInfo bg
    {
        get
        {
            return _bg;
        }
    }
    #endregion
    #region voice
    /// <summary>
    /// 设置静音
    /// </summary>
    public bool bgMute
    {
        set
        {
            if (_bgMute == value)
                return;
            _bgMute = value;
            if (_bg != null)
            {
                // Only the background is touched here; the other listed sounds follow exMute.
                _bg.externMute = bgMute;
            }
        }
        get
        {
            return _bgMute;
        }
    }

    /// <summary>
    /// 静音存储
    /// </summary>
    public bool saveIsMute
    {
        get
        {
            // A missing key, an empty value or any value other than "1" reads as false; this
            // stored flag is separate from bgMute and exMute.
            if (PlayerPrefs.HasKey("SOUND_MUTE"))
            {
                string str = PlayerPrefs.GetString("SOUND_MUTE");
                if (str != null && str != "")
                {
                    if (str == "1")
                        return true;
                    return false;
                }
            }
            return false;
        }
        set
        {
            PlayerPrefs.SetString("SOUND_MUTE", value ? "1" : "0");
            // Save writes the preference to disk immediately rather than waiting for application
            // exit.
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// 设置声音音量[0, 1]
    /// </summary>
    public float bgVolumn
    {
        set
        {
            // Clamped before the equality check, e.g. 1.5 becomes 1, so setting 1.5 while the
            // volume is already 1 changes nothing.
            value = Mathf.Clamp01(value);
            if (_bgVolumn == value)
                return;
            _bgVolumn = value;
            if (_bg != null)
            {
                _bg.externVolumn = bgVolumn;
            }
        }
        get
        {
            return _bgVolumn;
        }
    }

    /// <summary>
    /// Extra background factor, default 1; PlaySound does not set externAdjustVolumn, so this
    /// reaches only the background that is current when the value changes.
    /// </summary>
    private float _bgAdjustVolumn = 1f;
    public float bgAdjustVolumn
    {
        set
        {
            value = Mathf.Clamp01(value);
            if (_bgAdjustVolumn == value)
                return;
            _bgAdjustVolumn = value;
            if (_bg != null)
            {
                _bg.externAdjustVolumn = bgAdjustVolumn;
            }
        }
        get
        {
            return _bgAdjustVolumn;
        }
    }

    /// <summary>
    /// 播放指定声音, 管理一份声音列表
    /// </summary>
    /// <param name="info">声音信息</param>
    public void PlaySound(SoundInfo info)
    {
        // IndexOf de-duplicates, so a sound already in the list keeps its earlier settings; the bg
        // or ex settings are chosen by reference comparison with _bg.
        if (info != null && _soundList.IndexOf(info) == -1)
        {
            if (info == _bg)
            {
                info.externVolumn = bgVolumn;
                info.externMute = bgMute;
            }
            else
            {
                info.externVolumn = exVolumn;
                info.externMute = exMute;
            }
            _soundList.Add(info);
        }
    }

    /// <summary>
    /// 声音列表
    /// </summary>
    public List<SoundInfo> soundList
    {
        get
        {
            // Returns the live list, so changes made by callers affect what the setters and the
            // stop helpers iterate.
            return _soundList;
        }
    }
    #endregion

    /// <summary>
    /// 设置其他静音
    /// </summary>
    public bool exMute
    {
        set
        {
            if (_exMute == value)
                return;
            _exMute = value;
            foreach (SoundInfo info in _soundList)
            {
                // The background is skipped by reference; it follows bgMute instead.
                if (info == _bg)
                    continue;
                info.externMute = exMute;
            }
        }
        get
        {
            return _exMute;
        }
    }

    /// <summary>
    /// 设置其他声音音量[0, 1]
    /// </summary>
    public float exVolumn
    {
        set
        {
            value = Mathf.Clamp01(value);
            if (_exVolume == value)
                return;
            _exVolume = value;
            foreach (SoundInfo info in _soundList)
            {
                if (info == _bg)
                    continue;
                info.externVolumn = exVolumn;
            }
        }
        get
        {
            return _exVolume;
        }
    }

    /// <summary>
    /// 回收声音
    /// </summary>
    public void RecycleAll(List<SoundInfo> excepts = null)
    {
        // Walks backward and only sets state, so entries stay in the list; excepts is matched with
        // Contains, and null stops everything, background included.
        for (int i = _soundList.Count - 1; i >= 0; --i)
        {
            if (excepts == null || !excepts.Contains(_soundList[i]))
                _soundList[i].state = SoundState.Stop;
        }
    }

    /// <summary>
    /// 销毁声音
    /// </summary>
    public void DestroyAll(List<SoundInfo> excepts = null)
    {
        for (int i = _soundList.Count - 1; i >= 0; --i)
        {
            if (excepts == null || !excepts.Contains(_soundList[i]))
            {
                // Same as RecycleAll, but each stopped sound is also flagged with kill.
                _soundList[i].kill = true;
                _soundList[i].state = SoundState.Stop;
            }
        }
    }

    public void Reset()
    {
        // Sounds held by the old list no longer receive later volume or mute changes; _bg and
        // bgAdjustVolumn are kept.
        _soundList = new List<SoundInfo>();
        _exVolume = _bgVolumn = 1;
        _exMute = _bgMute = false;
        // The fields were just set to these same values, so each setter in ResetVoice returns at
        // its equality check.
        ResetVoice();
    }

    public int Id
    {
        get
        {
            return 11;
        }
    }
    #endregion
}
