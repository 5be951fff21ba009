/*
 * Downloads URLs with WWW through a borrowed coroutine runner and shares each result by path. The
 * first Load of a path starts a download, and Loads made during it only queue their callbacks.
 * When the download ends, the WWW is cached and every queued callback receives it. Assets are then
 * taken from a cached bundle with LoadAsyncFormBundle, and DisposeCache or DisposeCacheComplete
 * drops the entry and frees it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Utils.Load
{
    /// <summary>
    /// WWW加载器，按路径缓存
    /// </summary>
    public class Loader
    {
        private CoroutineProxy proxy;
        // 已加载完成的
        private Dictionary<string, WWW> cache = new Dictionary<string, WWW>();
        // 加载中的回调
        private Dictionary<string, List<Action<WWW>>> loading = new Dictionary<string, List<Action<WWW>>>();

        public Loader(CoroutineProxy proxy)
        {
            this.proxy = proxy;
        }

        /// <summary>
        /// 当前正在加载的WWW
        /// </summary>
        public WWW CurrentWWW { get; private set; }

        public void Load(string path, Action<WWW> callback)
        {
            WWW www;
            if (cache.TryGetValue(path, out www))
            {
                // A cached hit calls back synchronously, inside Load. A failed download stays
                // cached as well, so later loads of that path get the same error until the entry
                // is disposed.
                callback(www);
                return;
            }
            List<Action<WWW>> callbacks;
            if (loading.TryGetValue(path, out callbacks))
            {
                callbacks.Add(callback);
                return;
            }
            loading.Add(path, new List<Action<WWW>> { callback });
            proxy.StartCoroutine(DoLoad(path));
        }

        private IEnumerator DoLoad(string path)
        {
            WWW www = new WWW(path);
            // With several downloads in flight this holds the one started last; the check below
            // clears it only if no later download has replaced it.
            CurrentWWW = www;
            yield return www;
            if (CurrentWWW == www) CurrentWWW = null;

            if (!string.IsNullOrEmpty(www.error)) DebugUtil.LogError("load fail " + path + " : " + www.error);
            cache[path] = www;
            List<Action<WWW>> callbacks = loading[path];
            // The entry is removed before the callbacks run, so a callback that loads the same
            // path is served from the cache.
            loading.Remove(path);
            foreach (Action<WWW> callback in callbacks)
            {
                callback(www);
            }
        }

        /// <summary>
        /// 从已加载的包中异步取出资源
        /// </summary>
        public void LoadAsyncFormBundle<T>(WWW www, string name, Action<T> callback) where T : Object
        {
            proxy.StartCoroutine(DoLoadAsync(www, name, callback));
        }

        private IEnumerator DoLoadAsync<T>(WWW www, string name, Action<T> callback) where T : Object
        {
            // Needs a WWW that holds a bundle; the callback gets null if no asset of that name and
            // type is found.
            AssetBundleRequest request = www.assetBundle.LoadAsync(name, typeof(T));
            yield return request;
            callback(request.asset as T);
        }

        /// <summary>
        /// 移除缓存，保留已取出的资源
        /// </summary>
        public void DisposeCache(string path)
        {
            Dispose(path, false);
        }

        /// <summary>
        /// 移除缓存，并卸载包内全部资源
        /// </summary>
        public void DisposeCacheComplete(string path)
        {
            Dispose(path, true);
        }

        private void Dispose(string path, bool unloadAllLoadedObjects)
        {
            WWW www;
            // Paths that are not cached, including ones still downloading, are ignored.
            if (!cache.TryGetValue(path, out www)) return;
            cache.Remove(path);
            if (www.assetBundle != null) www.assetBundle.Unload(unloadAllLoadedObjects);
            www.Dispose();
        }

        public void UnloadUnusedAssets(Action callback)
        {
            proxy.StartCoroutine(DoUnloadUnusedAssets(callback));
        }

        private IEnumerator DoUnloadUnusedAssets(Action callback)
        {
            yield return Resources.UnloadUnusedAssets();
            callback();
        }
    }
}
