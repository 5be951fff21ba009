using UnityEngine;

/// <summary>
/// 单个对象的快照
/// </summary>
public class Snapshot<T>
{	
	private T mOrigin;
	private T mCurrent;
	private T mPrevious;

	/**
	 * A constructor. 
	 * @param source The source of resource. 
	 */
	public Snapshot(T source)
	{
		mOrigin = source;
		mCurrent = source;
	}

	/**
	 * Get or change the current property.
	 */
	public T Current 
	{
		get{return mCurrent;}
		set
		{
			mPrevious= mCurrent;
			mCurrent = value;		
		}
	}
	/**
	 * Get the origin property.
	 */
	public T Origin 
	{
		get{
			return mOrigin;
		}
		
	}
	
	/**
	 * The previous property
	 */
	public T Previous 
	{
		get{return mPrevious;}
	}
	
	/**
	 * Clear the snapshot . 
	 */
	public void Clear()
	{
		mCurrent = default(T);
		mOrigin = default(T);
		mPrevious = default(T);
	}
}
