/*
 * Sets each field that GetFields returns for the object's runtime type, public or not, to null, so
 * a recycled object drops its references; a null argument does nothing.
 */
using System;
using System.Reflection;


/// <summary>
/// 回收工具
/// </summary>
public sealed class RecycleUtil
{

    /// <summary>
    /// 将对象里的引用设置为空
    /// </summary>
    /// <param name="obj"></param>
    public static void ClearFields(Object obj)
    {
        if (obj == null)
            return;

        System.Type type = obj.GetType();
        System.Reflection.FieldInfo[] fis = type.GetFields(
            BindingFlags.Instance
            | BindingFlags.Public
            | BindingFlags.NonPublic);

        foreach (System.Reflection.FieldInfo fi in fis)
        {
            if (fi != null)
            {
                fi.SetValue(obj, null);
            }
        }
    }

}
