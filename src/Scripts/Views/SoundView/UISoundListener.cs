/*
 * Plays a click sound for NGUI objects: a click counts when the press is released over the same
 * hovered object that was pressed.
 */
using UnityEngine;
using Interface.Base;

public class UISoundListener:BaseView
{
	private GameObject current;
	private SoundModel model;
	public override int ModelId {
		get {
			return 11;
		}
	}
	public override void InjectModel (IModel modelI)
	{
		model = modelI as SoundModel;
	}
	/// <summary>
	/// current remembers the pressed object; hovering something else or nothing clears it, so
	/// dragging off an object cancels the click.
	/// </summary>
	void LateUpdate(){
		GameObject thisClick = UICamera.hoveredObject;
		if(thisClick){
			if(UICamera.IsPressed(thisClick)){
				current = thisClick;
			}else{
				if(current==thisClick){
					Clicked(current);
				}
				current = null;
			}
		}else{
			current = null;
		}
	}
	private void Clicked(GameObject current){
		bool hasEventListener = current.GetComponent<UIEventListener>() != null;
		bool hasUIPanel = current.GetComponent<UIPanel>()!=null;
		bool hasUIBtn = current.GetComponent<UIButton>()!=null;
		bool hasDragScrollView = current.GetComponent<UIDragScrollView>()!=null;
		// Stays silent unless the object has a button or a drag scroll view, or has an event
		// listener without being a panel.
		if((hasUIPanel || !hasEventListener) && !hasUIBtn && !hasDragScrollView){
			//不做任何播放音效动作
			return;
		}
		UISoundCover cover = current.GetComponent<UISoundCover>();
		// A UISoundCover on the object overrides the default sound id.
		int soundId = cover!=null?cover.soundId:73020;
		model.PlaySound(new SoundInfo(soundId));
	}
}
