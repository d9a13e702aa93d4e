// Stand-in for GooglePlayGames.BasicApi.SavedGame (Play Games saved games): each player's saves are kept
// under BAIKOH_CLOUD/playgames/saves/<player id>/<name>.json (version, LastModifiedTimestamp, description,
// data). The device keeps a copy of the version it last opened or wrote (persistentDataPath/playgames/...);
// opening a save that another device changed since then asks the game's conflict callback to choose between
// the device's copy (original) and the cloud's (unmerged); the chosen one becomes the cloud's current save.
using System;
using System.IO;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Only two statuses exist here. The plugin's enum also has TimeoutError, InternalError and
    /// BadInputError, which this stub never reports.
    /// </summary>
    public enum SavedGameRequestStatus { Success, AuthenticationError }

    /// <summary>
    /// The plugin's picker can also report InternalError, TimeoutError, AuthenticationError and
    /// BadInputError. This stub has only these two.
    /// </summary>
    public enum SelectUIStatus { SavedGameSelected, UserClosedUI }

    /// <summary>
    /// Only the timestamp is exposed here. The plugin's metadata also carries IsOpen, Filename,
    /// Description, CoverImageURL and TotalTimePlayed.
    /// </summary>
    public interface ISavedGameMetadata
    {
        DateTime LastModifiedTimestamp { get; }
    }

    public interface IConflictResolver
    {
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }

    public delegate void ConflictCallback(IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData,
        ISavedGameMetadata unmerged, byte[] unmergedData);

    /// <summary>
    /// Only a description can be changed here. The plugin's builder also sets a PNG cover image and
    /// the played time.
    /// </summary>
    public class SavedGameMetadataUpdate
    {
        internal string UpdatedDescription { get; private set; }

        public class Builder
        {
            private string description;

            public Builder WithUpdatedDescription(string description)
            {
                this.description = description;
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate { UpdatedDescription = description };
            }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithManualConflictResolution(string filename, DataSource source, bool prefetchDataOnConflict,
            ConflictCallback conflictCallback, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void Delete(ISavedGameMetadata metadata);
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback);
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.BasicApi.SavedGame;

    internal class Snapshot : ISavedGameMetadata
    {
        public string Filename;
        public int Version; // 0: not in the cloud yet
        public string Description;
        public byte[] Data = new byte[0];
        public DateTime LastModifiedTimestamp { get; set; }
    }

    internal class SavedGameClient : ISavedGameClient
    {
        private readonly PlayGamesLocalUser user;

        internal SavedGameClient(PlayGamesLocalUser user) { this.user = user; }

        /// <summary>
        /// The source argument is ignored. Both callbacks run before this method returns, whereas
        /// the plugin calls them later, once its request completes.
        /// </summary>
        public void OpenWithManualConflictResolution(string filename, DataSource source, bool prefetchDataOnConflict,
            ConflictCallback conflictCallback, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            if (!user.authenticated)
            {
                completedCallback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            Snapshot cloud = LocalCloud.Read<Snapshot>(CloudPath(filename)) ?? new Snapshot { Filename = filename };
            Snapshot seen = LocalCloud.Read<Snapshot>(DevicePath(filename));
            if (seen == null || cloud.Version == 0 || seen.Version == cloud.Version)
            {
                Opened(cloud, completedCallback);
                return;
            }
            conflictCallback(new Resolver(chosen =>
            {
                Snapshot pick = (Snapshot)chosen;
                if (pick == seen)
                    pick = LocalCloud.Update<Snapshot>(CloudPath(filename), c =>
                    {
                        c.Filename = filename;
                        c.Version++;
                        c.Description = seen.Description;
                        c.LastModifiedTimestamp = seen.LastModifiedTimestamp;
                        c.Data = seen.Data;
                    });
                Opened(pick, completedCallback);
            }), seen, prefetchDataOnConflict ? seen.Data : null, cloud, prefetchDataOnConflict ? cloud.Data : null);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            completedCallback(SavedGameRequestStatus.Success, ((Snapshot)metadata).Data);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!user.authenticated)
            {
                callback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            Snapshot opened = (Snapshot)metadata;
            Snapshot saved = LocalCloud.Update<Snapshot>(CloudPath(opened.Filename), c =>
            {
                c.Filename = opened.Filename;
                c.Version++;
                c.Description = updateForMetadata.UpdatedDescription ?? opened.Description;
                c.LastModifiedTimestamp = DateTime.UtcNow;
                c.Data = updatedBinaryData;
            });
            LocalCloud.Write(DevicePath(saved.Filename), saved);
            callback(SavedGameRequestStatus.Success, saved);
        }

        public void Delete(ISavedGameMetadata metadata)
        {
            string filename = ((Snapshot)metadata).Filename;
            LocalCloud.Delete(CloudPath(filename));
            LocalCloud.Delete(DevicePath(filename));
        }

        // There is no screen to pick a save on: the player closes it.
        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            callback(SelectUIStatus.UserClosedUI, null);
        }

        private void Opened(Snapshot snapshot, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            if (snapshot.Version > 0) LocalCloud.Write(DevicePath(snapshot.Filename), snapshot);
            completedCallback(SavedGameRequestStatus.Success, snapshot);
        }

        private string CloudPath(string filename)
        {
            return LocalCloud.PathOf("playgames", "saves", user.id, filename + ".json");
        }

        private string DevicePath(string filename)
        {
            return Path.Combine(Application.persistentDataPath, "playgames", user.id, filename + ".json");
        }

        private class Resolver : IConflictResolver
        {
            private readonly Action<ISavedGameMetadata> choose;

            public Resolver(Action<ISavedGameMetadata> choose) { this.choose = choose; }

            public void ChooseMetadata(ISavedGameMetadata chosenMetadata) { choose(chosenMetadata); }
        }
    }
}
