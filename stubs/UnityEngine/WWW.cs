// Stand-in for the Unity engine: WWW, a GET (or POST with a body) over HTTP, or a read of a file:// URL.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        volatile bool done;
        byte[] data = new byte[0];
        string failure;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, byte[] postData)
        {
            Task.Run(() => Fetch(url, postData));
        }

        public bool isDone => done;
        public string error => done ? failure : null;
        public byte[] bytes => done ? data : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public override bool keepWaiting => !done;

        async Task Fetch(string url, byte[] postData)
        {
            try
            {
                if (url.StartsWith("file://"))
                {
                    string path = Uri.UnescapeDataString(url.Substring("file://".Length));
                    if (File.Exists(path)) data = File.ReadAllBytes(path);
                    else failure = "Couldn't open file " + path;
                    return;
                }
                HttpResponseMessage response;
                if (postData == null) response = await client.GetAsync(url);
                else
                {
                    ByteArrayContent body = new ByteArrayContent(postData);
                    body.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                    response = await client.PostAsync(url, body);
                }
                data = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                failure = e.InnerException?.Message ?? e.Message;
            }
            finally
            {
                done = true;
            }
        }

        /// <summary>
        /// This Dispose does nothing and lets the request run on, unlike Unity's WWW, where
        /// disposing aborts a download in progress.
        /// </summary>
        public void Dispose() { }
    }
}
