/*
 * Keeps keyed values of any type in one dictionary, and every read and write takes a lock on that
 * dictionary so separate threads can share the records.
 */
using System.Collections.Generic;

/// <summary>
/// 记录者视图功能（比如“寻路线程”需要记录物理视图的一些坐标，而2边是完全独立的线程，这时候需要一个统一的记录媒介，这就是ViewRecorder的作用）
/// </summary>
public class ViewRecorder : IViewRecorder
{
	private Dictionary<string,object> mRecords;
	
	public ViewRecorder ()
	{
		mRecords = new Dictionary<string, object> ();
	}
	
	public T GetRecord<T> (string key)
	{
		lock (this.mRecords)
		{
			object value;
			if (this.mRecords.TryGetValue (key, out value))
			{
				// A stored value of another type makes this cast throw; a missing key falls
				// through to default(T).
				return (T)value;
			}
		}
		return default(T);
	}
	
	public bool ContainsRecord (string key)
	{
		lock (this.mRecords)
		{
			return this.mRecords.ContainsKey (key);
		}
	}
	
	public void AddRecord (string key, object value)
	{
		lock (this.mRecords)
		{
			// The indexer replaces an existing key instead of throwing.
			this.mRecords [key] = value;
		}
	}
	
	public void RemoveRecord (string key)
	{
		lock (this.mRecords)
		{
			this.mRecords.Remove (key);
		}
	}
	
	public void ClearRecord ()
	{
		lock (this.mRecords)
		{
			this.mRecords.Clear ();
		}
	}
}
