/*
 * Captures one frame of the camera this component sits on into a new RGB24 texture. Apply stores a
 * callback, a texture size and a source pixel rectangle. The next OnPostRender reads those pixels
 * into the texture and hands it to the callback. It then clears the callback so the capture
 * happens once per Apply.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Camera))]
public class CameraShot : MonoBehaviour {

    private Action<Texture2D> callBack;
    private Texture2D texture;
    private Vector2 texSize;
    private Rect camRect;

    public void Apply(Action<Texture2D> callBack, Vector2 size, Rect camRect) {
        this.callBack = callBack;
        this.texSize = size;
        this.camRect = camRect;
    }

    /// <summary>
    /// Adds a fresh component whose wrapped callback destroys that component before passing the
    /// texture on, so the camera is left without it after one capture.
    /// </summary>
    public static void BeginApply(Camera camera, Action<Texture2D> callBack, Vector2 size, Rect camRect) {
        CameraShot cameraShot = camera.gameObject.AddComponent<CameraShot>();
        cameraShot.Apply((tex) => {
            Destroy(cameraShot);
            callBack(tex);
        }, size, camRect);
    }

    /// <summary>
    /// Captures the whole camera output at the camera's pixel size.
    /// </summary>
    public void Apply(Action<Texture2D> callBack) {
        this.callBack = callBack;
        this.texSize = new Vector2(camera.pixelWidth, camera.pixelHeight);
        this.camRect = new Rect(0, 0, camera.pixelWidth, camera.pixelHeight);
    }

    void OnPostRender() {
        // Nothing happens until Apply has set a callback.
        if (callBack != null && texture == null) {

            texture = new Texture2D((int)texSize.x, (int)texSize.y, TextureFormat.RGB24, false);
            texture.ReadPixels(camRect, 0, 0);
            texture.Apply();
            callBack(texture);
            callBack = null;
            // Dropping the reference leaves the texture solely with the callback's receiver.
            texture = null;
        }
    }
}
