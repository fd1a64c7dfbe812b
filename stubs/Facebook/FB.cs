// Stand-in for the Facebook SDK (Facebook.Unity); no Facebook is reached. Init marks it initialized;
// LogInWithReadPermissions logs in with a random access token made at that login; API, GetAppLink and
// AppRequest answer with empty results (no friends; the app link is AppLinkUrl; a request is recorded
// on Engine.AppRequests); LogOut logs out.
// Callbacks run on the engine's main thread at the next frame, as the SDK answers later.
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public enum HttpMethod
    {
        GET = 0,
    }

    public interface IResult
    {
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface IAppLinkResult : IResult
    {
        string Url { get; }
    }

    public interface IAppRequestResult : IResult
    {
    }

    class Result : ILoginResult, IGraphResult, IAppLinkResult, IAppRequestResult
    {
        public IDictionary<string, object> ResultDictionary { get; set; }
        public string Url { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; internal set; }
    }

    public static class FB
    {
        // The URL GetAppLink reports (empty: no app link).
        public static string AppLinkUrl = string.Empty;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                Engine.Post(() => onInitComplete());
            }
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            AccessToken.CurrentAccessToken = new AccessToken { TokenString = System.Convert.ToHexString(RandomNumberGenerator.GetBytes(20)) };
            Answer(callback, new Result());
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        // A graph answer with an empty friends object.
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            var result = new Result();
            result.ResultDictionary = new Dictionary<string, object> { { "friends", new Dictionary<string, object>() } };
            Answer(callback, result);
        }

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            Answer(callback, new Result { Url = AppLinkUrl });
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            Engine.AppRequests.Add(title + ": " + message);
            Answer(callback, new Result());
        }

        static void Answer<T>(FacebookDelegate<T> callback, T result) where T : IResult
        {
            if (callback != null)
            {
                Engine.Post(() => callback(result));
            }
        }
    }
}
