/*
 * Shows a one-line tip beside the wind indicator in the cup guide. The first call loads the
 * GuideView prefab and clones its desc_root next to the wind object. Later calls show the existing
 * tip again. Clicking either the wind indicator or the tip background hides it.
 */
using UnityEngine;

public class GuideCupWindSystem
{
    private GameObject windGameObject;

    private GameObject descRoot;
    private UILabel descTip;

    public void LoadWindSystemView(GameObject windGo)
    {
        windGameObject = windGo;
        // The view is loaded only while no tip exists. After that, OpenViewResult is called
        // directly with no GameObject, which works because InitUI is skipped.
        if (descRoot == null)
        {
            ViewUtils.LoadView("GuideView", "GuideViewAtlas|GuideViewPhoneAtlas|BattleViewAtlas", OpenViewResult, false, true);
        }
        else
        {
            OpenViewResult();
        }
    }

    private void OpenViewResult(GameObject go = null)
    {
        if (descRoot == null)
        {
            InitUI(go);
        }

        descRoot.SetActive(true);
    }

    void InitUI(GameObject go)
    {
        descRoot = go.transform.Find("desc_root").gameObject;
        // The clone is parented to the wind object's parent, which lets the loaded view itself be
        // hidden at the end.
        descRoot = GameUITools.AddNewChild(windGameObject.transform.parent.gameObject, descRoot);
        descRoot.transform.localPosition = new Vector3(200, -68.5f, 0);
        descTip = descRoot.transform.Find("desc_tip").GetComponent<UILabel>();

        descTip.text = "风会影响导弹的飞行轨迹，风越大影响越大";

        descTip.gameObject.SetActive(true);

        UISprite windSprite = windGameObject.GetComponent<UISprite>();
        // Colliders sized to each sprite make both widgets clickable.
        BoxCollider bBoxCollider = windGameObject.AddMissingComponent<BoxCollider>();
        bBoxCollider.size = new Vector3(windSprite.width, windSprite.height, 1);

        descRoot.transform.Find("desc_bg").gameObject.SetActive(true);
        UISprite descSprite = descRoot.transform.Find("desc_bg/bg").GetComponent<UISprite>();
        BoxCollider descBoxCollider = descSprite.gameObject.AddMissingComponent<BoxCollider>();
        descBoxCollider.size = new Vector3(descSprite.width, descSprite.height, 1);
  
        UIEventListener.Get(windGameObject).onClick = OnWindBtn;
        UIEventListener.Get(descSprite.gameObject).onClick = OnWindBtn;
        go.SetActive(false);
    }

    private void OnWindBtn (GameObject go)
    {
        descRoot.SetActive(false);
    }
}
