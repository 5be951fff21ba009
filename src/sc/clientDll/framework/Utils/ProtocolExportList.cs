/*
 * Appends one list property to result as name = [ ... ]. Strings are quoted, bools written as true
 * or false, and other primitives written by ToString. Any other item is written out through
 * ReadProtocol, and a null list adds nothing.
 */
using System.Collections;
using System.Reflection;

public partial class ProtocolExport
{
    /// <summary>
    /// 读取数组: name = [值,值] 或 name = [[结构],[结构]]
    /// </summary>
    private void DrawList(PropertyInfo pro, object value, ref string result, bool isFirstFloor)
    {
        IList list = pro.GetValue(value, null) as IList;
        if (list == null)
        {
            return;
        }

        SetString(ref result, pro.Name, "[", false);
        isFirst = true;
        foreach (object item in list)
        {
            // bool is tested before IsPrimitive because bool is primitive too, and its ToString
            // would give True or False.
            if (item is string)
            {
                SetString(ref result, pro.Name, "\"" + item + "\"", true);
            }
            else if (item is bool)
            {
                SetString(ref result, pro.Name, (bool)item ? "true" : "false", true);
            }
            else if (item.GetType().IsPrimitive)
            {
                SetString(ref result, pro.Name, item.ToString(), true);
            }
            else
            {
                ReadProtocol(item.GetType(), item, ref result, true, false);
            }
        }
        result += "]";
        isFirst = false;
    }
}
