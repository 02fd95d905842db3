/*
 * Process-wide cache that shares one file enumerator among all callers whose settings are equal,
 * with a reference count per enumerator. CreateFileEnum either returns the existing enumerator or
 * builds a pattern or folder enumerator depending on the settings type. RemoveFileEnum disposes
 * the enumerator when its count reaches zero. Neither the singleton nor the dictionary uses
 * locking.
 */
using System.Collections.Generic;

namespace qualelia.Client.View.Plr.FileEnum
{
    class FileEnumManager
    {
        internal class FileEnumRef
        {
            public IFileEnum FileEnum;
            public int ReferenceCount;
        }

        private static FileEnumManager instance;
        
        private FileEnumManager()
        {
            fileEnums = new Dictionary<FileEnumSettings, FileEnumRef>();
        }

        public static FileEnumManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new FileEnumManager();
                return instance;
            }
        }

        public IFileEnum CreateFileEnum(FileEnumSettings settings)
        {
            // The lookup uses FileEnumSettings.Equals, so separate settings objects with equal
            // values share one enumerator.
            if(!fileEnums.TryGetValue(settings, out FileEnumRef fileEnumRef))
            {
                fileEnumRef = new FileEnumRef();
                var dynamicSettings = settings as FileEnumDynamicPatternSettings;
                if(dynamicSettings != null)
                    fileEnumRef.FileEnum = new FileEnumDynamicPattern(dynamicSettings);
                else
                    fileEnumRef.FileEnum = new FileEnumFolder(settings);
                fileEnums.Add(settings, fileEnumRef);
            }
            ++fileEnumRef.ReferenceCount;
            return fileEnumRef.FileEnum;
        }

        public void RemoveFileEnum(IFileEnum fileEnum)
        {
            if(fileEnum == null)
                return;
            // The enumerator's own settings serve as the key, so it must be the same object
            // returned by CreateFileEnum or have equal settings.
            if(!fileEnums.TryGetValue(fileEnum.Settings, out FileEnumRef fileEnumRef))
            {
                // We should never get here
                var disposable = fileEnum as System.IDisposable;
                disposable?.Dispose();
                return;
            }
            --fileEnumRef.ReferenceCount;
            // The entry is removed before disposal, so a later CreateFileEnum with the same
            // settings builds a fresh enumerator.
            if(fileEnumRef.ReferenceCount <= 0)
            {
                fileEnums.Remove(fileEnum.Settings);
                var disposable = fileEnum as System.IDisposable;
                disposable?.Dispose();
            }
        }

        Dictionary<FileEnumSettings, FileEnumRef> fileEnums;
    }
}
