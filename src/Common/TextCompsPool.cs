/*
 * Keeps one reusable pool of UI text pieces per numeric kind, so callers take a GameObject with
 * Dequeue and hand it back with Enqueue instead of creating and destroying it. A taken object
 * comes from the kind's queue if one is waiting; otherwise it is cloned from a template child of
 * the pool object, found by the kind's name. Returned objects are parented under the pool and
 * deactivated. A single instance is exposed statically and set in Awake, so access before Awake
 * logs an error and yields null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TextCompsPool : MonoBehaviour
{
    public class CompType
    {
        /// <summary>
        /// Kinds are numbered 1 to compTypeCount, and Names is indexed by kind minus one, so a new
        /// kind needs a constant, a name and a larger count together.
        /// </summary>
        public const int compTypeCount = 5;
        public const int Label = 1;
        public const int ColliLabel = 2;
        public const int Face = 3;
        public const int VoiceComp = 4;
        public const int ColliImage = 5;
        public static string[] Names = new string[] {"Label", "ColliLabel", "Face", "voiceComps", "ColliImage"};
    }

    private Dictionary<int, GameObject> mGOPrefabDict = new Dictionary<int, GameObject>();
    private Dictionary<int, Queue<GameObject>> mGOQueueDict = new Dictionary<int, Queue<GameObject>>();

    private static TextCompsPool mInstance;

    public static TextCompsPool inst
    {
        get
        {
            if (mInstance != null)
                return mInstance;
            DebugUtil.LogError("qyt please use pool after pool create an instance");
            return null;
        }
    }

    public static bool HasInstance()
    {
        return mInstance != null;
    }

    void Awake()
    {
        mInstance = this;
        for (int i = 1; i <= CompType.compTypeCount; i++)
        {
            mGOQueueDict[i] = new Queue<GameObject>();
            mGOPrefabDict[i] = null;
        }
    }

    public GameObject DequeueComp(int type)
    {
        if (mGOQueueDict[type].Count > 0)
            return mGOQueueDict[type].Dequeue();
        if (mGOPrefabDict[type] == null)
            mGOPrefabDict[type] = GameUITools.FindChild(this.gameObject, CompType.Names[type-1]);
        GameObject go = Instantiate(mGOPrefabDict[type]) as GameObject;
        return go;
    }

    public void EnqueueComp(int type, GameObject go)
    {
        if (mGOQueueDict[type] == null)
            mGOQueueDict[type] = new Queue<GameObject>();
        mGOQueueDict[type].Enqueue(go);
        go.transform.SetParent(transform);
        go.SetActive(false);
    }

    public GameObject DequeueLabel()
    {
        return DequeueComp(CompType.Label);
    }

    public GameObject DequeueColliLabel()
    {
        return DequeueComp(CompType.ColliLabel);
    }

    public GameObject DequeueFace()
    {
        return DequeueComp(CompType.Face);
    }

    public GameObject DequeueVoiceComps()
    {
        return DequeueComp(CompType.VoiceComp);
    }

    public GameObject DequeueColliImage()
    {
        return DequeueComp(CompType.ColliImage);
    }

    public void EnqueueLabel(GameObject go)
    {
        EnqueueComp(CompType.Label, go);
    }

    public void EnqueueColliLabel(GameObject go)
    {
        EnqueueComp(CompType.ColliLabel, go);
    }

    public void EnqueueFace(GameObject go)
    {
        EnqueueComp(CompType.Face, go);
    }

    public void EnqueueVoiceComps(GameObject go)
    {
        EnqueueComp(CompType.VoiceComp, go);
    }

    public void EnqueueColliImage(GameObject go)
    {
        EnqueueComp(CompType.ColliImage, go);
    }

    public void Clear()
    {
        foreach (var queue in mGOQueueDict.Values)
        {
            while (queue.Count >0)
            {
                // Destroys only objects that were returned to the pool; cached templates and
                // objects still handed out are left alone.
                Destroy(queue.Dequeue());
            }
        }
    }
}
