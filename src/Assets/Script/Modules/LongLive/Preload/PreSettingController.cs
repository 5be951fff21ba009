/*
 * When a manager is injected, this publishes its resource manager to ViewUtils.resourceManager and
 * then calls Setup on the HUDTools singleton, in that order. It uses no models (ModelId 0,
 * OtherModelId null), and Dispose does nothing. Passing an IManager that is not a Manager leaves
 * manager null, so InitSettings throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Interface.Base;
public class PreSettingController : IController, IModelInjection, IDisposable, IManagerInjection
{
    private Manager manager;

    #region IController 实现

    public void InjectModel(IModel modelI)
    {

    }

    public void InjectOtherModels(List<IModel> modelsI)
    {

    }

    public int ModelId
    {
        get
        {
            return 0;
        }
    }

    public int[] OtherModelId
    {
        get
        {
            return null;
        }
    }

    #endregion

    #region IDisposable 实现

    public void Dispose()
    {

    }

    public void InjectManager(IManager managerI)
    {
        this.manager = managerI as Manager;
        InitSettings();
    }

    private void InitSettings()
    {
        ViewUtils.resourceManager = manager.resourceManager;
        Singleton<HUDTools>.inst.Setup();
    }
    #endregion
}
