/*
 * Box items get the plain context drawer's behavior unchanged, since Draw only calls the base.
 */
using UnityEngine;
using System.Collections.Generic;

class ItemBoxContextDrawer : ItemContextDrawer
{
    private const string PartName = "normal";

    public override void Draw(GameObject root, ItemData itemData, ref Dictionary<string, Object> objectDic)
    {
        base.Draw(root, itemData, ref objectDic);
    }
}
