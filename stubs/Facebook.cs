// Stand-in for the Facebook SDK's sign-in service (Facebook.Unity): local answers, no network; written for this project.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public enum ShareDialogMode { AUTOMATIC, NATIVE, WEB, FEED }

    public interface IAppInviteResult : IResult
    {
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
        public IEnumerable<string> Permissions { get; internal set; }
    }

    internal class Result : IAppLinkResult, ILoginResult, IShareResult, IGraphResult, IAppInviteResult
    {
        public string Error => null;
        public IDictionary<string, object> ResultDictionary { get; } = new Dictionary<string, object>();
        public string RawResult => string.Empty;
        public bool Cancelled => false;
        public string Url => string.Empty;
        public string TargetUrl => string.Empty;
        public string Ref => string.Empty;
        public IDictionary<string, object> Extras => ResultDictionary;
        public AccessToken AccessToken => AccessToken.CurrentAccessToken;
        public string PostId => null;
        public IList<object> ResultList { get; } = new List<object>();
        public Texture2D Texture => null;
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        static void Answer<T>(string asked, FacebookDelegate<T> callback, Result answer = null) where T : IResult
        {
            Engine.Log("[facebook] " + asked);
            // The callback runs synchronously inside the call, while the SDK answers later, after
            // its dialog or network request.
            callback?.Invoke((T)(IResult)(answer ?? new Result()));
        }

        public static void Init(InitDelegate onInit, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            Engine.Log("[facebook] init");
            onInit?.Invoke();
        }

        public static void ActivateApp() => Engine.Log("[facebook] app activated");

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback) => Answer("app link: none", callback);

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // Signs in at once with a fixed user id and every requested permission granted, unlike
            // the SDK, which shows a login dialog that can be cancelled or refused.
            var perms = new List<string>(permissions);
            AccessToken.CurrentAccessToken = new AccessToken { UserId = "local-user", Permissions = perms };
            Answer("login local-user with " + string.Join(", ", perms), callback);
        }

        public static void ShareLink(Uri contentURL, string title, string description, Uri photoURL, FacebookDelegate<IShareResult> callback) =>
            Answer("share link " + contentURL, callback);

        // A query that asks for friends gets the signed-in local user's friends, named by the FACEBOOK_FRIENDS setting.
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            var answer = new Result();
            if (IsLoggedIn && query.Contains("friends"))
                foreach (string name in (Environment.GetEnvironmentVariable("FACEBOOK_FRIENDS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                    answer.ResultList.Add(name);
            Answer("API " + method + " " + query, callback, answer);
        }

        public static class Mobile
        {
            public static ShareDialogMode ShareDialogMode { get; set; }

            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback) =>
                Answer("app invite " + appLinkUrl, callback);
        }
    }
}
