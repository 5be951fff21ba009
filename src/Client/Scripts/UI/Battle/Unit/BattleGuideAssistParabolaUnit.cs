/*
 * Draws a dotted throw-arc guide. Awake builds a pool of 15 sprite points once. Each frame, Update
 * places the first maxNum points along a projectile path from this object's position, using xVecs
 * and yVecs as the launch velocity, and shrinks and turns them along the curve.
 * CaculateAssistDistance repeats the same arithmetic without moving any point and reports the end
 * point's distance and side. StartTurnPointsAlpha starts a 0.3 s timer task that walks a bright
 * highlight along the active points, Reset hides the guide and calls StopTimer, and StopTimer
 * cancels the task.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattleGuideAssistParabolaUnit :MonoBehaviour
{
	List<GameObject> pointsList = new List<GameObject>();
	List<UISprite> pointSpList = new List<UISprite>();
	
	public float xVecs = 0f;//当物体放置于 水平位置 45度角位置时，物体的水平方向的速度(坐标系算一个单位)
	public float yVecs = 0f;//当物体放置于 水平位置 45度角位置时，物体的垂直方向的速度(坐标系算一个单位)
	/// <summary>
	/// Pool size: Awake creates the original point plus endNum - 1 clones.
	/// </summary>
	int endNum = 15;
	public int beginNum = 6;
	public float endTime = 1.5f;
	public float deltaNum = 1f;
	private GameObject original;
	public int maxNum;
	int currentLightNum = 0;
	private int timeHandler = -1;

	public bool isRightDirection { get; set; }

	public Vector3 lastPointPos { get; set; }

	void Awake()
	{
		original =new GameObject("original");
		UISprite sprite = original.AddComponent<UISprite>();
		UIAtlas refAtlas = Manager.Instance.resourceManager.GetUIAtlasRes("GuideViewAtlas");
		sprite.atlas = refAtlas;
		sprite.spriteName = "panle_guidaozhiyin";
		sprite.MakePixelPerfect();
		original.transform.parent = transform;
		pointsList.Add(original);
		pointSpList.Add(sprite);
		int needNum = endNum - 1;
		for (int i = 0; i < needNum; i++)
		{
			GameObject goClone = ((GameObject)Instantiate(original));
			goClone.transform.parent = transform;
			goClone.name = "original" + i;
			pointsList.Add(goClone);
			pointSpList.Add(goClone.GetComponent<UISprite>());
		}

		// Every point starts at alpha 0.4, the same dim level the highlight timer gives to unlit
		// points.
		for (int i = 0; i < needNum + 1; i++)
		{
			pointSpList[i].alpha = 0.4f;
		}
		Reset();

	}

	public float CaculateAssistDistance()
	{
		//将抛物线做成一个数学函数，就能实现自由的轨迹，但在这里需要传入初始时的合速度
		//x = V应该*t
		//y = V应该加垂直速度分量 *t + 1/2g*tt
		float xVecsreal = xVecs;
		float yVecsreal = yVecs;
		float per = 0.1f;
		float deltaTime = 0f;
		float deltaScale = 1f;
		float deltaScaleScale = 0.05f;
		float minScaleScale = 0.25f;
		float vecs = Mathf.Sqrt(Mathf.Pow(xVecsreal, 2) + Mathf.Pow(yVecsreal, 2));

		// The point count grows with launch speed. With beginNum 6, deltaNum 1 and speed 5, maxNum
		// is 11, and it is capped at the pool size.
		maxNum = (int)(beginNum + deltaNum * vecs);
		if (maxNum > pointsList.Count) maxNum = pointsList.Count;
		// per spreads endTime across the points, and deltaScaleScale takes the scale from 1 down
		// toward 0.25 over maxNum steps.
		per = endTime / maxNum;
		deltaScaleScale = (deltaScale - minScaleScale) / maxNum;
		// The arc is evaluated at time per * (maxNum - 1). For example, maxNum 10 and endTime 1.5
		// give per 0.15 and time 1.35.
		deltaTime = per * (maxNum - 1);
		//每点之间的间距

		Vector3 targetVector = this.transform.position +
							  new Vector3(xVecsreal * deltaTime,
							  yVecsreal * deltaTime + -4.905f * Mathf.Pow(deltaTime, 2), 0);

		// The vertical term is vy*t - 4.905*t², which is half of 9.81 times t squared. The result
		// is true when the end point lies right of the start.
		isRightDirection = targetVector.x > this.transform.position.x;
		lastPointPos = targetVector;

		float dist = DistHelper.Distance3D(this.transform.position, targetVector);
		return dist;

	}	

	void Update()
	{
		float xVecsreal = xVecs;
		float yVecsreal = yVecs;
		float per = 0.1f;
		float deltaTime = 0f;
		float deltaScale = 1f;
		float deltaScaleScale = 0.05f;
		float minScaleScale = 0.25f;
		float vecs = Mathf.Sqrt(Mathf.Pow(xVecsreal, 2) + Mathf.Pow(yVecsreal, 2));

		maxNum = (int)(beginNum + deltaNum * vecs);
		if (maxNum > pointsList.Count) maxNum = pointsList.Count;
		per = endTime / maxNum;
		deltaScaleScale = (deltaScale - minScaleScale) / maxNum;
		//每点之间的间距
		for (int i = pointsList.Count, j = 0; j < i; j++)
		{
			// Point j is placed at time per*(j+1), so the last active point lands at endTime.
			// Points past maxNum are hidden but are still rotated.
			if (j < maxNum)
			{
				deltaTime += per;
				pointsList[j].transform.position = this.transform.position +
								new Vector3(xVecsreal * deltaTime,
								yVecsreal * deltaTime + -4.905f * Mathf.Pow(deltaTime, 2), 0);
				pointsList[j].transform.localScale = new Vector3(deltaScale, deltaScale, deltaScale);
				pointsList[j].SetActive(true);

				deltaScale -= deltaScaleScale;
			}
			else
			{
				pointsList[j].SetActive(false);
			}
			float rotateAngle;
			// Each point turns toward its next neighbour, offset by 90 degrees. The last pool
			// point uses its previous neighbour instead.
			if (j < i - 1)
			{
				rotateAngle = GameUITools.Angle2D(
					pointsList[j + 1].gameObject.transform.localPosition,
					pointsList[j].gameObject.transform.localPosition) + 90;
				pointsList[j].gameObject.transform.localRotation =
					Quaternion.Euler(new Vector3(0, 0, rotateAngle));
			}
			else
			{
				rotateAngle = GameUITools.Angle2D(
					pointsList[j].gameObject.transform.localPosition,
					pointsList[j - 1].gameObject.transform.localPosition) + 90;
				pointsList[j].gameObject.transform.localRotation =
					Quaternion.Euler(new Vector3(0, 0, rotateAngle));
			}
		}

		// This read needs maxNum of at least 1.
		lastPointPos = pointsList[maxNum - 1].transform.position;

	}


	public void Reset()
	{
		for (int i = 0; i < pointsList.Count; i++)
		{
			pointsList[i].transform.localPosition = Vector3.zero;
			pointsList[i].SetActive(true);
		}
		// Points return to the local origin before the whole guide is hidden.
		gameObject.SetActive(false);
		currentLightNum = 0;
		StopTimer();
	}

	public void StartTurnPointsAlpha()
	{
		StopTimer();
		// The current index gets alpha 1 and the two points behind it get 0.8 and 0.6. For
		// example, with currentLightNum 3, points 3, 2 and 1 get 1, 0.8 and 0.6.
		timeHandler = TimerUtils.ins.AddTask(0.3f, () =>
		{
			int length = pointsList.Count;
			if (maxNum > length) maxNum = length;
			for (int i = 0; i < maxNum; ++i)
			{
				if (i == currentLightNum)
				{
					if (pointSpList[i] != null)
					{
						pointSpList[i].alpha = 1;
					}
				}
				else if (i == currentLightNum - 1)
				{

					if (pointSpList[i] != null)
					{
						pointSpList[i].alpha = 0.8f;
					}
				}
				else if (i == currentLightNum - 2)
				{
					if (pointSpList[i] != null)
					{
						pointSpList[i].alpha = 0.6f;
					}
				}
				else
				{
					if (pointSpList[i] != null)
					{
						pointSpList[i].alpha = 0.4f;
					}
				}
			}
			currentLightNum++;
			// The index wraps at maxNum - 1, so the head never lights the last active point.
			if (currentLightNum >= maxNum - 1) currentLightNum = 0;

		}, -1);
	}
	public void StopTimer()
	{
		// Only handles above zero are deleted, and timeHandler keeps its old value afterwards.
		if (timeHandler > 0) TimerUtils.ins.DelTask(timeHandler);
	}

}
