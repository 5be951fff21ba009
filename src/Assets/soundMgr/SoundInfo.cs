using Interface.Base;
using UnityEngine;
using System;

// A second copy of SoundState stays out of the build: the callers take Framework/CoreScripts/Type/SoundState.cs (README, Pending).
#if SECOND_COPIES
public enum SoundState { Play, Pause, Stop }
#endif

public class SoundInfo : EventDispatcher
{
    public const string SOUND_STATE_CHANGE = "sound_state_change";
    public const string SOUND_MUTE_CHANGE = "sound_mute_change";
    public const string SOUND_VOLUMN_CHANGE = "sound_volumn_change";
    private int _id; //资源id
    private SoundState _state; //播放的状态
    private bool _loading;//是否还在加载
    private bool _loop;//是否循环
    private bool _mute;// 静音
    private float _volumn;//音量0-1
    private bool _externMute;//外部静音设置
    private float _externVolumn;//外面音量设置
    private bool _kill; // 是否已经可以销毁了
    private float _duration;//持续的时间
    private float _time; //播放的当前时间
    private float _easeTime;//持续的当前时间
    private float _easeTick;
    private float _easeTo;
    private float _externAdjustVolumn = 1f;
    private Action _easeCallBack;
    public SoundInfo(int id, bool loop = false, SoundState state = SoundState.Play)
    {
        _id = id;
        _loop = loop;
        _state = state;
        _loading = false;
        _externMute = _mute = false;
        _externVolumn = _volumn = 1;
        _duration = 0;
        _easeTime = 0;
        _adjustBgVolumn = 1f;
    }

    #region 临时控制
    private float _adjustBgVolumn = 1f;
    public float adjustBgVolumn
    {
        set
        {
            _adjustBgVolumn = value;
        }
        get
        {
            return _adjustBgVolumn;
        }
    }

    private float _adjustBgEaseIn = 1f;
    public float adjustBgEaseIn
    {
        set
        {
            _adjustBgEaseIn = value;
        }
        get
        {
            return _adjustBgEaseIn;
        }
    }
    #endregion

    #region property
    public int id
    {
        get
        {
            return _id;
        }
    }

    public float duration
    {
        set
        {
            _duration = value;
        }
        get
        {
            return _duration;
        }
    }

    public float time
    {
        set
        {
            _time = value;
        }
        get
        {
            return _time;
        }
    }

    public bool loop
    {
        get
        {
            return _loop;
        }
    }

    public SoundState state
    {
        set
        {
            if (_state == SoundState.Stop)
                return;
            if (_state == value)
                return;
            _state = value;
            if (_state == SoundState.Stop)
            {
                ClearEase();
            }
            DispatchEvent(new CustomEvent(SOUND_STATE_CHANGE));
        }
        get
        {
            return _state;
        }
    }

    public bool loading
    {
        set
        {
            _loading = value;
        }
        get
        {
            return _loading;
        }
    }

    public bool mute
    {
        get
        {
            return _mute || _externMute;
        }
        set
        {
            if (_mute == value)
                return;
            _mute = value;
            DispatchEvent(new CustomEvent(SOUND_MUTE_CHANGE));
        }
    }

    public float volumn
    {
        get
        {
            return _volumn * _externVolumn * _externAdjustVolumn;
        }
        set
        {
            value = Mathf.Clamp01(value);
            if (_volumn == value)
                return;
            _volumn = value;
            DispatchEvent(new CustomEvent(SOUND_VOLUMN_CHANGE));
        }
    }

    public bool externMute
    {
        set
        {
            if (_externMute == value)
                return;
            _externMute = value;
            DispatchEvent(new CustomEvent(SOUND_MUTE_CHANGE));
        }
    }

    public float externVolumn
    {
        set
        {
            value = Mathf.Clamp01(value);
            if (_externVolumn == value)
                return;
            _externVolumn = value;
            DispatchEvent(new CustomEvent(SOUND_VOLUMN_CHANGE));
        }
    }

    public float externAdjustVolumn
    {
        set
        {
            value = Mathf.Clamp01(value);
            if (_externAdjustVolumn == value)
                return;
            _externAdjustVolumn = value;
            DispatchEvent(new CustomEvent(SOUND_VOLUMN_CHANGE));
        }
    }

    public bool kill
    {
        set
        {
            _kill = value;
        }
        get
        {
            return _kill;
        }
    }

    public void EaseTo(float easeTime, float easeTo, Action easeCallBack = null)
    {
        _easeTime = easeTime;
        _easeTo = Mathf.Clamp01(easeTo);
        _easeTick = 0;
        if (_easeCallBack != null)
        {
            _easeCallBack();
        }
        _easeCallBack = easeCallBack;
    }

    public void EaseTick(float deltaTime)
    {
        _easeTick += deltaTime;
        if (_easeTick >= _easeTime)
        {
            volumn = _easeTo;
            if (_easeCallBack != null)
            {
                _easeCallBack();
            }
            ClearEase();
        }
        else
            volumn = _volumn + (_easeTo - _volumn) * _easeTick / _easeTime;
    }

    public void ClearEase()
    {
        _easeCallBack = null;
        _easeTime = 0;
        _easeTick = 0;
    }

    public bool easing
    {
        get
        {
            return _easeTime > 0;
        }
    }
    #endregion
    #region 与底层播放器绑定相关
    private AudioSource audio;
    public AudioSource Audio
    {
        set
        {
            audio = value;
        }
        get
        {
            return audio;
        }
    }
    #endregion
}
