/*
 * Modal pop-up that explains a broken connection from breakReason in ReconnectModel; its left
 * button turns auto reconnect off.
 */
using UnityEngine;
using Interface.Base;
using pb;

public class ReconnectPanel : PopContainer
{
	private UIGrid grid;
	private UIButton btnL;
	private UIButton btnR;
	private UILabel tipLabel;
	private ReconnectModel model;
	private void Awake()
	{
		grid = this.FindChild<UIGrid>("ReconnectPanel/grid");
		btnL = this.FindChild<UIButton>("ReconnectPanel/grid/btnL");
		btnR = this.FindChild<UIButton>("ReconnectPanel/grid/btnR");
		tipLabel = this.FindChild<UILabel>("ReconnectPanel/tipTxt");
		UIEventListener.Get(btnL.gameObject).onClick = OnLogin;
		UIEventListener.Get(btnR.gameObject).onClick = OnClose;
	}

	private void OnLogin(GameObject go) {
		model.autoReconnect = false;
	}

	protected override void OnClose(GameObject go = null)
	{
	}

	protected override void ToShow ()
	{
		isShowCoverPanel = true;
		base.ToShow ();
		// The model may not be injected yet; InjectModel also calls UpdateText, so the text is
		// filled whichever runs with a model.
		if (model != null) {
			UpdateText();
		}
	}

	private void UpdateText() {
		// A positive server reason shows its tip and hides the right button; otherwise a generic
		// network message shows with both buttons.
		if (model.breakReason > 0) {
			tipLabel.text = NetBreakReason.GetReasonTip(model.breakReason);
			btnR.gameObject.SetActive(false);
		} else {
			tipLabel.text = "网络异常\n建议确认网络通畅后重试";
			btnR.gameObject.SetActive(true);
		}
		btnL.gameObject.SetActive(true);
		// Asks the grid to lay the buttons out again, since the number of visible buttons may have
		// changed.
		grid.repositionNow = true;
	}
	
	public override int ModelId {
		get {
			return (int)ModelName.Reconnect;
		}
	}
	
	public override void InjectModel(IModel modelI)
	{
		model = modelI as ReconnectModel;
		UpdateText();
	}

}
