// Stand-in for the Facebook SDK (Facebook.Unity, Facebook.MiniJSON): Init, sign-in of a stand-in
// user, a friends list that answers empty, and feed shares and app requests that are printed and
// answer success. MiniJSON hands on to System.Text.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult { }
    public interface IShareResult : IResult { }
    public interface IAppRequestResult : IResult { }
    public interface IGraphResult : IResult { }

    class Result : ILoginResult, IShareResult, IAppRequestResult, IGraphResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { Engine.Print("[facebook] app activated"); }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // Sign-in succeeds here without FB.Init having been called, whereas the SDK throws
            // when used before initialization.
            IsLoggedIn = true;
            Engine.Print("[facebook] signed in as Player (" + string.Join(", ", permissions) + ")");
            callback?.Invoke(new Result { ResultDictionary = new Dictionary<string, object> { { "user_id", "1000" } } });
        }

        public static void LogOut()
        {
            IsLoggedIn = false;
            Engine.Print("[facebook] signed out");
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            // query and method are ignored, so every Graph call, not only a friends query, gets
            // the same empty data list.
            callback?.Invoke(new Result { ResultDictionary = new Dictionary<string, object> { { "data", new List<object>() } } });
        }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            Engine.Print("[facebook] feed share " + link);
            callback?.Invoke(new Result { ResultDictionary = new Dictionary<string, object> { { "id", "post_1" } } });
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            var ids = to.ToList();
            Engine.Print("[facebook] app request \"" + message + "\" to " + ids.Count + " friends");
            callback?.Invoke(new Result { ResultDictionary = new Dictionary<string, object> { { "request", "request_1" }, { "to", ids } } });
        }
    }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj) { return JsonSerializer.Serialize(obj); }

        /// <summary>Objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, numbers long or double.</summary>
        public static object Deserialize(string json) { return Value(JsonDocument.Parse(json).RootElement); }

        static object Value(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Value(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(Value).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
