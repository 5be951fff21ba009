/*
 * Base for bag views that take injected models; InjectOtherModels keeps the whole list and casts
 * its first three entries, in order, to smithy, bag and scene models.
 */
using UnityEngine;
using System.Collections.Generic;
using Interface.Base;

public class BagBaseInjectView : BaseFindView
{
	protected List<IModel> mModels;
	protected BagModel mBagModel;
	protected SmithyModel mSmithyModel;
	protected SceneModel mSceneModel;

//----------------------------------------------------------------------------------
	public virtual void InjectOtherModels(List<IModel> modelsI)
	{
		mModels = modelsI;
		mSmithyModel = modelsI[0] as SmithyModel;
		mBagModel = modelsI[1] as BagModel;
		mSceneModel = modelsI[2] as SceneModel;
	}
}
