/*
 * Holds the state behind hold and drag input for a scene object: hold starts enabled with
 * holdFrames 2, drag starts disabled, and the three drag callbacks do nothing until a subclass
 * overrides them.
 */
using UnityEngine;

/// <summary>
/// 支持点击、长按、拖拽的操作接口代理
/// </summary>
public class OperableView : MonoBehaviour,IHoldable,IDragable
{
	#region Holdable

	private bool mHoldEnable=true;
	private bool mHolding=false;
	private int mHoldTicks=0;
	private int mHoldFrames=2;

	public bool holdEnable{
		get{return mHoldEnable;}
		set{mHoldEnable=value;}
	}
	
	public bool holding{
		get{return mHolding;}
		set{mHolding=value;}
	}
	
	public int holdTicks{
		get{return mHoldTicks;}
		set{mHoldTicks = value;}
	}
	
	public int holdFrames{
		get{return mHoldFrames;}
		set{mHoldFrames = value;}
	}

	#endregion

	#region Dragable

	private bool mDragEnable = false;
	private bool mDragging = false;

	public bool dragEnable{
		get{ return mDragEnable;}
		set{ this.mDragEnable = value;}
	}
	
	public bool dragging{
		get{ return mDragging;}
		set{ mDragging = value;}
	}
	
	public virtual void OnDragStart() {}
	
	public virtual void OnDragUpdate(GameObject hitOn, Vector3 hitPoint) {}
	
	public virtual void OnDragStop() {}

	#endregion
}
