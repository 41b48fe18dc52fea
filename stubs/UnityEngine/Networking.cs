// Stand-in for the Unity engine: UnityEngine.Networking's web requests, made for real through HttpClient.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        static readonly HttpClient client = new HttpClient();
        readonly HttpRequestMessage message;

        public Result result { get; private set; }
        public long responseCode { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        UnityWebRequest(string uri, HttpMethod method)
        {
            message = new HttpRequestMessage(method, uri);
            message.Headers.ConnectionClose = true;
        }

        public static UnityWebRequest Post(string uri, string postData, string contentType)
        {
            UnityWebRequest request = new UnityWebRequest(uri, HttpMethod.Post);
            request.message.Content = new StringContent(postData, Encoding.UTF8, contentType);
            return request;
        }

        public void SetRequestHeader(string name, string value)
        {
            message.Headers.TryAddWithoutValidation(name, value);
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            result = Result.InProgress;
            return new UnityWebRequestAsyncOperation { task = Task.Run(Send) };
        }

        async Task Send()
        {
            try
            {
                HttpResponseMessage response = await client.SendAsync(message);
                responseCode = (long)response.StatusCode;
                downloadHandler.text = await response.Content.ReadAsStringAsync();
                result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
            }
            catch (Exception e)
            {
                // A failed connection leaves the exception message as the download text and
                // responseCode at 0, whereas Unity reports such failures through the request's
                // error property.
                downloadHandler.text = e.Message;
                result = Result.ConnectionError;
            }
        }

        public void Dispose()
        {
            message.Dispose();
        }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }
}
