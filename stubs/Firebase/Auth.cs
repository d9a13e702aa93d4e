// Stand-in for Firebase.Auth (Firebase Authentication, Unity SDK): signs a player in from a Google or Facebook
// token. The Play Games and Facebook stand-ins issue unsigned tokens whose claims name the account (sub, name);
// each provider account gets a user id of its own the first time, or the id of the user it was linked to, kept
// in BAIKOH_CLOUD/firebase/accounts.json, so it is the same in every process and every run.
using System;
using System.Collections.Generic;
using System.Linq;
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

        // Another provider's account becomes a way in to this user; refused, as Firebase does, when this user has
        // that provider already or the account is another user's.
        public Task<FirebaseUser> LinkWithCredentialAsync(Credential credential)
        {
            string account = FirebaseAuth.Account(credential, out _), error = null;
            if (account == null) return Task.FromException<FirebaseUser>(new FirebaseException("The supplied auth credential is malformed or has expired."));
            LocalCloud.Update<Dictionary<string, string>>(FirebaseAuth.AccountsFile, accounts =>
            {
                if (accounts.Any(a => a.Value == UserId && a.Key.StartsWith(credential.provider + ":"))) error = "User has already been linked to the given provider.";
                else if (accounts.ContainsKey(account)) error = "This credential is already associated with a different user account.";
                else accounts[account] = UserId;
            });
            return error == null ? Task.FromResult(this) : Task.FromException<FirebaseUser>(new FirebaseException(error));
        }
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

        public FirebaseUser CurrentUser { get; private set; }

        internal static string AccountsFile { get { return LocalCloud.PathOf("firebase", "accounts.json"); } }

        // "provider:sub", or null for a malformed token.
        internal static string Account(Credential credential, out JObject claims)
        {
            claims = LocalCloud.TokenClaims(credential.token);
            string sub = claims == null ? null : (string)claims["sub"];
            return string.IsNullOrEmpty(sub) ? null : credential.provider + ":" + sub;
        }

        public Task<FirebaseUser> SignInWithCredentialAsync(Credential credential)
        {
            string account = Account(credential, out JObject claims), uid = null;
            if (account == null)
                return Task.FromException<FirebaseUser>(new FirebaseException("The supplied auth credential is malformed or has expired."));
            LocalCloud.Update<Dictionary<string, string>>(AccountsFile, accounts =>
            {
                if (!accounts.TryGetValue(account, out uid)) accounts[account] = uid = Guid.NewGuid().ToString("N").Substring(0, 28);
            });
            return Task.FromResult(CurrentUser = new FirebaseUser(uid, (string)claims["name"]));
        }
    }
}
