/*
 * Plays a screen-flash transition over the UI. The constructor builds a hidden panel at depth -1
 * with a texture widget sized to the UI. Play attaches a CameraShot to the given camera and waits
 * for its next rendered frame. It then puts that frame on the widget and fades the alpha from 1 to
 * 0 over duration. When the fade ends, the texture is destroyed, the panel is hidden and onEnd
 * runs.
 */
using UnityEngine;
using System;

public class CameraShotEase : Singleton<CameraShotEase> {

    private UIPanel screenPanel;

    private UITexture screenUT;

    private TweenAlpha shotTween;

    public CameraShotEase() {
        screenPanel = NGUITools.AddChild<UIPanel>(GameUITools.ui.gameObject);
        screenPanel.name = "SceneScreenPanel";
        screenPanel.depth = -1;
        screenPanel.gameObject.SetActive(false);

        screenUT = NGUITools.AddWidget<UITexture>(screenPanel.gameObject);
        screenUT.transform.localPosition = new Vector3(0f, 0.5f, 0f);
        // Rounding up keeps the widget at least as large as the UI area.
        screenUT.SetDimensions(Mathf.CeilToInt(GameUITools.uiWidth), Mathf.CeilToInt(GameUITools.uiHeight));
        screenUT.shader = ShaderConst.Find("Unlit/Model Transparent Colored");
    }

    public void Play(Camera camera, float duration, Action onStart = null, Action onEnd = null) {
        // A fade that is still running is finished at once by calling its handler. This frees its
        // texture, hides the panel and calls its onEnd before the new capture begins.
        if (shotTween != null && shotTween.enabled) {
            shotTween.onFinished[0].Execute();
            shotTween.enabled = false;
        }
        screenPanel.gameObject.SetActive(true);
        CameraShot shot = camera.gameObject.AddComponent<CameraShot>();
        shot.Apply((texture) => {
            if (onStart != null) {
                onStart();
            }
            UnityEngine.Object.Destroy(shot);
            // Destroys any texture still on the widget before the new frame replaces it.
            DestroyUtil.Destroy(screenUT.mainTexture);
            screenUT.mainTexture = texture;
            screenUT.alpha = 1f;
            shotTween = TweenAlpha.Begin(screenUT.gameObject, duration, 0f);
            shotTween.SetOnFinished(() => {
                // The texture is detached from the widget before it is destroyed. Clearing
                // onFinished keeps the next Play from running this handler again.
                Texture tmp = screenUT.mainTexture;
                screenUT.mainTexture = null;
                DestroyUtil.Destroy(tmp);
                screenPanel.gameObject.SetActive(false);
                shotTween.onFinished.Clear();
                shotTween.enabled = false;
                if (onEnd != null) {
                    onEnd();
                }
            });
        });
    }
}
