/*
 * Stores named material properties with change events and a cached array snapshot of them, plus a
 * shader that raises ShaderChange on every assignment. SetProperty adds or replaces a value,
 * rebuilds the snapshot and dispatches PropertyChange with the property name. It returns the same
 * instance, so calls can be chained. Dispose calls the base Dispose and then clears the stored
 * properties.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MaterialEvent : CustomEvent
{
    public const string PropertyChange = "PropertyChange";
    public const string ShaderChange = "ShaderChange";

    public MaterialEvent(string type, object data = null)
        : base(type, data)
    {}

    public static readonly MaterialEvent ShaderChangeEvent = new MaterialEvent("ShaderChange");
}

public class MaterialInfo : EventDispatcher
{
	private Dictionary<string, object> mInfo;
	private KeyValuePair<string, object>[] mPropertyKVs;
    private Shader mShader;

    public MaterialInfo()
    {
        mInfo = new Dictionary<string, object>();
        // The snapshot starts as an empty array, so GetProperties returns an array even before any
        // property is set.
        mPropertyKVs = mInfo.ToArray();
    }

    public Shader Shader
    {
        get
        {
            return mShader;
        }
        set
        {
            mShader = value;
            DispatchEvent(MaterialEvent.ShaderChangeEvent);
        }
    }

    /// <summary>
    /// get material's propery value
    /// </summary>
    public T GetProperty<T>(string name)
    {
        // A missing name yields default(T); a stored value of a different type makes the cast
        // throw InvalidCastException.
        return (mInfo.ContainsKey(name) ? (T) mInfo[name] : default(T));
	}

	public object GetProperty(string name)
	{
		return mInfo.ContainsKey(name) ? mInfo[name] : null;
	}

	public KeyValuePair<string, object>[] GetProperties()
	{
		return mPropertyKVs;
	}
    
    /// <summary>
    /// set material's property
    /// </summary>
	public MaterialInfo SetProperty<T>(string name, T value)
	{
		if (mInfo.ContainsKey(name))
		{
			mInfo[name] = value;
		}
		else
		{
			mInfo.Add(name, value);
		}

		// Rebuilt on every set, so an array already handed out by GetProperties is not altered by
		// later sets.
		mPropertyKVs = mInfo.ToArray();

	    DispatchEvent(new MaterialEvent("PropertyChange", name));

		return this;
	}

	public new void Dispose()
	{
		base.Dispose();

		ClearReference();
	}

	private void ClearReference()
	{
		if (mInfo != null)
			mInfo.Clear();

		// After Dispose, GetProperties returns null.
		mPropertyKVs = null;
	}
}
