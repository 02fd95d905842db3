/*
 * Wraps a LayoutBackupCache to read and write layout backups by file name. LoadAsync first hands
 * over a cached copy, if any, with the flag false, then after a background read hands over the
 * stored copy with the flag true, so a caller may receive two streams. AddBackup reads a file's
 * bytes and stores them under its name.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using qualelia.Client.View;

namespace qualelia.Client.View
{
    public class LayoutFileBackupStorage : ILayoutFileBackupStorage
    {
        private readonly LayoutBackupCache backupCache;

        public LayoutFileBackupStorage(LayoutBackupCache backupCache)
        {
            this.backupCache = backupCache;
        }

        /// <summary>
        /// Loads the backup
        /// </summary>
        public Stream Load(string fileName)
        {
            return this.backupCache.LoadBackup(fileName);
        }

        public async Task LoadAsync(string fileName, Action<Stream, bool> onLoaded)
        {
            var str = this.LoadCached(fileName);
            if (str != null)
            {
                onLoaded(str, false);
            }
            await this.LoadStoredAsync(fileName, (x) => onLoaded(x, true));
        }

        private Stream LoadCached(string fileName)
        {
            return this.backupCache.LoadCachedBackup(fileName);
        }

        private async Task LoadStoredAsync(string fileName, Action<Stream> onLoaded)
        {
            // The read runs on a thread-pool thread, but the continuation is scheduled on the
            // caller's synchronization context, so onLoaded runs on the calling thread; a null
            // result skips the callback.
            await Task.Run(() => this.backupCache.LoadStoredBackup(fileName)).ContinueWith((x) =>
            {
                if (x.Result != null)
                {
                    onLoaded(x.Result);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public void AddBackup(string fileName)
        {
            // Empty names and nonexistent files are ignored without error.
            if (string.IsNullOrEmpty(fileName)) return;
            if (File.Exists(fileName) == false) return;
            this.AddBackup(fileName, File.ReadAllBytes(fileName));
        }

        public void AddBackup(string fileName, byte[] content)
        {
            this.backupCache.StoreBackup(fileName, content);
        }
    }
}
