/*
 * Debug overlay whose static methods let any code post text lines and gizmo shapes into shared
 * static dictionaries, which a YDebugInfo instance in the scene renders. OnGUI shows the title and
 * key/value messages, and OnDrawGizmos draws the stored lines and spheres. Entries are keyed by
 * string, so posting under an existing key replaces the earlier entry instead of adding one. The
 * showMsg and drawGizmos switches are read from PlayerPrefs in Awake, default to on, and are saved
 * on quit.
 */
using UnityEngine;
using System.Collections.Generic;

public class YDebugInfo : MonoBehaviour
{
    public const string TEST_GAMEOBJECT_NAME = " DebugShowInfo ";
    /// <summary>
    /// Static, so values posted before any instance exists, or from any scene, show on whichever
    /// instance is drawing.
    /// </summary>
    protected static Dictionary<string, string> infoDic = new Dictionary<string, string>();
    protected static Dictionary<string, DrawBaseInfo> gizmosDic = new Dictionary<string, DrawBaseInfo>();

    public bool showMsg = true;
    public bool drawGizmos = true;
    public Rect msgRect = new Rect(0f, 0f, 400f, 500f);

    public static string title;
    public static string appendingText = "";

    void Awake()
    {
        // The PlayerPrefs key is the constant with its surrounding spaces followed by the field
        // name, so changing the constant makes earlier saved settings unreachable.
        showMsg = (PlayerPrefs.GetInt(TEST_GAMEOBJECT_NAME + "showMsg", 1) == 1);
        drawGizmos = (PlayerPrefs.GetInt(TEST_GAMEOBJECT_NAME + "drawGizmos", 1) == 1);
    }

    void OnApplicationQuit()
    {
        PlayerPrefs.SetInt(TEST_GAMEOBJECT_NAME + "showMsg", showMsg ? 1 : 0);
        PlayerPrefs.SetInt(TEST_GAMEOBJECT_NAME + "drawGizmos", drawGizmos ? 1 : 0);
    }

    public static void RemoveDraw(string msg)
    {
        gizmosDic.Remove(msg);
    }
    public static void DrawLine(string msg, Vector3 from, Vector3 to, Color color)
    {
        CheckOpen();
        // Assigning through the indexer overwrites a shape already stored under msg, so a caller
        // can move a labelled line every frame without the dictionary growing.
        gizmosDic[msg] = new DrawLineInfo() { drawType = DrawType.line, from = from, to = to, color = color };
    }

    public static void DrawSphere(string msg, Vector3 center, float radius, Color color)
    {
        CheckOpen();
        gizmosDic[msg] = new DrawSphereInfo() { drawType = DrawType.sphere, position = center, radius = radius, color = color };
    }

    public static void ClearDraw()
    {
        gizmosDic.Clear();
    }

    public class DrawBaseInfo
    {
        public DrawType drawType;
        public Color color;
    }

    public class DrawSphereInfo : DrawBaseInfo
    {
        public Vector3 position;
        public float radius;
    }

    public class DrawLineInfo : DrawBaseInfo
    {
        public Vector3 from;
        public Vector3 to;
    }

    public enum DrawType
    {
        line,
        sphere,
    }

    public void OnDrawGizmos()
    {
        if (!drawGizmos)
            return;
        foreach (var keyValue in gizmosDic)
        {
            var info = keyValue.Value;
            // The cast is chosen by drawType, so drawType must match the subclass that was stored,
            // as DrawLine and DrawSphere set it.
            switch (info.drawType)
            {
                case DrawType.line:
                    var lineInfo = info as DrawLineInfo;
                    Gizmos.color = lineInfo.color;
                    Gizmos.DrawLine(lineInfo.from, lineInfo.to);
                    break;
                case DrawType.sphere:
                    var sphreInfo = info as DrawSphereInfo;
                    Gizmos.color = sphreInfo.color;
                    Gizmos.DrawWireSphere(sphreInfo.position, sphreInfo.radius);
                    break;
            }
        }
    }

    public static void CheckOpen()
    {
    }

    public static void Title(string title)
    {
        CheckOpen();
        // The parameter hides the static field, which is why the result is stored through
        // YDebugInfo.title; "Fps" becomes "========= Fps =========".
        title = "========= " + title + " =========";
        YDebugInfo.title = title;
    }

    public static void Msg(object key, object msg)
    {
        CheckOpen();

        // Key and message are stored as their ToString text, so different objects with the same
        // text share one entry.
        infoDic[key.ToString()] = msg.ToString();
    }

    public static void ClearMsg()
    {
        title = "";
        infoDic.Clear();
    }

    /// <summary>
    /// Builds the overlay text: the title line if set, then one "key : value" line per entry. With
    /// title "T" and entry hp=10 it gives the title line "========= T =========" followed by "hp :
    /// 10", each ending in a newline.
    /// </summary>
    public static string GetMsgString()
    {
        string result = "";

        if (!string.IsNullOrEmpty(title))
        {
            result += title + "\n";
        }

        foreach (KeyValuePair<string, string> item in infoDic)
        {
            if (item.Value != null)
                result += item.Key + " : " + item.Value + "\n";
        }

        return result;
    }

    void OnGUI()
    {
        if (!showMsg)
            return;
        string msg = GetMsgString();
        if (!string.IsNullOrEmpty(msg))
        {
            GUI.TextField(msgRect, msg);
        }

        if (!string.IsNullOrEmpty(appendingText))
        {
            // The extra text box is placed at x 400, right beside msgRect at its default position
            // and width.
            GUI.TextField(new Rect(400f, 0f, 400f, 500f), appendingText);
        }
    }
}
