/*
 * Modal waiting pop-up with a cover panel whose handling the empty OnCoverPanel override
 * suppresses.
 */
using UnityEngine;
using Interface.Base;
using pb;

public class ReconnectWaitPanel : PopContainer
{
	protected override void ToShow ()
	{
		isShowCoverPanel = true;
		base.ToShow ();
	}
	
	protected override void OnCoverPanel (GameObject go)
	{
	}

}
