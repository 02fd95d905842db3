/*
 * Contract for a source of offline input files, each identified by an integer number, that gives
 * each file's I/O configuration and name and translates signal IDs to and from analyzer ID
 * strings.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using qualelia.Utility;

namespace cytaRio.Shared
{
    public interface IOfflineConfigurationProvider
    {
        List<int> AvailableInputFiles();
        qualelia.IoConfiguration.CIoConfig GetIoConfig(int fileNr);
        string TranslateToAnalyzerId(int file, qualelia.SignalId id);
        bool TranslateFromAnalyzerId(string id, out int fileNr, out string signalId);

        string GetFileName(int fileNr);
    }
}
