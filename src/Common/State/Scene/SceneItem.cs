/*
 * Scene role for a map item. It takes its map id and position from the item's template and its
 * default style from the item's model type and id. Teleport items have the shadow removed that the
 * base constructor created.
 */
using System;

using UE = UnityEngine;

using Interface.Base;

using Sys.Scene;

using VisitValidator = System.Func<SceneRole, System.Object, System.Boolean>;

public class SceneItem
    : SceneRole
{
    private Item mItem;

    private int mIndex;

    public SceneItem(Item item)
        : base(item)
    {
        mapId = item.template.map_id;
        localPosition = SceneUtil.Template2DToVector(item.template.locations);

        SceneItemType itemType = item.itemType;

        switch (itemType)
        {
            case SceneItemType.Teleport:
                { shadowId = 0; break; }
        }
    }

    #region property

    public Item item
    {
        get
        {
            if (mItem == null)
            {
                // Caches the cast of role. If role is not an Item, the field stays null and the
                // cast is retried on each read.
                mItem = role as Item;
            }

            return mItem;
        }
    }

    public override ISceneRoleStyle defaultStyle
    {
        get
        {
            // Builds a new style on each read. The base constructor calls this through role before
            // mItem is cached, which the lazy item getter handles.
            return new SceneRoleStyle((SceneRoleStyleType)item.modelType, item.modelId);
        }
    }

    public int index
    {
        get
        {
            return mIndex;
        }
        set
        {
            mIndex = value;
        }
    }

    #endregion property
}
