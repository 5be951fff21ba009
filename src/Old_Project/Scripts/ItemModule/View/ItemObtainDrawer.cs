/*
 * Fills the obtain-ways section with up to three slots, way1 to way3. The item's obtainment field
 * is parsed into rows whose first value is a system id. Each row with a known SystemOpenTemplate
 * shows that system's name and icon. Clicking the icon opens the system with the row's remaining
 * numbers and the item as settings. When it opens, EVENT_CLOSE_ITEM_OBTAIN_PANEL is sent through
 * the injected ItemModel.
 */
using Interface.Base;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 获取途径的Drawer, 不论是物品还是服装 
/// </summary>
class ItemObtainDrawer : ItemDrawer
{
    private ItemModel mItemModel;

    public override void InjectOtherModels(List<IModel> modelsI)
    {
        mItemModel = modelsI[0] as ItemModel;
    }

    public override void Draw(GameObject root, ItemData itemData, ref Dictionary<string, Object> objectDic)
    {
        base.Draw(root, itemData, ref objectDic);

        // 获取物品获取的物体
        var titleTran = GetObject<Transform>("ObtainPart");
        GameObject panelGo = titleTran.gameObject;

        mGameRoot = panelGo;


        List<GameObject> wayGos = new List<GameObject>();
        // All three slots are hidden first, so a slot keeps no entry from an earlier item.
        for (int i = 1; i <= 3; i++)
        {
            var rGo = GetObject<Transform>("way" + i).gameObject; 
            wayGos.Add(rGo);
            rGo.SetActive(false);
        }

        if (string.IsNullOrEmpty(itemData.obtainment))
            return;

        var wayStrs = TemplateUtil.ParseFieldTo2DList(itemData.obtainment);
        // Rows past the third are ignored; a row without a template leaves its slot hidden, and
        // later rows still use their own slot index.
        for (int i = 0; i < wayStrs.Count && i < wayGos.Count; i++)
        {
            // int.Parse throws on a non-numeric id.
            int templateId = int.Parse(wayStrs[i][0]);
            var template = TemplateManager.inst.GetTemplate<SystemOpenTemplate>(templateId);

            if (template != null)
            {
                wayGos[i].SetActive(true);
                var des = GetObject<UILabel>("way" + (i + 1) + "/name");
                des.text = template.system_name;
                var icon = GetObject<UISprite>("way" + (i + 1) + "/icon");
                icon.atlas = null;
                icon.atlasName = "SystemIconAtlas";

                IconUtils.LoadIcon(icon, template.icon);

                var index = i;
                UIEventListener.Get(icon.gameObject).onClick = (go) =>
                {
                    var line = wayStrs[index];
                    List<object> settings = new List<object>();
                    // Settings begin at the row's second value; for example, a row 12,3,5 opens
                    // system 12 with settings 3, 5 and then the item.
                    for (int j = 1; j < line.Length; j++)
                    {
                        settings.Add(int.Parse(line[j]));
                    }
                    if (itemData != null)
                    {
                        settings.Add(itemData as object);
                    }

                    if (SystemOpenModule.SystemOpenModel.OpenSystemDirectly((SystemOpenModule.SystemOpenID)int.Parse(line[0]), settings.ToArray()))
                    {
                        if (mItemModel != null)
                        {
                            mItemModel.DispatchEvent(new CustomEvent("EVENT_CLOSE_ITEM_OBTAIN_PANEL", null));
                        }
                    }
                };
            }
        }
    }
}
