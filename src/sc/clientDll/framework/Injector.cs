/*
 * Holds the registered models by Id and hands them to injection targets. Each target gets its main
 * model first, then its other models in OtherModelId order. Controllers also receive the manager.
 * The Injector constructed last becomes inst.
 */
using System.Collections.Generic;
using Interface.Base;

/// <summary>
/// 注入器：保存模型，向控制器和界面注入模型与管理器
/// </summary>
public class Injector : IInjector
{
    /// <summary>
    /// 当前注入器，界面在Start时通过它注入自身
    /// </summary>
    public static Injector inst { get; private set; }

    private IManager mManager;
    private List<IModel> mModels = new List<IModel>();
    private Dictionary<int, IModel> mModelMap = new Dictionary<int, IModel>();

    public Injector()
    {
        inst = this;
    }

    public void SetManager(IManager manager)
    {
        mManager = manager;
    }

    public void RegisterModel(IModel model)
    {
        mModels.Add(model);
        // A later model with the same Id replaces the earlier one for lookups, but both stay
        // listed, so ResetModels resets both.
        mModelMap[model.Id] = model;
    }

    /// <summary>
    /// 注册控制器：依次注入模型、其它模型、管理器
    /// </summary>
    public void RegisterController(IController controller)
    {
        InjectModels(controller);
        // The controller gets whatever mManager holds now, which is null if SetManager has not run
        // yet.
        controller.InjectManager(mManager);
    }

    /// <summary>
    /// 注入ModelId对应的模型，再按OtherModelId的顺序注入其它模型(未知的为null)
    /// </summary>
    public void InjectModels(IModelInjection target)
    {
        target.InjectModel(GetModel(target.ModelId));

        int[] ids = target.OtherModelId;
        // A null OtherModelId skips InjectOtherModels, while an empty array still calls it with an
        // empty list.
        if (ids == null) return;
        List<IModel> others = new List<IModel>();
        foreach (int id in ids)
        {
            others.Add(GetModel(id));
        }
        target.InjectOtherModels(others);
    }

    public void ResetModels()
    {
        foreach (IModel model in mModels)
        {
            model.Reset();
        }
    }

    private IModel GetModel(int id)
    {
        IModel model;
        mModelMap.TryGetValue(id, out model);
        return model;
    }
}
