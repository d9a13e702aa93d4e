// Stand-in for Firebase.Database (Firebase Realtime Database, Unity SDK): one JSON tree in
// BAIKOH_CLOUD/firebase/database.json, changed under the cloud folder's lock and replaced whole, with
// database.rev counting its changes. Listeners (ValueChanged, ChildAdded) get the current data when they start
// and then every change, whoever made it, on the main thread in order: the tree is read again each time the
// count moves. Values read back are Dictionary<string, object> (keys in order), List<object>, long, double,
// bool or string, as the SDK gives them; null or empty nodes do not exist. OnDisconnect operations run when
// the app closes. .info/connected is true: the app is connected while it runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    /// <summary>
    /// All writes go through Change under the tree's lock, and every listener event comes from
    /// Poll, which FirebaseLoop runs each frame.
    /// </summary>
    public sealed class FirebaseDatabase
    {
        static FirebaseDatabase instance;
        static readonly List<Listener> listeners = new List<Listener>();
        static readonly List<string[]> removeOnDisconnect = new List<string[]>();
        static string seenRev;
        static bool newListener;

        public static FirebaseDatabase DefaultInstance
        {
            get
            {
                FirebaseLoop.Ensure();
                return instance ?? (instance = new FirebaseDatabase());
            }
        }

        public DatabaseReference RootReference { get { return new DatabaseReference(new string[0]); } }

        public DatabaseReference GetReference(string path)
        {
            return RootReference.Child(path);
        }

        static string TreePath { get { return LocalCloud.PathOf("firebase", "database.json"); } }
        static string RevPath { get { return LocalCloud.PathOf("firebase", "database.rev"); } }

        internal static JToken Read(string[] path)
        {
            return At(LocalCloud.Read<JObject>(TreePath), path);
        }

        // Replaces the node at path by change(a copy of it); returns the node as it is after.
        internal static JToken Change(string[] path, Func<JToken, JToken> change)
        {
            using (LocalCloud.Lock(TreePath))
            {
                JObject tree = LocalCloud.Read<JObject>(TreePath) ?? new JObject();
                JToken old = At(tree, path);
                JToken now = Clean(change(old == null ? null : old.DeepClone()));
                if (JToken.DeepEquals(old, now)) return old;
                if (path.Length == 0) tree = now as JObject ?? new JObject();
                else Set(tree, path, now);
                LocalCloud.Write(TreePath, tree);
                string rev = File.Exists(RevPath) ? File.ReadAllText(RevPath) : "0";
                LocalCloud.Write(RevPath, long.Parse(rev) + 1);
                return At(tree, path);
            }
        }

        // From the main-thread loop, each frame.
        internal static void Poll()
        {
            if (listeners.Count == 0) return;
            string rev = File.Exists(RevPath) ? File.ReadAllText(RevPath) : "0";
            if (rev == seenRev && !newListener) return;
            seenRev = rev;
            newListener = false;
            JObject tree = LocalCloud.Read<JObject>(TreePath);
            foreach (Listener l in listeners.ToArray()) l.Check(tree);
        }

        internal static void Listen(Listener l)
        {
            listeners.Add(l);
            newListener = true;
        }

        internal static void Unlisten(string[] path, Delegate handler)
        {
            Listener l = listeners.FirstOrDefault(x => x.path.SequenceEqual(path) && Equals(x.handler, handler));
            if (l == null) return;
            l.removed = true;
            listeners.Remove(l);
        }

        internal static void RemoveOnDisconnect(string[] path)
        {
            removeOnDisconnect.Add(path);
        }

        internal static void Disconnect()
        {
            foreach (string[] path in removeOnDisconnect) Change(path, old => null);
            removeOnDisconnect.Clear();
        }

        internal static JToken At(JToken node, string[] path)
        {
            foreach (string key in path) node = node is JObject o ? o[key] : null;
            return node;
        }

        static void Set(JObject tree, string[] path, JToken value)
        {
            JObject node = tree;
            for (int i = 0; i < path.Length - 1; i++)
            {
                if (!(node[path[i]] is JObject child))
                {
                    if (value == null) return;
                    node[path[i]] = child = new JObject();
                }
                node = child;
            }
            if (value == null) node.Remove(path[path.Length - 1]);
            else node[path[path.Length - 1]] = value;
            for (int i = path.Length - 1; i > 0 && !node.HasValues; i--)
            {
                node = (JObject)At(tree, path.Take(i - 1).ToArray());
                node.Remove(path[i - 1]);
            }
        }

        // Drops nulls and empty objects (they do not exist in the database).
        static JToken Clean(JToken value)
        {
            if (value is JObject o)
            {
                foreach (JProperty p in o.Properties().ToList())
                {
                    JToken v = Clean(p.Value);
                    if (v == null) p.Remove();
                    else p.Value = v;
                }
                return o.HasValues ? o : null;
            }
            return value == null || value.Type == JTokenType.Null ? null : value;
        }

        internal static object Plain(JToken value)
        {
            switch (value == null ? JTokenType.Null : value.Type)
            {
                case JTokenType.Null: return null;
                case JTokenType.Object: return Sorted(value).ToDictionary(p => p.Name, p => Plain(p.Value));
                case JTokenType.Array: return value.Select(Plain).ToList();
                case JTokenType.Integer: return value.Value<long>();
                case JTokenType.Float: return value.Value<double>();
                case JTokenType.Boolean: return value.Value<bool>();
                default: return value.ToString();
            }
        }

        internal static IEnumerable<JProperty> Sorted(JToken node)
        {
            // Keys are ordered by plain ordinal string comparison, so "10" sorts before "9". The
            // SDK instead puts keys that parse as integers first, in numeric order, and the
            // remaining keys after them as strings.
            return node is JObject o ? o.Properties().OrderBy(p => p.Name, StringComparer.Ordinal) : Enumerable.Empty<JProperty>();
        }

        internal static JToken ToToken(object value)
        {
            return value == null ? null : JToken.FromObject(value);
        }

        internal static Task<T> Do<T>(Func<T> work)
        {
            try
            {
                return Task.FromResult(work());
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is JsonException)
            {
                return Task.FromException<T>(new FirebaseException(e.Message));
            }
        }
    }

    public sealed class DatabaseReference
    {
        static long lastPush;
        static readonly System.Random random = new System.Random();

        internal readonly string[] path;

        internal DatabaseReference(string[] path)
        {
            this.path = path;
        }

        public string Key { get { return path.Length == 0 ? null : path[path.Length - 1]; } }

        public DatabaseReference Child(string pathString)
        {
            // Segments are taken as given. The SDK throws on keys containing ".", "#", "$", "[" or
            // "]", but this stub accepts them and stores them as property names.
            return new DatabaseReference(path.Concat(pathString.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)).ToArray());
        }

        // A new child with a unique key that sorts after the keys pushed before it: the time first (in ticks, rising
        // here), then a random part apart from other processes.
        public DatabaseReference Push()
        {
            lastPush = Math.Max(DateTime.UtcNow.Ticks, lastPush + 1);
            // A key here is 25 characters: 19 digits of ticks followed by 6 hex digits. SDK push
            // ids are 20 characters, so code that depends on their length or alphabet behaves
            // differently.
            return Child(lastPush.ToString("D19") + random.Next(1 << 24).ToString("x6"));
        }

        public Task SetValueAsync(object value)
        {
            return FirebaseDatabase.Do(() => FirebaseDatabase.Change(path, old => FirebaseDatabase.ToToken(value)));
        }

        public Task UpdateChildrenAsync(IDictionary<string, object> update)
        {
            return FirebaseDatabase.Do(() => FirebaseDatabase.Change(path, old =>
            {
                JObject node = old as JObject ?? new JObject();
                // Each key is set as one literal property. The SDK's UpdateChildrenAsync reads a
                // key such as "a/b" as a deeper path, but here it becomes a single child named
                // "a/b".
                foreach (KeyValuePair<string, object> child in update) node[child.Key] = FirebaseDatabase.ToToken(child.Value);
                return node;
            }));
        }

        public Task RemoveValueAsync()
        {
            return SetValueAsync(null);
        }

        public Task<DataSnapshot> GetValueAsync()
        {
            return FirebaseDatabase.Do(() => new DataSnapshot(FirebaseDatabase.Read(path)));
        }

        // The handler sees the node as it is, under the lock, and its result is written before anyone else writes.
        public Task<DataSnapshot> RunTransaction(Func<MutableData, TransactionResult> transaction)
        {
            // The handler runs exactly once, on the value stored under the lock. The SDK may call
            // it several times, first with a locally cached value that can be null, and the SDK
            // also has TransactionResult.Abort, which this stub does not have.
            return FirebaseDatabase.Do(() => new DataSnapshot(FirebaseDatabase.Change(path,
                old => FirebaseDatabase.ToToken(transaction(new MutableData(FirebaseDatabase.Plain(old))).data.Value))));
        }

        public OnDisconnect OnDisconnect()
        {
            return new OnDisconnect(path);
        }

        public event EventHandler<ValueChangedEventArgs> ValueChanged
        {
            add { FirebaseDatabase.Listen(new Listener(this, value, false)); }
            remove { FirebaseDatabase.Unlisten(path, value); }
        }

        public event EventHandler<ChildChangedEventArgs> ChildAdded
        {
            add { FirebaseDatabase.Listen(new Listener(this, value, true)); }
            remove { FirebaseDatabase.Unlisten(path, value); }
        }
    }

    internal sealed class Listener
    {
        static readonly string[] Connected = { ".info", "connected" };
        internal readonly string[] path;
        internal readonly Delegate handler;
        internal bool removed;
        readonly DatabaseReference sender;
        readonly bool children;
        JToken last;
        bool started;

        internal Listener(DatabaseReference sender, Delegate handler, bool children)
        {
            this.sender = sender;
            path = sender.path;
            this.handler = handler;
            this.children = children;
        }

        internal void Check(JObject tree)
        {
            JToken now = path.SequenceEqual(Connected) ? new JValue(true) : FirebaseDatabase.At(tree, path);
            if (started && JToken.DeepEquals(last, now)) return;
            if (!children) Fire(new ValueChangedEventArgs(new DataSnapshot(now)));
            else
                foreach (JProperty p in FirebaseDatabase.Sorted(now))
                    if (!(last is JObject o && o.ContainsKey(p.Name))) Fire(new ChildChangedEventArgs(new DataSnapshot(p.Value)));
            last = now;
            started = true;
        }

        void Fire(ValueChangedEventArgs e)
        {
            FirebaseLoop.PostEvent(() => { if (!removed) ((EventHandler<ValueChangedEventArgs>)handler)(sender, e); });
        }

        void Fire(ChildChangedEventArgs e)
        {
            FirebaseLoop.PostEvent(() => { if (!removed) ((EventHandler<ChildChangedEventArgs>)handler)(sender, e); });
        }
    }

    public sealed class DataSnapshot
    {
        readonly JToken value;

        internal DataSnapshot(JToken value)
        {
            this.value = value;
        }

        public object Value { get { return FirebaseDatabase.Plain(value); } }
        public bool Exists { get { return value != null; } }

        public DataSnapshot Child(string path)
        {
            return new DataSnapshot(FirebaseDatabase.At(value, path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)));
        }

        public bool HasChild(string path)
        {
            return Child(path).Exists;
        }
    }

    public sealed class MutableData
    {
        internal MutableData(object value)
        {
            Value = value;
        }

        public object Value { get; set; }
    }

    public sealed class TransactionResult
    {
        internal MutableData data;

        public static TransactionResult Success(MutableData resultData)
        {
            return new TransactionResult { data = resultData };
        }
    }

    public sealed class OnDisconnect
    {
        readonly string[] path;

        internal OnDisconnect(string[] path)
        {
            this.path = path;
        }

        public Task RemoveValue()
        {
            FirebaseDatabase.RemoveOnDisconnect(path);
            return Task.CompletedTask;
        }
    }

    public sealed class ValueChangedEventArgs : EventArgs
    {
        internal ValueChangedEventArgs(DataSnapshot snapshot)
        {
            Snapshot = snapshot;
        }

        public DataSnapshot Snapshot { get; private set; }
        public DatabaseError DatabaseError { get; private set; }
    }

    // A listen the server refuses; this one refuses none.
    public sealed class DatabaseError
    {
    }

    public sealed class ChildChangedEventArgs : EventArgs
    {
        internal ChildChangedEventArgs(DataSnapshot snapshot)
        {
            Snapshot = snapshot;
        }

        public DataSnapshot Snapshot { get; private set; }
    }
}
