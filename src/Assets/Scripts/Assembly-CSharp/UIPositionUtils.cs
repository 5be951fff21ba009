/*
 * Converts from's local position into the local space of to's parent by way of a temporary
 * GameObject.
 */
using UnityEngine;

public class UIPositionUtils {
    public static Vector3 GetLocalPosision(GameObject from, GameObject to) {
        GameObject instance = new GameObject();
        instance.transform.parent = from.transform.parent;
        instance.transform.localPosition = from.transform.localPosition;
        // Setting parent keeps the world position, so the local position is now expressed in the
        // space of to's parent.
        instance.transform.parent = to.transform.parent;
        Vector3 v = instance.transform.localPosition;
        GameUITools.Destroy(instance);
        return v;
    }
}
