/*
 * Container pop-up that looks up its child ReconnectFailPanel on Awake and exposes it.
 */
using UnityEngine;
using Interface.Base;
using pb;

public class ReconnectView : PopContainer
{
	public ReconnectFailPanel reconnectFailPanel;
	private void Awake()
	{
		reconnectFailPanel = FindChild<ReconnectFailPanel> ("ReconnectFailPanel");
	}
}
