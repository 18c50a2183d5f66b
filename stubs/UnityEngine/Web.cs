// Stand-in for the Unity engine's WWW, WWWForm and AssetBundle: real HTTP (form posts, multipart when binary data
// is added, raw posts with headers), file:// reads, and bundles read from bytes in the plain view format.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        readonly List<(string name, byte[] data, string file, string mime)> files = new List<(string, byte[], string, string)>();
        readonly string boundary = "----form" + Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) =>
            files.Add((fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));

        public Dictionary<string, string> headers => new Dictionary<string, string>
        {
            ["Content-Type"] = files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=\"" + boundary + "\""
        };

        public byte[] data
        {
            get
            {
                if (files.Count == 0)
                    return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
                MemoryStream body = new MemoryStream();
                void Write(string s) { byte[] b = Encoding.UTF8.GetBytes(s); body.Write(b, 0, b.Length); }
                foreach (var f in fields)
                    Write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\nContent-Type: text/plain; charset=utf-8\r\n\r\n" + f.Value + "\r\n");
                foreach (var f in files)
                {
                    Write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"; filename=\"" + f.file + "\"\r\nContent-Type: " + f.mime + "\r\n\r\n");
                    body.Write(f.data, 0, f.data.Length);
                    Write("\r\n");
                }
                Write("--" + boundary + "--\r\n");
                return body.ToArray();
            }
        }
    }

    public class WWW : IDisposable
    {
        /// <summary>
        /// Every request here fails after 60 seconds with the HttpClient timeout as its error.
        /// Unity's WWW sets no timeout of its own.
        /// </summary>
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
        static int pending;
        internal static int Pending => pending;

        readonly Task task;
        byte[] result = new byte[0];
        AssetBundle bundle;
        public string url { get; }
        public string error { get; private set; }

        public WWW(string url) : this(url, null, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, new Dictionary<string, string>(), null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, headers, null) { }

        WWW(string url, byte[] post, Dictionary<string, string> headers, object unused)
        {
            this.url = url;
            if (url.StartsWith("file://"))
            {
                string path = Uri.UnescapeDataString(url.Substring(7));
                if (File.Exists(path)) result = File.ReadAllBytes(path);
                else error = "Couldn't open file " + path;
                task = Task.CompletedTask;
                return;
            }
            HttpRequestMessage request = new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (post != null)
            {
                request.Content = new ByteArrayContent(post);
                foreach (var h in headers ?? new Dictionary<string, string>())
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value)) request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            Interlocked.Increment(ref pending);
            task = Send(request);
        }

        async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await http.SendAsync(request).ConfigureAwait(false))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    result = body;
                }
            }
            catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
            finally { Interlocked.Decrement(ref pending); }
        }

        public bool isDone => task.IsCompleted;
        /// <summary>
        /// Jumps from 0 to 1 only when the task completes, unlike Unity's WWW, whose progress rises
        /// while the download runs.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public byte[] bytes => isDone ? result : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(2, 2);
                if (!tex.LoadImage(bytes)) tex = Texture2D.Missing();
                return tex;
            }
        }
        public AssetBundle assetBundle => bundle ?? (bundle = AssetBundle.LoadFromMemory(bytes));
        public void Dispose() { }
    }

    public class AssetBundle : Object
    {
        readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>A bundle in the plain format: a JSON object of named assets (views, textures, scriptable objects).</summary>
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            AssetBundle bundle = new AssetBundle();
            JsonElement root;
            // Expects a JSON object instead of Unity's binary bundle format, so the bytes of a
            // real built bundle fail to parse here and give null with a logged error.
            try { root = JsonDocument.Parse(binary).RootElement; }
            catch (Exception) { Debug.LogError("AssetBundle: not a bundle"); return null; }
            var views = new List<JsonProperty>();
            foreach (JsonProperty asset in root.EnumerateObject())
            {
                string type = asset.Value.GetProperty("type").GetString();
                if (type == "GameObject") { views.Add(asset); continue; }
                Object obj;
                if (type == "Texture2D")
                {
                    Texture2D tex = new Texture2D(2, 2);
                    tex.LoadImage(Convert.FromBase64String(asset.Value.GetProperty("png").GetString()));
                    obj = tex;
                }
                else
                {
                    ScriptableObject so = ScriptableObject.CreateInstance(ViewFormat.TypeNamed(type));
                    if (asset.Value.TryGetProperty("fields", out JsonElement fields))
                        foreach (JsonProperty f in fields.EnumerateObject()) ViewFormat.SetMember(so, f.Name, f.Value, null, bundle.assets);
                    obj = so;
                }
                obj.name = asset.Name;
                bundle.assets[asset.Name] = obj;
            }
            foreach (JsonProperty view in views) bundle.assets[view.Name] = ViewFormat.Read(view.Value, bundle.assets);
            return bundle;
        }

        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
        public Object LoadAsset(string name, Type type) => assets.TryGetValue(name, out Object o) && type.IsInstanceOfType(o) ? o : null;
        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
        public Object[] LoadAllAssets() => assets.Values.ToArray();
        public Object[] LoadAllAssets(Type type) => assets.Values.Where(type.IsInstanceOfType).ToArray();
        public T[] LoadAllAssets<T>() where T : Object => assets.Values.OfType<T>().ToArray();
        public bool Contains(string name) => assets.ContainsKey(name);
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (Object o in assets.Values) o.destroyed = true;
            destroyed = true;
        }
    }
}
