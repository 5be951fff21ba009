/*
 * Shows a small message panel with a text label, an almost transparent cover and an effect that is
 * destroyed whenever the panel hides.
 */
using UnityEngine;

public class LoadingViewPanel : PopContainer
{
	UIEffectDisplay effect;
	public UILabel lab;
	
	void Awake ()
	{
		lab = this.Find<UILabel> ("Label");
		lab.overflowMethod = UILabel.Overflow.ResizeFreely;
		effect = this.Find<UIEffectDisplay> ("effect");
	
	}
	
	public void ShowPanel (bool b)
	{
		this.Show (b);
	}

	int flag = 0;
	protected override void ToShow ()
	{
		isShowCoverPanel = true;
		// An alpha of 0.01 keeps the cover nearly invisible while it still exists while shown.
		coverAlpha = 0.01f;
		base.ToShow ();
		
		if (isShowing) {
		} else {
			effect.DestroyEffect ();
		}
	}
}
