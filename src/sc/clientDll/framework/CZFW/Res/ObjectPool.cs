/*
 * Recycles clones of a template object. The constructor pre-fills minSize clones, and GetObject
 * pops a free one or makes a new clone. ReturnObject keeps up to maxSize free objects and destroys
 * the rest. Release destroys only the free copies, never those handed out.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池：以original为模板复制对象，空闲对象最多保留maxSize个
/// </summary>
public class ObjectPool<T> where T : Object
{
    protected T original;
    private int minSize;
    private int maxSize;
    private Stack<T> freeObjects = new Stack<T>();

    /// <summary>
    /// 构造方法
    /// </summary>
    public ObjectPool(T original, int minSize, int maxSize)
    {
        this.minSize = minSize;
        this.maxSize = maxSize;
        // Init, and WrapCopy through it, are virtual and run here, before any subclass constructor
        // body.
        Init(original);
    }

    /// <summary>
    /// 记录模板并预先复制minSize个
    /// </summary>
    protected virtual void Init(T original)
    {
        this.original = original;
        for (int i = 0; i < minSize; i++)
        {
            freeObjects.Push(CreateCopy());
        }
    }

    /// <summary>
    /// 处理新复制的对象
    /// </summary>
    protected virtual void WrapCopy(T copy)
    {
    }

    private T CreateCopy()
    {
        T copy = Object.Instantiate(original) as T;
        WrapCopy(copy);
        return copy;
    }

    public T GetObject()
    {
        // The copy returned last is reused first; the object is neither reset nor activated here.
        return freeObjects.Count > 0 ? freeObjects.Pop() : CreateCopy();
    }

    public virtual void ReturnObject(T obj)
    {
        if (obj == null) return;
        if (freeObjects.Count < maxSize)
            freeObjects.Push(obj);
        else
            DestroyUtil.Destroy(obj);
    }

    /// <summary>
    /// 销毁池中的空闲对象
    /// </summary>
    public void Release()
    {
        while (freeObjects.Count > 0)
        {
            DestroyUtil.Destroy(freeObjects.Pop());
        }
    }
}
