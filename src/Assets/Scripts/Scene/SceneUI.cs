/*
 * Keeps NGUI overlays, such as name labels, placed over scene roles. Every 0.5 s of accumulated
 * time, MakeSceneRoleUI syncs the set of overlays with the roles in SceneModel. Each frame,
 * UpdateSceneRoleUI then moves every loaded overlay over its role, and UpdateDepth reorders them.
 * uiKeys and sceneRoleUIs hold the same ids, and a null value marks an overlay whose prefab is
 * still loading from the pool.
 */
using Interface.Base;
using System.Collections.Generic;
using UnityEngine;
using System;

public class SceneUI : IRenderTick, ITick, IDispose
{
    public const float UpdateInterval = 0.5f;

    private SceneModel sceneModel;
    private SelfScenePlayer self;
    private List<long> uiKeys;
    private Dictionary<long, ISceneRoleUI> sceneRoleUIs;
    private List<ISceneRoleUI> sortList;
    private SceneRoleUIPool roleUIPool;

    private UIPanel roleUIPanel;

    private Camera mUseCamera;
    public Camera useCamera
    {
        get { return this.mUseCamera; }
        set { this.mUseCamera = value; }
    }

    private float updateTick;

    public SceneUI()
    {
        uiKeys = new List<long>();
        sceneRoleUIs = new Dictionary<long, ISceneRoleUI>();
        sortList = new List<ISceneRoleUI>();
        roleUIPool = new SceneRoleUIPool();
        updateTick = 0.0f;
    }

    public void Setup(SceneModel sceneModel)
    {
        this.sceneModel = sceneModel;
    }

    public void Setup(SelfScenePlayer self)
    {
        this.self = self;
    }

    public void Update(int count, float deltaTime)
    {
        // Time beyond 0.5 s is dropped when the tick resets, so a single 0.7 s frame still yields
        // one rebuild.
        if ((updateTick += deltaTime) >= UpdateInterval) {
            updateTick = 0.0f;

            MakeSceneRoleUI();
        }

        UpdateSceneRoleUI();
        UpdateDepth();
    }

    private void MakeSceneRoleUI()
    {
        List<long> sceneRoles = sceneModel.GetIdList();
        // New overlays are requested for each live, unculled, active role with UI enabled that has
        // no entry yet, pending entries included.
        for (int i = sceneRoles.Count - 1; i >= 0; i--) {
            if (sceneRoles[i] == SelfPlayer.inst.id) {
                // 暂时不需要自己的界面
                continue;
            }

            if (!sceneRoleUIs.ContainsKey(sceneRoles[i])) {
                ISceneRole sceneRole = sceneModel.Find<ISceneRole>(sceneRoles[i]);
                bool valid = !sceneRole.expired && !sceneRole.culling && sceneRole.active && sceneRole.uiInfo.active;
                if (valid) {
                    AddSceneRoleUI(sceneRole);
                }
            }
        }

        // Walks backwards because RemoveSceneRoleUI removes from uiKeys; entries still loading
        // (null) are skipped, so they are only dropped once loaded.
        for (int i = uiKeys.Count - 1; i >= 0; i--) {
            if (sceneRoleUIs.ContainsKey(uiKeys[i]) && sceneRoleUIs[uiKeys[i]] != null) {
                ISceneRole sceneRole = sceneRoleUIs[uiKeys[i]].sceneRole;
                bool valid = sceneRole != null && !sceneRole.expired && !sceneRole.culling && sceneRole.active && sceneRole.uiInfo.active;
                if (!valid) {
                    RemoveSceneRoleUI(uiKeys[i]);
                }
            }
        }
    }

    private void UpdateSceneRoleUI()
    {
        Vector2 sp = new Vector2(GameUITools.uiWidth, GameUITools.uiHeight);

        for (int i = uiKeys.Count - 1; i >= 0; i--) {
            long key = uiKeys[i];
            ISceneRoleUI role = sceneRoleUIs[key];
            if (role == null) {
                continue;
            }
            // Anchors at the role's height above its position, maps screen pixels to -0.5..0.5
            // about the center and scales to UI size. For example, pixel (1440, 270) on a
            // 1920x1080 camera gives (0.25, -0.25), which a 1280x720 UI places at (320, -180).
            Vector3 pos = useCamera.WorldToScreenPoint(role.sceneRole.localPosition
                + new Vector3(0, role.sceneRole.phyxUnit.height, 0));
            
            pos.x = pos.x / useCamera.pixelWidth - 0.5f;
            pos.y = pos.y / useCamera.pixelHeight - 0.5f;
            role.gameObject.transform.localPosition = new Vector3(sp.x * pos.x, sp.y * pos.y);
        }
    }

    private void UpdateDepth()
    {
        sortList.Clear();
        sortList.AddRange(sceneRoleUIs.Values);
        sortList.RemoveAll(each => each == null);
        // Overlays sort from highest to lowest y and get depths 1..n, so lower ones get higher
        // depths; beyond 1000 SceneRoleUI overlays the depth setter would throw.
        sortList.Sort(SortByYDepth);
        for (int i = 0, imax = sortList.Count; i < imax; i++) {
            sortList[i].depth = i + 1;
        }
    }

    private void AddSceneRoleUI(ISceneRole sceneRole)
    {
        string viewName = SceneRoleUIRes.GetViewName(sceneRole.role.type);
        if (string.IsNullOrEmpty(viewName))
        {
            return;
        }
        
        long id = sceneRole.role.id;
        uiKeys.Add(id);
        // The null placeholder reserves the id while the pool loads, so later passes don't request
        // a second prefab.
        sceneRoleUIs[id] = null;

        roleUIPool.Get(viewName, delegate(GameObject go) {
            // If the id was removed before loading finished, the prefab goes straight back to the
            // pool.
            if (!sceneRoleUIs.ContainsKey(id)) {
                roleUIPool.Return(viewName, go);
                return;
            }

            // The shared panel is created on the first load, under the UI background, and kept
            // across scene loads.
            if (roleUIPanel == null) {
                roleUIPanel = NGUITools.AddChild<UIPanel>(GameUITools.background.gameObject);
                roleUIPanel.name = "SceneRoleUIPanel";
                roleUIPanel.depth = -200000;
                GameObject.DontDestroyOnLoad(roleUIPanel.gameObject);
            }

            go.transform.parent = roleUIPanel.transform;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);

            ISceneRoleUI ui = NewSceneRoleUI(sceneRole, go);
            if (ui == null) {
                roleUIPool.Return(viewName, go);
                return;
            }

            ui.Setup(sceneRole);
            sceneRoleUIs[id] = ui;
        });
    }

    private ISceneRoleUI NewSceneRoleUI(ISceneRole sceneRole, GameObject go)
    {
        if (sceneRole.role.id == SelfPlayer.inst.id) {

            // 暂时不需要自己的界面
            return null;
        }

        ISceneRoleUI ui = null;
        switch (sceneRole.role.type)
        {
            case RoleType.Player:
                ui = go.AddComponent<ScenePlayerUI>();
                break;
            case RoleType.Item:
                ui = go.AddComponent<SceneItemUI>();
                SceneItem sceneItem = sceneRole as SceneItem;
                if (sceneItem != null && sceneItem.item != null)
                {
                    go.name = "SceneRoleView" + sceneItem.item.template.id;
                }
                break;
            default:
                DebugUtil.LogError(string.Format("不支持的场景角色UI类型: {0}", sceneRole.role.type));
                break;
        }

        return ui;
    }

    private void RemoveSceneRoleUI(long id)
    {
        // A placeholder entry only loses its keys; the pending load callback then finds the id
        // gone and returns its prefab.
        ISceneRoleUI ui = sceneRoleUIs[id];
        if (ui != null)
        {
            RoleType type = ui.sceneRole.role.type;
            ui.Dispose();

            GameObject go = ui.gameObject;
            // Only the UI component is destroyed; the GameObject returns to the pool under the
            // view name for its role type.
            DestroyUtil.Destroy(ui as MonoBehaviour);

            roleUIPool.Return(SceneRoleUIRes.GetViewName(type), go);
        }

        sceneRoleUIs.Remove(id);
        uiKeys.Remove(id);
    }

    private int SortByYDepth(ISceneRoleUI s1, ISceneRoleUI s2)
    {
        if (s1 == s2) return 0;

        return s1.gameObject.transform.localPosition.y < s2.gameObject.transform.localPosition.y ? 1 : -1;
    }

    public void Dispose()
    {
        if (self != null)
        {
            self = null;
        }

        sceneModel = null;
        roleUIPool.Dispose();
        roleUIPool = null;
        if (roleUIPanel != null)
        {
            DestroyUtil.Destroy(roleUIPanel.gameObject);
        }
        roleUIPanel = null;
        sceneRoleUIs = null;
        uiKeys = null;
        sortList = null;
    }
}
