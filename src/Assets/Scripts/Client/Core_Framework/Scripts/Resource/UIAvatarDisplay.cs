/*
 * Shows animated avatar models inside NGUI widgets in one of two ways: an off-screen camera
 * renders the model into a render texture shown on a UITexture, or the model is parented and
 * scaled directly under a UI GameObject. Both Show overloads ask the resource manager for a
 * character container and finish setup in its callback, then record the result in a map keyed by
 * the texture or holder. The matching Destroy overload looks that entry up, disposes the view and
 * hands the container back. Destroy uses the manager stored by Setup, so Setup must run before any
 * avatar is torn down; Show uses Manager.Instance instead.
 */
using System;
using System.Collections.Generic;
using Utils;
using UnityEngine;


public class UIAvatarDisplay : Singleton<UIAvatarDisplay>
{
    /// <summary>
    /// Kept from the first Setup call only; later calls leave it unchanged.
    /// </summary>
    private Manager manager;
    /// <summary>
    /// Z position for the next texture camera; each one is placed 5 units beyond the previous (0,
    /// 5, 10…), a step larger than the 4.5 far clip distance.
    /// </summary>
    private float zPos = 0f;

    public void Setup(Manager manager)
    {
        if (this.manager == null)
        {
            this.manager = manager;
        }
    }

    public class AvatarDisplayInfo
    {
        public GameObject holder;
        public GameObject cameraGO;
        public GameObject container;
        public AnimateAvatarInfo info;
        public AvatarView view;
    }
    /// <summary>
    /// Keys are either a UITexture or a holder GameObject; a later Show on the same key replaces
    /// its entry.
    /// </summary>
    private Dictionary<object, AvatarDisplayInfo> map = new Dictionary<object, AvatarDisplayInfo>();

    public AvatarDisplayInfo Show(
        UITexture targetTexture, Vector3 pos, Vector3 rotation, AnimateAvatarInfo info = null,bool isToRotateWhenDrag = true)
    {

        if (info == null) info = new AnimateAvatarInfo();

        AvatarDisplayInfo displayInfo = new AvatarDisplayInfo();
        displayInfo.info = info;

        // The returned displayInfo gets its camera, container and view only when this callback
        // runs, so callers may hold it before those fields are set.
        Manager.Instance.resourceManager.GetCharacterContainer3D(container =>
        {
            GameObject avatarCameraGO = new GameObject();
            UnityEngine.Object.DontDestroyOnLoad(avatarCameraGO);
            avatarCameraGO.name = "UIAvatarCamera";
            // Cameras sit at height 1000, with only z varying between them.
            avatarCameraGO.transform.position = new Vector3(0, 1000, zPos);
            zPos += 5;
            avatarCameraGO.layer = 10;
            Camera avatarCamera = avatarCameraGO.AddComponent<Camera>();
            avatarCamera.depth = 5;
            avatarCamera.clearFlags = CameraClearFlags.SolidColor;
            avatarCamera.backgroundColor = Color.clear;

            avatarCamera.nearClipPlane = 0.3f;
            avatarCamera.farClipPlane = 4.5f;
            // Aspect follows the widget size, e.g. a 200 by 100 texture gives 2.
            avatarCamera.aspect = ((float)targetTexture.width) / targetTexture.height;
            // Renders layer 0 only, which is why the model is moved to layer 0 below; the camera
            // object itself is on layer 10.
            int cullingMask = (1 << 0);
            avatarCamera.cullingMask = cullingMask;

            container.SetActive(true);
            container.name = "avatar_model";
            // The container's Rigidbody2D is removed before it is used as a display model.
            UnityEngine.Object.Destroy(container.GetComponent<Rigidbody2D>());
            container.transform.parent = avatarCameraGO.transform;
            container.transform.localPosition = pos;
            container.transform.localEulerAngles = rotation;
            SetModelLayerRecursively(container, 0);
            AvatarView view = new AvatarView();
            view.Setup(info, container);
            view.Play("CommonState.idle");
            // Sized to the widget; Destroy(UITexture) releases it through the camera's
            // targetTexture.
            RenderTexture renderTexture = RenderTextureUtil.GetLimitedRenderTexture(targetTexture.width, targetTexture.height);
            avatarCamera.targetTexture = renderTexture;
            // The camera clears to transparent, so the widget uses a premultiplied-alpha shader to
            // show the result.
            targetTexture.shader = Shader.Find("Unlit/Model Premultiplied Colored");
            targetTexture.mainTexture = renderTexture;
            displayInfo.cameraGO = avatarCameraGO;
            displayInfo.container = container;
            displayInfo.info = info;
            displayInfo.view = view;
            map[targetTexture] = displayInfo;
            if (targetTexture != null && targetTexture.gameObject != null && isToRotateWhenDrag)
            {
                NGUITools.AddMissingComponent<BoxCollider>(targetTexture.gameObject).size = new Vector2(targetTexture.width, targetTexture.height);
                NGUITools.AddMissingComponent<UIButtonScaleCustom>(targetTexture.gameObject).enabled = false;
                // Horizontal drag turns the model about its y axis: a drag of 10 pixels to the
                // right subtracts 10 degrees.
                UIEventListener.Get(targetTexture.gameObject).onDrag = (GameObject ob, Vector2 delta) =>
                {
                    if (container != null)
                    {
                        container.transform.localEulerAngles = new Vector3(container.transform.localEulerAngles.x,
                            container.transform.localEulerAngles.y - delta.x, container.transform.localEulerAngles.z);
                    }
                };
            }
        });

        return displayInfo;
    }

    public AvatarDisplayInfo Show(
       GameObject holder, Vector3 pos, Vector3 rotation, AnimateAvatarInfo info = null, bool isToRotateWhenDrag = true, float avatarScale = 1f)
    {
        if (holder == null) return null;

        // Removes any avatar already registered for this holder before building a new one.
        Destroy(holder);

        if (info == null) info = new AnimateAvatarInfo();

        AvatarDisplayInfo displayInfo = new AvatarDisplayInfo();
        displayInfo.info = info;

        // Both the avatar info and every model transform use layer 8 on this path.
        info.Layer = 8;

        // With avatarScale 0.5 the container scale is 160 on each axis; ScaleRatio also multiplies
        // that by the holder's world scale.
        float scaleRate = 320f * avatarScale;
        info.ScaleRatio = scaleRate * holder.transform.lossyScale;
        Manager.Instance.resourceManager.GetCharacterContainer3D(container =>
        {
            container.SetActive(true);
            container.name = "avatar_model";
            UnityEngine.Object.Destroy(container.GetComponent<Rigidbody2D>());
            container.transform.parent = holder.transform;
            container.transform.localScale = new Vector3(scaleRate, scaleRate, scaleRate);
            container.transform.localPosition = pos;
            container.transform.localEulerAngles = rotation;
            SetModelLayerRecursively(container, 8);
            AvatarView view = new AvatarView();
            view.Setup(info, container);
            view.Play("CommonState.idle");

            displayInfo.holder = holder;
            displayInfo.container = container;
            displayInfo.info = info;
            displayInfo.view = view;
            map[holder] = displayInfo;
            if (holder != null && holder.gameObject != null && isToRotateWhenDrag)
            {
                // The collider matches the holder's UIWidget size, adding a UIWidget if the holder
                // has none.
                NGUITools.AddMissingComponent<BoxCollider>(holder.gameObject).size = new Vector2(
                    NGUITools.AddMissingComponent<UIWidget>(holder).width, NGUITools.AddMissingComponent<UIWidget>(holder).height);
                NGUITools.AddMissingComponent<UIButtonScaleCustom>(holder.gameObject).enabled = false;
                UIEventListener.Get(holder.gameObject).onDrag = (GameObject ob, Vector2 delta) =>
                {
                    if (container != null)
                    {
                        container.transform.localEulerAngles = new Vector3(container.transform.localEulerAngles.x,
                            container.transform.localEulerAngles.y - delta.x, container.transform.localEulerAngles.z);
                    }
                };
            }
        });

        return displayInfo;
    }

    /// <summary>
    /// Passing true includes inactive children, so hidden parts get the layer too.
    /// </summary>
    public static void SetModelLayerRecursively(GameObject go, int layer)
    {
        Transform[] transforms = go.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < transforms.Length; ++i)
        {
            Transform t = transforms[i];
            t.gameObject.layer = layer;
        }
    }

    /// <summary>
    /// Texture path teardown: dispose the view, release the render texture, return the container,
    /// clear the widget and destroy the camera object.
    /// </summary>
    public void Destroy(UITexture target)
    {
        if (target == null) return;
        AvatarDisplayInfo info;
        if (!map.TryGetValue(target, out info)) return;
        if (info.view != null) info.view.Dispose();
        // Texture entries always carry a camera object, so it is read without a null check here.
        RenderTextureUtil.ReleaseRenderTexture(info.cameraGO.GetComponent<Camera>().targetTexture);

        manager.resourceManager.ReturnCharacterContainer3D(info.container);
        target.mainTexture = null;

        DestroyUtil.Destroy(map[target].cameraGO);
        map.Remove(target);
    }

    public void Destroy(GameObject holder)
    {
        if (holder == null) return;
        AvatarDisplayInfo info;
        if (!map.TryGetValue(holder, out info)) return;
        if (info.view != null) info.view.Dispose();
        if (info.cameraGO != null)
            RenderTextureUtil.ReleaseRenderTexture(info.cameraGO.GetComponent<Camera>().targetTexture);

        if (info.container != null)
        {
            // Holder entries have no camera; the container is detached from the holder before it
            // is returned.
            info.container.transform.parent = null;
            manager.resourceManager.ReturnCharacterContainer3D(info.container);
        }


        map.Remove(holder);
    }

    public void DestroyAll()
    {
        // Keys are copied first because Destroy removes entries while looping; only UITexture
        // entries are destroyed, holder entries remain.
        foreach (object key in new List<object>(map.Keys))
        {
            UITexture target = key as UITexture;
            if (target != null) Destroy(target);
        }
    }
}
