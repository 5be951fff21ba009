/*
 * Base view that takes a shared list of models and keeps typed references to the first five, cast
 * by position, for derived cloth views.
 */
using Interface.Base;
using System.Collections.Generic;
using UnityEngine;

public class ClothBaseInjectView : BaseFindView
{
    protected List<IModel> mModels;
    protected ClothModel mClothModel;
    protected BagModel mBagModel;
    protected MainRoleModel mMainRoleModel;
    protected SmithyModel mSmithyModel;
    protected SceneModel mSceneModel;

    public virtual void InjectOtherModels(List<IModel> modelsI)
    {
        mModels = modelsI;
        // Each entry is cast with 'as', so a different model at that position leaves the field
        // null.
        mClothModel = modelsI[0] as ClothModel;
        mBagModel = modelsI[1] as BagModel;
        mMainRoleModel = modelsI[2] as MainRoleModel;
        mSmithyModel = modelsI[3] as SmithyModel;
        mSceneModel = modelsI[4] as SceneModel;
    }
}
