/*
 * Declares the shared kinds, callback signature and data contract for file-based channel data:
 * enumerations for channel and signal types, a handler for I/O config changes that may touch only
 * the file name, and an interface whose implementations refresh themselves from a dat-file reader.
 */
using System.Windows.Forms;
using qualelia.Client;
using qualelia.Client.Common;
using qualelia.Client.Data;
using qualelia.Client.Helper.TypeConversion;
using qualelia.Client.View;
using qualelia.DataChannel;
using qualelia.DatFile;
using qualelia.IoConfiguration;

namespace qualelia.View.GraphMan.Data
{
    using TimeRange = qualelia.Client.Data.TimeRange;
    enum FileChannelType
    {
        Invalid,
        Signal,
        GlobalInfo,
        ChannelInfo,
        Vector,
        TextSignal
    }

    enum SignalType
    {
        TimeSignal,
        LengthSignal,
        TimeToLengthUsingLengthSignal,
        TimeToLengthUsingSpeedSignal
    }

    delegate void FileIoConfigChangedHandler(CFileIoConfig newConfig, bool bOnlyFileName);

    interface IFileChannelData : IChannelData
    {
        /// <summary>
        /// fileRange is passed by reference, so an implementation may change the caller's range
        /// while reading.
        /// </summary>
        bool UpdateData(IPdaDatFileReader fileReader, string fileSignalId, bool bLengthBased, SignalPostProcessingOptions postProcessingOptions, ref TimeRange fileRange, Logging.Logger logger);
        void UpdateFileRange(TimeRange fileRange);
    }
}
