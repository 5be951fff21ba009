/*
 * Modal pop-up on the reconnect model whose single button only closes it; the empty OnCoverPanel
 * override keeps the base class's cover handling from running.
 */
using UnityEngine;
using Interface.Base;
using pb;

public class ReconnectFailPanel : PopContainer
{
	private UIButton btnReconnect;
	private ReconnectModel model;
	private void Awake()
	{
		btnReconnect = this.Find<UIButton>("btnMoney");
		UIEventListener.Get(btnReconnect.gameObject).onClick = OnReconnect;
	}

	private void OnReconnect(GameObject go) {
		OnClose();
	}

	public override int ModelId {
		get {
			return (int)ModelName.Reconnect;
		}
	}
	
	public override void InjectModel(IModel modelI)
	{
		model = modelI as ReconnectModel;
	}
	
	protected override void ToShow ()
	{
		isShowCoverPanel = true;
		base.ToShow ();
	}
	
	protected override void OnCoverPanel (GameObject go)
	{
	}

}
