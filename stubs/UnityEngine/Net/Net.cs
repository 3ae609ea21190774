// Stand-in for UnityEngine.WWW/WWWForm and UnityEngine.Networking.UnityWebRequest: real HTTP through System.Net.Http in the background.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        List<string> fields = new List<string>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));
        }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
    }

    // One request/response; Start runs it on the thread pool and sets done last.
    internal class WebCall
    {
        /// <summary>
        /// HttpClient's default timeout of 100 seconds applies here, so a slower request ends as a
        /// network error, whereas UnityWebRequest has no timeout by default.
        /// </summary>
        static readonly HttpClient client = new HttpClient();

        public byte[] data = new byte[0];
        public long responseCode;
        public bool networkError;
        public volatile bool done;

        public void Start(string method, string url, byte[] body)
        {
            Task.Run(async () =>
            {
                try
                {
                    if (url.StartsWith("file://"))
                    {
                        data = File.ReadAllBytes(new Uri(url).LocalPath);
                    }
                    else
                    {
                        HttpRequestMessage req = new HttpRequestMessage(new HttpMethod(method), url);
                        if (body != null)
                        {
                            req.Content = new ByteArrayContent(body);
                            req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                        }
                        HttpResponseMessage resp = await client.SendAsync(req);
                        responseCode = (long)resp.StatusCode;
                        data = await resp.Content.ReadAsByteArrayAsync();
                    }
                }
                catch (Exception)
                {
                    networkError = true;
                }
                done = true;
            });
        }
    }

    public class WWW : CustomYieldInstruction
    {
        WebCall call = new WebCall();

        public WWW(string url) { call.Start("GET", url, null); }

        public override bool keepWaiting { get { return !call.done; } }

        public byte[] bytes { get { return call.data; } }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal WebCall call;

        public string text { get { return Encoding.UTF8.GetString(call.data); } }
    }

    public class UnityWebRequest
    {
        WebCall call = new WebCall();
        byte[] body;
        string url;
        string method;
        public DownloadHandler downloadHandler;

        UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
            downloadHandler = new DownloadHandler { call = call };
        }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET"); }

        public static UnityWebRequest Post(string uri, WWWForm form)
        {
            return new UnityWebRequest(uri, "POST") { body = form.data };
        }

        // src polls isDone instead of yielding the operation Unity returns here
        public void SendWebRequest()
        {
            call.Start(method, url, body);
        }

        public bool isDone { get { return call.done; } }

        public bool isNetworkError { get { return call.done && call.networkError; } }

        public bool isHttpError { get { return call.done && call.responseCode >= 400; } }
    }
}
