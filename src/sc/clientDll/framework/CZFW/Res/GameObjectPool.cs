/// <summary>
/// Keeps reusable copies of one original GameObject on top of ObjectPool. Init records the
/// original's local scale and rotation, each new copy is deactivated and kept across scene loads,
/// and each returned object is reset to the recorded scale and rotation before the base pool takes
/// it back.
/// </summary>
public class GameObjectPool<T> : ObjectPool< UnityEngine.GameObject>
{

    private UnityEngine.Vector3 localScale = new UnityEngine.Vector3(1, 1, 1);
    private UnityEngine.Vector3 localEulerAngles = UnityEngine.Vector3.zero;

    /// <summary>
    /// 构造方法
    /// </summary>
    public GameObjectPool(UnityEngine.GameObject original, int minSize, int maxSize)
        : base(original, minSize, maxSize)
    {
        
    }
    
    
    /// <summary>
    /// Pool sized with minimum 1 and maximum 2.
    /// </summary>
    public GameObjectPool(UnityEngine.GameObject original)
        : base(original,1,2)
    {
        
    }
    protected override void Init(UnityEngine.GameObject original)
    {
        localScale = original.transform.localScale;
        localEulerAngles = original.transform.localEulerAngles;
        base.Init(original);
        
    }

    protected override void WrapCopy(UnityEngine.GameObject copy)
    {
        copy.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(copy);
        base.WrapCopy(copy);
    }

    public override void ReturnObject(UnityEngine.GameObject obj)
    {
        if (obj != null && obj.transform != null)
        {
            obj.transform.localScale = localScale;
            obj.transform.localEulerAngles = localEulerAngles;
        }
        base.ReturnObject(obj);
    }
    
}
