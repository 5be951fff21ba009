/*
 * Watches for the Escape key on each tick and, when it is released, asks the platform SDK to show
 * its exit dialog. That dialog's callback opens an in-game alert whose confirm handler quits the
 * app. Injecting the manager registers the controller with the tick manager, so InjectManager must
 * run before Update is ever called.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Interface.Base;
using SDK_SPACE;

/// <summary>
/// Exit controller.
/// </summary>
public class ExitController : IModelInjection,IController,IManagerInjection,ITick,IDisposable
{
    private Manager manager;

    #region IModelInjection implementation

    public int ModelId {
        get {return (int)ModelType.SysModel; }
    }

    public void InjectModel (IModel modelI)
    {      
    }

    #endregion



    #region IModelInjection implementation

    public int[] OtherModelId {
        get {
            return new int[0];
        }
    }

    public void InjectOtherModels (List<IModel> modelsI)
    {
    }

    #endregion


    #region IManagerInjection implementation

    public void InjectManager (IManager managerI)
    {
        // If managerI is not a Manager, the 'as' cast gives null and the next call throws.
        manager = managerI as Manager;
        AddInstanceListeners();
    }

    #endregion

    /// <summary>
    /// Dispose this instance.
    /// </summary>
    public void Dispose()
    {
    }

    private void AddInstanceListeners()
    {
        manager.tickManager.AddTick(this);
    }

    private void RemoveInstanceListeners()
    {
        manager.tickManager.RemoveTick(this);
    }

    #region ITick implementation

    public void Update (int count, float deltaTime)
    {

        // GetKeyUp is true only on the frame of release, so holding Escape opens one dialog.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            GeneralSDK.ShowExitDialog(() =>
                {
                    AlertContainer.ShowAlert("真的要离开我们吗？", null, OnConfirm, true, "我要留下", "稍后再见", 0);
                }
            );
        }
    }
    #endregion

    public static void OnConfirm ()
    {
        // The SDK is released only when one exists, but Application.Quit runs in either case.
        if (GeneralSDK.Sdk != null)
        {
            GeneralSDK.ReleaseSDKAndExitApp();
        }
        Application.Quit();
    }


}
