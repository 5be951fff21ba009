/*
 * Holds a shader type, a tint color and three style colors. It raises ShaderTypeChange when the
 * type changes and PropertyChange when color or the style colors change.
 */
using UnityEngine;
using Engine.Utility;

/// <summary>
/// 光影信息
/// </summary>
public class ShaderInfo : EventDispatcher
{
    #region 字段
    private ShaderType mType;
    private Color mColor;
    private Color[] mStyleColors;
    #endregion

    #region 构造
    public ShaderInfo() : base()
    {
        mType = ShaderType.Original;
        mColor = Color.white;
        // Three entries, each transparent black (all components zero) until styleColors is
        // replaced.
        mStyleColors = new Color[3];
    }
    #endregion

    #region 属性
    /// <summary>
    /// 类型
    /// </summary>
    public ShaderType type
    {
        get
        {
            return mType;
        }
        set
        {
            if( mType != value )
            {
                mType = value;
                DispatchEvent( new ShaderInfoEvent( ShaderInfoEvent.ShaderTypeChange ) );
            }
        }
    }

    /// <summary>
    /// 颜色
    /// </summary>
    public Color color
    {
        get
        {
            return mColor;
        }
        set
        {
            if( mColor != value )
            {
                mColor = value;
                DispatchEvent( new ShaderInfoEvent( ShaderInfoEvent.PropertyChange ) );
            }
        }
    }

    /// <summary>
    /// 皮肤颜色
    /// </summary>
    public Color[] styleColors
    {
        get
        {
            return mStyleColors;
        }
        set
        {
            // Unlike type and color, this setter dispatches on every set, even when given the same
            // array. Editing entries of the returned array in place raises nothing.
            mStyleColors = value;
            DispatchEvent( new ShaderInfoEvent( ShaderInfoEvent.PropertyChange ) );
        }
    }
    #endregion
}
