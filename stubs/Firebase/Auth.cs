// Stand-in for Firebase.Auth (Firebase Authentication, Unity SDK): signs a player in from a Google or Facebook
// token. The Play Games and Facebook stand-ins issue unsigned tokens whose claims name the account (sub, name);
// each provider account gets a user id of its own the first time, kept in BAIKOH_CLOUD/firebase/accounts.json,
// so it is the same in every process and every run.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Firebase.Auth
{
    public sealed class Credential
    {
        internal readonly string provider, token;

        internal Credential(string provider, string token)
        {
            this.provider = provider;
            this.token = token;
        }
    }

    public static class GoogleAuthProvider
    {
        public static Credential GetCredential(string idToken, string accessToken)
        {
            return new Credential("google.com", idToken);
        }
    }

    public static class FacebookAuthProvider
    {
        public static Credential GetCredential(string accessToken)
        {
            return new Credential("facebook.com", accessToken);
        }
    }

    public sealed class FirebaseUser
    {
        internal FirebaseUser(string userId, string displayName)
        {
            UserId = userId;
            DisplayName = displayName;
        }

        public string UserId { get; private set; }
        public string DisplayName { get; private set; }
    }

    public sealed class FirebaseAuth
    {
        static FirebaseAuth instance;

        public static FirebaseAuth DefaultInstance
        {
            get
            {
                FirebaseLoop.Ensure();
                return instance ?? (instance = new FirebaseAuth());
            }
        }

        public Task<FirebaseUser> SignInWithCredentialAsync(Credential credential)
        {
            JObject claims = LocalCloud.TokenClaims(credential.token);
            string sub = claims == null ? null : (string)claims["sub"];
            if (string.IsNullOrEmpty(sub))
                return Task.FromException<FirebaseUser>(new FirebaseException("The supplied auth credential is malformed or has expired."));
            string account = credential.provider + ":" + sub, uid = null;
            LocalCloud.Update<Dictionary<string, string>>(LocalCloud.PathOf("firebase", "accounts.json"), accounts =>
            {
                if (!accounts.TryGetValue(account, out uid)) accounts[account] = uid = Guid.NewGuid().ToString("N").Substring(0, 28);
            });
            return Task.FromResult(new FirebaseUser(uid, (string)claims["name"]));
        }
    }
}
