/*
 * Shows a floating text label that, once given its string by Setup, rises 100 units per second and
 * destroys itself after a second.
 */
using UnityEngine;

public class BattleHUDText : PopContainer
{
	private UILabel text;
	
	private float continueTime = 0f;
	
	private void Awake () 
	{
		// Adds a UILabel only when the object lacks one.
		text = NGUITools.AddMissingComponent<UILabel>(gameObject);
	}
	
	private void Update () 
	{
		if(continueTime > 1f)
		{
			gameObject.SetActive(false);
			DestroyUtil.Destroy(gameObject);
		}
		else
		{
			continueTime += Time.deltaTime;
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 100f * Time.deltaTime, transform.localPosition.z);
		}
	}
	
	public void Setup(string t)
	{
		text.text = t;
		continueTime = 0f;
		transform.localPosition = new Vector3(0f, 50f, 0f);
	}	
}
