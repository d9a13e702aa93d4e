// Stand-in for the game's Cloud Functions for Firebase (HTTPS functions at <region>-<project>.cloudfunctions.net,
// part of the game's server): the phone's network reaches them through UnityEngine.WWW/UnityWebRequest. The one
// function called, "stamp", answers the server's clock (ms since 1970, UTC); any other address stays unreachable.
// The server's clock is one with the phones' uptime (UnityEngine.AndroidJavaObject): it runs on this phone's
// simulated clock from where it stood at the last reading (the wall clock, if that is later), and each reading,
// the phone's uptime too, is kept under BAIKOH_CLOUD, so it never runs behind what a phone has been told.
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Firebase.Functions
{
    static class CloudFunctions
    {
        internal static long boot = long.MinValue; // the server's time at this phone's uptime 0

        internal static string Answer(string url)
        {
            Uri u;
            if (!Uri.TryCreate(url, UriKind.Absolute, out u) || !u.Host.EndsWith(".cloudfunctions.net", StringComparison.Ordinal)) return null;
            return u.AbsolutePath == "/stamp" ? Now().ToString() : null;
        }

        internal static long Now()
        {
            long up = (long)(Time.realtimeSinceStartup * 1000f), now = 0;
            LocalCloud.Update<JObject>(LocalCloud.PathOf("firebase", "clock.json"), c =>
            {
                now = Math.Max(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), (long?)c["now"] ?? 0);
                if (boot != long.MinValue) now = Math.Max(now, boot + up);
                c["now"] = now;
            });
            boot = now - up;
            return now;
        }
    }
}
