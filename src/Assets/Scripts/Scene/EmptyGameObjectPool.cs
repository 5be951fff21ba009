/*
 * Pool of bare GameObjects that survive scene loads. Get hands out a cached object or a new one.
 * Return resets an object, deactivates it under a hidden root and then queues it for reuse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EmptyGameObjectPool : Singleton<EmptyGameObjectPool>
{
    private const string DefaultPoolName = "Empty GameObject Pool";
    private const string DefaultName = "Empty GameObject Pool Item";

    private GameObject poolgo;
    private Queue<GameObject> caches;

    public EmptyGameObjectPool()
    {
        caches = new Queue<GameObject>();
        poolgo = new GameObject();
        poolgo.name = DefaultPoolName;
        GameObject.DontDestroyOnLoad(poolgo);
    }

    public GameObject Get(string name = DefaultName)
    {
        GameObject go = null;
        // A cached object is reused only when more than one is queued; with zero or one cached, a
        // new object is made.
        if (caches.Count <= 1) {
            go = new GameObject();
            GameObject.DontDestroyOnLoad(go);
        } else {
            go = caches.Dequeue();
            go.SetActive(true);
            go.transform.parent = null;
        }

        go.name = name;

        return go;
    }

    public void Return(GameObject go)
    {
        go.transform.parent = poolgo.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.name = DefaultName;
        go.SetActive(false);

        // Queueing is deferred through FrameSlicer.Delay, so Get cannot hand the object out again
        // until that callback has run.
        FrameSlicer.Delay(
            delegate {
                caches.Enqueue(go);
            }, 1);
    }
}
