/*
 * Base behaviour that lets subclasses look up a named child under this GameObject, as a component
 * or as the child GameObject (null when absent).
 */
using UnityEngine;

public class BaseFindView : MonoBehaviour
{
    protected T Find<T>(string path) where T : Component
    {
        return GameUITools.FindChild<T>(gameObject, path);
    }

    protected GameObject Find(string path)
    {
        Transform t = GameUITools.FindChild<Transform>(gameObject, path);
        if (t != null)
            return t.gameObject;
        return null;
    }
}
