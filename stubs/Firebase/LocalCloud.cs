// Part of the server stand-ins (Firebase, Google Play Games, Facebook): the folder they keep their data in,
// env BAIKOH_CLOUD (default: baikoh-cloud under the system temp folder), shared by every process that runs
// with the same value, and small JSON file helpers: whole-file replace, so a reader never sees half a file,
// and read-change-write under a lock file, so two processes do not lose each other's change; and the unsigned
// tokens the sign-in stand-ins issue and Firebase auth reads.
using System;
using System.IO;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

internal static class LocalCloud
{
    internal static string Root
    {
        get
        {
            string dir = Environment.GetEnvironmentVariable("BAIKOH_CLOUD");
            return string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "baikoh-cloud") : dir;
        }
    }

    internal static string PathOf(params string[] parts)
    {
        return Path.Combine(Root, Path.Combine(parts));
    }

    internal static T Read<T>(string path) where T : class
    {
        return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : null;
    }

    internal static void Write(string path, object value)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        string tmp = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
        File.WriteAllText(tmp, JsonConvert.SerializeObject(value, Formatting.Indented));
        File.Move(tmp, path, true);
    }

    internal static void Delete(string path)
    {
        if (File.Exists(path)) File.Delete(path);
    }

    // Reads the file (or a new T), lets change() alter it, writes it back; all under the file's lock.
    internal static T Update<T>(string path, Action<T> change) where T : class, new()
    {
        using (Lock(path))
        {
            T value = Read<T>(path) ?? new T();
            change(value);
            Write(path, value);
            return value;
        }
    }

    internal static void AppendLine(string path, object value)
    {
        using (Lock(path))
            File.AppendAllText(path, JsonConvert.SerializeObject(value) + "\n");
    }

    // A stable numeric account id for a local account name (the same name gives the same id in every process).
    internal static string NumericId(string name)
    {
        ulong h = 14695981039346656037UL;
        foreach (char c in name.ToLowerInvariant())
        {
            h ^= c;
            h *= 1099511628211UL;
        }
        return (1000000000000000UL + h % 9000000000000000UL).ToString();
    }

    // An unsecured JWT ("alg":"none") whose payload names the account; the server stand-ins read it back.
    internal static string UnsignedToken(object payload)
    {
        return Base64Url("{\"alg\":\"none\",\"typ\":\"JWT\"}") + "." + Base64Url(JsonConvert.SerializeObject(payload)) + ".";
    }

    // The claims of such a token (null if it is not one).
    internal static JObject TokenClaims(string token)
    {
        string[] parts = (token ?? string.Empty).Split('.');
        if (parts.Length != 3) return null;
        string p = parts[1].Replace('-', '+').Replace('_', '/');
        try
        {
            return JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(p.PadRight(p.Length + (4 - p.Length % 4) % 4, '='))));
        }
        catch (Exception e) when (e is FormatException || e is JsonException)
        {
            return null;
        }
    }

    private static string Base64Url(string s)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(s)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }

    // The lock is a file only one process can create (this holds even where file locking is off, as in the
    // example); it goes when released. One left by a process that died is taken over after 10 s.
    internal static FileStream Lock(string path)
    {
        string lockPath = path + ".lock";
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        for (int i = 0; ; i++)
        {
            try
            {
                return new FileStream(lockPath, FileMode.CreateNew, FileAccess.Write, FileShare.None, 1, FileOptions.DeleteOnClose);
            }
            catch (IOException) when (i < 4000)
            {
                FileInfo held = new FileInfo(lockPath);
                if (i % 200 == 199 && held.Exists && DateTime.UtcNow - held.LastWriteTimeUtc > TimeSpan.FromSeconds(10)) held.Delete();
                Thread.Sleep(5);
            }
        }
    }
}
