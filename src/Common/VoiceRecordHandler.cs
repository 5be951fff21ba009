/*
 * Turns touch gestures on its object into recording events on the chat model: a press starts
 * recording, release stops it, dragging off cancels it and dragging back on restarts it. The
 * channel is sent with the start and restart events. The model arrives through InjectModel and
 * must be set before any touch.
 */
using UnityEngine;
using Interface.Base;

public class VoiceRecordHandler : BaseView
{
    public int channel;
    private ChatModel chatModel;
    private bool mPressed = false;
    private bool mIsOver=false;
    private int mTouchID;

    void Start()
    {
        base.Start();
        UIEventListener.Get(this.gameObject).onPress = OnTargetPress;
        UIEventListener.Get(this.gameObject).onDragOut = OnTargetDragOut;;
        UIEventListener.Get(this.gameObject).onDragOver = OnTargetDragOver;
    }

	void OnTargetPress(GameObject go, bool isPressed)
	{
		if(isPressed)
		{
            mIsOver = true;
			if (!mPressed)
			{
                // The touch that began recording is remembered, so only its release stops
                // recording; releases by other fingers are ignored.
                mTouchID = UICamera.currentTouchID;
                mPressed = true;
                DebugUtil.Log("qyt start record");
				chatModel.DispatchEvent(new CustomEvent("eventStartRecord", channel));
			}
		}
		else if(mPressed && mTouchID == UICamera.currentTouchID)
		{
			mPressed = false;
			DebugUtil.Log("qyt stop record");
			chatModel.DispatchEvent(new CustomEvent("eventStopRecord", null));
		}
	}

	void OnTargetDragOut(GameObject go)
	{
		if(mPressed)
		{
	        mIsOver = false;
	        DebugUtil.Log("qyt cancel record");
			chatModel.DispatchEvent(new CustomEvent("eventCancelRecord", null));
		}
	}

	void OnTargetDragOver(GameObject go)
	{
	    // mIsOver is cleared on drag out, so a restart is sent only once each time the touch
	    // returns over the object.
	    if(!mIsOver && mPressed)
	    {
	        mIsOver = true;
	        DebugUtil.Log("qyt start record");
			chatModel.DispatchEvent(new CustomEvent("eventRestartRecord", channel));
	    }
	}

    public override int ModelId
    {
        get
        {
            return 7;
        }
    }

    public override void InjectModel(IModel modelI)
    {
        chatModel = modelI as ChatModel;
    }
}
