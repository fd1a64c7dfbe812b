// Replaces BestHTTP: HTTPRequest.Send() does a real GET with HttpClient (certificates validated
// normally) on a worker thread, then runs the callback on the engine's main thread (Engine.Post)
// with the status and body in HTTPResponse, or with null when the request failed (no connection or
// TLS failure).
using System;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPRequest
    {
        static readonly HttpClient client = new HttpClient();

        readonly Uri uri;
        readonly OnRequestFinishedDelegate callback;

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback)
        {
            this.uri = uri;
            this.callback = callback;
        }

        public HTTPRequest Send()
        {
            Task.Run(async () =>
            {
                HTTPResponse response = null;
                try
                {
                    using (var reply = await client.GetAsync(uri))
                    {
                        response = new HTTPResponse(reply.IsSuccessStatusCode, await reply.Content.ReadAsStringAsync());
                    }
                }
                catch (Exception)
                {
                }
                Engine.Post(() => callback(this, response));
            });
            return this;
        }
    }

    public class HTTPResponse
    {
        public bool IsSuccess { get; }
        public string DataAsText { get; }

        internal HTTPResponse(bool isSuccess, string dataAsText)
        {
            IsSuccess = isSuccess;
            DataAsText = dataAsText;
        }
    }
}
