/*
 * Base for the mail UI pieces that holds the shared models, taken from an injected list.
 */
using System.Collections.Generic;
using Interface.Base;
using pb;
using SystemOpenModule;

public class MailBaseInjectView : BaseFindView
{
    protected List<IModel> mModels;
    protected MailModel mMailModel;
    protected BagModel mBagModel;
    protected SystemOpenModel mSystemOpenModel;

    public virtual void InjectOtherModels(List<IModel> modelsI)
    {
        // The list must be ordered mail, bag, system-open. The whole list is kept so subclasses
        // can pass it on to child views.
        mModels = modelsI;
        mMailModel = modelsI[0] as MailModel;
        mBagModel = modelsI[1] as BagModel;
        mSystemOpenModel = modelsI[2] as SystemOpenModel;
    }
}
