/*
 * Renders scene roles into UI textures. Display gives each role its own off-screen camera drawing
 * into a render texture shown on a UITexture, and Destroy undoes it. The three dictionaries share
 * keys: Display fills them together and Destroy empties them together. Setup must run first
 * because Display reads the manager.
 */
using System.Collections.Generic;
using pb;
using UnityEngine;

public class SceneRoleTexture : Singleton<SceneRoleTexture>
{
	private const string CameraName = "SceneRoleTextureCamera";
	private const float CameraDepth = 20;

	private SceneModel sceneModel;
	private Manager manager;

	private Dictionary<ISceneRole, ISceneRoleView> sceneRoles;
	private Dictionary<ISceneRole, Camera> sceneFrames;
	private Dictionary<ISceneRole, UITexture> uiTextures;
	private Vector3 bornLocation = new Vector3(1000, 1000, 1000);
		
	public SceneRoleTexture()
	{
		sceneRoles = new Dictionary<ISceneRole,ISceneRoleView>();
		sceneFrames = new Dictionary<ISceneRole, Camera>();
		uiTextures = new Dictionary<ISceneRole, UITexture>();
	}

	public void Setup(SceneModel sceneModel, Manager manager)
	{
		this.sceneModel = sceneModel;
		this.manager = manager;
	}

	public Camera Display(ISceneRole sceneRole, UITexture texture, bool useTextureSize = false)
	{
		if(!sceneRoles.ContainsKey(sceneRole))
		{
			string path = CameraName + "_" + SceneIdGen.NewId;
			GameObject cameraGo = Singleton<EmptyGameObjectPool>.inst.Get(path);
			Camera camera = cameraGo.AddComponent<Camera>();
			camera.nearClipPlane = 0.1f;
			camera.farClipPlane = CameraDepth;
			// 1024 is the bit for layer 10, the layer given to the role below, so this camera
			// draws only roles on that layer.
			camera.cullingMask = 1024;
			camera.fieldOfView = 20;
			camera.transform.localPosition = bornLocation;
			sceneFrames.Add(sceneRole, camera);
			
			sceneRole.path = path;
			sceneRole.selfCulling = false;
			sceneRole.layer = 10;
			sceneRole.shadowId = -1;
			sceneRole.phyxUnit.gravity = false;
			sceneRole.phyxUnit.pin = false;
			
			ISceneRoleView sceneRoleView = SceneRoleCreator.CreateSceneRoleView(sceneRole, manager.resourceManager);
			sceneRoles.Add(sceneRole, sceneRoleView);

			string raw = null;
			if (sceneRole.role.type == RoleType.Player) {
				ScenePlayer scenePlayer = sceneRole as ScenePlayer;
				CareerTemplate template = manager.templateManager.GetTemplate<CareerTemplate>((int)scenePlayer.player.sex);
				if (template != null) {
					raw = template.show_arg;
				}
			}

			// For players, row 0 of the career template's show_arg sets the role's local position
			// and row 1 its Euler angles. Other roles keep their defaults.
			if (!string.IsNullOrEmpty(raw)) {
				List<string[]> data = TemplateUtil.ParseFieldTo2DList(raw);
				sceneRole.localPosition = new Vector3(float.Parse(data[0][0]), float.Parse(data[0][1]), float.Parse(data[0][2]));
				sceneRole.localEulerAngles = new Vector3(float.Parse(data[1][0]), float.Parse(data[1][1]), float.Parse(data[1][2]));
			}
			
			RenderTexture rt;
			if(useTextureSize)
				rt = RenderTextureUtil.GetLimitedRenderTexture(texture.width, texture.height);
			else
				rt = RenderTextureUtil.GetLimitedRenderTexture(512, 512);
			camera.targetTexture = rt;
			texture.mainTexture = rt;

			texture.shader = ShaderConst.Find("Unlit/Model Transparent Colored");
			uiTextures.Add(sceneRole, texture);
			
			// Each camera sits CameraDepth (20) further along z, keeping cameras apart. Starting
			// from 1000, z reaches 2000 after 50 displays and wraps back to 1000.
			bornLocation.z += CameraDepth;
			if(bornLocation.z >= 2000)
				bornLocation.z -= 1000;
			return camera;
		}
		else
		{
			DebugUtil.LogError("请勿创建重复的sceneRole展示模型");
			return null;
		}
	}
		
	public void Destroy(ISceneRole sceneRole)
	{
		// Roles that were never displayed are ignored.
		if(sceneRoles.ContainsKey(sceneRole))
		{
			ISceneRoleView sceneRoleView = sceneRoles[sceneRole];
			sceneRoles.Remove(sceneRole);
			sceneRoleView.Dispose();
			
			Camera camera = sceneFrames[sceneRole];
			if (camera.targetTexture != null)
			{
				RenderTexture.ReleaseTemporary(camera.targetTexture);
			}
			GameObject cameraGo = camera.gameObject;
			sceneFrames.Remove(sceneRole);
			// The Camera component is removed before the object goes back to the pool, because
			// Display adds a new Camera to each pooled object it gets.
			DestroyUtil.Destroy(camera);
			Singleton<EmptyGameObjectPool>.inst.Return(cameraGo);
			
			uiTextures[sceneRole].mainTexture = null;
			uiTextures.Remove(sceneRole);
			
			sceneRole.Dispose();
		}
	}
}
