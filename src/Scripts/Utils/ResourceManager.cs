/*
 * Loads game assets by id or name, caches them and hands them out through callbacks. Ids become
 * paths through Driver.GetPath, every fetch goes through a Loader driven by the MonoBehaviour
 * given to Setup, and results are cached by path either as one shared object in mSingleSource or
 * as a GameObjectPool in mGameObjectPool. Setup must run first because it creates the loader and
 * both caches. PreLoad then prepares shaders, character and effect tables and sets Ready; pooled
 * objects go back through the Return methods, and cached objects are released through the Destroy
 * methods, which schedule a debounced UnloadUnusedAssets. GetScene chains the scene bundle, the
 * level, the dependency bundles and the preloading, and meanwhile updates loadCount and loadTotal
 * for isLoading and loadingProgress.
 */
using Assets.Scripts.Modules.Login.Icns.View;
using Assets.Scripts.UI.BagCommon;
using Interface.Base;
using Assets.Scripts.Utils.Load;
using Assets.Scripts.Server;
using Bravetec.AssetBundle;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Utils
{
	/// <summary>
	/// Implements IResourceManager on top of EventDispatcher, so changes of Ready can be observed
	/// through EVENT_READY_CHANGE. All caches are instance fields, so callers share loaded assets
	/// only when they use the same instance.
	/// </summary>
	public class ResourceManager : EventDispatcher, Interface.Base.IResourceManager
	{
        /// <summary>
        /// Raised by the Ready setter only when the value actually changes. PreLoad removes every
        /// listener for it right after setting Ready to true, so a listener hears at most that
        /// first transition.
        /// </summary>
        public const string EVENT_READY_CHANGE = "EventReadyChange";
		/// <summary>
		/// Each prefix is joined with an id or name and passed through Driver.GetPath, and the
		/// resulting path is also the key in mSingleSource or mGameObjectPool. Getting and
		/// returning an asset must therefore use the same prefix and id to reach the same cache
		/// entry.
		/// </summary>
		private const string CHARACTOR_DIRECTORY_PREFIX = "charactor/";
        private const string CHARACTOR_TEXTURE_DIRECTORY_PREFIX = "charactor/texture/";
        private const string SCENE_DIRECTORY_PREFIX = "scene/";
        private const string EFFECT_DIRECTORY_PREFIX = "effect/";
        private const string SHADER_DIRECTORY_PREFIX = "shader/";
        private const string SOUND_DIRECTORY_PREFIX = "sound/";
        private const string ITEM_DIRECTORY_PREFIX = "item/";
        private const string TEXTURE_DIRECTORY_PREFIX = "texture/";
        private const string UI_VIEW_DIRECTORY_PREFIX = "ui/view/";
        private const string UI_ATLAS_DIRECTORY_PREFIX = "ui/atlas/";
        private const string UI_FONT_DIRECTORY_PREFIX = "ui/font/";
        /// <summary>
        /// Id 0 in the effect and charactor folders is read as a table of per-id data rather than
        /// used as a normal asset: effect 0 supplies EffectPresist and charactor 0 supplies
        /// CharacterPresist.
        /// </summary>
        private const int EFEECT_INFO_ID = 0;
        private const int CHARACTER_INFO_ID = 0;
        /// <summary>
        /// Keys for the two container pools. They go into mGameObjectPool directly, without
        /// Driver.GetPath, alongside the asset-path keys.
        /// </summary>
        private const string GAME_OBJECT_CONTAINER2D = "GAME_OBJECT_CONTAINER2D";
        private const string GAME_OBJECT_CONTAINER3D = "GAME_OBJECT_CONTAINER3D";

        private MonoBehaviour ticker;
        /// <summary>
        /// Every load goes through this loader. After a wrapper has turned a WWW into the object
        /// kept here, the loader's copy is dropped with DisposeCache or DisposeCacheComplete.
        /// </summary>
        private Loader mLoader;
        /// <summary>
        /// Maps a path to one shared result built by a wrapper: a GameObject, Texture, Object,
        /// string, byte[] or AudioClip. Every caller asking for the same path gets the same
        /// instance until DestroyCache removes it.
        /// </summary>
        private Dictionary<string, object> mSingleSource;
        /// <summary>
        /// Maps a path, or a container key, to a pool of instances. Whether a key exists is the
        /// test GetEffect, GetCharacterInternal and GetSource use to choose between taking from the
        /// pool and loading.
        /// </summary>
        private Dictionary<string, GameObjectPool<GameObject>> mGameObjectPool;
        /// <summary>
        /// Filled once from the charactor info bundle in CharacterInfoLoadCallBack and null until
        /// that load completes. WrapCharactor reads it, so character requests depend on that load
        /// having finished.
        /// </summary>
        private Dictionary<int, CharacterPresistInfo> mCharacterInfos;
        /// <summary>
        /// Maps an effect id to its EffectPresistInfo, filled once from effect 0. WrapEffect only
        /// logs while it is null, and GetEffectDuration expects it to be set.
        /// </summary>
        private Dictionary<int, EffectPresistInfo> mEffectInfos;
        /// <summary>
        /// Maps an effect id string to the full paths of every bundle that effect needs, with the
        /// main bundle last. It is built from effect.cfg, and being non-null also marks that the
        /// config load has already started.
        /// </summary>
        private Dictionary<string, string[]> mEffectPath;

        /// <summary>
        /// -1 means no counted load is running. From GetScene until BatchLoadSources finishes, it
        /// counts finished steps out of loadTotal, and loadingProgress divides the two.
        /// </summary>
        private int loadCount = -1;
        private int loadTotal = 0;
        /// <summary>
        /// Id of the pending UnloadResource timer task, or 0 when none is scheduled.
        /// </summary>
        private int unLoadTaskId = 0;
        /// <summary>
        /// Fallback for isLoading when no counted load runs. GetScene sets it for the length of a
        /// scene load, and GetUIAtlas overwrites it with its showLoading argument.
        /// </summary>
        private bool isShowLoading = false;
        /// <summary>
        /// Scene whose bundle cache is completely disposed once the next level has loaded. It
        /// starts at 0, so the first GetScene disposes the path for scene 0.
        /// </summary>
        private int mLastSceneId;

        /// <summary>
        /// Maps a character id to a template that reuses another model (source_id) with its own
        /// scale, texture_id and blend_texture_id. It is built from TemplateManager in
        /// LoadCharactorInfo, and GetCharacterInternal reads it on every uncached request.
        /// </summary>
        private Dictionary<int, ModelReuseTemplate> modelReuse;

        /// <summary>
        /// 初始化资源管理器
        /// </summary>
        /// <param name="tickI">Mono环境，执行异步加载</param>
        public void Setup(MonoBehaviour tickI)
        {
			// Setup creates the loader and both caches, so it has to run before any other member.
			// Running it again replaces the caches and drops every reference held in them.
			ticker = tickI;
			CoroutineProxy core = new CoroutineProxy(tickI);
            mLoader = new Loader(core);
            mSingleSource = new Dictionary<string, object>();
            mGameObjectPool = new Dictionary<string, GameObjectPool<GameObject>>();
        }

        /// <summary>
        /// 预加载
        /// </summary>
        /// <param name="callback"></param>
        public void PreLoad(Action callback)
		{
            // The shader bundle and character info loads start here without being awaited; only
            // the effect chain below decides when callback runs. Effect 1 is fetched into a pool
            // of min 1 and max 2, cycled through one activation and handed back, so its pool
            // already exists when gameplay asks for it.
            LoadSceneShaders();
            LoadCharactorInfo();
			LoadEffectInfo (() =>
			{
				GetEffect (1, go =>
				{
					// Turning the object on and off once runs its first activation here rather
					// than on its first real use.
					go.SetActive(true);
					go.SetActive(false);
					ReturnEffect(1, go);

					// callback runs while Ready is still false. Setting Ready to true then raises
					// EVENT_READY_CHANGE, and only after that are all its listeners removed.
					callback.Invoke();
                    Ready = true;

                    RemoveListeners(EVENT_READY_CHANGE);

                }, 1, 2);
			});
		}

        private void LoadSceneShaders()
        {
            // The scene shader bundle is opened and every asset in it is loaded with LoadAll, so
            // those shaders are already in memory when later bundles need them.
            string shaderPath = Driver.GetPath("scene/shader.assetbundle");

            mLoader.Load(shaderPath, w => w.assetBundle.LoadAll());
        }
        /// <summary>
        /// 加载effect包信息对应表
        /// </summary>
        private void LoadEffectInfo (Action  callback)
        {
            //获取资源路径
            if (mEffectPath == null)
            {
                // Because mEffectPath is assigned before the config arrives, any later call skips
                // the whole body, including its callback.
                mEffectPath = new Dictionary<string, string[]>();
                var configPath = Driver.GetPath("effect/effect.cfg");

                mLoader.Load(configPath,w =>
                {
                    string text = w.text;
                    // Each non-empty line reads "key:path1|path2|...". For "12:a|b", the entry
                    // "12" maps to GetPath("effect/a") and GetPath("effect/b"), and the last of
                    // these is the main bundle LoadSourcePack waits for. A line with no colon
                    // makes EffectKeyPath[1] throw, a repeated key makes Add throw, and text after
                    // a second colon is ignored.
                    string[] pathLine = text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var line in pathLine)
                    {
                        string[] EffectKeyPath = line.Split(Convert.ToChar(":"));
                        string[] paths = EffectKeyPath[1].Split(Convert.ToChar("|"));
                        var completePathList = new List<string>();
                        Array.ForEach(paths, p => completePathList.Add(Driver.GetPath(EFFECT_DIRECTORY_PREFIX + p)));
                        mEffectPath.Add(EffectKeyPath[0], completePathList.ToArray());
                    }
                    // The parsed text is no longer needed, so the loader's cached copy of
                    // effect.cfg is dropped.
                    mLoader.DisposeCache(configPath);
                    // Effect 0 goes through the ordinary effect path with a pool of min 1 and max
                    // 1, and its EffectPresist component feeds mEffectInfos. When mEffectInfos is
                    // already set, callback is not invoked at all.
                    if (mEffectInfos == null)
                    {
                        GetEffect(EFEECT_INFO_ID, infoGo =>
                        {
                            EffectInfoLoadCallBack(infoGo);
                            callback.Invoke();
                        }, 1, 1);
                    }
                });
            }
        }

        //加载角色信息对应表
        private void LoadCharactorInfo()
        {
            if (mCharacterInfos == null)
            {
                //配置
                var infoPath = Driver.GetPath(CHARACTOR_DIRECTORY_PREFIX + CHARACTER_INFO_ID);
                mLoader.Load(infoPath, w =>
                {
                    // The info bundle's main asset is instantiated only so its CharacterPresist
                    // component can be read. The loader's copy is disposed once the table is
                    // filled.
                    var character = Object.Instantiate(w.assetBundle.mainAsset) as GameObject;
                    CharacterInfoLoadCallBack(character);
                    mLoader.DisposeCache(infoPath);
                });

                // modelReuse is rebuilt synchronously from the template map while the info bundle
                // is still loading.
                modelReuse = new Dictionary<int, ModelReuseTemplate>();
                Dictionary<string, object> templates= TemplateManager.inst.GetTemplateMap<ModelReuseTemplate>();
                foreach (var item in templates)
                {
                    // Template keys are strings parsed to int, so a non-numeric key throws
                    // FormatException.
                    modelReuse.Add(int.Parse(item.Key), (ModelReuseTemplate)item.Value);
                }
            }
        }

        /// <summary>
        /// 获取Effect
        /// </summary>
        /// <param name="id"></param>
        /// <param name="CallBack"></param>
        public void GetEffect(int id, Action<GameObject> CallBack)
        {
            // 分帧调用自身
            FrameSlicer.Slice(FrameActionType.Load, () => {
                // Public effect requests always pass a pool of min 1 and max 2. These sizes only
                // matter when this request is the one that creates the pool.
                GetEffect(id, CallBack, 1, 2);
            });
        }


        /// <summary>
        /// 清理残存的UI临时资源
        /// </summary>
        public void ClearUICache()
        {
            // Releases inactive UIDrawCall instances, then schedules the debounced
            // UnloadUnusedAssets through UnloadResource.
            UIDrawCall.ReleaseInactive();

            UnloadResource();
        }

        private void GetEffect(int id, Action<GameObject> CallBack, int poolMin, int poolMax)
        {
            // A cached pool answers immediately. Otherwise LoadSourcePack loads every bundle
            // listed for effectId in mEffectPath, and the asset named effectId is loaded
            // asynchronously from the main bundle. If effectId is missing from mEffectPath,
            // LoadSourcePack logs an error and CallBack never runs.
            var effectId = id.ToString();
            var objectPath = Driver.GetPath(EFFECT_DIRECTORY_PREFIX + effectId);
            Action GetEffectFromCache = () =>
            {
                // Only invoked once the pool for objectPath is known to exist. Each call takes a
                // new object from the pool and attaches EffectPlayInfo before handing it over.
                GameObject go = mGameObjectPool[objectPath].GetObject();
                WrapEffect(go, id);
                CallBack.Invoke(go);
            };
            if (mGameObjectPool.ContainsKey(objectPath))
                GetEffectFromCache.Invoke();
            else
                LoadSourcePack(effectId, mEffectPath, w =>
                {
                    //注意池第一次初始化方式
                    mLoader.LoadAsyncFormBundle<GameObject>(w, 
                        effectId, go =>
                        {
						    // Several requests can miss the cache before any load finishes. The
						    // first to reach this point creates the pool with its own poolMin and
						    // poolMax and the others reuse it, so the prototype comes from the
						    // earliest completed load.
						    if (!mGameObjectPool.ContainsKey(objectPath))
							    mGameObjectPool.Add(objectPath, new GameObjectPool<GameObject>(go,poolMin, poolMax));

                            //获取缓存中Effect
                            GetEffectFromCache.Invoke();
                        }
                    );

                });
        }

        public void GetTexture(string id, Action<Texture> Callback)
        {
            // Texture bundles are cached in mSingleSource by full path, so the string and int
            // overloads share an entry when the text matches: GetTexture("5") and GetTexture(5)
            // both resolve to GetPath("texture/5.assetbundle").
            var path = Driver.GetPath(TEXTURE_DIRECTORY_PREFIX + id + ".assetbundle");
            GetSource(path, mSingleSource, TextureAssetWrapper, Callback);
        }

        public void GetTexture(int id, Action<Texture> Callback)
        {
            var path = Driver.GetPath(TEXTURE_DIRECTORY_PREFIX + id + ".assetbundle");
            GetSource(path, mSingleSource, TextureAssetWrapper, Callback);
        }
        public void GetCharacterTexture(int id, Action<Texture> Callback)
        {
            // Character textures live under charactor/texture/ and share mSingleSource with every
            // other cached result. GetCharacterInternal loads the same paths through ObjectWrapper
            // instead.
            var path = Driver.GetPath(CHARACTOR_TEXTURE_DIRECTORY_PREFIX + id + ".assetbundle");
            GetSource(path, mSingleSource, TextureAssetWrapper, Callback);
        }

        public void GetFileText(string path, Action<string> callback)
        {
            // The path is used as given, without Driver.GetPath. The text stays cached in
            // mSingleSource until DestroyCache removes it.
            GetSource(path, mSingleSource, TextWrapper, callback);
        }

        public void GetItem(int itemId, Action<GameObject> callback)
        {
            //注意单元素对象池的公共使用问题！！！

            FrameSlicer.Slice(FrameActionType.Load, () =>
            {
                // Items always use a pool of min 1 and max 2, and like effects they are fetched
                // through FrameSlicer rather than inline.
                GetItemInternal(itemId, callback, 1, 2);
            });
        }

        public void GetFileBytes(string path, Action<byte[]> callback)
        {
            // The file getters take a path as given and cache the result in mSingleSource, so
            // repeated calls for one path return the same array, clip or texture. Asking for one
            // path as two different types makes the cast in GetSource throw.
            GetSource(path, mSingleSource, FileBytesWrapper, callback);
        }

        public void GetFileAudio(string path, Action<AudioClip> callback)
        {
            // FileAudioWrapper reads w.audioClip and disposes the loader's copy completely before
            // the clip is cached.
            GetSource(path, mSingleSource, FileAudioWrapper, callback);
        }

        public void GetFileTexture(string path, Action<Texture> callback)
        {
            GetSource(path, mSingleSource, FileTextureWrapper, callback);
        }


        private void GetItemInternal(int itemId, Action<GameObject> callback, int minSize, int maxSize)
        {
            // Items are pooled under GetPath("item/" + itemId); ReturnItem and DestroyItemPool
            // rebuild the same key.
            var path = Driver.GetPath(ITEM_DIRECTORY_PREFIX + itemId);
			GetPoolGameObject(path, callback, minSize, maxSize);
        }

        /// <summary>
        /// 获取一个Sound, 后续参数为对象池相关参数, 第一次获取时公用对象池同样需要指定
        /// </summary>
        /// <param name="soundId"></param>
        /// <param name="callBack"></param>
        public void GetSound(int soundId, Action<GameObject> callBack)
        {
            // Uses the default pool sizes of min 1 and max 2.
            GetSound(soundId, callBack, 1, 2);
        }

        public void GetSound(int soundId, Action<GameObject> callBack, int minSize, int maxSize)
        {
            // Sounds are pooled by path, and minSize and maxSize only apply if this call creates
            // the pool. The callback receives a fresh object from the pool on every call.
            var path = Driver.GetPath(SOUND_DIRECTORY_PREFIX + soundId);

            GetPoolGameObject(path, go =>
            {
                callBack.Invoke(go);
            }, minSize, maxSize);
        }

        /// <summary>
        /// 获取一个Charactor
        /// </summary>
        /// <param name="id"></param>
        /// <param name="CallBack"></param>
        public void GetCharactor(int id, Action<GameObject> CallBack)
        {
            // 分帧调用自身
            FrameSlicer.Slice(FrameActionType.Load, () => {
                GetCharacterInternal(id, CallBack);
            });
        }

        /// <summary>
        /// 实际获取并实例化一个 prefab, 注意，该object实际上是个容器!
        /// 1. 格式仿照Effect。方便动画方便扩展控制骨骼节点的controller。
        /// 2. 尽量避免将该容器对象的其它组件操作到其子对象(尤其是影响到动画控制相关的参数)，保证动画的干净以及扩展性。
        /// </summary>
        /// <param name="id">角色编号</param>
        /// <param name="CallBack">回调</param>
        private void GetCharacterInternal(int id, Action<GameObject> CallBack)
        {
            // There are three routes. A cached pool answers at once; an id without a modelReuse
            // entry loads its own bundle and instantiates the prototype; an id with an entry
            // builds its prototype from another character's model. Every route passes the object
            // through WrapCharactor before CallBack.
            string path = Driver.GetPath(CHARACTOR_DIRECTORY_PREFIX + id);
            if (mGameObjectPool.ContainsKey(path))
            {
                var newObject = mGameObjectPool[path].GetObject();

                WrapCharactor(newObject, id);

                CallBack.Invoke(newObject);
            }
            else
            {
                if (!modelReuse.ContainsKey(id))
                {
                    mLoader.Load(path, w =>
                    {
                        // The check is repeated because another request may have created the pool
                        // while this load was running. The prototype is kept hidden and survives
                        // scene changes, and only the request that builds it disposes the loader's
                        // copy.
                        if (!mGameObjectPool.ContainsKey(path))
                        {
                            var model = Object.Instantiate(w.assetBundle.mainAsset) as GameObject;
                            model.SetActive(false);
                            Object.DontDestroyOnLoad(model);
                            mGameObjectPool.Add(path, new GameObjectPool<GameObject>(model));

                            mLoader.DisposeCache(path);
                        }

                        GameObject newObject = mGameObjectPool[path].GetObject();

                        WrapCharactor(newObject, id);

                        CallBack.Invoke(newObject);
                    });
                }
                else
                {
                    // The source model arrives as an object taken from source_id's pool. After
                    // rescaling, renaming and retexturing, it becomes the prototype of this id's
                    // pool and is not handed back to the source pool.
                    int sourceId = modelReuse[id].source_id;
                    GetCharactor(sourceId, sourceModel =>
                    {
                        var texturePath =
                            Driver.GetPath(CHARACTOR_TEXTURE_DIRECTORY_PREFIX + modelReuse[id].texture_id + ".assetbundle");
                        var blendTexturePath = Driver.GetPath(CHARACTOR_TEXTURE_DIRECTORY_PREFIX + modelReuse[id].blend_texture_id + ".assetbundle");

                        // The scale is a percentage: a template scale of 150 gives a uniform
                        // localScale of 1.5.
                        float scale = modelReuse[id].scale/100f;
                        sourceModel.transform.localScale = new Vector3(scale, scale, scale);
                        sourceModel.name = id + "";

                        // Negative ids mean the source texture is kept. With texture_id -1 and
                        // blend_texture_id -1, the rescaled model becomes the prototype unchanged.
                        if (modelReuse[id].texture_id < 0 && modelReuse[id].blend_texture_id < 0)
                        {
                            if (!mGameObjectPool.ContainsKey(path))
                            {
                                mGameObjectPool.Add(path, new GameObjectPool<GameObject>(sourceModel));
                            }
                            var go = mGameObjectPool[path].GetObject();
                            WrapCharactor(go, id);
                            CallBack.Invoke(go);
                        }
                        else
                        {

                            // Each entry pairs a texture bundle path with the change to make once
                            // that texture is loaded. There are at most two entries: the main
                            // texture first, then the blend texture.
                            var loaders = new List<KeyValuePair<string, Action<Object>>>();

                            if (modelReuse[id].texture_id > -1)
                            {
                                loaders.Add(new KeyValuePair<string, Action<Object>>(
                                    texturePath,
                                    o =>
                                    {

                                        var t = (Texture2D)o;

                                        // The prototype is edited only while this id has no pool
                                        // yet. The model must have exactly one Renderer with a
                                        // material; otherwise the error is logged and the source
                                        // texture stays.
                                        if (!mGameObjectPool.ContainsKey(path))
                                        {
                                            //将主贴图替换
                                            var renderers = sourceModel.GetComponentsInChildren<Renderer>(true);
                                            if (renderers != null && renderers.Length == 1 && renderers[0].material != null)
                                            {
                                                renderers[0].material.mainTexture = t;
                                            }
                                            else
                                            {
                                                DebugUtil.LogError(string.Format("check character format :{0}", path));
                                            }
                                        }

                                    }
                                    ));
                            }

                            if (modelReuse[id].blend_texture_id > -1)
                            {
                                loaders.Add(new KeyValuePair<string, Action<Object>>(
                                    blendTexturePath,
                                    o =>
                                    {

                                        var t = (Texture2D)o;

                                        // The blend route switches that single material to the
                                        // ColorBlendUnlit shader and binds the blend texture to
                                        // _ChannelTex.
                                        GetShader("ColorBlendUnlit", sd =>
                                        {
                                            Shader shader = sd as Shader;

                                            if (!mGameObjectPool.ContainsKey(path))
                                            {
                                                //将主贴图替换
                                                var renderers = sourceModel.GetComponentsInChildren<Renderer>(true);
                                                if (renderers != null && renderers.Length == 1 && renderers[0].material != null)
                                                {
                                                    renderers[0].material.shader = shader;
                                                    renderers[0].material.SetTexture("_ChannelTex", t);
                                                }
                                                else
                                                {
                                                    DebugUtil.LogError(string.Format("check character format :{0}", path));
                                                }
                                            }

                                        });

                                    }
                                ));
                            }

                            Action runLoaders = () =>
                            {
                            // Every entry starts its load here, but only the last entry's
                            // completion creates the pool and answers CallBack. idx copies i so
                            // each closure keeps its own index. If the main texture arrives after
                            // the pool already exists, its ContainsKey check leaves the prototype
                            // unchanged.
                            for (int i = 0; i < loaders.Count; i++)
                            {
                                var idx = i;
                                if (idx == loaders.Count - 1)
                                {
                                    GetSource(loaders[idx].Key, mSingleSource, ObjectWrapper, o =>
                                    {
                                        loaders[idx].Value.Invoke(o);

                                        if (!mGameObjectPool.ContainsKey(path))
                                        {
                                            mGameObjectPool.Add(path, new GameObjectPool<GameObject>(sourceModel));
                                        }

                                        GameObject newObject = mGameObjectPool[path].GetObject();

                                        WrapCharactor(newObject, id);

                                        CallBack.Invoke(newObject);

                                    });
                                }
                                else
                                {
                                    GetSource(loaders[idx].Key, mSingleSource, ObjectWrapper, loaders[idx].Value);
                                }

                            }
                            };
                            // When a blend texture is needed, ColorBlendUnlit is fetched before
                            // any texture load starts. The later GetShader call inside the blend
                            // change is then answered from mSingleSource.
                            if (modelReuse[id].blend_texture_id > -1)
                                GetShader("ColorBlendUnlit", sd => runLoaders());
                            else
                                runLoaders();
                        }
                    });
                }
            }
        }

        public void GetShader(string name, Action<Object> CallBack)
        {
            // Shaders are cached in mSingleSource as raw assets under GetPath("shader/" + name),
            // without the .assetbundle suffix used for textures.
            var path = Driver.GetPath(SHADER_DIRECTORY_PREFIX + name);
            GetSource(path, mSingleSource, ObjectWrapper, CallBack);
        }

        public void ReturnEffect(int effectId, GameObject effect)
        {
            // EffectPlayInfo is removed, after its scale is reset, so that WrapEffect adds a fresh
            // one on the next GetEffect. The effect then returns to layer 0 and goes back into its
            // pool, which also deactivates it.
            var play = effect.GetComponent<EffectPlayInfo>();

            if (play != null)
            {
                play.scale = Vector3.one;
                Object.Destroy(play);
            }

            LayerHelper.SetLayer(effect, 0);
            ReturnPoolSource(EFFECT_DIRECTORY_PREFIX, effectId, effect);
        }

        public void ReturnSound(int soundId, GameObject sound)
        {
            // Sounds and items need no reset before they return to their pool.
            ReturnPoolSource(SOUND_DIRECTORY_PREFIX, soundId, sound);
        }

        public void ReturnItem(int itemId, GameObject item)
        {
            ReturnPoolSource(ITEM_DIRECTORY_PREFIX, itemId, item);
        }

        public void DestroyItemPool(int itemId)
        {
            // Unlike ReturnItem, this releases the whole pool for the item and disposes the
            // loader's cache for its path completely, so the next GetItem loads the bundle again.
            var path = Driver.GetPath(ITEM_DIRECTORY_PREFIX + itemId);
            if (mGameObjectPool.ContainsKey(path) && mGameObjectPool[path] != null)
            {
                mGameObjectPool[path].Release();
                mGameObjectPool.Remove(path);
                mLoader.DisposeCacheComplete(path);
            }
        }

        public void ReturnCharactor(int id, GameObject source)
        {
            // Puts a character back into the state WrapCharactor and the pool expect. Every
            // EffectPlayInfo in its children is stopped and disabled, collision and animation are
            // on at normal speed, gravity is on and the layer is 0.
            var sourceComponent = source.GetComponentsInChildren<EffectPlayInfo>(true);
            foreach (var effectInfo in sourceComponent)
            {
                effectInfo.state = EffectPlayInfo.EffectPlayState.Stop;
                effectInfo.enabled = false;
            }


            //开启碰撞层
            var collider = source.GetComponent<Collider>();
            if (collider != null)
            {
                collider.enabled = true;
                collider.isTrigger = false;
            }

            //开启动画
            var anim = source.GetComponent<Animator>();
            if (anim != null)
            {
                anim.enabled = true;
                anim.speed = 1.0f;
            }

            if (source.rigidbody != null)
            {
                source.rigidbody.useGravity = true;
            }

            LayerHelper.SetLayer(source, 0);
            //开启碰撞层
            var capsuleCollider = source.GetComponent<CapsuleCollider>();
            if (capsuleCollider != null)
            {
                capsuleCollider.isTrigger = false;
            }

            //重力开启
            var rigidbody = source.GetComponent<Rigidbody>();
            if (rigidbody != null)
            {
                // Velocity is cleared only on a non-kinematic body. The constraints match the ones
                // WrapCharactor applies, freezing X and Z movement and all rotation.
                if (!rigidbody.isKinematic)
                    rigidbody.velocity = Vector3.zero;
                rigidbody.useGravity = true;
                rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
            }

            // Hiding and unparenting happen now, so the character leaves the scene at once even
            // though the pool handoff waits.
            source.SetActive(false);
            source.transform.parent = null;

            // 延迟回收资源，防止角色隐藏后出现残影
            FrameSlicer.Delay(() => ReturnPoolSource(CHARACTOR_DIRECTORY_PREFIX, id, source));
        }

        /// <summary>
        /// 获取场景
        /// </summary>
        /// <param name="id">场景ID</param>
        /// <param name="loadInfos">指定加载信息(模型，音频等)</param>
        /// <param name="LoadComplete">场景加载 完成事件</param>
        public void GetScene(int id, List<LoadInfo> loadInfos, Action<Object> LoadComplete)
        {
            // loadTotal starts at the number of loadInfos plus one for the scene bundle, then
            // grows by one for the .dep file, one per common dependency and one for the scene's
            // common bundle. loadCount rises by 2 when the .dep file arrives, by 1 per dependency,
            // by 1 for the scene bundle and by 1 per loadInfo. With 3 loadInfos and 2
            // dependencies, loadTotal ends at 8 and loadCount reaches 8 just before
            // BatchLoadSources resets it to -1.
            loadTotal = loadInfos == null ? 0 : loadInfos.Count;
            loadCount = 0;
            isShowLoading = true;

            loadTotal++;
            // Load scene bundle
            LoadScene(id, () =>
            {
                // Unload unused assets
                mLoader.UnloadUnusedAssets(() =>
                {
                    // Load new level
                    LoadLevel(id, () =>
                    {
                        // Runs only after the scene bundle's assets are loaded, unused assets are
                        // unloaded and the level is loaded. The previous scene's bundle cache is
                        // then disposed completely, and this id is recorded for the next call.
                        mLoader.DisposeCacheComplete(GetScenePath(mLastSceneId));
                        mLastSceneId = id;
                        // load depend bundles
                        List<string> bundleCollector = new List<string>();
                        //加载sceneId对应的depends
                        var dependsPath = Driver.GetPath(SCENE_DIRECTORY_PREFIX + id + ".dep");
                        // The .dep file lists the common bundles the scene needs, split on CRLF
                        // only. Its path is collected so its cache is disposed with the others
                        // once the scene is built.
                        bundleCollector.Add(dependsPath);
                        loadTotal++;
                        mLoader.Load(dependsPath, depWWW =>
                        {
                            loadCount += 2;

                            // load common scene depends
                            var depDependencies = depWWW.text.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                            // load depend common scene resources
                            loadTotal += depDependencies.Length;
                            foreach (var dependency in depDependencies)
                            {
                                string path = Driver.GetPath("scene/common/" + dependency + ".assetbundle");
                                bundleCollector.Add(path);
                                mLoader.Load(path, www =>
                                {
                                    // Reading mainAsset loads the dependency's main asset while
                                    // its bundle is open; the value itself is not kept. Nothing
                                    // here waits for these callbacks before the scene bundle below
                                    // is handled.
                                    Object asset = www.assetBundle.mainAsset;
                                    loadCount++;
                                });
                            }

                            // load scene
                            var path_ = Driver.GetPath("scene/common/" + id + ".assetbundle");

                            bundleCollector.Add(path_);

                            loadTotal++;

                            mLoader.Load(path_, www =>
                            {
                                loadCount++;

                                // instantiate level (bundle)
                                var go = Object.Instantiate(www.assetBundle.mainAsset) as GameObject;
                                // The scene prefab is instantiated and activated, and its static
                                // geometry is combined before the bundle caches are dropped.
                                go.SetActive(true);

                                StaticBatching(go);

                                GroundBatching(go);

                                DebugUtil.Log("LoadCompleteDepObject " + go.name);

                                // Every bundle opened for this scene, including the .dep file, has
                                // its loader cache disposed here.
                                foreach (var bundlePath in bundleCollector)
                                {
                                    mLoader.DisposeCache(bundlePath);
                                }

                                // Frees memory before preloading: inactive UI draw calls first,
                                // then icon resources, then a forced garbage collection.
                                UIDrawCall.ReleaseInactive();

                                ReclyIconResouces();

                                System.GC.Collect();

                                // preload resource
                                BatchLoadSources(loadInfos, () =>
                                {
                                    // LoadComplete receives the scene instance only after every
                                    // loadInfo has been preloaded. isShowLoading is cleared after
                                    // LoadComplete returns.
                                    LoadComplete.Invoke(go);

                                    isShowLoading = false;
                                });
                            });
                        });
                    });
                });
            });
        }
		
		    /// <summary>
        /// 销毁界面静态资源，释放内存
        /// </summary>
        public void DestroyUIView(string viewName, string atlasName)
        {
            // The view is only stripped and hidden, because isDestroy is false, and keeps its
            // cache entry. Every atlas named in atlasName, split on '|', is destroyed outright.
            DestroyUIView(viewName);
            DestroyUIAtlas(atlasName);
        }
        /// <summary>
        /// 销毁所有界面,在加载场景前调用
        /// </summary>
        /// <param name="backAction"></param>
        public void DestroyAllUIView(Action backAction)
        {
            //固定显示容器重置
            PopContainer.FULL_SCREEN_NUMS = 0;

            //ui camera的cullingMask需要重置
            CameraHelper.inst.ClearAllCullingMask();

            Singleton<UIModelDisplay>.inst.DestroyAll();
            Singleton<UIAvatarDisplay>.inst.DestroyAll();

            // The layer roots are hidden right away but destroyed only after every cached view has
            // been torn down.
            GameUITools.ui.gameObject.SetActive(false);
            GameUITools.message.gameObject.SetActive(false);
            GameUITools.background.gameObject.SetActive(false);
            GameUITools.fightground.gameObject.SetActive(false);
            GameUITools.foreground.gameObject.SetActive(false);
            GameUITools.middleground.gameObject.SetActive(false);

            GameUITools.temp.gameObject.SetActive(false);

            // The keys are copied first because DestroyUIView(name, true) removes entries from
            // mSingleSource while the teardown runs.
            var paths = new List<string>();

            foreach (var key in mSingleSource.Keys)
            {
                paths.Add(key);
            }

            System.Action doAction2 = null;

            doAction2 = () =>
            {
                // Handles one path per step. A ui/view/ path is destroyed with its cache and the
                // next step is scheduled through TimerUtils, which spreads view teardown over
                // timer ticks; any other path is skipped by recursing straight away. When the list
                // is empty, the seven layer roots are stripped and destroyed, an unload is
                // scheduled and backAction runs.
                if (paths.Count == 0)
                {
                    DestroyUIView(GameUITools.ui.gameObject, true);
                    DestroyUIView(GameUITools.message.gameObject, true);
                    DestroyUIView(GameUITools.background.gameObject, true);
                    DestroyUIView(GameUITools.fightground.gameObject, true);
                    DestroyUIView(GameUITools.foreground.gameObject, true);
                    DestroyUIView(GameUITools.middleground.gameObject, true);
                    DestroyUIView(GameUITools.temp.gameObject, true);
                    UnloadResource();
                    backAction();
                }
                else
                {
                    var path = paths[0];
                    paths.RemoveAt(0);
                    if (path.Contains(UI_VIEW_DIRECTORY_PREFIX))
                    {
                        // The view name is the file name without ".assetbundle"; a key ending in
                        // "ui/view/Bag.assetbundle" gives "Bag".
                        string viewName = Path.GetFileName(path).Replace(".assetbundle", "");
                        DestroyUIView(viewName, true);
                        TimerUtils.ins.AddTask(0, doAction2, 1);
                    }
                    else
                    {
                        doAction2();
                    }
                }
            };

            doAction2();
        }

        public void GetUIView(string name, Action<GameObject> CallBack)
        {
            // A null or empty name returns without calling CallBack.
            if (string.IsNullOrEmpty(name))
            {
                return;
            }
            // Views are single shared instances kept across scene loads. Every caller gets the
            // same object, renamed to name.
            string path = GetUIResPath(UI_VIEW_DIRECTORY_PREFIX, name);
            GetSingleGameObject(path, go =>
            {
                go.name = name;
				CallBack.Invoke(go);
            });
        }

        public void GetUIAtlas(string name, Action<GameObject> CallBack, bool showLoading = false)
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }
            string path = GetUIResPath(UI_ATLAS_DIRECTORY_PREFIX, name);

            // isShowLoading takes the value of showLoading before the load starts and keeps it
            // after the atlas arrives, until GetScene or another GetUIAtlas call changes it.
            isShowLoading = showLoading;

            GetSingleGameObject(path, go => {
                go.name = name;
                CallBack.Invoke(go);
            });
        }

        public void GetUIFont(string name, Action<GameObject> CallBack)
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }
            string path = GetUIResPath(UI_FONT_DIRECTORY_PREFIX, name);

            GetSingleGameObject(path, go =>
            {
                // The loaded object must carry a UIFont component. The callback receives that
                // component's GameObject, which is the cached object itself.
                UIFont font = go.GetComponent<UIFont>();
                font.gameObject.name = name;

                CallBack.Invoke(font.gameObject);
            });
        }

        public bool GetUIViewRes(string name)
        {
            // True only once the view has finished loading and is cached; a load still in flight
            // reports false.
            string path = GetUIResPath(UI_VIEW_DIRECTORY_PREFIX, name);

            return mSingleSource.ContainsKey(path);
        }

        public UIAtlas GetUIAtlasRes(string name)
        {
            string path = GetUIResPath(UI_ATLAS_DIRECTORY_PREFIX, name);

            // These lookups are synchronous: they return null for an atlas or font that is not
            // cached yet and never start a load.
            UIAtlas atlas = null;
            if (mSingleSource.ContainsKey(path))
            {
                GameObject go = mSingleSource[path] as GameObject;
                atlas = go.GetComponent<UIAtlas>();
            }
            return atlas;
        }

        public UIFont GetUIFontRes(string name)
        {
            UIFont font = null;
            string path = GetUIResPath(UI_FONT_DIRECTORY_PREFIX, name);
            if (mSingleSource.ContainsKey(path))
            {
                GameObject go = mSingleSource[path] as GameObject;
                font = go.GetComponent<UIFont>();
            }
            return font;
        }

        /// <summary>
        /// 销毁ui资源
        /// </summary>
        /// <param name="name"></param>
        /// <param name="isDestroy">是否断开和资源的引用关系</param>
        public void DestroyUIView(string name, bool isDestroy = false)
        {
            // Does nothing outside play mode. The cached view object is stripped and hidden but
            // kept; only with isDestroy is it destroyed, removed from mSingleSource and an unload
            // scheduled.
            if (Application.isPlaying)
            {
                var path = Driver.GetPath(UI_VIEW_DIRECTORY_PREFIX + name + ".assetbundle");
                if (path != null)
                {
                    if (mSingleSource.ContainsKey(path))
                    {
                        var obj = mSingleSource[path] as GameObject;
                        if (obj != null)
                        {
                            DestroyUIView(obj, false);
                        }
                    }

                    if (isDestroy)
                    {
                        DestroyCache(path);
                        UnloadResource();
                    }
                }
            }
        }

        private void DestroyUIView(GameObject obj, bool isDestroy)
        {
            // Handlers on buttons, toggles and inputs anywhere under obj, inactive children
            // included, are cleared by swapping in empty EventDelegate lists.
            UIButton[] buttons = obj.GetComponentsInChildren<UIButton>(true);
            foreach (UIButton button in buttons)
            {
                button.onClick = new List<EventDelegate>();
            }

            UIToggle[] toggles = obj.GetComponentsInChildren<UIToggle>(true);
            foreach (UIToggle toggle in toggles)
            {
                toggle.onChange = new List<EventDelegate>();
            }

            UIInput[] inputs = obj.GetComponentsInChildren<UIInput>(true);
            foreach (UIInput input in inputs)
            {
                input.onChange = new List<EventDelegate>();
                input.onSubmit = new List<EventDelegate>();
            }

            // Effects shown inside the UI are destroyed first, then every BaseView component in
            // obj and its children, before obj is hidden. obj itself is destroyed only when
            // isDestroy is true.
            UIEffectDisplay[] effectDisplay = obj.GetComponentsInChildren<UIEffectDisplay>(true);
            foreach (UIEffectDisplay uiEffect in effectDisplay)
            {
                uiEffect.DestroyEffect();
            }

            Component[] views = obj.GetComponentsInChildren(typeof(BaseView), true);
            foreach (Component view in views)
            {
                if (view != null)
                {
                    DestroyUtil.Destroy(view);
                }
            }
            DestroyUtil.Destroy(obj.GetComponent(typeof(BaseView)));
            obj.SetActive(false);
            if (isDestroy)
            {
                DestroyUtil.Destroy(obj);
            }
        }

        /// <summary>
        /// 销毁uiAltas资源
        /// </summary>
        /// <param name="name">阁谱集名称</param>
        public void DestroyUIAtlas(string name)
        {
            // name may list several atlases separated by '|'; for example, "common|bag" destroys
            // both. For each cached atlas the sprite material reference is cleared before the
            // object is destroyed, and one unload is scheduled after the loop.
            string[] atlass = name.Split('|');
            if (atlass.Length > 0)
            {
                foreach (string an in atlass)
                {
                    string path = Driver.GetPath(UI_ATLAS_DIRECTORY_PREFIX + an + ".assetbundle");
                    if (path != null)
                    {
                        if (mSingleSource.ContainsKey(path))
                        {
                            var go = mSingleSource[path] as GameObject;
                            UIAtlas uiAtlas = go.GetComponent<UIAtlas>();
                            if (uiAtlas != null)
                            {
                                uiAtlas.spriteMaterial = null;
                            }
                            DestroyCache(path);
                        }
                    }
                }
                UnloadResource();
            }
        }

        public void DestoryFont(string name)
        {
            // Fonts are removed the same way as atlases but without clearing any material.
            // DestroyCache ignores names that are not cached.
            string[] fonts = name.Split('|');
            if (fonts.Length > 0)
            {
                foreach (string f in fonts)
                {
                    string path = Driver.GetPath(UI_FONT_DIRECTORY_PREFIX + f + ".assetbundle");
                    DestroyCache(path);
                }
                UnloadResource();
            }
        }

        public void DestroySound(int id)
        {
            // Sound paths are pool keys, so DestroyCache releases the whole sound pool.
            var path = Driver.GetPath(SOUND_DIRECTORY_PREFIX + id);
            DestroyCache(path);
            UnloadResource();
        }

        /// <summary>
        /// 批量预加载
        /// </summary>
        /// <param name="loadInfos"></param>
        /// <param name="callback"></param>
        public void BatchLoadSources(List<LoadInfo> loadInfos, Action callback)
        {
            // An empty or null list ends counting and calls callback synchronously.
            if (loadInfos == null || loadInfos.Count == 0)
            {
                loadCount = -1;
                callback();
                return;
            }

            int count = 0;
            int total = loadInfos.Count;
            // handler runs once per entry, in completion order. It calls the entry's own callBack
            // and advances both the local count and the shared loadCount; once count reaches the
            // list size, it sets loadCount back to -1 and calls callback.
            var handler = new Action<LoadInfo>(loadInfo =>
            {
                if (loadInfo.callBack != null)
                {
                    loadInfo.callBack.Invoke();
                }
                count += 1;

                loadCount++;
                if (count >= total)
                {
                    loadCount = -1;
                    callback();
                }
            });

            foreach (var loadInfo in loadInfos)
            {
                // Characters, effects and sounds are fetched and handed straight back, which
                // leaves their pools built. UI atlases, views and fonts stay cached, and unknown
                // types are counted at once. A UI or font entry with a null or empty name returns
                // early in its getter, so its handler never runs and callback is not reached.
                switch (loadInfo.type)
                {

                    case LoadType.CHARACTER:
                        var cloadInfo = loadInfo as CharacterLoadInfo;
                        GetCharactor(cloadInfo.id, charactor =>
                        {
                            ReturnCharactor(cloadInfo.id, charactor);
                            handler(loadInfo);
                        });
                        break;
                    case LoadType.EFFECT:
                        var eloadInfo = loadInfo as EffectLoadInfo;
                        GetEffect(eloadInfo.id, effect =>
                        {
                            ReturnEffect(eloadInfo.id, effect);
                            handler(loadInfo);
                        });
                        break;
                    case LoadType.UI:
                        UILoadInfo uiLoadInfo = loadInfo as UILoadInfo;
                        switch (uiLoadInfo.uiLoadType)
                        {
                            case UILoadType.ATLAS:
                                GetUIAtlas(uiLoadInfo.name, (go) => handler(loadInfo));
                                break;
                            case UILoadType.VIEW:
                                GetUIView(uiLoadInfo.name, (go) => handler(loadInfo));
                                break;
                            default:
                                handler(loadInfo);
                                break;
                        }
                        break;
                    case LoadType.SOUND:
                        var sloadInfo = loadInfo as SoundLoadInfo;
                        GetSound(sloadInfo.id, go =>
                        {
                            ReturnSound(sloadInfo.id, go);
                            handler(loadInfo);
                        });
                        break;
                    case LoadType.FONT:
                        var fontloadInfo = loadInfo as FontLoadInfo;
                        GetUIFont(fontloadInfo.name, (go) => handler(loadInfo));
                        break;
                    default:
                        handler(loadInfo);
                        break;
                }
            }
        }

        public bool isLoading
        {
            get
            {
                // Reports loading until PreLoad has set Ready and while GetScene or
                // BatchLoadSources is counting; otherwise it returns whatever isShowLoading holds.
                if (!Ready)
                {
                    return true;
                }
                if (loadCount >= 0)
                {
                    return true;
                }
                return isShowLoading;
            }
        }

        /// <summary>
        /// 获取资源加载进度
        /// </summary>
        /// <returns></returns>
        public float loadingProgress
        {
            get
            {
                float val;
                // While counting, the value is loadCount divided by loadTotal, and above 0.8 the
                // current WWW's progress adds up to one more step. With loadCount 7, loadTotal 8
                // and progress 0.5, that is 0.875 + 0.0625 = 0.9375. Otherwise the current WWW's
                // own progress is shown, or 0 when nothing is loading.
                if (loadCount >= 0)
                {
                    val = loadCount;
                    val /= loadTotal;

                    if (val > 0.8f && mLoader.CurrentWWW != null)
                    {
                        val += mLoader.CurrentWWW.progress / loadTotal;
                    }
                }
                else if (mLoader.CurrentWWW != null)
                {
                    val = mLoader.CurrentWWW.progress;
                }
                else if (loadCount > 0)
                {
                    val = 1.0f;
                }
                else
                    val = 0.0f;
                return val;
            }
        }

        /// <summary>
        /// Backing field for Ready; stays false until PreLoad's chain finishes.
        /// </summary>
        private bool mReady = false;

        /// <summary>
        /// Only this class can set Ready, and EVENT_READY_CHANGE fires on an actual change rather
        /// than on every assignment.
        /// </summary>
        public bool Ready
        {
            get { return mReady; }
            private set
            {
                if (mReady != value)
                {
                    mReady = value;
                    DispatchEvent(new CustomEvent(EVENT_READY_CHANGE, null));
                }
            }
        }

        /// <summary>
        /// Builds the wrapper that GetPoolGameObject hands to GetSource. The bundle's main asset is
        /// instantiated once as a prototype kept across scene loads and wrapped in a pool built
        /// with minSize and maxSize, and the loader's copy is disposed by w.url.
        /// </summary>
        private Func<WWW, GameObjectPool<GameObject>> PoolWrapper(int minSize, int maxSize)
		{
			return w =>
			{
				GameObject go = Object.Instantiate(w.assetBundle.mainAsset) as GameObject;
				Object.DontDestroyOnLoad(go);
				mLoader.DisposeCache(w.url);
				return new GameObjectPool<GameObject>(go, minSize, maxSize);
			};
		}
        
		/// <summary>
		/// Creates one instance per path for views, atlases and fonts, kept across scene loads. The
		/// bundle's loader cache is dropped once the instance exists.
		/// </summary>
		private GameObject SingleGameObjectWrapper (WWW w)
		{
			GameObject go = Object.Instantiate(w.assetBundle.mainAsset) as GameObject;
			Object.DontDestroyOnLoad(go);
			mLoader.DisposeCache(w.url);
			return go;
		}

		/// <summary>
		/// Keeps the main asset itself rather than an instance; shaders and character textures use
		/// this wrapper. DontDestroyOnLoad is applied to that asset.
		/// </summary>
		private Object ObjectWrapper (WWW w)
		{
            var o = w.assetBundle.mainAsset;
            Object.DontDestroyOnLoad(o);
            mLoader.DisposeCache(w.url);
            return o;
		}
		/// <summary>
		/// A failed request is only logged; whatever w.bytes holds is still returned and cached
		/// under the path.
		/// </summary>
		private byte[] FileBytesWrapper (WWW w)
		{
            if (!string.IsNullOrEmpty(w.error))
            {
                DebugUtil.LogError(string.Format("{0}\terror url: [{1}]", w.error, w.url));
            }
			var result = w.bytes;
			mLoader.DisposeCacheComplete(w.url);
			return result;
		}
		/// <summary>
		/// The raw file wrappers use DisposeCacheComplete, while the bundle wrappers above use
		/// DisposeCache.
		/// </summary>
		private AudioClip FileAudioWrapper (WWW w)
		{
			var result = w.audioClip;
			mLoader.DisposeCacheComplete(w.url);
			return result;
		}
		private Texture FileTextureWrapper (WWW w)
		{
			var result = w.texture;
			mLoader.DisposeCacheComplete(w.url);
			return result;
		}

        /// <summary>
        /// 贴图wrapper
        /// </summary>
        private Texture TextureAssetWrapper (WWW w)
		{
			// The main asset must be a Texture, otherwise this cast throws.
			var result = (Texture)(w.assetBundle.mainAsset);
			Object.DontDestroyOnLoad(result);
			mLoader.DisposeCache(w.url);
			return result;
		}

        private string TextWrapper(WWW w)
        {
            // Used by GetFileText; because the string itself is cached, the loader's copy is
            // disposed completely.
            var result = w.text;
            mLoader.DisposeCacheComplete(w.url);
            return result;
        }
        
        public float GetEffectDuration(int id)
        {

            // Returns the duration recorded in effect 0's table, or -1 for an id the table lacks.
            EffectPresistInfo duration;
            if (mEffectInfos.TryGetValue(id, out duration))
            {
                return duration.duration;
            }
            return -1;
        }

        //第二层容器 除去buff相关的逻辑后可以起到缓冲作用
        public void GetCharacterContainer3D(Action<GameObject> callback)
        {

            // On first use the pool is created with an empty root holding a single child named
            // "child", which ReturnCharacterContainer3D resets. A null callback only creates the
            // pool.
            if (!mGameObjectPool.ContainsKey(GAME_OBJECT_CONTAINER3D ))
            {
                var baseGo = new GameObject("child");

                //根节点容器，用于控制容器LOOK AT 与Follow 状态
                var container = new GameObject();
                baseGo.transform.parent = container.transform;
                Object.DontDestroyOnLoad(container);
                mGameObjectPool.Add(GAME_OBJECT_CONTAINER3D, new GameObjectPool<GameObject>(container));
            }
            if (callback != null)
            {
                callback(mGameObjectPool[GAME_OBJECT_CONTAINER3D].GetObject());
            }
        }

        public void ReturnCharacterContainer3D(GameObject go)
        {
            // Without a pool, the container is logged and not returned. Otherwise it is moved to
            // layer 0 and unparented, and its child's rotation and scale are reset before it goes
            // back to the pool.
            if (!mGameObjectPool.ContainsKey(GAME_OBJECT_CONTAINER3D ))
            {
                Debug.Log("can't find container pool");
                return ;
            }

            LayerHelper.SetLayer(go, 0);

            go.transform.parent = null;
            go.transform.FindChild("child").localEulerAngles = Vector3.zero;
            go.transform.FindChild("child").localScale = Vector3.one;
            mGameObjectPool[GAME_OBJECT_CONTAINER3D].ReturnObject(go);
        }

        public void GetCharacterContainer2D(Action<GameObject> callback)
        {
            // Same layout as the 3D container, plus a Rigidbody2D and an eight-sided
            // PolygonCollider2D built by CreatePrimitive with scale 0.3 by 0.3 and an upward
            // offset of 0.3.
            if (!mGameObjectPool.ContainsKey(GAME_OBJECT_CONTAINER2D ))
            {
                var baseGo = new GameObject("child");
                var container = new GameObject();
                baseGo.transform.parent = container.transform;
                container.AddComponent<Rigidbody2D>();
                var collider2D = container.AddComponent<PolygonCollider2D>();
                collider2D.CreatePrimitive(8, new Vector2(0.3f, 0.3f), new Vector2(0, 0.3f));
                //根节点容器，用于控制容器LOOK AT 与Follow 状态
                Object.DontDestroyOnLoad(container);
                mGameObjectPool.Add(GAME_OBJECT_CONTAINER2D, new GameObjectPool<GameObject>(container));
            }
            if (callback != null)
            {
                callback(mGameObjectPool[GAME_OBJECT_CONTAINER2D].GetObject());
            }
        }

        public void ReturnCharacterContainer2D(GameObject go)
        {
            // Besides the 3D reset, gravityScale goes back to 1 and the collider is re-enabled. A
            // missing pool means the container is only logged.
            if (!mGameObjectPool.ContainsKey(GAME_OBJECT_CONTAINER2D))
            {
                Debug.Log("can't find container pool");
                return;
            }

            LayerHelper.SetLayer(go, 0);

            go.transform.parent = null;
            go.GetComponent<Rigidbody2D>().gravityScale = 1;
            go.GetComponent<PolygonCollider2D>().enabled = true;
            go.transform.FindChild("child").localEulerAngles = Vector3.zero;
            go.transform.FindChild("child").localScale = Vector3.one;
            mGameObjectPool[GAME_OBJECT_CONTAINER2D].ReturnObject(go);
        }

        /// <summary>
        /// 加载effect包
        /// </summary>
        private void LoadSourcePack(string sourceName, IDictionary<string, string[]> config, Action<WWW> callback)
      {
            // Every dependency bundle listed for sourceName is requested, and callback runs only
            // for the last path, the main bundle; shader bundles are fully loaded, and other
            // bundles have their main asset touched. Nothing here waits for the other bundles
            // before callback. An unknown sourceName is logged and callback never runs.
            if (config.ContainsKey(sourceName))
            {
                string[] dependencies = config[sourceName];
                string mainAsset = dependencies[dependencies.Length-1];
                for (int i = 0; i < dependencies.Length; i++)
                {
                    // dependency is declared inside the loop, so each closure compares its own
                    // path against mainAsset.
                    var dependency = dependencies[i];
                    mLoader.Load(dependency, w =>
                    {
                        if (dependency == mainAsset)
                        {
                            callback(w);
                        }
                        else
                        {
                            if(w.assetBundle != null && dependency.Contains(".shader")) w.assetBundle.LoadAll();
                            Object o = w.assetBundle.mainAsset;
                        }
                    });
                }
            }
            else
            {
                DebugUtil.LogError("incorrect pack id:" + sourceName);
            }
        }

		private void WrapEffect (GameObject effect, int id)
		{
            // AddMissingComponent reuses an existing EffectPlayInfo or adds one. Its duration
            // comes from mEffectInfos when the id is listed there.
            EffectPlayInfo playComponent = NGUITools.AddMissingComponent<EffectPlayInfo>(effect);
            if (mEffectInfos != null)
            {
                if (mEffectInfos.ContainsKey(id))
                {
                    playComponent.duration = mEffectInfos[id].duration;
                }
            }
            else
            {
                DebugUtil.Log(string.Format("mEffectInfo Lost: id-{0}", id));
            }
		}

        private void WrapCharactor(GameObject go, int id)
        {
            // One activation cycle runs, as in PreLoad, and the object is handed out inactive.
            // Each enhance node path in the id's table is looked up from the root; found nodes get
            // an enabled EffectPlayInfo set to Play, and missing nodes are skipped. The rigidbody
            // constraints freeze X and Z movement and all rotation.
            go.SetActive(true);
            go.SetActive(false);
            if (mCharacterInfos.ContainsKey(id))
            {
                EnhanceInfo[] enhanceInfos = mCharacterInfos[id].enhanceInfos;
                if (enhanceInfos != null && enhanceInfos.Length > 0)
                {
                    foreach (var enhanceInfo in enhanceInfos)
                    {
                        Transform child = go.transform.Find(enhanceInfo.nodePath);
                        if (child != null)
                        {

                            EffectPlayInfo playComponent = NGUITools.AddMissingComponent<EffectPlayInfo>(child.gameObject);
                            playComponent.enabled = true;
                            playComponent.state = EffectPlayInfo.EffectPlayState.Play;
                        }
                    }
                }
            }

            var rigidbody = go.GetComponent<Rigidbody>();
            if (rigidbody != null)
            {
                rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
            }
        }

        
        private void StaticBatching(GameObject go)
        {
            // Combines everything under a child named "static" for static batching; a scene
            // without one is left unchanged.
            if (go && go.transform && go.transform.FindChild("static"))
            {
                Transform staticChild = go.transform.FindChild("static");
                StaticBatchingUtility.Combine(staticChild.gameObject);
            }
        }

        private void GroundBatching(GameObject go)
        {
            // Applies the same combine to the static child of the background, middleground and
            // foreground layers, each only when it is present.
            if (go && go.transform && go.transform.FindChild("background/static"))
            {
                Transform staticChild = go.transform.FindChild("background/static");
                StaticBatchingUtility.Combine(staticChild.gameObject);
            }
            if (go && go.transform && go.transform.FindChild("middleground/static"))
            {
                Transform staticChild = go.transform.FindChild("middleground/static");
                StaticBatchingUtility.Combine(staticChild.gameObject);
            }
            if (go && go.transform && go.transform.FindChild("foreground/static"))
            {
                Transform staticChild = go.transform.FindChild("foreground/static");
                StaticBatchingUtility.Combine(staticChild.gameObject);
            }
        }



        private void GetSingleGameObject(string path, Action<GameObject> callback)
		{
			// For single objects, every caller gets the cached instance itself.
			GetSource(path, mSingleSource, SingleGameObjectWrapper, callback);
		}
		private void GetPoolGameObject(string path, Action<GameObject> callback, int minSize, int maxSize)
		{
			// For pooled objects, the pool is cached per path and each callback gets a new object
			// from it through GetObject.
			GetSource(path, mGameObjectPool, PoolWrapper(minSize, maxSize), go => {callback(go.GetObject());});
		}

		private void GetSource<T, G>(string path, IDictionary<string, G> cache, Func<WWW, T> wrapper, Action<T> callback) where T: G
		{
            // The shared cache-or-load step for every getter: T is what the wrapper produces and G
            // is the cache's value type. A hit answers synchronously; a miss loads and answers in
            // the loader callback. Requests made before the first load completes each reach
            // mLoader.Load; the first callback stores its wrapped value, and later ones skip their
            // wrapper and return that stored value. A path already cached as another type makes
            // the (T) cast throw.
            if (cache.ContainsKey(path))
			{
				callback((T)(cache[path]));
			}
			else
			{
				mLoader.Load(path, w =>
				{
					if (!cache.ContainsKey(path))
					{
						cache.Add(path, wrapper(w));
					}
					callback((T)(cache[path]));
				});
			}
		}

        private void LoadScene(int sceneId, Action callback)
		{
            var scenePath = GetScenePath(sceneId);
            // The scene bundle is opened and all its assets loaded before callback runs.
            mLoader.Load(scenePath, sceneWWW =>
			{
				sceneWWW.assetBundle.LoadAll();
                callback();
			});
		}

        /// <summary>
        /// 加载场景对应的编号的场景
        /// </summary>
        /// <param name="id"></param>
        /// <param name="callback"></param>
        private void LoadLevel(int id, Action callback)
        {
            // The level is loaded by its id used as a name, so id 3 loads level "3". callback is
            // invoked straight after that call.
            Application.LoadLevel(id.ToString());
            callback.Invoke();
        }

        /// <summary>
        /// 回收公共UI资源
        /// </summary>
        private void ReclyIconResouces()
        {
            // Fashion and skill icons are destroyed in full, while goods icons go through the
            // white-list variant.
            IconUtils.DestroyIconResource("Icon_Fashion");
            IconUtils.DestroyIconResourceWithWhiteList("Icon_Goods");//物品采用资源积攒模式
            IconUtils.DestroyIconResource("Icon_Skill");
        }


        private void DestroyCache(string path)
        {
            // mSingleSource is checked first and the pools second, and a path in neither is
            // ignored. A single object is destroyed, a pool is released, and the entry is removed
            // in either case.
            if (mSingleSource.ContainsKey(path))
            {
                DestroyUtil.Destroy(mSingleSource[path] as Object);
                mSingleSource.Remove(path);
            }
            else if (mGameObjectPool.ContainsKey(path))
            {
                mGameObjectPool[path].Release();
                mGameObjectPool.Remove(path);
            }
        }
        /// <summary>
        /// 卸载不再使用的asset，在界面移除时调用
        /// </summary>
        private void UnloadResource()
        {
            // Debounced: any pending unload task is cancelled and a new one scheduled, so several
            // destroys in quick succession lead to a single UnloadUnusedAssets. unLoadTaskId goes
            // back to 0 when the task runs.
            if (unLoadTaskId > 0)
            {
                TimerUtils.ins.DelTask(unLoadTaskId);
            }
            unLoadTaskId = TimerUtils.ins.AddTask(1, () =>
            {
                unLoadTaskId = 0;
                mLoader.UnloadUnusedAssets(() =>
                {
                });
            }, 1);
        }

		private void ReturnPoolSource(string directoryPrefix, int id, GameObject go)
		{
            // A null or destroyed object is only logged. Otherwise the object is unparented; if no
            // pool exists for its path, the error is logged and a pool is created with this object
            // as its prototype. The object is then returned to the pool and hidden.
            if (!go)
            {
                DebugUtil.Log(string.Format("empty pool source returned:{0}{1}", directoryPrefix, id));
                return;
            }

            var path = Driver.GetPath(directoryPrefix + id);


			if (go.transform != null && go.transform.parent != null)
                go.transform.parent = null;
			if (!mGameObjectPool.ContainsKey(path))
			{
				DebugUtil.LogError(string.Format("pool not exist, check return logic at:{0} \n prefab:{1}", path, go.name));
                mGameObjectPool[path] = new GameObjectPool<GameObject>(go);
			}
            mGameObjectPool[path].ReturnObject(go);
            go.SetActive(false);
		}

        private string GetScenePath(int sceneId)
        {
            // Scene 7, for example, gives GetPath("scene/7.assetbundle"): the bundle that
            // LoadScene opens and that GetScene disposes once a later scene replaces it.
            return Driver.GetPath(SCENE_DIRECTORY_PREFIX + sceneId + ".assetbundle");
        }


        /// <summary>
        /// 返回UI资源路径
        /// </summary>
        /// <param name="keyHead">
        /// UI_VIEW_DIRECTORY_PREFIX 
        /// or
        /// UI_ATLAS_DIRECTORY_PREFIX
        /// </param>
        /// <param name="name"></param>
        /// <returns></returns>
        private string GetUIResPath(string keyHead, string name)
        {
            // ("ui/view/", "Bag") gives GetPath("ui/view/Bag.assetbundle"); DestroyUIView and
            // DestroyUIAtlas build the same paths by hand.
            var debugPath = keyHead + name + ".assetbundle";
            return Driver.GetPath(debugPath);
        }

        private void EffectInfoLoadCallBack(GameObject effect)
        {
            // Fills mEffectInfos only the first time it is called. A repeated id in presists keeps
            // the last entry, because the indexer overwrites.
            if (mEffectInfos == null)
            {
                mEffectInfos = new Dictionary<int, EffectPresistInfo>();
                var effectPresist = effect.GetComponent<EffectPresist>();
                if (effectPresist.presists != null)
                {
                    foreach (var effectPresistInfo in effectPresist.presists)
                    {
                        mEffectInfos[effectPresistInfo.id] = effectPresistInfo;
                    }
                }
            }
        }

        private void CharacterInfoLoadCallBack(GameObject character)
        {
            // Works as for effects but reads the CharacterPresist component. A null presists list
            // leaves the table empty rather than null.
            if (mCharacterInfos == null)
            {
                mCharacterInfos = new Dictionary<int, CharacterPresistInfo>();
                var effectPresist = character.GetComponent<CharacterPresist>();
                if (effectPresist.presists != null)
                {
                    foreach (var character_PresistInfo in effectPresist.presists)
                    {
                        mCharacterInfos[character_PresistInfo.id] = character_PresistInfo;
                    }
                }
            }
        }
    }
}
