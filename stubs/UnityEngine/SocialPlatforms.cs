// Stand-in for UnityEngine.SocialPlatforms (Unity's social API interfaces): the members the game reads on
// the users, scores and achievements that the Google Play Games stand-in hands back.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    /// <summary>
    /// Unity's IScore also carries leaderboardID, date, formattedValue and ReportScore; this stub
    /// declares only these three.
    /// </summary>
    public interface IScore
    {
        string userID { get; }
        long value { get; }
        int rank { get; }
    }

    public interface IAchievement
    {
        string id { get; }
        bool completed { get; }
    }
}
