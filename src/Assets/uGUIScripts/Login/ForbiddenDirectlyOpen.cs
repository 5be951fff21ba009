/*
 * Whenever SystemController.commonView exists, an exit-or-return alert is shown again on every
 * frame.
 */
using UnityEngine;

public class ForbiddenDirectlyOpen : MonoBehaviour
{  void Start()
    {

    }

    void Update()
    {
        if (SystemController.commonView != null)
        {
            AlertContainer.ShowAlert("请从登录器登录！", ExitController.OnConfirm, null, false, "退出", "返回", DoAction.ACTION_NONE);
        }
    }

}
