/*
 * Moves a small avatar marker along a horizontal progress track, easing toward the position for
 * the latest action value instead of jumping there.
 */
using UnityEngine;

public class BattleMotionView : PopContainer {
	
	private float endX;
	private float speed;
	private UILabel nLabel;
	private HeadIcon mHeadIcon;
	
	public const float MOTIONS_BEGIN_X = 30;
	public const float MOTIONS_DISTANCE = 430;
	public const float MOTIONS_MAX_SPEED = 400;
	
	private int headIconIndexBegin = 0;
    /// <summary>
    /// Shared by all instances, so each marker takes the next three depths after earlier markers,
    /// offset by its own sprite depth.
    /// </summary>
    public static int headIconIndex = 0;
	
	void Awake () {
		
		UISprite tmp = base.gameObject.GetComponent<UISprite>();
		if( tmp!= null)
			headIconIndexBegin = tmp.depth;
		
		nLabel = this.Find<UILabel>("name");
		nLabel.gameObject.SetActive(false);
		
		mHeadIcon = HeadIcon.CreateHeadIcon(new AnimateAvatarInfo(), "1", base.gameObject, ++headIconIndex + headIconIndexBegin, ++headIconIndex + headIconIndexBegin, ++headIconIndex + headIconIndexBegin);
		if(mHeadIcon != null)
		{
			mHeadIcon.transform.localScale = new Vector3(0.5f,0.5f);
			mHeadIcon.transform.localPosition = new Vector3(0,7);	
		}
	}
	
	private float nowX = MOTIONS_BEGIN_X;
	private bool enemy = false;
	
	public void Setup(string n, bool e, System.Collections.Generic.List<pb.model_info_send> l)
	{
		this.enemy = e;
		
		nLabel.text = n;
		
		mHeadIcon.AvatarInfoList = l;
	}
	
	private int lastAct = 0;
	
	public void UpdateAct(int act)
	{
		if(act < 0) act = 0;
		
		// Act is read on a 0 to 10000 scale: 5000 gives endX = 430*0.5+30 = 245.
		float progress = act / 10000.0f;
		
		endX = MOTIONS_DISTANCE * progress + MOTIONS_BEGIN_X;
		
		// Speed scales with distance, so every move lasts 430/400, about 1.075 s.
		speed = Mathf.Abs(nowX - endX)* MOTIONS_MAX_SPEED/MOTIONS_DISTANCE;
		
		lastAct = act;
		
		// Enemy markers sit at y -20, others at 17.
		this.transform.localPosition = new Vector3(nowX, enemy ? -20:17, 0);
	}
	
	void Update () {
		
		// Steps toward endX each frame and snaps to it on overshoot.
		if(nowX < endX)
		{
			nowX += speed * Time.deltaTime;
			
			if(nowX >= endX)
				nowX = endX;
			
			this.transform.localPosition = new Vector3(nowX, enemy ? -20:17, 0);
			
		}
		else if(nowX > endX)
		{
			nowX -= speed * Time.deltaTime;
			
			if(nowX <= endX)
				nowX = endX;
			
			this.transform.localPosition = new Vector3(nowX, enemy ? -20:17, 0);
		}
	}
}
