/*
 * Flies a bomb along a scripted parabola from a launcher and collects the destructible terrain
 * pieces that its 20-sided circular trigger touches on the way. Awake builds a child object with a
 * BattleBombCoreUnit whose small trigger reports impacts back here, then Reset leaves the object
 * zeroed and inactive. Launch places the bomb 0.5 above the launcher and sets its velocity, and
 * Update moves it each frame. An impact on anything other than the launcher, or a fall below y =
 * -10, fires the explosion callback. The owner then reads GetNeedToClipList and calls Reset to
 * reuse the object.
 */
using System;
using System.Collections.Generic;
using ClipperLib;
using UnityEngine;
using UnityEngine;

public class BattleBombAOEUnit : MonoBehaviour{

	private Action explosionCallBack = null;
	private GameObject launcher = null;
	/// <summary>
	/// Keyed by GameObject, so an object that enters the trigger several times is stored only once.
	/// </summary>
	Dictionary<GameObject, BattleDestructionUnit> needToClip = new Dictionary<GameObject, BattleDestructionUnit>();

	public bool flying = false;
	float flyTime = 0;
	float flyX = 0;
	float flyY = 0;
	private Vector3 launchPos = Vector3.zero;
	Rigidbody2D rigi2d;
	PolygonCollider2D pc2d;
	BattleBombCoreUnit bbcu;

	void Awake()
	{
		GameObject go = new GameObject("Battle Core");
		bbcu = NGUITools.AddMissingComponent<BattleBombCoreUnit>(go);
		go.transform.parent = transform;
		bbcu.SetExplosionCallBack(OnCoreExplosionCallBack);

		pc2d = gameObject.AddComponent<PolygonCollider2D>();
		pc2d.CreatePrimitive(20, new Vector2(0.5f, 0.5f));
		pc2d.isTrigger = true;
		// Starting from Reset keeps a new bomb hidden until Launch activates it.
		Reset();
	}

	void Update()
	{
		if (flying)
		{
			// Position is computed from launch time rather than integrated: offset = (vx·t, vy·t −
			// 4.905·t²), where 4.905 is half of 9.81. With vy = 5 at t = 1 the height offset is 5
			// − 4.905 = 0.095. flyTime advances after the move, so the first frame sits at
			// launchPos.
			transform.position = launchPos + new Vector3(flyX * flyTime,flyY * flyTime + -4.905f * Mathf.Pow(flyTime,2),0);
			flyTime += Time.deltaTime;
			// Below y = -10 the bomb counts as lost and explodes with no hit object.
			if(transform.position.y < -10)
			{
				OnCoreExplosionCallBack(null);
			}
		}

	}

	public void SetExplosionCallBack(Action a)
	{
		explosionCallBack = a;
	}

	void OnCoreExplosionCallBack(GameObject go)
	{
		DebugUtil.Log("OnCoreExplosionCallBack = " + go);
		// Ignores hits on the launcher itself, which the core overlaps at launch. A null hit from
		// Update still fires, provided a launch has happened.
		if (launcher != null && launcher != go)
		{
			DebugUtil.Log("OnCoreExplosionCallBack do call back = " + go);
			if (explosionCallBack != null)
			{
				explosionCallBack();
			}
		}

	}

	public void Reset()
	{
		flying = false;
		flyTime = 0;
		flyX = 0; flyY = 0;
		launchPos = Vector3.zero;
		launcher = null;
		transform.position = Vector3.zero;
		needToClip.Clear();
		gameObject.SetActive(false);
	}

	public void Launch(GameObject l,Vector2 v2)
	{
		launcher = l;
		launchPos = transform.position = launcher.transform.position + new Vector3(0,0.5f,0);
		gameObject.SetActive(true);
		// Unity raises trigger events only when a Rigidbody2D is involved. Gravity and drag are
		// zeroed because Update sets the position directly.
		rigi2d = NGUITools.AddMissingComponent<Rigidbody2D>(gameObject);
		rigi2d.gravityScale = 0f;
		rigi2d.angularDrag = 0f;
		rigi2d.drag = 0f;
		flying = true;
		flyX = v2.x;
		flyY = v2.y;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		Debug.Log("波及了" + other.name);
		BattleDestructionUnit bdu = other.GetComponent<BattleDestructionUnit>();
		if (bdu != null)
		{
			needToClip[other.gameObject] = bdu;
		}
	}

	public List<BattleDestructionUnit> GetNeedToClipList()
	{
		// Returns a fresh list, so callers cannot alter the collected set.
		return new List<BattleDestructionUnit>(needToClip.Values);
	}
}
