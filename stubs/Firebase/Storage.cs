// Stand-in for Firebase.Storage (Cloud Storage for Firebase, Unity SDK): serves the files in
// BAIKOH_CLOUD/storage. When that folder does not exist yet it is made from the files shipped with the program
// (stubs/Firebase/Storage, copied next to it as FirebaseStorage/); a file it does not hold fails to download.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Firebase.Storage
{
    public sealed class FirebaseStorage
    {
        static FirebaseStorage instance;

        public static FirebaseStorage DefaultInstance
        {
            get
            {
                FirebaseLoop.Ensure();
                return instance ?? (instance = new FirebaseStorage());
            }
        }

        public StorageReference GetReference(string path)
        {
            return new StorageReference(path);
        }

        internal static string Root
        {
            get
            {
                string root = LocalCloud.PathOf("storage"), shipped = Path.Combine(AppContext.BaseDirectory, "FirebaseStorage");
                if (!Directory.Exists(root))
                {
                    Directory.CreateDirectory(root);
                    if (Directory.Exists(shipped))
                        foreach (string f in Directory.GetFiles(shipped)) File.Copy(f, Path.Combine(root, Path.GetFileName(f)), true);
                }
                return root;
            }
        }
    }

    public sealed class StorageReference
    {
        readonly string path;

        internal StorageReference(string path)
        {
            this.path = path;
        }

        // Written whole: the destination holds the file or is left as it was.
        public Task GetFileAsync(string destinationFilePath)
        {
            string source = Path.Combine(FirebaseStorage.Root, path);
            if (!File.Exists(source)) return Task.FromException(new FirebaseException("Object does not exist at location."));
            try
            {
                File.Copy(source, destinationFilePath + ".download", true);
                File.Move(destinationFilePath + ".download", destinationFilePath, true);
                return Task.CompletedTask;
            }
            catch (IOException e)
            {
                return Task.FromException(new FirebaseException(e.Message));
            }
        }
    }
}
