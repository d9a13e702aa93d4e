// Stand-in for the Facebook SDK for Unity (Facebook.Unity): logs in as a local user (env BAIKOH_FB_USER,
// default "Facebook User"; id: a number made from the name), whose friends are the local users named in
// env BAIKOH_FB_FRIENDS (comma-separated; friendship goes both ways). Users, friends, scores, shares and
// app events are kept under BAIKOH_CLOUD/facebook; the Graph calls are answered from there (Graph.cs).
// The login dialog answers a second after it opens. The access token is kept on the device (persistentDataPath)
// across runs, as the SDK does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult { }

    public interface IShareResult : IResult { }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }

        [JsonConstructor]
        internal AccessToken(string tokenString, string userId, IEnumerable<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            Permissions = permissions.ToList();
        }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>
        /// This stub returns a fixed app id, whereas the SDK reads the id set in the project's
        /// Facebook settings.
        /// </summary>
        public static string AppId { get { return "100000000000000"; } }

        /// <summary>
        /// onInitComplete runs before Init returns, whereas the SDK calls it later, once
        /// initialization finishes.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            if (File.Exists(TokenPath)) AccessToken.CurrentAccessToken = JsonConvert.DeserializeObject<AccessToken>(File.ReadAllText(TokenPath));
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp()
        {
            LogAppEvent("fb_mobile_activate_app");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            // This stub handles publish permissions the same way as read permissions, whereas the
            // SDK keeps the two kinds of login apart.
            LogIn(permissions, callback);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            LocalCloud.Delete(TokenPath);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            // The answer comes before API returns, whereas the SDK calls back after a network
            // request.
            Result result = Graph.Answer(query, method, formData);
            if (callback != null) callback(result);
        }

        /// <summary>
        /// No share dialog opens: the post is recorded and reported at once, whereas the SDK lets
        /// the user edit or cancel the share.
        /// </summary>
        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null,
            FacebookDelegate<IShareResult> callback = null)
        {
            string user = IsLoggedIn ? AccessToken.CurrentAccessToken.UserId : null;
            string postId = (user ?? "0") + "_" + DateTime.UtcNow.Ticks;
            LocalCloud.AppendLine(LocalCloud.PathOf("facebook", "shares.jsonl"), new
            {
                postId, user, link = contentURL == null ? null : contentURL.ToString(), title = contentTitle,
                description = contentDescription, photo = photoURL == null ? null : photoURL.ToString(), time = DateTime.UtcNow
            });
            if (callback != null) callback(new Result(JsonConvert.SerializeObject(new { postId }), null));
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            LocalCloud.AppendLine(LocalCloud.PathOf("facebook", "events.jsonl"), new
            {
                appId = AppId, user = IsLoggedIn ? AccessToken.CurrentAccessToken.UserId : null, @event = logEvent,
                valueToSum, parameters, time = DateTime.UtcNow
            });
        }

        // The login dialog is open for a second (unscaled time), then the local user accepts what is asked; the
        // app keeps every permission the user ever granted it.
        private static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Engine.AfterRealtime(1f, () => Answer(permissions, callback));
        }

        private static void Answer(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            string name = Environment.GetEnvironmentVariable("BAIKOH_FB_USER");
            if (string.IsNullOrEmpty(name)) name = "Facebook User";
            string id = LocalCloud.NumericId(name);

            List<string> friends = (Environment.GetEnvironmentVariable("BAIKOH_FB_FRIENDS") ?? string.Empty)
                .Split(',').Select(f => f.Trim()).Where(f => f.Length > 0).ToList();
            HashSet<string> granted = null;
            Graph.SaveUser(id, u =>
            {
                u.Id = id;
                u.Name = name;
                u.UsesApp = true;
                u.Friends.UnionWith(friends.Select(LocalCloud.NumericId));
                u.Permissions.UnionWith(permissions ?? new string[0]);
                granted = u.Permissions;
            });
            foreach (string friend in friends)
            {
                string friendId = LocalCloud.NumericId(friend);
                Graph.SaveUser(friendId, u =>
                {
                    u.Id = friendId;
                    if (u.Name == null) u.Name = friend;
                    u.Friends.Add(id);
                });
            }

            string token = LocalCloud.UnsignedToken(new { iss = "facebook", sub = id, name, app_id = AppId, iat = DateTimeOffset.UtcNow.ToUnixTimeSeconds() });
            AccessToken.CurrentAccessToken = new AccessToken(token, id, granted);
            File.WriteAllText(TokenPath, JsonConvert.SerializeObject(AccessToken.CurrentAccessToken));
            if (callback != null)
                callback(new Result(JsonConvert.SerializeObject(new { access_token = token, user_id = id, granted_permissions = granted }), null)
                    { AccessToken = AccessToken.CurrentAccessToken });
        }

        private static string TokenPath { get { return Path.Combine(Application.persistentDataPath, "facebook-token.json"); } }
    }

    internal class Result : ILoginResult, IGraphResult, IShareResult
    {
        public string RawResult { get; private set; }
        public string Error { get; private set; }
        /// <summary>
        /// Results are never cancelled here, unlike the SDK's, which report a dialog the user
        /// closed.
        /// </summary>
        public bool Cancelled { get { return false; } }
        public AccessToken AccessToken { get; internal set; }

        internal Result(string rawResult, string error)
        {
            RawResult = rawResult;
            Error = error;
        }
    }
}
