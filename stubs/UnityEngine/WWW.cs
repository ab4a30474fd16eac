// Stand-in for Unity's WWW download: a file:// URL or a plain path is read from disk at once, an
// http(s) URL is fetched with HttpClient; a coroutine that yields it waits until it is done.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient sHttp = new HttpClient();
        readonly Task<byte[]> mTask;

        public WWW(string url)
        {
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                mTask = sHttp.GetByteArrayAsync(uri);
            else
            {
                string path = uri != null && uri.IsFile ? uri.LocalPath : url;
                try { mTask = Task.FromResult(File.ReadAllBytes(path)); }
                catch (Exception e) { mTask = Task.FromException<byte[]>(e); }
            }
        }

        public bool isDone => mTask.IsCompleted;
        internal override bool keepWaiting => !isDone;
        public string error => mTask.IsFaulted ? mTask.Exception.InnerException.Message : null;
        public byte[] bytes => mTask.IsCompletedSuccessfully ? mTask.Result : new byte[0];
        public string text
        {
            get { using (var reader = new StreamReader(new MemoryStream(bytes))) return reader.ReadToEnd(); }
        }
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) => mTask.IsCompletedSuccessfully ? new AudioClip() : null;
    }
}
