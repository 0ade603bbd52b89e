// Stands in for the Unity engine: UnityWebRequest (UnityEngine.Networking), sent with one shared
// System.Net.Http.HttpClient on a background task.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal volatile string body;
        /// <summary>The response body as text (null before the response arrives).</summary>
        public string text { get { return body; } }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest
    {
        static readonly object clientLock = new object();
        static HttpClient client;
        static IWebProxy clientProxy;

        readonly string url;
        readonly HttpMethod method;
        readonly Dictionary<string, string> formFields;
        volatile string errorText;
        UnityWebRequestAsyncOperation operation;

        UnityWebRequest(string url, HttpMethod method, Dictionary<string, string> formFields)
        {
            this.url = url;
            this.method = method;
            this.formFields = formFields;
            downloadHandler = new DownloadHandler();
        }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, HttpMethod.Get, null); }

        /// <summary>Posts the fields as application/x-www-form-urlencoded, as Unity does.</summary>
        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            return new UnityWebRequest(uri, HttpMethod.Post, new Dictionary<string, string>(formFields));
        }

        /// <summary>Seconds before the request is abandoned; 0 means no timeout.</summary>
        public int timeout { get; set; }

        /// <summary>Null on success; otherwise the failure (network error, timeout, or non-success HTTP status).</summary>
        public string error { get { return errorText; } }

        public DownloadHandler downloadHandler { get; }

        /// <summary>Starts the request on a background task; the operation's isDone turns true when it ends.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) return operation;
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            Task.Run(Send);
            return operation;
        }

        /// <summary>Built lazily so HttpClient.DefaultProxy (HTTP_PROXY by default) set by a host or test applies.</summary>
        static HttpClient Client()
        {
            lock (clientLock)
            {
                IWebProxy proxy = HttpClient.DefaultProxy;
                if (client == null || !ReferenceEquals(proxy, clientProxy))
                {
                    client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
                    clientProxy = proxy;
                }
                return client;
            }
        }

        async Task Send()
        {
            using var cts = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            try
            {
                using var request = new HttpRequestMessage(method, url);
                if (formFields != null) request.Content = new FormUrlEncodedContent(formFields);
                using HttpResponseMessage response = await Client().SendAsync(request, cts.Token).ConfigureAwait(false);
                downloadHandler.body = await response.Content.ReadAsStringAsync(cts.Token).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                    errorText = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (OperationCanceledException) when (cts.IsCancellationRequested)
            {
                errorText = "Request timeout";
            }
            catch (Exception e)
            {
                errorText = e.InnerException != null ? e.Message + " (" + e.InnerException.Message + ")" : e.Message;
            }
            finally
            {
                operation.MarkDone();
            }
        }
    }
}
