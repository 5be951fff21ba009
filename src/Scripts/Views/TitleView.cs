/*
 * Controls the title view's visibility through a static instance, and removes the logo camera when
 * the title is shown.
 */
using UnityEngine;
using Interface.Base;

public class TitleView : PopContainer
{
	public static TitleView inst;
	GameObject mTopRight;
	
	private void SetTopRight(bool isVisible)
	{
		if(mTopRight!=null)
			mTopRight.SetActive(isVisible);
	}
	void Awake ()
	{
		mTopRight = Find ("topRight");
	}
	
	/// <summary>
	/// Hiding the view also hides its top-right group.
	/// </summary>
	protected override void ToShow ()
	{
		base.ToShow ();
		
		if (isShowing) {
		} else {
			SetTopRight (false);
		}
	}
	
	public static void SetVisible (bool isShow)
	{
		// The logo camera is destroyed whenever the title is shown; when inst is null, this logo
		// removal is the only effect of the call.
		if (isShow) {
			GameObject logoGameObj = GameObject.Find ("logoCamera");
			if (logoGameObj != null) {
				GameObject.Destroy (logoGameObj);
			}
		
		}

		if (inst != null) {
			inst.Show (isShow);
		}
	}
}
