// Stand-in for Unity's WWW and Caching (the engine is not available here): file:// URLs are read from
// disk (a folder is read as a zip of its files, so a stand-in bundle may ship as a plain folder),
// http(s):// URLs through HttpClient; errors are worded as Unity words them ("404 Not Found").
// Caching keeps the bundles that LoadFromCacheOrDownload fetched, by URL and version, in a folder.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly Task task;
        byte[] data;
        string failure;
        long received, total;
        AssetBundle bundle;
        bool disposed;

        public string url { get; private set; }

        public WWW(string url) : this(url, 0, 0u, false) { }

        WWW(string url, int version, uint crc, bool cached)
        {
            this.url = url;
            bool fromCache = false;
            try
            {
                if (cached && Caching.TryRead(url, version, out data)) fromCache = true;
                else if (IsFile(url)) data = ReadFile(url);
                else if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                    task = Fetch();
                else failure = "<url> malformed";
                if (data != null) received = total = data.Length;
                if (cached && data != null) Check(version, crc, !fromCache);
            }
            catch (Exception e) { failure = e.Message; data = null; }
            if (task != null && cached) task = task.ContinueWith(t => { if (failure == null) Check(version, crc, true); });
        }

        /// <summary>A bundle of this URL and version from the cache, or downloaded and then cached; a CRC other than 0 must match.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, version, 0u, true); }

        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url, version, crc, true); }

        public bool isDone { get { return disposed || task == null || task.IsCompleted; } }

        public float progress { get { return isDone ? 1f : total > 0 ? (float)received / total : 0f; } }

        /// <summary>Null while loading and when the load succeeded.</summary>
        public string error { get { return isDone ? failure : null; } }

        public byte[] bytes { get { return isDone && failure == null && data != null ? data : new byte[0]; } }

        public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }

        /// <summary>A new texture of the PNG that was loaded (8x8 blank when the data is not a PNG).</summary>
        public Texture2D texture
        {
            get
            {
                var tex = new Texture2D(2, 2);
                tex.LoadImage(bytes);
                tex.name = Path.GetFileNameWithoutExtension(LocalName());
                return tex;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && isDone && failure == null && data != null)
                {
                    bundle = AssetBundle.FromBytes(Path.GetFileNameWithoutExtension(LocalName()), data);
                    if (bundle == null) Debug.LogError("The asset bundle '" + url + "' can't be loaded because it was not built with the right version or build target.");
                }
                return bundle;
            }
        }

        public override bool keepWaiting { get { return !isDone; } }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            cancel.Cancel();
            if (failure == null && (task != null && !task.IsCompleted)) failure = "WWW was disposed";
        }

        string LocalName()
        {
            string path = url.Split('?')[0];
            return path.Substring(path.LastIndexOf('/') + 1);
        }

        static bool IsFile(string url) { return url.StartsWith("file://", StringComparison.OrdinalIgnoreCase); }

        /// <summary>The file of a file:// URL (without its query); a folder gives a zip of the files under it.</summary>
        static byte[] ReadFile(string url)
        {
            string path = Uri.UnescapeDataString(url.Substring("file://".Length).Split('?')[0]);
            if (Directory.Exists(path))
            {
                using (var stream = new MemoryStream())
                {
                    ZipFile.CreateFromDirectory(path, stream);
                    return stream.ToArray();
                }
            }
            if (File.Exists(path)) return File.ReadAllBytes(path);
            throw new IOException(Application.platform == RuntimePlatform.Android ? "java.io.FileNotFoundException: " + path : "Couldn't open file " + path);
        }

        /// <summary>
        /// The HttpClient here keeps its default timeout of 100 seconds until the response headers
        /// arrive and reports it as a timeout, whereas Unity's WWW sets no timeout.
        /// </summary>
        async Task Fetch()
        {
            Uri uri = null;
            try
            {
                uri = new Uri(url);
                // A client of its own: the proxy (HttpClient.DefaultProxy) is read for each request.
                using (var client = new HttpClient())
                using (var response = await client.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        string reason = response.ReasonPhrase;
                        if (string.IsNullOrEmpty(reason)) reason = System.Text.RegularExpressions.Regex.Replace(response.StatusCode.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
                        failure = (int)response.StatusCode + " " + reason;
                        return;
                    }
                    total = response.Content.Headers.ContentLength ?? 0;
                    var buffer = new MemoryStream();
                    using (var stream = await response.Content.ReadAsStreamAsync(cancel.Token))
                    {
                        var chunk = new byte[81920];
                        int n;
                        while ((n = await stream.ReadAsync(chunk, 0, chunk.Length, cancel.Token)) > 0)
                        {
                            buffer.Write(chunk, 0, n);
                            Interlocked.Add(ref received, n);
                        }
                    }
                    data = buffer.ToArray();
                }
            }
            catch (OperationCanceledException) when (cancel.IsCancellationRequested) { failure = "WWW was disposed"; }
            catch (OperationCanceledException) { failure = "Operation timed out (TimeoutException)"; }
            catch (HttpRequestException e)
            {
                var socket = e.InnerException as SocketException;
                if (socket != null && (socket.SocketErrorCode == SocketError.HostNotFound || socket.SocketErrorCode == SocketError.NoData || socket.SocketErrorCode == SocketError.TryAgain))
                    failure = "Couldn't resolve host '" + uri.Host + "'";
                else failure = "Failed to connect to " + uri.Host + " port " + uri.Port + ": " + (socket != null ? socket.Message : e.Message);
            }
            catch (Exception e) { failure = e.Message; }
        }

        void Check(int version, uint crc, bool store)
        {
            // The CRC is taken over the bytes exactly as loaded, whereas Unity checks it against
            // the uncompressed content of the bundle, so the two can differ for a compressed
            // bundle.
            if (crc != 0 && data != null && Caching.Crc32(data) != crc)
            {
                failure = "CRC Mismatch. Provided " + crc.ToString("x") + ", calculated " + Caching.Crc32(data).ToString("x") + " from data. Will not load AssetBundle '" + url + "'";
                return;
            }
            if (store && data != null) Caching.Store(url, version, data);
        }
    }

    /// <summary>The bundle cache of WWW.LoadFromCacheOrDownload: one file per URL (its query left out) and version.</summary>
    public static class Caching
    {
        public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;

        static string Folder
        {
            get
            {
                string path = Path.Combine(Application.temporaryCachePath, "UnityCache");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static long spaceOccupied { get { return new DirectoryInfo(Folder).GetFiles().Sum(f => f.Length); } }

        public static bool IsVersionCached(string url, int version) { return File.Exists(FileOf(url, version)); }

        /// <summary>Deletes every cached bundle.</summary>
        public static bool CleanCache()
        {
            foreach (var file in Directory.GetFiles(Folder)) File.Delete(file);
            // Always reports success here, whereas Unity returns false when the cache is in use
            // and can't be cleared.
            return true;
        }

        static string Key(string url) { return Crc32(Encoding.UTF8.GetBytes(url.Split('?')[0])).ToString("x8"); }

        static string FileOf(string url, int version) { return Path.Combine(Folder, Key(url) + "_" + version); }

        internal static bool TryRead(string url, int version, out byte[] data)
        {
            data = IsVersionCached(url, version) ? File.ReadAllBytes(FileOf(url, version)) : null;
            return data != null;
        }

        /// <summary>Keeps the data as the only cached version of the URL; the oldest files go when the cache is over its size.</summary>
        internal static void Store(string url, int version, byte[] data)
        {
            foreach (var old in Directory.GetFiles(Folder, Key(url) + "_*")) File.Delete(old);
            File.WriteAllBytes(FileOf(url, version), data);
            // Files are ranked by last write time, so a bundle that was only read from the cache
            // still counts as old, whereas Unity's cache evicts the least recently used bundles.
            var files = new DirectoryInfo(Folder).GetFiles().OrderBy(f => f.LastWriteTimeUtc).ToList();
            long size = files.Sum(f => f.Length);
            while (size > maximumAvailableDiskSpace && files.Count > 1)
            {
                size -= files[0].Length;
                files[0].Delete();
                files.RemoveAt(0);
            }
        }

        internal static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++) crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
            }
            return ~crc;
        }
    }
}
