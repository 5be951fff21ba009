/*
 * Pools scene role GameObjects. Get either builds a fresh root with a BoxEntity child holding
 * mount, move and box view components, or reactivates a cached one. Return resets an object under
 * a persistent pool root.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneRoleViewPool : Singleton<SceneRoleViewPool>
{
	private const string DefaultPoolName = "SceneRoleView Pool";
	private const string DefaultName = "SceneRoleView Item";
	public const string BoxEntityName = "BoxEntity";

	private GameObject poolgo;
	private Queue<GameObject> caches;

	public SceneRoleViewPool()
	{
		caches = new Queue<GameObject>();

		poolgo = new GameObject();
		poolgo.name = DefaultPoolName;
		Object.DontDestroyOnLoad(poolgo);
	}

	public GameObject Get(string name = DefaultName)
	{
		GameObject go = null;
		// A new object is built while one or no object is cached, so one cached object always
		// stays queued.
		if (caches.Count <= 1)
		{
			go = new GameObject();
			GameObject boxEntity = new GameObject(BoxEntityName);
			boxEntity.transform.parent = go.transform;
			boxEntity.AddComponent<MountLinker>();
			boxEntity.AddComponent<MoveUnitView>();
			boxEntity.AddComponent<BoxUnitView>();
			Object.DontDestroyOnLoad(go);
		}
		else
		{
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
		// Queuing is deferred through FrameSlicer, so an immediate Get cannot hand out an object
		// that was just returned.
		FrameSlicer.Delay(()=>{
			caches.Enqueue(go);
		}, 1);
	}
}
