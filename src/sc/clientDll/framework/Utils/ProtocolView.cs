/*
 * Keeps a list of protocol packages, a flag saying new ones arrived, and an error code for the
 * last reflection lookup. Received packages go straight into the list; sent ones are wrapped in a
 * new PackageIn with cmd and data, added, and also passed to ProtocolExport to be written to its
 * file. ResetState empties the list and returns the flag and code to their start values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class ProtocolView : Singleleton<ProtocolView>
{
    /// <summary>
    /// 是否有协议
    /// </summary>
    private bool mHasProtocol = false;
    /// <summary>
    /// 一些信息
    /// </summary>
    private ErrorCodeType mErrorCode = ErrorCodeType.wait;

    /// <summary>
    /// 协议池
    /// </summary>
    private List<Utils.PackageIn> mPoolList = new List<Utils.PackageIn>();

    /// <summary>
    /// 协议枚举
    /// </summary>
    public enum ErrorCodeType
    {
        success = 1,
        wait = 2,
        isNull = 3
    }


    #region 具体操作

    public void HandlerProtocol(Utils.PackageIn pack)
    {
        mPoolList.Add(pack);
        mHasProtocol = true;
    }

    /// <summary>
    /// 发送协议
    /// </summary>
    /// <param name="cmdCode"></param>
    /// <param name="proto">发送的协议</param>
    public void HandlerSendProtocol(int cmdCode, object proto)
    {
        //发送协议
        Utils.PackageIn pack = new Utils.PackageIn();
        pack.cmd = cmdCode;
        pack.data = proto;
        mPoolList.Add(pack);
        // The package is listed before export, so if export throws it stays in Pool while
        // HaveProtocol is left unchanged.
        Singleleton<ProtocolExport>.instance.SendProtocol(cmdCode, proto);
        mHasProtocol = true;
    }

    /// <summary>
    /// 协议的反射
    /// </summary>
    /// <param name="proName"></param>
    /// <returns></returns>
    public object CreateProtocol(string proName)
    {
        // Without an assembly-qualified name, Type.GetType searches only the calling assembly and
        // mscorlib; an unknown name sets isNull and returns null.
        Type t = Type.GetType(proName);
        if (t == null)
        {
            mErrorCode = ErrorCodeType.isNull;
            return null;
        }

        // Needs a public parameterless constructor; if creation throws, the error code keeps its
        // previous value.
        object value = Activator.CreateInstance(t);
        mErrorCode = ErrorCodeType.success;
        return value;
    }
    #endregion


    #region 获取和设置
    /// <summary>
    /// 错误码
    /// </summary>
    public ErrorCodeType ErrorCode
    {
        get
        {
            return mErrorCode;
        }
    }

    /// <summary>
    /// 池数据
    /// </summary>
    public List<Utils.PackageIn> Pool
    {
        get
        {
            return mPoolList;
        }
        // Replacing the list means later adds go to the new one.
        set
        {
            mPoolList = value;
        }
    }

    /// <summary>
    /// 是否拥有数据
    /// </summary>
    public bool HaveProtocol
    {
        get
        {
            return mHasProtocol;
        }
        set
        {
            mHasProtocol = value;
        }
    }

    /// <summary>
    /// 重置状态
    /// </summary>
    public void ResetState()
    {
        mPoolList.Clear();
        mHasProtocol = false;
        mErrorCode = ErrorCodeType.wait;
    }
    #endregion
}
