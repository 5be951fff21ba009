/*
 * Records every sent protocol as replay script text appended to one file. SendProtocol picks the
 * file on its first call, then for each message writes a send_msg(pt:write(cmd, ...)) line built
 * from the message's public properties, followed by a timer:sleep line with the milliseconds since
 * the previous send. ReadProtocol walks properties by reflection, writing scalars through
 * SetString and passing generic properties to DrawList. The shared isFirst flag decides whether
 * the next item needs a leading comma, so calls must not interleave.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using System.IO;

public partial class ProtocolExport : Singleleton<ProtocolExport>
{
    /// <summary>
    /// 发送协议统一走这个函数
    /// </summary>   
    public void SendProtocol(int cmdCode, object proto)
    {

        // Runs once: the folder is created while path still names it, then path is extended to a
        // file name, so later calls append to that same file. The first sleep is about 0 because
        // time is set here.
        if (isOne)
        {
            isOne = false;
            time = Time.realtimeSinceStartup;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // If the first message is the login command, the file is named after its account_name,
            // e.g. account "abc" gives .../15min/abc.txt; any other first command writes to
            // Test.txt.
            if (cmdCode == 10001)
            {
                pb.cs_10001 login = proto as pb.cs_10001;
                path = path + "/" + login.account_name + ".txt";
            }
            else
            {
                path = path + "/Test.txt";
            }
        }
        isFirst = true;
        firstFloor = true;

        // Milliseconds since the previous send, e.g. 1.25 s elapsed gives timer:sleep(1250).
        int sleep = (int)((Time.realtimeSinceStartup - time) * 1000);
        string strsleep = "timer:sleep(" + sleep.ToString() + "),";

        time = Time.realtimeSinceStartup;
        string writeToFileValue = "";
        if (proto != null)
        {
            ReadProtocol(proto.GetType(), proto, ref writeToFileValue, false, true);

            // isFirst still true means nothing cleared it since the reset above, so the collected
            // text is dropped and an empty [] body is written.
            if (isFirst)
            {
                writeToFileValue = "player_socket:send_msg(pt:write(" + cmdCode + ",[])),";
            }
            else
            {
                writeToFileValue = "player_socket:send_msg(pt:write(" + cmdCode + ",#cs_" + cmdCode + "{" + writeToFileValue + "})),";
            }
        }
        else
        {
            // A null message yields an empty record body, #cs_N{}.
            writeToFileValue = "player_socket:send_msg(pt:write(" + cmdCode + ",#cs_" + cmdCode + "{" + writeToFileValue + "})),";
        }
        writeToFileValue = writeToFileValue + "\n" + strsleep + "\n";
        File.AppendAllText(path, writeToFileValue);
    }

    /// <summary>
    /// 读取最外层
    /// </summary>
    private void ReadProtocol(Type type, object value, ref string result, bool isList, bool isFirstFloor)
    {
        // Opens a list bracket, with a comma when earlier items exist, and resets isFirst so the
        // list's first element gets no comma.
        if (isList)
        {
            if (isFirst)
                result += "[";
            else
                result += ",[";
            isFirst = true;
        }

        PropertyInfo[] pros = type.GetProperties();

        //将数组类型的存在一个集合中
        HashSet<PropertyInfo> hashList = new HashSet<PropertyInfo>();
        foreach (PropertyInfo pro in pros)
        {
            // Any generic property type is deferred to DrawList, which runs after all scalar
            // properties of this object.
            if (pro.PropertyType.IsGenericType)//是否是数组类型
            {
                hashList.Add(pro);
            }
            else
            {
                // Null values are skipped, writing neither name nor value.
                object obj = pro.GetValue(value, null);
                if (obj == null)
                {
                    continue;
                }

                if (pro.PropertyType == typeof(string))
                {
                    SetString(ref result, pro.Name, "\"" + obj.ToString() + "\"", isList);
                }
                else if (pro.PropertyType == typeof(int))
                {
                    SetString(ref result, pro.Name, obj.ToString(), isList);
                }
                else if (pro.PropertyType == typeof(long))
                {
                    SetString(ref result, pro.Name, obj.ToString(), isList);
                }
                else if (pro.PropertyType == typeof(bool))
                {
                    if ((bool)obj)
                    {
                        SetString(ref result, pro.Name, "true", isList);
                    }
                    else
                    {
                        SetString(ref result, pro.Name, "false", isList);
                    }
                }
                else if (pro.PropertyType.IsClass)
                {
                    // Nested class properties are flattened into the same field list without
                    // braces, e.g. an inner object with x = 1 adds ",x = 1" at this level.
                    ReadProtocol(pro.PropertyType, obj, ref result, false, isFirstFloor);
                }
                else
                {
                    // Other value types, such as float or enums, are logged and left out.
                    Debug.LogError("这是什么类型 = " + pro.PropertyType.Name);
                }
            }
        }

        foreach (PropertyInfo pro in hashList)
        {
            DrawList(pro, value, ref result, isFirstFloor);
        }

        if (isList)
        {
            result += "]";
        }
    }

    /// <summary>
    /// 设置字符串
    /// </summary>
    private void SetString(ref string result, string name, string value, bool isList)
    {
        // Example: fields a=1 and b=2 give "a = 1,b = 2"; inside a list only values are written,
        // giving "1,2".
        if (isFirst)
        {
            if (isList)
                result += value;
            else
                result += (name + " = " + value);
            isFirst = false;
        }
        else
        {
            if (isList)
                result += ("," + value);
            else
                result += ("," + name + " = " + value);
        }
    }

    public string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop) + "/15min";
    public bool isOne = true;
    /// <summary>
    /// 第一位
    /// </summary>
    private bool isFirst = true;

    private float time = 0;

    /// <summary>
    /// 第一层
    /// </summary>
    private bool firstFloor = true;

    private Dictionary<short, double> _timeDic = new Dictionary<short, double>();

    #region 写入文件
    /// <summary>
    /// 写文件
    /// </summary>
    /// <param name='intSize'>
    /// int size
    /// </param>
    /// <param name='strFileName'>
    /// String file name
    /// </param>
    public void WriteFile(byte[] bytes, int intSize, string strFileName)
    {
        long lngStartPoint = 0;
        Debug.LogWarning(strFileName);

        //if file exists,we will add data at the end		
        System.IO.FileStream oFileStream;
        // Existing files are opened and positioned at their end, so bytes are appended; missing
        // files are created.
        if (System.IO.File.Exists(strFileName))
        {
            oFileStream = System.IO.File.OpenWrite(strFileName);
            lngStartPoint = oFileStream.Length;
            oFileStream.Seek(lngStartPoint, System.IO.SeekOrigin.Current);
        }
        else
        {  //if file does not exists,we create a new one
            oFileStream = new System.IO.FileStream(strFileName, System.IO.FileMode.Create);
            lngStartPoint = 0;
        }

        try
        {
            // A size of 0 or less writes nothing, but the file is still created or opened and then
            // closed.
            if (intSize > 0)
            {
                oFileStream.Write(bytes, 0, intSize);
            }
            //ok,we finish the process,and close it.
            oFileStream.Close();
        }
        catch (System.Exception)
        {
            //if there are some errors in the processing,we also need to close it
            oFileStream.Close();
            Debug.LogError("处理失败");
        }
    }
    #endregion
}
