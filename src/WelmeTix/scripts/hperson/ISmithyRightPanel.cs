/*
 * A smithy right panel that is given other models and an item, and shown or hidden.
 */
using Interface.Base;
using System.Collections.Generic;

interface ISmithyRightPanel
{
    void InjectOtherModelsSelf(List<IModel> modelsI);
    void ActItem(ItemData itemData);
    void SetActive(bool isActive);
}
