/*
 * Edits a UILabel's text through a native input method. A click hands the label's screen position,
 * font size and width to ChatInputFieldManager. The manager later pushes the edited text back
 * through OnSubmit or OnSend, which store it and fire the registered callback.
 */
using UnityEngine;
using Interface;
using pb;

public class ChatInputField : MonoBehaviour
{
	public delegate void onSubmit();
	public delegate void onSend(GameObject go);
	Vector2 LogicScreenSize = new Vector2 (1024f, 640f);
	
	string ColorStr = "#323232";
    string emptyStringTip = "点击这里输入";

	UILabel mLabel;
	
	float mRate;
	onSubmit mOnSubmit;
	public onSubmit OnSubmitCall{set{mOnSubmit = value;}}
	
	onSend mOnSend;
	public onSend OnSendCall{set{mOnSend = value;}}
	
	public string value { 
		get{return mLabel.text;} 
		set{mLabel.text = value;}
    }

    void Awake()
    {
        mLabel = GetComponent<UILabel>();

        // Ratio of the real screen height to the 640-unit logical height, used to turn label sizes
        // into pixels; a 1280-pixel-high screen gives 2.
        mRate = Screen.height / LogicScreenSize.y;
    }

   void CheckInitInput ()
	{
        if (value == emptyStringTip)
		{
			value = "";
		}
	}

    public void OnClick()
    {
        CheckInitInput();

        Vector3 _pos = UICamera.mainCamera.WorldToScreenPoint(transform.position);

        // Screen y is flipped to count from the top and moved 8 logical units down; a label at
        // y=500 with rate 2 on that screen gives 1280-500+16=796.
        ChatInputFieldManager.inst.OpenInputMethod(this, 
		                       						_pos.x,
		                       						Screen.height - _pos.y + 8f * mRate,
		                       						mLabel.fontSize * mRate,
		                       						mLabel.text,
		                       						mRate,
		                       						ColorStr,
		                       						(int)(mLabel.width * mRate));
    }

    public void OnSubmit(string text)
    {
        mLabel.text = text;

        if (null != mOnSubmit)
          mOnSubmit();
    }

    public void OnSend(string text)
    {
        mLabel.text = text;

        if (null != mOnSend)
            mOnSend(gameObject);
    }
}
