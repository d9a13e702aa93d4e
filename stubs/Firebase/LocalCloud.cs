// Part of the server stand-ins (Firebase, Google Play Games, Facebook): the folder they keep their data in,
// env BAIKOH_CLOUD (default: baikoh-cloud under the system temp folder), shared by every process that runs
// with the same value, and small JSON file helpers: whole-file replace, so a reader never sees half a file,
// and read-change-write under a lock file, so two processes do not lose each other's change.
using System;
using System.IO;
using System.Threading;
using Newtonsoft.Json;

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

    private static string Base64Url(string s)
    {
        return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(s)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }

    private static FileStream Lock(string path)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        for (int i = 0; ; i++)
        {
            try
            {
                return new FileStream(path + ".lock", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException) when (i < 1000)
            {
                Thread.Sleep(5);
            }
        }
    }
}
