/*
 * Moves an object back and forth in swings that fade out. Each swing pushes its offset out and
 * back to zero, then the next swing reverses direction with a scaled speed and duration, until the
 * speed is no more than MIN_SPEED. Update calls UpdateShake, which hands each offset to a
 * callback; by default that callback shifts localPosition away from the position captured at the
 * start of the swing.
 */
using UnityEngine;

/// <summary>
/// 游戏物体摇晃
/// </summary>
public class GOShaker : MonoBehaviour {

	private const float MIN_SPEED = 1.0f;
	private Vector3 speed;
	private Vector3 addSpeed;
	private float reduce;
	private float swingTime;
	private Vector3 orgPosition;
	private float curTime;
	private bool selfSpace;
	private bool isShake;
	private System.Action<Vector3> shakeAction;
	/// <summary>
	/// 摇动速率
	/// </summary>
	public float playSpeed = 1.0f;

	public System.Action onFinish;

	/// <summary>
	/// 正在摇晃中
	/// </summary>
	public bool IsShake{
		get{ return isShake; }
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		UpdateShake();
	}

	/// <summary>
	/// 更新摇晃
	/// </summary>
	void UpdateShake(){
		if(!isShake)	return;
		curTime += Time.deltaTime*playSpeed;
		// The offset works out to speed*t*(1 - t/swingTime): with speed (4,0,0) and swingTime 1,
		// t=0.5 gives (1,0,0) and t=1 gives zero.
		Vector3 endSpeed = speed + addSpeed * curTime;
		Vector3 offset = (endSpeed+speed)/2 * curTime;
		offset = selfSpace ? transform.rotation * offset : offset;
		if(curTime >= swingTime ){
			curTime = swingTime;
			shakeAction(Vector3.zero);
			// The next swing goes the opposite way: with reduce 0.5, speed (4,0,0) and time 1
			// become (-2,0,0) and 0.5.
			speed = -speed*reduce;
			swingTime = swingTime*reduce;
			isShake = false;
			// A faster swing chains on without calling onFinish, so onFinish runs only after the
			// decay ends.
			if(Vector3.Magnitude(speed) > MIN_SPEED){
				BeginShakeTimeTest(speed,reduce,swingTime,selfSpace,shakeAction);
			}else{
				if(onFinish != null){
					onFinish();
					this.onFinish = null;
					this.shakeAction = null;
				}
			}
		}else{
			shakeAction(offset);
		}
	}

	Vector3 Round(Vector3 vector){
		return new Vector3((float)Mathf.RoundToInt(vector.x),(float)Mathf.RoundToInt(vector.y),(float)Mathf.RoundToInt(vector.z));
	}

	void BeginShakeTime(Vector3 speed ,float reduce,float swingTime,bool self){
		BeginShakeTimeTest(speed,reduce,swingTime,self,ShakeSelf);
	}

	void ShakeSelf(Vector3 offset){
		transform.localPosition = orgPosition + offset;
	}

	void BeginShakeTimeTest(Vector3 speed ,float reduce,float swingTime,bool self, System.Action<Vector3> shakeAction){
		// Clamping reduce to 0..1 keeps each swing no faster or longer than the one before.
		if(reduce > 1)	reduce = 1;
		if(reduce < 0)	reduce = 0;
		if(isShake){
			// Restarting mid-swing first sets the previous target back to zero offset.
			this.shakeAction(Vector3.zero);
		}
		// This deceleration brings the offset back to zero exactly at swingTime.
		addSpeed = - speed/swingTime*2;
		this.speed = speed;
		this.reduce = reduce;
		this.swingTime = swingTime;
		selfSpace = self;
		this.shakeAction = shakeAction ?? ShakeSelf;
		orgPosition = transform.localPosition;
		curTime = 0;
		isShake = true;
	}

	/// <summary>
	/// 开始摇晃
	/// </summary>
	/// <param name="go">物体</param>
	/// <param name="speed">初始速度</param>
	/// <param name="reduce">衰减比</param>
	/// <param name="swingTime">摆动(抖动)时间</param>
	public static GOShaker BeginShake(GameObject go, Vector3 speed ,float reduce,float swingTime,bool self = true){
		GOShaker shaker = go.AddMissingComponent<GOShaker>();
		shaker.BeginShakeTime(speed,reduce,swingTime,self);
		return shaker;
	}

	/// <summary>
	/// A null offsetAction falls back to moving this object itself.
	/// </summary>
	public static GOShaker BeginShakeTest(GameObject go, Vector3 speed ,float reduce,float swingTime, System.Action<Vector3> offsetAction, bool self = true){
		GOShaker shaker = go.AddMissingComponent<GOShaker>();
		shaker.BeginShakeTimeTest(speed,reduce,swingTime,self,offsetAction);
		return shaker;
	}

}
