/*
 * Lists files under a folder that match the pattern, optionally including subfolders, sorted
 * newest first by write or creation time. A FileMonitor on the same folder triggers a rescan
 * whenever it reports changes.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace qualelia.Client.View.Plr.FileEnum
{
    internal class FileEnumFolder : FileEnum
    {
        public FileEnumFolder(FileEnumSettings settings)
            : base(settings)
        {
        }

        protected override void Start()
        {
            // The base starts first so that scanEvent exists before any monitor event calls
            // Rescan. This override also runs from the base constructor.
            base.Start();
            monitor = new FileMonitor(settings.Path, settings.IncludeSubDirs);
            monitor.Changed += OnFilesChanged;
            monitor.Start();
        }

        protected override void Stop()
        {
            if(monitor != null)
            {
                monitor.Changed -= OnFilesChanged;
                monitor.Dispose();
            }
            base.Stop();
        }

        private void OnFilesChanged()
        {
            Rescan();
        }

        /// <summary>
        /// Returns null when stopping or after any error, such as a missing folder, which clears
        /// the published list.
        /// </summary>
        protected override List<FileNameTimePair> Scan()
        {
            try
            {
                var allFiles = Directory.EnumerateFiles(settings.Path, settings.Pattern, settings.IncludeSubDirs ? System.IO.SearchOption.AllDirectories : System.IO.SearchOption.TopDirectoryOnly);
                var result = new List<FileNameTimePair>();
                var bUseWriteTime = this.settings.SortMode == FileEnumSortMode.WriteTime;
                foreach(var file in allFiles)
                {
                    if(ShouldStop())
                        return null;
                    // With CheckFileAccess on, files that cannot be opened for shared reading are
                    // left out, for example files still locked by a writer.
                    if(settings.CheckFileAccess && !IsFileOpenable(file))
                        continue;
                    DateTime time = bUseWriteTime ? File.GetLastWriteTimeUtc(file) : File.GetCreationTimeUtc(file);
                    result.Add(new FileNameTimePair(file, time));
                }
                result.Sort();
                return result;
            }
            catch(Exception)
            {
            }
            return null;
        }

        private FileMonitor monitor;
    }

}
