// Stand-in for Unity's UnityWebRequest texture download: reads a PNG from a local path or file:// address at once
using System;
using System.IO;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            Success,
            ConnectionError,
            ProtocolError
        }

        readonly string uri;
        internal Texture2D texture;

        internal UnityWebRequest(string uri) => this.uri = uri;

        public Result result { get; private set; }
        public string error { get; private set; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                // Unlike Unity, which fetches asynchronously, this reads the file at once, and
                // every failure gives ConnectionError.
                texture = Texture2D.FromPng(File.ReadAllBytes(uri.StartsWith("file://") ? new Uri(uri).LocalPath : uri));
                result = Result.Success;
            }
            catch (Exception e)
            {
                error = e.Message;
                result = Result.ConnectionError;
            }
            return new UnityWebRequestAsyncOperation();
        }

        public void Dispose()
        {
        }
    }

    public class UnityWebRequestAsyncOperation
    {
        public bool isDone => true;
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri);
    }

    public static class DownloadHandlerTexture
    {
        public static Texture2D GetContent(UnityWebRequest www) => www.texture;
    }
}
