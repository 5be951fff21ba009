/*
 * Holds the camera's tuning values and builds them from a CameraTemplate, whose integer fields are
 * stored scaled by 1000. A null template yields the built-in defaults.
 */
using UnityEngine;

[System.Serializable]
public class CameraConfig
{
    /// <summary>
    /// Five focus limit points; Parse replaces them with the template's map_limination rows.
    /// </summary>
    public Vector3[] roomCameraFocusArray = new Vector3[] { 
        new Vector3(0, 1.74f, 0),
        new Vector3(-10.8f, 1.74f, 0),
        new Vector3(0, 8.6f, 0),
        new Vector3(0, -5.48f, 0),
        new Vector3(10.8f, 1.74f, 0)
    };       // 地图镜头跟随限制范围
    public const float ORTHOGRAPHIC_Z_OFFSET = -30.0f;  // 正交投影时，距离的修正
    public const float ROTATE_SPEED_ANGLE = 180f;       // 镜头晃动幅度
    public const float DEFAULT_MOVE_SPEED = 6;          // 默认移动速度
    public const float DEFAULT_DISTANCE_SPEED = 6;      // 默认移动速度
    public const float ANGLE_GAP = 0.1f;               // 对角度的模糊化
    public const float DISTANCE_GAP = 0.01f;           // 对距离的模糊化

    public float distance;      // 当前视距
    public float closest;       // 最近距离
    public float farthest;      // 最远距离
    public Vector3 rotation;    // 人物所在点围绕人物坐标系（x : roll 滚，y : pitch 　顿，　z : yaw 摇）
    public Vector3 offset;      // 摄像机不在人物正中心
    public int FOV;             // view angle
    public bool canRotate;      // 允不允许玩家自己调整镜头角度
    public string type;   // 摄像机类型
    public float sensitivity;   // 镜头转动灵敏度

    /// <summary>
    /// distance, closest and farthest all start at 16, which leaves no zoom range; sensitivity
    /// stays 0.
    /// </summary>
    public CameraConfig()
    {
        distance = 16;
        farthest = 16;
        closest = 16;
        rotation = new Vector3(35, 0, 0);
        offset = Vector3.zero;
        FOV = 35;
        canRotate = false;
        type = "none";
    }

    /// <summary>
    /// Divides by 1000f so integer template values become floats, e.g. rotationX 35000 gives 35
    /// degrees; the z rotation is always 0.
    /// </summary>
    public static CameraConfig Parse(CameraTemplate template)
    {
        if (template == null)
        {
            return new CameraConfig();
        }
        Vector3 rotation = new Vector3(template.rotationX / 1000f, template.rotationY / 1000f, 0);

        // map_limination must parse to at least five rows of two numeric cells. Fewer rows throw
        // an index error, and float.Parse throws on non-numeric text and follows the current
        // culture's decimal separator.
        string[,] limitationArray = TemplateUtil.ParseFieldTo2DArray(template.map_limination);
        CameraConfig config = new CameraConfig()
        {
            distance = template.distance / 1000f,
            farthest = template.farthest / 1000f,
            closest = template.closest / 1000f,
            rotation = rotation,
            offset = new Vector3(template.offsetX / 1000f, template.offsetY / 1000f, template.offsetZ / 1000f),
            FOV = template.FOV,
            type = template.type,
            sensitivity = template.sensitivity / 1000f,
        };
        config.roomCameraFocusArray = new Vector3[]{ 
            new Vector3(float.Parse(limitationArray[0,0].ToString()),float.Parse(limitationArray[0,1].ToString()), 0),
            new Vector3(float.Parse(limitationArray[1, 0].ToString()), float.Parse(limitationArray[1, 1].ToString()), 0),
            new Vector3(float.Parse(limitationArray[2, 0].ToString()), float.Parse(limitationArray[2, 1].ToString()), 0),
            new Vector3(float.Parse(limitationArray[3, 0].ToString()), float.Parse(limitationArray[3, 1].ToString()), 0),
            new Vector3(float.Parse(limitationArray[4, 0].ToString()), float.Parse(limitationArray[4, 1].ToString()), 0),
        };

        return config;
    }
}
