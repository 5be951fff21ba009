/*
 * Flip-book animation that cycles a UISprite's sprite name through a list of names. While playing,
 * each Update adds speed to a counter and advances one frame when the counter reaches
 * changeInternal, wrapping to the first name at the end. SetSpriteList resets to frame zero
 * without changing the sprite that is shown. StopAtIndex halts playback and shows a chosen frame.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace core
{
	/// <summary>
	/// build animation by sprite atlas
	/// </summary>
	[RequireComponent(typeof(UISprite))]
	public class UISpriteAtlasAnimation : MonoBehaviour
	{
		/// <summary>
		/// frame interval
		/// </summary>
		public int changeInternal = 8;
				
		/// <summary>
		/// animate play speed
		/// </summary>
		public float speed=1f;
		
		UISprite mSprite;
		float mCounter=0;
		public bool mIsStop=true;
		int mCurSpriteIndex=0;
		int mTotSpriteNum=0;

		List<string> mSpriteNames=new List<string>();
		
		
		void Awake () 
		{
			mSprite = NGUITools.AddMissingComponent<UISprite>(gameObject);
		}
		
		void Update () 
		{
			if(mIsStop)
				return;
			
			// Counted per rendered frame, not per second: with changeInternal 8 and speed 1 the
			// sprite changes every 8 updates, and with speed 3 the counter goes 3, 6, 9 and then
			// wraps to 1 as it advances.
			mCounter+=speed;
			
			if (mCounter >= changeInternal)
			{
				mCounter %= changeInternal;
				mCurSpriteIndex++;
				
				// With an empty list the count is zero, so the index wraps to 0 and SetSprite
				// ignores it.
				if (mCurSpriteIndex >= mTotSpriteNum) 
					mCurSpriteIndex = 0;
				
				SetSprite(mCurSpriteIndex );
			} 

		}
		
		void SetSprite(int index)
		{
			// An out-of-range index is ignored and the current sprite stays.
			if (mSprite != null && mSpriteNames != null && index < mSpriteNames.Count && index>=0)
				mSprite.spriteName = mSpriteNames[index];
		}
		
		public void SetUp (List<string> spriteList)
		{
			SetSpriteList (spriteList);
		}
		
		public void SetSpriteList(List<string> spriteList)
		{
			if(spriteList!=null)
			{
				mSpriteNames=spriteList;
				mTotSpriteNum=mSpriteNames.Count;
				mCurSpriteIndex=0;
			}
		}
		
		public void Play()
		{
			mIsStop=false;
		}
		
		public void Stop()
		{
			mIsStop=true;
		}
		
		public void StopAtIndex(int index)
		{
			Stop();
			SetSprite(index);
		}

	}
}
