/// <summary>
/// Shows a scene item and hangs one extra effect object, fetched through the shared
/// ResourceManager, under the item's loaded model. The effect id comes from the item template
/// whenever the model loads. It can also come from an "effectChange" event whose int payload goes
/// through ChangeEffectId, which ignores a repeated id and returns any current effect before
/// loading the new one. No effect loads for template id 2 while SystemOpenID.CupContest is closed,
/// nor once the role's guideProcess reaches 5. At that point a template id 1 item also returns an
/// effect it already shows. Discarding the model returns the effect too.
/// </summary>
public class SceneItemView : SceneRoleView<SceneItem>
{
	private UnityEngine.GameObject effectGo;
	private int effectId;

	private void effectChangeHandler(Interface.Base.IEvent evt)
	{
        if (2 == mSceneRole.item.template.id && !SystemOpenModule.SystemOpenModel.IsSystemOpened(SystemOpenModule.SystemOpenID.CupContest))
            return;
        int tempId = (int)evt.eventData;
		ChangeEffectId(tempId);
	}

    private void GuideProcessChangeHandler(Interface.Base.IEvent e)
    {
        //指引副本客户端只模拟1个传送门
        if (1 == mSceneRole.item.template.id)
        {
            int guideProcess = mSceneRole.role.guideProcess;
            if (guideProcess >= 5 && effectGo != null)
            {
                mLoader.ReturnEffect(effectId, effectGo);
                effectGo = null;
            }
        }

    }

	public void ChangeEffectId(int eId)
	{
		if (eId == effectId)
			return;
		
		if(effectGo != null)
		{
			mLoader.ReturnEffect(effectId, effectGo);
			effectGo = null;
		}

		effectId = eId;
		LoadEffect();
	}

	protected override void Listen()
	{
		base.Listen();
		mSceneRole.AddEventListener("effectChange", effectChangeHandler);
        mSceneRole.role.AddEventListener("GuideProcessChange", GuideProcessChangeHandler);
	}
	protected override void Unlisten()
	{
		base.Unlisten();
		mSceneRole.RemoveEventListener("effectChange", effectChangeHandler);
        mSceneRole.role.RemoveEventListener("GuideProcessChange", GuideProcessChangeHandler);

    }
    public SceneItemView(SceneItem sceneItem, Utils.ResourceManager loader) : base(sceneItem, loader)
	{
        mView.name = string.Format("{0}_{1}_{2}",sceneItem.item.type, sceneItem.item.itemType, mSceneRole.role.id);

    }

	void LoadEffect()
	{
        int guideProcess = mSceneRole.role.guideProcess;
        //指引副本第5步之后，不再显示传送光效
        if (effectId != 0 && guideProcess < 5)
        {
            if (2 == mSceneRole.item.template.id && !SystemOpenModule.SystemOpenModel.IsSystemOpened(SystemOpenModule.SystemOpenID.CupContest))
                return;
			mLoader.GetEffect(effectId, (go) =>
			{
				effectGo = go;
				effectGo.transform.parent = mEntity.transform;
				effectGo.transform.localPosition = new UnityEngine.Vector3(0, 0.02f, 0);
				effectGo.SetActive(true);
				GameUITools.SetModelLayerRecursively(effectGo, 12);
				var effectPlayInfo = NGUITools.AddMissingComponent<EffectPlayInfo>(effectGo);
				effectPlayInfo.state = EffectPlayInfo.EffectPlayState.Play;
			});
		}
	}

	protected override void OnEntityLoad ()
	{
		base.OnEntityLoad ();
		if(effectGo != null)
		{
			mLoader.ReturnEffect(effectId, effectGo);
			effectGo = null;
		}

        if (2 == mSceneRole.item.template.id && !SystemOpenModule.SystemOpenModel.IsSystemOpened(SystemOpenModule.SystemOpenID.CupContest))
            return;
        effectId = mSceneRole.item.template.effect;
		LoadEffect();
	}

	protected override void OnEntityDisgard ()
	{
		if(effectGo != null)
		{
			mLoader.ReturnEffect(effectId, effectGo);
			effectGo = null;
		}
		base.OnEntityDisgard ();
	}

}
