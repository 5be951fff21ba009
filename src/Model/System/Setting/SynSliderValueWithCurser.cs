/*
 * Keeps a slider's Label child showing the value as a whole percentage, and shows the curser
 * sprite only while the thumb is pressed. It needs a UISlider on the same GameObject and children
 * named Label, thumb and curser.
 */
using UnityEngine;

public class SynSliderValueWithCurser : MonoBehaviour {
	private UILabel label;
	private UISlider slider;
	
	private UIButton mThumb;
	private UISprite mCurser;

	void Awake()
	{
		label = GameUITools.FindByName(this.gameObject,"","Label").AddMissingComponent<UILabel>();
		
		slider = this.gameObject.GetComponent<UISlider> ();

        // The handler is registered by method name, so synValueWithSlider must keep this name.
        slider.onChange.Add(new EventDelegate(this,"synValueWithSlider"));

        mThumb = GameUITools.FindByName(this.gameObject, "", "thumb")
                            .AddMissingComponent<UIButton>();

        mCurser = GameUITools.FindByName(this.gameObject, "", "curser")
                             .AddMissingComponent<UISprite>();

        UIEventListener.Get(mThumb.gameObject).onPress = OnPressed;
	}
	
	public void synValueWithSlider()
	{
        // The cast truncates, so 0.257 shows as 25 and 1 shows as 100.
        label.text = (int)(slider.value * 100) + "";
	}

    public void OnPressed(GameObject go,bool isPress) 
    {
        mCurser.gameObject.SetActive(isPress);
    }
}
