/*
 * Base for drawers that fill an item's UI under a root object. Child components are cached by path
 * in a caller-owned dictionary that is reused across draws.
 */
using System.Collections.Generic;
using Interface.Base;
using UnityEngine;

public class ItemDrawer
{
	public GameObject mGameRoot;

	public Dictionary<string, Object> mObjectDic;

	/// <summary>
	/// A cached entry is reused only while it is non-null, so a destroyed component is looked up
	/// again. Failed lookups are not cached.
	/// </summary>
	public T GetObject<T>(GameObject root, ref Dictionary<string, Object> ObjectDic, string path) where T : Component
	{
		if (ObjectDic.ContainsKey(path) && (T)ObjectDic[path] != null)
		{
			return (T)ObjectDic[path];
		}
		T val = GameUITools.FindChild<T>(root, path);
		if (val != null)
		{
			ObjectDic[path] = val;
		}
		return val;
	}

	public T GetObject<T>(string path) where T : Component
	{
		if (mGameRoot == null || mObjectDic == null)
		{
			return null;
		}
		return GetObject<T>(mGameRoot, ref mObjectDic, path);
	}

	public virtual void Draw(GameObject root, ItemData itemData, ref Dictionary<string, Object> objectDic)
	{
		mGameRoot = root;
		mObjectDic = objectDic;
	}

	public virtual void InjectOtherModels(List<IModel> modelsI)
	{
	}
}
