using System.Collections.Generic;
using Microsoft.Win32;

namespace qualelia.Client.Data
{
    /// <summary>Figures of an archive's buffers (IArchive.GetChannelCount).</summary>
    public interface IFileInfo
    {
        int ChannelCount { get; }
        int VectorCount { get; }
        long BufferSize { get; }
        int TextChannelCount { get; }
        long TextBufferSize { get; }
    }

    /// <summary>The client's archive of received channel data.</summary>
    public interface IArchive
    {
        /// <summary>Fills the lists (when not null) with the archived channels and text channels and returns their figures.</summary>
        void GetChannelCount(List<IChannelInfo2> channels, List<IChannelInfo2> textChannels, out IFileInfo info);
    }

    /// <summary>
    /// The buffer sizes that archives are created with: samples per signal (ArchiveBuffer) and
    /// entries per text signal (ArchiveTextBuffer), kept in the user's registry.
    /// </summary>
    public static class ArchiveManager
    {
        private const string KeyPath = @"Software\qualelia\cytaRio\Client\Archive";

        public static int ArchiveBuffer { get; set; } = 100000;
        public static int ArchiveTextBuffer { get; set; } = 100;

        static ArchiveManager()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath))
            {
                if (key == null)
                    return;
                ArchiveBuffer = (int)key.GetValue("ArchiveBuffer", ArchiveBuffer);
                ArchiveTextBuffer = (int)key.GetValue("ArchiveTextBuffer", ArchiveTextBuffer);
            }
        }

        public static void WriteRegistry()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                key.SetValue("ArchiveBuffer", ArchiveBuffer, RegistryValueKind.DWord);
                key.SetValue("ArchiveTextBuffer", ArchiveTextBuffer, RegistryValueKind.DWord);
            }
        }
    }
}
