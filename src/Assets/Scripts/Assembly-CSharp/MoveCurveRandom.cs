/*
 * Moves the object each frame along an arc from v1 to v2, then calls the callback with the curve
 * index and deactivates itself. StartCurve sets the endpoints and step, and reset makes the next
 * Update restart from v1.
 */
using System;
using UnityEngine;

public class MoveCurveRandom : MonoBehaviour
{
    public bool reset = true;
    private float totalTime = 0f;
    private float dt = 0.12f;
    private float radio = 0.3f;
    private Vector3 v1 = Vector3.zero;
    private Vector3 v2 = new Vector3(298.96f, 200.98f, 0f);
    private float fMiddlePoint = 0.5f;
    private Action<int> callBack;
    private int curveIndex;

    /// <summary>
    /// Vector2 endpoints become Vector3 with a z of zero. deltaTime is added once per frame and is
    /// not scaled by frame time.
    /// </summary>
    public void StartCurve(bool bEnabled, bool bReset, Vector2 vector1, Vector2 vector2, float curveSide = 1, float deltaTime = 0.08f, Action<int> onFinished = null, int index = 0)
    {
        this.enabled = bEnabled;
        this.reset = bReset;
        this.v1 = vector1;
        this.v2 = vector2;
        this.dt = deltaTime;
        this.callBack = onFinished;
        this.curveIndex = index;
    }

    private void Start()
    {
    }

    private void Update()
    {
        Vector3 localPosition;
        if (this.reset)
        {
            this.reset = false;
            this.totalTime = 0f;
            // The 0.2 pivot factor applies only after a reset. Without a reset, the initial 0.5
            // stays in use.
            this.fMiddlePoint = 0.2f;
            base.transform.localPosition = this.v1;
        }
        // With dt at 0.08, totalTime reaches 1.04 on the thirteenth frame, which ends the curve.
        this.totalTime += this.dt;
        Vector3 vector = (this.v1 + this.v2) * this.fMiddlePoint;
        vector -= new Vector3(0f, this.radio, 0f);
        Vector3 from = this.v1 - vector;
        Vector3 to = this.v2 - vector;
        // Slerping the offsets from the pivot, then adding the pivot back, bends the path around
        // it.
        base.transform.localPosition = Vector3.Slerp(from, to, this.totalTime);
        localPosition = base.transform.localPosition + vector;
        base.transform.localPosition = localPosition;
        if (this.totalTime > 1)
        {
            if (null != this.callBack)
            {
                this.callBack(this.curveIndex);
            }
            this.enabled = false;
            base.gameObject.SetActive(false);
        }
    }
}
