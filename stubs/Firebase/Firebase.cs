// Stand-in for the Firebase Unity SDK (Firebase, Firebase.Auth, Firebase.Database, Firebase.Storage).
// The game only imports these namespaces (LeaderboardsScript.cs, friendReference.cs, BadgesDescHandler.cs);
// all its server work goes through its own FirebaseManager/FirebaseFriendMatch. One type per namespace
// so the `using` lines bind; the server stand-in (database/auth/storage under BAIKOH_CLOUD) comes with #9.
namespace Firebase
{
    public sealed class FirebaseApp // TODO(#9)
    {
    }
}

namespace Firebase.Auth
{
    public sealed class FirebaseAuth // TODO(#9)
    {
    }
}

namespace Firebase.Database
{
    public sealed class FirebaseDatabase // TODO(#9)
    {
    }
}

namespace Firebase.Storage
{
    public sealed class FirebaseStorage // TODO(#9)
    {
    }
}
