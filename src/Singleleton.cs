/*
 * Gives each T one lazily created shared instance, made on first access through instance.
 */
using System;
using UnityEngine;

/// <summary>
/// 继承Singleleton&lt;[类型]&gt;的类，可以很方便的使用单例
/// </summary>
public abstract class Singleleton<T> where T:new()
{
	private static T _instance;

	public static T instance
	{
		get
		{
			if(_instance == null)
			{
				// For value types default(T) is non-null and is returned as is; reference types
				// are built with their parameterless constructor.
				_instance = (default(T) != null)?default(T):Activator.CreateInstance<T>();
			}
			return _instance;
		}
	}
}
