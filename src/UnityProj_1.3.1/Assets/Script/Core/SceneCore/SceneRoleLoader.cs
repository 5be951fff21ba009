/*
 * Maps a role style type to the matching resource loader call, for loading and, in reverse, for
 * recycling GameObjects. Loaded objects arrive through the callback. Recycling must use the same
 * style so the object goes back to the pool it came from.
 */
using System;
using UnityEngine;

public static class SceneRoleLoader
{
	public static void LoadGameObject(ISceneRoleStyle style, Utils.ResourceManager loader, Action<GameObject> callBack, AnimateAvatarInfo info = null)
	{
		switch(style.type)
		{
		case SceneRoleStyleType.Character:
			loader.GetCharactor(style.id, delegate(GameObject retGo){
				retGo.SetActive(true);
				BoxCollider boxCollider = retGo.AddMissingComponent<BoxCollider>();
				boxCollider.size = new Vector3(0.8f, 1, 1);
				boxCollider.center = new Vector3(0, 0.8f, 0);
				callBack(retGo);
			});
			break;
		case SceneRoleStyleType.AvatarCharacter:
			// Avatar containers are generic, so style.id is not used here; the Rigidbody2D is
			// removed and a box collider added.
			if(info == null) info = new AnimateAvatarInfo();
			loader.GetCharacterContainer3D(delegate(GameObject container){
				container.SetActive(true);
				container.name = "AvatarCharacter";
				UnityEngine.Object.Destroy(container.GetComponent<Rigidbody2D>());
				BoxCollider boxCollider = container.AddMissingComponent<BoxCollider>();
				boxCollider.size = new Vector3(0.8f, 1, 1);
				boxCollider.center = new Vector3(0, 0.63f, 0);
				float showHeight = 1;
				container.transform.localScale = new Vector3(showHeight, showHeight, showHeight);
				callBack(container);
			});
			break;
		case SceneRoleStyleType.Effect:
			loader.GetEffect(style.id, callBack);
			break;
		case SceneRoleStyleType.Item:
			loader.GetItem(style.id, callBack);
			break;
		case SceneRoleStyleType.GameObject:
			// The object is looked up by a name equal to the id; GameObject.Find passes null when
			// none exists.
			callBack(GameObject.Find(style.id.ToString()));
			break;
		default:
			// Unsupported types log an error and never call callBack.
			DebugUtil.LogError("不支持的加载类型: " + style.type);
			break;
		}
	}


	public static void RecycleGameObject(ISceneRoleStyle style, Utils.ResourceManager loader,  GameObject go)
	{
		switch(style.type)
		{
		case SceneRoleStyleType.AvatarCharacter:
			loader.ReturnCharacterContainer3D(go);
			break;
		case SceneRoleStyleType.Character:
			loader.ReturnCharactor(style.id, go);
			break;
		case SceneRoleStyleType.Effect:
			loader.ReturnEffect(style.id, go);
			break;
		case SceneRoleStyleType.Item:
			loader.ReturnItem(style.id, go);
			break;
		case SceneRoleStyleType.GameObject:
			// Scene objects were found rather than loaded, so they are only detached instead of
			// being returned to a pool.
			go.transform.parent = null;
			break;
		default:
			DebugUtil.LogError("不支持的加载类型: " + style.type);
			break;
		}
	}
}
