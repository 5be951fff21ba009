/*
 * Draws an aiming guide as a fixed pool of dot sprites placed along a gravity arc that starts at
 * this object's position, using xVecs and yVecs as the launch velocity. Awake builds the pool and
 * then hides the object through Reset. Each Update decides how many dots to show, places and
 * shrinks them, and compares the arc with the one held by assistPbbu. When the two arcs match
 * closely enough, the dots use one sprite and guideModel.guideAllowShot becomes true; otherwise
 * they switch to warning sprites and the flag becomes false. assistPbbu and guideModel must be
 * assigned before the object is activated, because Update reads both every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleGuideRealParabolaUnit : MonoBehaviour
{
    private List<GameObject> pointsList = new List<GameObject>();
    private List<UISprite> pointSpList = new List<UISprite>();

    public float xVecs = 0f;
    public float yVecs = 0f;
    private GameObject original;

    /// <summary>
    /// Size of the dot pool: Awake creates the first dot plus endNum - 1 copies, so the visible
    /// count is capped at 15.
    /// </summary>
    private int endNum = 15;

    public int beginNum = 6;

    public float endTime = 1.5f;

    /// <summary>
    /// Dots added per unit of launch speed, on top of beginNum.
    /// </summary>
    public float deltaNum = 1.0f;
    public int maxNum = 0;

    /// <summary>
    /// 判断这一发大炮是否在同一个行动线路上的距离系数
    /// </summary>
    public float DistanceJudget;

    public float VecsJudge
    {
        get;
        set;
    }

    public GuideModel guideModel
    {
        get;
        set;
    }

    public float assistDistance
    {
        get;
        set;
    }

    public bool assistRightDirection
    {
        get;
        set;
    }

    public Vector3 assistLastPos
    {
        get;
        set;
    }

    public BattleGuideAssistParabolaUnit assistPbbu
    {
        get;
        set;
    }

    void Awake()
    {
        original = new GameObject("original");
        UISprite usp = original.AddComponent<UISprite>();
        UIAtlas atlas = Manager.Instance.resourceManager.GetUIAtlasRes("GuideViewAtlas");
        usp.atlas = atlas;
        usp.spriteName = "panle_yindaolv";
        usp.MakePixelPerfect();

        original.transform.parent = transform;
        pointsList.Add(original);
        pointSpList.Add(usp);

        int i = endNum - 1;
        for (int j = 0; j < i; j++)
        {
            GameObject copyPoint = Object.Instantiate(original) as GameObject;
            copyPoint.transform.parent = transform;
            pointsList.Add(copyPoint);
            copyPoint.name = "original" + j;
            pointSpList.Add(copyPoint.GetComponent<UISprite>());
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
        // For xVecs 3 and yVecs 4 the speed is 5, which gives 6 + 1 * 5 = 11 dots with the default
        // fields.
        maxNum = (int)(beginNum + deltaNum * vecLength);
        if (maxNum > pointsList.Count)
            maxNum = pointsList.Count;

        // The arc always spans endTime seconds however many dots there are. With 11 dots each step
        // is about 0.136 s and each dot is about 0.068 smaller than the one before, so the last
        // dot ends near scale 0.32.
        possTime = endTime / maxNum;
        deltaScale = (scale - endScale) / maxNum;

        for (int i = 0; i < pointsList.Count; i++)
        {
            if (i < maxNum)
            {
                pointsList[i].SetActive(true);
                minTime += possTime;
                // -4.905 is half of 9.81, so this is the projectile position at time minTime, the
                // same path BattleLauncherUnit follows when there is no wind.
                pointsList[i].transform.position = transform.position + new Vector3(vecX * minTime, vecY * minTime + -4.905f * Mathf.Pow(minTime, 2), 0);
                pointsList[i].transform.localScale = new Vector3(scale, scale, scale);
                scale = scale - deltaScale;
            }
            else
            {
                pointsList[i].SetActive(false);
            }

        }

        //判断是否更改了颜色
        Vector3 lastPos = pointsList[maxNum-1].transform.position;
        //判断是否在同一直线上
        bool thisRightDirection = (lastPos.x > transform.position.x);
        float thisDistance = DistHelper.Distance3D(lastPos, assistPbbu.lastPointPos);
        // Counts as the same shot when both arcs end on the same side of their origin, have the
        // same dot count, and have last dots closer together than DistanceJudget.
        bool samePointPoss = (thisRightDirection == assistRightDirection) && (maxNum == assistPbbu.maxNum)
            && (thisDistance < DistanceJudget);

        float vecJudge = VecsJudge;
        if ((Mathf.Abs(assistPbbu.xVecs - xVecs) < vecJudge && Mathf.Abs(assistPbbu.yVecs - yVecs) < vecJudge) || samePointPoss)
        {
            for (int i = 0; i < maxNum; i++)
            {
                pointSpList[i].spriteName = "panle_yindaolv";
            }
            //可发射
            guideModel.guideAllowShot = true;
        }
        else
        {
            for (int i = 0; i < maxNum; i++)
            {
                // In the warning state the third dot gets a different sprite from the other dots.
                if(i==2)
                {
                    pointSpList[i].spriteName = "panle_yindaocha";
                }
                else
                    pointSpList[i].spriteName = "panle_yindaohong";
            }
            //不可发射
            guideModel.guideAllowShot = false;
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
            //显示所有ugui点
            pointsList[i].SetActive(true);
        }
        // Reset leaves the guide hidden until something activates this object again.
        gameObject.SetActive(false);
    }
}
