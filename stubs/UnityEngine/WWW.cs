// Stand-in for the engine (UnityEngine): WWW and WWWForm, real HTTP through HttpClient.
// A coroutine that yields a WWW goes on when the reply is in; the frame waits for it, up to a timeout.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<(string text, string error)> request;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            request = Fetch(url, form);
        }

        public string url { get; }

        static async Task<(string, string)> Fetch(string url, WWWForm form)
        {
            try
            {
                using HttpResponseMessage r = form == null
                    ? await client.GetAsync(url).ConfigureAwait(false)
                    : await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
                string body = await r.Content.ReadAsStringAsync().ConfigureAwait(false);
                return r.IsSuccessStatusCode ? (body, null) : (body, (int)r.StatusCode + " " + r.ReasonPhrase);
            }
            catch (Exception e)
            {
                return ("", e.InnerException?.Message ?? e.Message);
            }
        }

        public bool isDone { get { return request.IsCompleted; } }

        /// Waits for the reply here, so that a run of frames sees it in the frame after the request.
        public override bool keepWaiting { get { return !request.Wait(TimeSpan.FromSeconds(15)); } }

        public string error { get { return isDone ? request.Result.error : null; } }
        public string text { get { return isDone ? request.Result.text : ""; } }

        public void Dispose() { }
    }
}
