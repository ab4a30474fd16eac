// Stand-in for Unity's WWW download: a file:// URL or a plain path is read from disk at once, an
// http(s) URL is fetched with HttpClient; a coroutine that yields it waits until it is done.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Task<byte[]> mTask;

        public WWW(string url)
        {
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                mTask = get(uri);
            else
            {
                string path = uri != null && uri.IsFile ? uri.LocalPath : url;
                try { mTask = Task.FromResult(File.ReadAllBytes(path)); }
                catch (Exception e) { mTask = Task.FromException<byte[]>(e); }
            }
        }

        // A client per request, so that each reads the proxy setting as it stands then.
        static async Task<byte[]> get(Uri uri)
        {
            using (var http = new HttpClient()) return await http.GetByteArrayAsync(uri);
        }

        public bool isDone => mTask.IsCompleted;
        internal override bool keepWaiting => !isDone;
        public string error => mTask.IsFaulted ? mTask.Exception.InnerException.Message : null;
        public byte[] bytes => mTask.IsCompletedSuccessfully ? mTask.Result : new byte[0];
        public string text
        {
            get { using (var reader = new StreamReader(new MemoryStream(bytes))) return reader.ReadToEnd(); }
        }
        // The stand-in holds no native buffers, so there is nothing to release.
        public void Dispose() { }
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) => mTask.IsCompletedSuccessfully ? new AudioClip() : null;
    }
}
