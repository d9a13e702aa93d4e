// Part of the Facebook SDK stand-in: answers the Graph API requests the game makes, from the users kept
// under BAIKOH_CLOUD/facebook/users/<id>.json, in the Graph's JSON shapes:
//   GET  me/scores               the user's score for this app      {"data":[{"score":n,"user":{"id","name"}}]}
//   POST me/scores  (score=n)    sets it (needs publish_actions)    {"success":true}
//   GET  <app id>/scores         the user's and friends' scores, highest first (friends need user_friends)
//   GET  <app id>?fields=context.fields(friends_using_app[.after(cursor)])   friends who use the app, 25 a page
// Anything else is answered with a Graph error, as is any request without a logged-in user.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace Facebook.Unity
{
    internal class GraphUser
    {
        public string Id, Name;
        public bool UsesApp;
        public int? Score;
        public HashSet<string> Friends = new HashSet<string>();
        public HashSet<string> Permissions = new HashSet<string>();
    }

    internal static class Graph
    {
        private const int PageSize = 25;

        internal static Result Answer(string query, HttpMethod method, IDictionary<string, string> formData)
        {
            AccessToken token = AccessToken.CurrentAccessToken;
            if (token == null)
                return Error("An active access token must be used to query information about the current user.", 2500);
            string[] parts = query.TrimStart('/').Split(new[] { '?' }, 2);
            string path = parts[0], fields = parts.Length > 1 ? parts[1] : string.Empty;
            GraphUser me = LoadUser(token.UserId);

            if (path == "me/scores" && method == HttpMethod.GET)
                return Ok(new { data = me.Score.HasValue ? new[] { ScoreOf(me) } : new object[0] });

            if (path == "me/scores" && method == HttpMethod.POST)
            {
                int score;
                if (!token.Permissions.Contains("publish_actions"))
                    return Error("(#200) Requires extended permission: publish_actions", 200);
                if (formData == null || !formData.ContainsKey("score") || !int.TryParse(formData["score"], out score))
                    return Error("(#100) The parameter score is required", 100);
                SaveUser(me.Id, u => u.Score = score);
                return Ok(new { success = true });
            }

            if (path == FB.AppId + "/scores" && method == HttpMethod.GET)
            {
                IEnumerable<GraphUser> players = token.Permissions.Contains("user_friends") ? new[] { me }.Concat(Friends(me)) : new[] { me };
                return Ok(new { data = players.Where(u => u.Score.HasValue).OrderByDescending(u => u.Score.Value).Select(ScoreOf).ToArray() });
            }

            if (path == FB.AppId && method == HttpMethod.GET && fields.Contains("friends_using_app"))
            {
                List<GraphUser> friends = token.Permissions.Contains("user_friends") ? Friends(me).ToList() : new List<GraphUser>();
                int start = 0;
                int at = fields.IndexOf("friends_using_app.after(", StringComparison.Ordinal);
                if (at >= 0)
                {
                    string cursor = fields.Substring(at + "friends_using_app.after(".Length).Split(')')[0];
                    // A cursor that is not base64 text of a number throws here, where the SDK
                    // would hand back a Graph error as a result.
                    start = int.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(cursor))) + 1;
                }
                int end = Math.Min(start + PageSize, friends.Count);
                return Ok(new
                {
                    context = new
                    {
                        friends_using_app = new
                        {
                            data = friends.Skip(start).Take(end - start).Select(f => new { id = f.Id, name = f.Name }).ToArray(),
                            paging = new
                            {
                                cursors = new { after = Cursor(end - 1) },
                                next = end < friends.Count ? "/" + FB.AppId + "?fields=context.fields(friends_using_app.after(" + Cursor(end - 1) + "))" : null
                            }
                        }
                    }
                });
            }

            return Error("Unsupported " + method.ToString().ToLowerInvariant() + " request: " + query, 100);
        }

        internal static void SaveUser(string id, Action<GraphUser> change)
        {
            LocalCloud.Update(UserPath(id), change);
        }

        private static GraphUser LoadUser(string id)
        {
            return LocalCloud.Read<GraphUser>(UserPath(id)) ?? new GraphUser { Id = id };
        }

        private static IEnumerable<GraphUser> Friends(GraphUser me)
        {
            return me.Friends.OrderBy(f => f).Select(LoadUser).Where(f => f.UsesApp);
        }

        private static object ScoreOf(GraphUser u)
        {
            return new { score = u.Score.Value, user = new { id = u.Id, name = u.Name } };
        }

        private static string Cursor(int index)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(index.ToString()));
        }

        private static string UserPath(string id)
        {
            return LocalCloud.PathOf("facebook", "users", id + ".json");
        }

        private static Result Ok(object body)
        {
            return new Result(JsonConvert.SerializeObject(body, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }), null);
        }

        private static Result Error(string message, int code)
        {
            return new Result(JsonConvert.SerializeObject(new { error = new { message, type = "OAuthException", code } }), message);
        }
    }
}
