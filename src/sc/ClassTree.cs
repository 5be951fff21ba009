// 类名工具, 界面以类名作为viewType
public class ClassTree
{
    /// <summary>
    /// Type.Name drops the namespace, and a generic type gives a name like "List`1".
    /// </summary>
    public static string GetClassName<T>()
    {
        return typeof(T).Name;
    }
}
