/*
 * Unity component that only holds a list of transforms, editable in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class WidgetMgr : MonoBehaviour
{
    public List<Transform> widgets = new List<Transform>();
}
