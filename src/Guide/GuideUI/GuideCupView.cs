/*
 * Keeps a UI element pinned over a world position by converting it each frame through the battle
 * camera into centred UI coordinates.
 */
using Interface.Base;
using pb;
using UnityEngine;
public class GuideFingerSyncPosScript : MonoBehaviour
{
    public Vector3 pos;

    public void Setup(Vector3 tpos)
    {
        pos = tpos;
    }

    void Update()
    {
        Vector3 screenPos = BattleCamera.inst.WorldToScreenPoint(pos);
        var scaleX = screenPos.x / Screen.width;
        var scaleY = screenPos.y / Screen.height;

        // Example: a screen-centre point gives scale 0.5, so uiWidth*0.5 - uiWidth/2 = 0.
        var uiPosX = GameUITools.uiWidth * scaleX - GameUITools.uiWidth / 2f;
        var uiPosy = GameUITools.uiHeight * scaleY - GameUITools.uiHeight / 2f;

        transform.localPosition = new Vector3(uiPosX, uiPosy);
    }
}
