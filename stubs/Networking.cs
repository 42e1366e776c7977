// Stand-in for Unity's web request module (UnityEngine.Networking): not Unity's. A real HTTP GET.
using System;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };
        readonly string url;
        public Result result { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        UnityWebRequest(string url) { this.url = url; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        // The request is done when the operation is handed back; the coroutine resumes the next frame.
        public AsyncOperation SendWebRequest()
        {
            try
            {
                using HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();
                downloadHandler.text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
            }
            catch (Exception)
            {
                result = Result.ConnectionError;
            }
            return new AsyncOperation();
        }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }
}
