// Unity engine stand-in: UnityEngine.WWW (file:// URLs and plain paths read from disk, http(s):// fetched with HttpClient).
// A relative plain path resolves under Application.streamingAssetsPath (EngineLoop.SetDataRoot).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly string m_Url;
        readonly Task task;
        byte[] m_Bytes;
        string m_Error;
        AssetBundle bundle;

        public WWW(string url)
        {
            m_Url = url ?? "";
            if (m_Url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || m_Url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                task = Task.Run(() => Fetch(m_Url));
            else
                ReadFile(LocalPath(m_Url));
        }

        internal static string LocalPath(string url)
        {
            string path = url;
            if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                path = path.Substring(7);
                if (path.Length > 2 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
            }
            return Path.IsPathRooted(path) ? path : Path.Combine(Application.streamingAssetsPath, path);
        }

        void ReadFile(string path)
        {
            try { m_Bytes = File.ReadAllBytes(path); }
            catch (Exception) { m_Error = "Couldn't open file " + path; m_Bytes = new byte[0]; }
        }

        async Task Fetch(string url)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(url).ConfigureAwait(false))
                {
                    m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
                m_Bytes = new byte[0];
            }
        }

        void Wait()
        {
            if (task != null && !task.IsCompleted) task.Wait();
        }

        public override bool keepWaiting { get { return !isDone; } }
        public bool isDone { get { return task == null || task.IsCompleted; } }
        /// <summary>
        /// Unity reports fractional download progress; this stub gives only 0 while a fetch runs
        /// and 1 once it is done.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public string url { get { return m_Url; } }
        public string error { get { Wait(); return m_Error; } }
        public byte[] bytes { get { Wait(); return m_Bytes ?? new byte[0]; } }
        public string text
        {
            get
            {
                byte[] b = bytes;
                int start = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, start, b.Length - start);
            }
        }

        string FileName { get { string u = m_Url.Split('?')[0]; return Path.GetFileNameWithoutExtension(u.TrimEnd('/')); } }

        // A missing or undecodable image gives a blank texture, as Unity gives its placeholder.
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(8, 8) { name = FileName };
                if (error == null) t.LoadImage(bytes);
                return t;
            }
        }
        public AudioClip audioClip { get { return AudioClip.FromBytes(FileName, error == null ? bytes : null); } }
        // The bundle listing (AssetBundle.cs); a missing bundle gives a placeholder bundle. Binary data (a listing is text) is
        // no bundle: null, with Unity's error.
        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && error == null && Array.IndexOf(bytes, (byte)0) >= 0)
                {
                    Debug.LogError("The AssetBundle '" + m_Url + "' can't be loaded: it is not an asset bundle.");
                    return null;
                }
                if (bundle == null) bundle = error == null ? AssetBundle.FromListing(text, m_Url) : AssetBundle.Placeholder(m_Url);
                return bundle;
            }
        }

        /// <summary>
        /// Unity's Dispose stops an unfinished request; here it does nothing, and a running fetch
        /// goes on.
        /// </summary>
        public void Dispose() { }

        public static string EscapeURL(string s) { return HttpUtility.UrlEncode(s, Encoding.UTF8); }
    }
}
