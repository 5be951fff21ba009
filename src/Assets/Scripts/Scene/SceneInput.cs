/*
 * Turns single-finger touches into role selection events. LateUpdate raycasts from the touch point
 * against layer 12, at most every 0.25 s, and passes the hit PhyxUnitView, or null, to
 * UpdateHoldState. UpdateHoldState tracks the held object and raises onTouchRole and onCancelRole.
 * Lifting the finger raises onClickUpRole and clears the hold. A touch that begins over an NGUI
 * widget is ignored until it ends. Setup(SelfScenePlayer) and useCamera must be set first.
 */
using Interface.Base;
using UnityEngine;

public class SceneInput : MonoBehaviour
{
    private const float Interval = 0.25f;
    private const float Distance = 300f;
    private const float ClickThreshold = 4f;

    private SceneModel sceneModel;
    private SelfScenePlayer self;

    public System.Action<ISceneRole> onTouchRole;
    public System.Action<ISceneRole> onCancelRole;
    public System.Action<ISceneRole> onClickUpRole;
    public System.Action<Vector3> onTouchFloor;

    private float mTick = 0f;
    private bool mStartOnUI = false;
    private IHoldable currentHold;

    private Camera mUseCamera;
    public Camera useCamera
    {
        get { return this.mUseCamera; }
        set { this.mUseCamera = value; }
    }

    public void Setup(SceneModel sceneModel)
    {
        this.sceneModel = sceneModel;
    }

    public void Setup(SelfScenePlayer self)
    {
        this.self = self;
    }

    private void LateUpdate()
    {
        // Without a controllable self player nothing is probed, and the timer is zeroed so the
        // first touch after control returns is handled at once.
        if (self == null || !self.keepControll)
        {
            mTick = 0f;
            return;
        }

        mTick -= Time.deltaTime;

        // Only exactly one touch is handled; with zero or several fingers the hold state stays
        // unchanged.
        if (Input.touchCount == 1) {
            TouchPhase phase = Input.GetTouch(0).phase;
            if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled) {
                mStartOnUI = false;

                if (currentHold is PhyxUnitView) {
                    PhyxUnitView phyxUnit = (PhyxUnitView)currentHold;
                    onClickUpRole(phyxUnit.sceneRole);
                }

                UpdateHoldState(null);
            }
            else if (!mStartOnUI) {
                // Whether the touch started on UI is decided once, at Began, and blocks scene
                // picking for the rest of that touch.
                if (phase == TouchPhase.Began) {
                    UICamera.MouseOrTouch mouse = UICamera.GetTouch(0);
                    mStartOnUI = (mouse.current != null);
                }

                if (mTick <= 0f && !mStartOnUI) {
                    Vector3 hitPoint;
                    Collider hitCollider = TryRayCastHit(Input.mousePosition, 1 << 12, out hitPoint);

                    IHoldable holding = null;
                    IDragable dragable = null;

                    if (hitCollider != null) {
                        if (hitCollider.gameObject.layer == 12) {
                            // A role is only picked up when onTouchRole has a listener; otherwise
                            // holding stays null and any current hold is cancelled.
                            if (onTouchRole != null) {
                                PhyxUnitView phyxUnit = hitCollider.gameObject.GetComponent<PhyxUnitView>();
                                if (phyxUnit != null)
                                {
                                    holding = phyxUnit;
                                    dragable = phyxUnit;
                                }
                            }
                        }
                    }

                    UpdateHoldState(holding);
                    mTick = Interval;
                }
            }
        }
    }

    /// <summary>
    /// Returns the first collider within 300 units along the camera ray through the screen point,
    /// or null with hitPoint left at zero.
    /// </summary>
    private Collider TryRayCastHit(Vector3 screenPosition, int layerMask, out Vector3 hitPoint)
    {
        hitPoint = Vector3.zero;
        Collider retHit = null;

        Ray ray = useCamera.ScreenPointToRay(screenPosition);
        RaycastHit hitInfo;
        if (Physics.Raycast(ray, out hitInfo, Distance, layerMask))
        {
            retHit = hitInfo.collider;
            hitPoint = hitInfo.point;
        }

        return retHit;
    }

    /// <summary>
    /// Null cancels the current hold. A hold-enabled target is adopted when nothing is held,
    /// raising onTouchRole for a PhyxUnitView. It also replaces a different hold, resetting that
    /// hold's holdTicks without any event. A target with holdEnable false is adopted only when
    /// nothing is held, and raises nothing.
    /// </summary>
    private void UpdateHoldState(IHoldable holding)
    {
        if (holding == null)
        {
            if (currentHold != null)
            {
                if (currentHold is PhyxUnitView)
                {
                    PhyxUnitView phyxUnit = (PhyxUnitView)currentHold;
                    onCancelRole(phyxUnit.sceneRole);
                }

                currentHold.holdTicks = 0;
                currentHold = null;
            }
        }
        else if (holding.holdEnable)
        {
            if (currentHold == null)
            {
                currentHold = holding;
                if (currentHold is PhyxUnitView)
                {
                    PhyxUnitView phyxUnit = (PhyxUnitView)currentHold;
                    onTouchRole(phyxUnit.sceneRole);
                }
            }
            else if (currentHold != holding)
            {
                currentHold.holdTicks = 0;
                currentHold = holding;
            }
        }
        else
        {
            if (currentHold == null)
            {
                currentHold = holding;
            }
        }
    }

    public void Dispose()
    {
        if (self != null)
        {
            self = null;
        }
    }
}
