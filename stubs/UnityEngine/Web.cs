// Stand-in for UnityEngine.WWW and UnityEngine.Networking.UnityWebRequest (Unity engine), as on a phone with
// no connection: a file path or a file:// url reads the file; any network address fails with an error, except
// the game's own server functions (the Firebase stand-in's CloudFunctions), which answer.
// A request completes at the start of the next frame.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    internal static class Fetch
    {
        internal static byte[] Read(string url, out string error)
        {
            error = null;
            string path = url;
            string answer = Firebase.Functions.CloudFunctions.Answer(url); // the game's server functions
            if (answer != null) return Encoding.UTF8.GetBytes(answer);
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) path = Uri.UnescapeDataString(url.Substring(7));
            else if (url.Contains("://")) { error = "Cannot resolve destination host"; return null; }
            if (File.Exists(path)) return File.ReadAllBytes(path);
            error = "Cannot connect to destination host";
            return null;
        }

        internal static string Text(byte[] data) => data == null ? "" : Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        byte[] data;
        bool done;

        public WWW(string url)
        {
            Engine.atNextFrame.Add(() =>
            {
                data = Fetch.Read(url, out string e);
                error = e;
                done = true;
            });
        }

        public string error { get; private set; }
        public byte[] bytes => data ?? new byte[0];
        public string text => Fetch.Text(data);
        public override bool keepWaiting => !done;
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] data;
        public string text => Fetch.Text(data);
    }

    public class UnityWebRequest
    {
        string url;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri, downloadHandler = new DownloadHandler() };

        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; private set; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public bool isError => error != null;

        public AsyncOperation Send()
        {
            var op = new AsyncOperation();
            Engine.atNextFrame.Add(() =>
            {
                downloadHandler.data = Fetch.Read(url, out string e);
                error = e;
                isDone = true;
                op.Complete();
            });
            return op;
        }
    }
}
