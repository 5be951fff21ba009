/*
 * Two base classes cache the models a cup contest window injects. Each reads the injected list by
 * fixed position into typed fields and keeps the whole list in mModels. The popup base also takes
 * the guide model at index 3, while the view base takes only the first three.
 */
using UnityEngine;
using System.Collections.Generic;
using Interface.Base;
using Interface;
using Controller;

public class CupContestBaseInjectPopView : PopContainer
{
	protected List<IModel> mModels;
	protected CupContestModel mCupContestModel;
	protected BattleModel mBattleModel;
	protected ChatModel mChatModel;
	protected GuideModel mGuideModel;
	/// <summary>
	/// The order here must match the indices read in InjectOtherModels.
	/// </summary>
	public override int[] OtherModelId
	{
		get
		{
			return new int[]
			{
				(int)ConstInterface.CupContestModel,
				(int)ConstInterface.BattleModel,
				(int)ConstInterface.ChatModel,
				(int)ConstInterface.GuideModel
			};
		}
	}
	public override void InjectOtherModels(List<IModel> modelsI)
	{
		mModels = modelsI;
		mCupContestModel = modelsI[0] as CupContestModel;
		mBattleModel = modelsI[1] as BattleModel;
		mChatModel = modelsI[2] as ChatModel;
		mGuideModel = modelsI[3] as GuideModel;
	}
}

public class CupContestBaseInjectView : BaseFindView
{
	protected List<IModel> mModels;
	protected CupContestModel mCupContestModel;
	protected BattleModel mBattleModel;
	protected ChatModel mChatModel;
	/// <summary>
	/// This is declared virtual, not override, so subclasses can extend it. It reads only indices 0
	/// to 2.
	/// </summary>
	public virtual void InjectOtherModels(List<IModel> modelsI)
	{
		mModels = modelsI;
		mCupContestModel = modelsI[0] as CupContestModel;
		mBattleModel = modelsI[1] as BattleModel;
		mChatModel = modelsI[2] as ChatModel;
	}
}
