/*
 * Draws a trajectory preview as a row of small filled discs laid along a gravity arc from this
 * object's position. Awake builds one disc mesh from a polygon collider's outline, clones it into
 * a fixed pool and hides the object. Each Update reads xVecs and yVecs as the launch velocity,
 * places a speed-dependent number of discs along the arc and parks the rest.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleParabolaUnit : MonoBehaviour
{
    private List<GameObject> pointsList = new List<GameObject>();

    public float xVecs = 0f;
    public float yVecs = 0f;
    private GameObject original;
    private PolygonCollider2D pc2d;
    private int endNum = 15;

    public int beginNum = 6;

    public float endTime = 1.5f;

    public float deltaNum = 1.0f;

    void Awake()
    {
        pc2d = gameObject.AddComponent<PolygonCollider2D>();
        // A 20-sided polygon of size 0.1; the disabled collider only supplies outline points for
        // the mesh.
        pc2d.CreatePrimitive(20, new Vector2(0.1f, 0.1f));
        pc2d.enabled = false;

        original = new GameObject("original");
        original.transform.parent = transform;
        MeshRenderer meshRender = NGUITools.AddMissingComponent<MeshRenderer>(original);
        MeshFilter meshFilter = NGUITools.AddMissingComponent<MeshFilter>(original);
        Material vmat = new Material(ShaderConst.Find("Hidden/Internal-Colored"));
        vmat.hideFlags = HideFlags.HideAndDontSave;
        vmat.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
        vmat.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
        vmat.SetInt("_Cull", (int)UnityEngine.Rendering.CullMode.Off);
        vmat.SetInt("_ZWrite", 0);//off 
        vmat.name = "parabola_material";

        Mesh ourColliderMesh = new Mesh();
        ourColliderMesh.name = "parabola_mesh";
        // Triangle indices let the outline render as a filled disc.
        Triangulator tr = new Triangulator(pc2d.points);
        int[] indices = tr.Triangulate();

        List<int> inum = new List<int>();
        List<Vector3> iv3 = new List<Vector3>();
        for (int j = 0; j < pc2d.points.Length; j++)
        {
            iv3.Add(new Vector3(pc2d.points[j].x, pc2d.points[j].y, 0));
        }
        for (int j = 0; j < indices.Length; j++)
        {
            inum.Add(indices[j]);
        }

        ourColliderMesh.vertices = iv3.ToArray();
        ourColliderMesh.triangles = inum.ToArray();

        meshRender.material = vmat;
        meshFilter.mesh = ourColliderMesh;

        pointsList.Add(original);
        // The pool holds endNum discs in total: the original plus endNum - 1 clones, so 15 by
        // default.
        int i = endNum - 1;
        for (int j = 0; j < i; j++) 
        {
            GameObject copyPoint = Object.Instantiate(original) as GameObject;
            copyPoint.transform.parent = transform;
            pointsList.Add(copyPoint);
        }

        Reset();
    }

    void Update()
    {
        float vecX = xVecs;
        float vecY = yVecs;
        float possTime = 0.1f;
        float minTime = 0f;
        float scale = 1.0f;

        float deltaScale = 0.05f;
        float endScale = 0.25f;

        float vecLength = Mathf.Sqrt(Mathf.Pow(vecX, 2) + Mathf.Pow(vecY, 2));
        // Example: beginNum 6, deltaNum 1 and velocity (3, 4) give length 5 and num 11, while a
        // length of 20 would give 26, capped at 15.
        int num = (int)(beginNum + deltaNum * vecLength);
        if (num > pointsList.Count)
            num = pointsList.Count;

        // Discs are evenly spaced in time so the last one lands at endTime, and they shrink
        // linearly from scale 1 toward 0.25.
        possTime = endTime / num;
        deltaScale = (scale - endScale) / num;


        for (int i = 0; i < pointsList.Count; i++)
        {
            if (i < num)
            {
                minTime += possTime;
                // Height follows vy*t - 4.905*t², which is half of 9.81 m/s²; the first disc sits
                // at t = possTime, not at the origin.
                pointsList[i].transform.position = transform.position + new Vector3(vecX * minTime, vecY * minTime + -4.905f * Mathf.Pow(minTime, 2), 0);
                pointsList[i].transform.localScale = new Vector3(scale, scale, scale);
                scale = scale - deltaScale;
            }
            else
            {
                // Unused discs are stacked on the first disc.
                pointsList[i].transform.localPosition = pointsList[0].transform.localPosition;
            }
            
        }
    }

    /// <summary>
    /// 重置抛物线
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < pointsList.Count; i++)
        {
            pointsList[i].transform.localPosition = Vector3.zero;
        }
        // Awake ends with this call, so the arc starts hidden.
        gameObject.SetActive(false);
    }
}
