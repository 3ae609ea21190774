// Stand-in for the Facebook SDK for Unity: one local player ("Player", id "local") with no friends;
// invites and shares are kept in FB.posts and reported through Engine.Report, nothing is sent.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
    }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public interface IAppRequestResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
    }

    class Result : ILoginResult, IGraphResult, IAppRequestResult, IShareResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public Texture2D Texture { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; internal set; }
    }

    public static class FB
    {
        public const string PlayerId = "local";
        public const string PlayerName = "Player";

        // Everything posted (invites, shares), in order; readable by the host and tests.
        public static List<string> posts = new List<string>();

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        /// <summary>
        /// This stub runs onInitComplete at once, inside this call, while the real SDK initializes
        /// asynchronously and calls it later.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            Engine.Report("facebook: initialized");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            Engine.Report("facebook: app activated");
        }

        /// <summary>
        /// This stub logs in at once with no dialog and ignores permissions. It never reports a
        /// cancel or an error, unlike the real SDK, which shows the login dialog.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            AccessToken.CurrentAccessToken = new AccessToken { UserId = PlayerId };
            Engine.Report("facebook: logged in " + PlayerName + " (" + PlayerId + ")");
            callback?.Invoke(new Result());
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Engine.Report("facebook: logged out");
        }

        // The graph knows the local player only: "me" (id, name), "me/friends" (none) and "<id>/picture".
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            Result result = new Result();
            string path = query.Split('?')[0].Trim('/');
            if (!IsLoggedIn)
                result.Error = "not logged in";
            else if (path == "me")
            {
                result.ResultDictionary["id"] = PlayerId;
                result.ResultDictionary["name"] = PlayerName;
            }
            else if (path == "me/friends")
                result.ResultDictionary["data"] = new List<object>();
            else if (path.EndsWith("/picture"))
                result.Texture = new Texture2D(50, 50);
            else
                result.Error = "unknown path " + path;
            callback?.Invoke(result);
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            Result result = new Result();
            if (!IsLoggedIn)
                result.Error = "not logged in";
            else
            {
                posts.Add("app request: " + title + ": " + message);
                Engine.Report("facebook: " + posts[posts.Count - 1]);
            }
            callback?.Invoke(result);
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            posts.Add("share: " + contentURL + " " + contentTitle + ": " + contentDescription);
            Engine.Report("facebook: " + posts[posts.Count - 1]);
            callback?.Invoke(new Result());
        }
    }
}
