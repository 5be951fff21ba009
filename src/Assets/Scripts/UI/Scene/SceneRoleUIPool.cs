/*
 * Keeps one hidden template per view name, loaded on first request, plus a queue of inactive
 * clones for each name to reuse. Get hands OnLoad a queued clone, or a fresh copy of the template
 * when the queue is empty. Return hides a view and queues it one frame later. Dispose destroys the
 * queued clones and clears both maps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SceneRoleUIPool
{
    /// <summary>
    /// Loaded templates are kept inactive and only ever cloned by New; they are never passed to
    /// callers.
    /// </summary>
    private Dictionary<string, GameObject> raws;
    private Dictionary<string, Queue<GameObject>> caches;

    public SceneRoleUIPool()
    {
        raws = new Dictionary<string, GameObject>();
        caches = new Dictionary<string, Queue<GameObject>>();
    }

    /// <summary>
    /// On the first request for a name, OnLoad receives a new clone from inside the load callback;
    /// later requests call OnLoad before Get returns.
    /// </summary>
    public void Get(string viewName, Action<GameObject> OnLoad)
    {
        if (!raws.ContainsKey(viewName)) {
            ViewUtils.LoadView(
                viewName, "SceneRoleAtlas|SkillViewAtlas", delegate(GameObject go) {
                    go.SetActive(false);
                    raws[viewName] = go;

                    OnLoad.Invoke(New(viewName));
                });

            return;
        }

        if (!caches.ContainsKey(viewName)) {
            caches[viewName] = new Queue<GameObject>();
        }
        Queue<GameObject> cache = caches[viewName];
        if (cache.Count > 0) {
            OnLoad.Invoke(cache.Dequeue());
        } else {
            OnLoad.Invoke(New(viewName));
        }
    }

    public void Return(string viewName, GameObject view)
    {
        view.gameObject.SetActive(false);
        if (!caches.ContainsKey(viewName)) {
            caches[viewName] = new Queue<GameObject>();
        }

        // The view is queued one frame later. If Dispose ran in that frame, caches is null and the
        // view is destroyed instead of being queued.
        FrameSlicer.Delay(
            delegate {
                if (caches == null) {
                    DestroyUtil.Destroy(view);
                    return;
                }
                caches[viewName].Enqueue(view);
            },
            1);
    }

    private GameObject New(string viewName)
    {
        GameObject go = GameObject.Instantiate(raws[viewName]) as GameObject;
        // Clones survive scene loads, so pooled views stay usable across scenes.
        GameObject.DontDestroyOnLoad(go);
        go.SetActive(false);
        return go;
    }

    public void Dispose()
    {
        foreach (var q in caches.Values) {
            while (q.Count > 0) {
                DestroyUtil.Destroy(q.Dequeue());
            }
        }
        caches = null;
        raws = null;
    }
}
