/*
 * Shows a GM panel once a scene finishes loading in internal builds, and turns GM text commands
 * into a CS_10990 socket message. It listens on the GM model for close and send events and on the
 * scene model for state changes. Both injection methods must run before Dispose, which removes all
 * three listeners.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Interface.Base;

public class GmController : BaseSocketHandler, IController, IModelInjection
{
    private GmModel mGmModel;
    private SceneModel mSceneModel;
    private LoginModel mLoginModel;
    private GmView mGmView;

    public int ModelId { get { return (int)ModelList.GmModel; } }
    /// <summary>
    /// This order fixes the order of the list passed to InjectOtherModels: index 0 is the scene
    /// model and index 1 the login model.
    /// </summary>
    public int[] OtherModelId { get { return new int[] { (int)ModelList.SceneModel, (int)ModelList.LoginModel }; } }

    public void InjectModel(IModel modelI)
    {
        mGmModel = modelI as GmModel;
        mGmModel.AddEventListener(GmModel.EVENT_CLOSE_GM_VIEW, OnCloseView);
        mGmModel.AddEventListener(GmModel.EVENT_SEND_GM_COMMAND, SendGmCommand);
    }

    public void InjectOtherModels(List<IModel> modelsI)
    {
        mSceneModel = modelsI[0] as SceneModel;
        mLoginModel = modelsI[1] as LoginModel;

        mSceneModel.AddEventListener(SceneModelEvent.SceneStateChange, OnSceneStateChange);
    }

    public override void Dispose()
    {
        mSceneModel.RemoveEventListener(SceneModelEvent.SceneStateChange, OnSceneStateChange);
        mGmModel.RemoveEventListener(GmModel.EVENT_CLOSE_GM_VIEW, OnCloseView);
        mGmModel.RemoveEventListener(GmModel.EVENT_SEND_GM_COMMAND, SendGmCommand);
        base.Dispose();
    }

    public override void OnInit()
    {
        
    }

    private void OnOpenView(IEvent evt)
    {
        if (mGmView == null)
        {
            // The loaded object reaches OpenViewResult, which attaches GmView to it; later opens
            // reuse the stored view and pass no object.
            ViewUtils.LoadView("GmView", "", OpenViewResult, false, true);
        }
        else
        {
            OpenViewResult();
        }
    }
    private void OpenViewResult(GameObject obj = null)
    {
        if (mGmView == null)
        {
            mGmView = NGUITools.AddMissingComponent<GmView>(obj);
            
        }
        // A view that is already showing is refreshed with DoShow instead of being shown again.
        if (mGmView.isShowing)
            mGmView.DoShow();
        else
            mGmView.Show(true);
        mGmView.gameObject.SetActive(true);
    }

    private void OnCloseView(IEvent evt)
    {
        if (mGmView != null)
        {
            mGmView.Show(false);
        }
    }

    private void SendGmCommand(IEvent evt)
    {
        string str = (string)evt.eventData;
        OnGmRequest(str);
    }

    private void OnSceneStateChange(IEvent e)
    {
        // Map 1002 is left out, so the panel is not opened automatically there.
        if (mSceneModel.mapId != 1002 && mSceneModel.state == SceneState.Loaded&&UpdateConfig.IsInternalVersion)
        {
            OnOpenView(null);
        }
    }

    //gm命令
    public static Regex regex1 = new Regex(@"^\-gm(\x20).*$");

    public static bool OnGmRequest(string input)
    {
        // The input must start with "-gm" and a space, and the permission must be exactly 1;
        // otherwise the method logs and returns false.
        if (regex1.IsMatch(input) && SystemModel.theGmPermission == 1)
        {
            // Splitting on single spaces turns "-gm additem 100 5" into gm_type "additem" with
            // parameters "100" and "5". Repeated spaces add empty parameters.
            string[] str2 = Regex.Split(input, " ");
            string desc = str2[1];
            pb.cs_10990 pb_ = new pb.cs_10990();
            pb_.gm_type = str2[1];
            bool b = true;
            for (int i = 2; i < str2.Length; i++)
            {
                try
                {
                    pb_.para.Add(str2[i]);
                }
                catch
                {
                    b = false;
                }
            }
            if (b == true)
            {
                Manager.Instance.socketManager.Send((ushort)ProtoCode.CS_10990, pb_);
                return true;
            }
        }
        DebugUtil.Log("gm命令格式错误");
        return false;
    }
}
