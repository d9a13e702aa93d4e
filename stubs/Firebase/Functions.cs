// Stand-in for the game's Cloud Functions for Firebase (HTTPS functions at <region>-<project>.cloudfunctions.net,
// part of the game's server): the phone's network reaches them through UnityEngine.WWW/UnityWebRequest. The one
// function called, "stamp", answers the server's clock (ms since 1970, UTC); any other address stays unreachable.
using System;

namespace Firebase.Functions
{
    static class CloudFunctions
    {
        internal static string Answer(string url)
        {
            Uri u;
            if (!Uri.TryCreate(url, UriKind.Absolute, out u) || !u.Host.EndsWith(".cloudfunctions.net", StringComparison.Ordinal)) return null;
            return u.AbsolutePath == "/stamp" ? DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString() : null;
        }
    }
}
