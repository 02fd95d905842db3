using System;
using System.Collections.Generic;

using System.Drawing;

using qualelia.Client;
using qualelia.Client.Data;
using qualelia.HD.Client;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;
using qualelia.IoConfiguration;

using cytaRio.Shared.Gui.Data;


namespace cytaRio.Data
{
using IoConfig=global::qualelia.IoConfiguration.CIoConfig;
using Module=global::qualelia.IoConfiguration.CModule;
using Group=global::qualelia.IoConfiguration.CGroup;
    /// <summary>
    /// Enables Probe to interpret a Spy channel id.
    /// </summary>
    public class ChannelIdParser : IChannelIdParser3
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="client">The ClientInstanceControl.</param>
        public ChannelIdParser(ClientInstanceControl client)
        {
            // Without an in-memory configuration, module, signal and group lookups go to the live
            // configuration of the client, when it has one.
            this.client = client;
            this.ioConfig = null;
        }

        /// <summary>
        /// Initializes a new instance with an in-memory configuration.
        /// </summary>
        /// <param name="client">The ClientInstanceControl.</param>
        /// <param name="io">The in-memory configuration.</param>
        public ChannelIdParser(ClientInstanceControl client, IoConfig io)
        {
            this.client = client;
            // When io is not null it takes precedence over the live configuration in every lookup,
            // even if the client also has one.
            this.ioConfig = io;
        }

        /// <summary>
        /// Set the in-memory config.
        /// </summary>
        /// <param name="io">The new in-memory config.</param>
        public void SetIoConfig(IoConfig io)
        {
            // Passing null switches all later lookups back to the live configuration of the
            // client.
            this.ioConfig = io;
        }

        /// <summary>
        /// Gets the <see cref="ChannelType"/> for the specified channel id.
        /// </summary>
        /// <param name="id">The channel id.</param>
        /// <returns>The <see cref="ChannelType"/> for the specified channel id.</returns>
        public ChannelType GetChannelType(string id)
        {
            return ChannelIdParser.ParseChannelType(id);
        }
        
        /// <summary>
        /// Return a display name for the specified channel id.
        /// </summary>
        /// <param name="id">The channel id.</param>
        /// <returns>The display name.</returns>
        public string GetDisplayName(string id)
        {
            if (string.IsNullOrEmpty(id))
                return id;

            // test hd id first (is also a spy id so do it first!)
            if (HdId.IsHdId(id))
            {
                // get hd signal name
                string displayName = null;
                // With no history connection the name falls back to the sub id, so an HD id never
                // reaches the Spy parsing below.
                if (client.HdControl != null)
                {
                    displayName = client.HdControl.GetDisplayName(id, HdSignalNamePermissions.Name, HdSignalNamePermissions.Name, true);
                }

                // An empty name from the history connection counts as missing, like null.
                if (string.IsNullOrEmpty(displayName))
                    displayName = HdId.GetSubId(id);

                return displayName;
            }
            else
            {
                ChannelType channelType = PdaId.GetType(id);
                switch (channelType)
                {
                    case ChannelType.NoChannel:
                        return id;

                    case ChannelType.Vector:
                        string name;
                        // The returned name comes from the id itself and is not checked against
                        // the configuration, so its case follows the id.
                        PdaId.ParseVectorId(id, out name);  // name should be the same as internal id, but may have wrong case
                        return name;

                    case ChannelType.Inspectra:
                        int inspectraNr;
                        // The parse result is ignored here, so a malformed id goes on with
                        // whatever number the parser left in inspectraNr.
                        PdaId.ParseInspectraId(id, out inspectraNr);

                        Module inspectraModule = GetModule(inspectraNr);
                        if (inspectraModule != null && !string.IsNullOrEmpty(inspectraModule.Name))
                            return inspectraModule.Name;

                        // Fallback when no module has this number or the module has no name.
                        return global::qualelia.Client.Properties.Resources.ibaba + " " + inspectraNr.ToString();

                    case ChannelType.Pqu:
                        int pquNr;
                        PdaId.ParsePQUId(id, out pquNr);

                        Module pquModule = GetModule(pquNr);
                        if (pquModule != null && !string.IsNullOrEmpty(pquModule.Name))
                            return pquModule.Name;

                        return "PQU " + pquNr.ToString();

                    case ChannelType.Wago:
                        int wagoNr;
                        PdaId.ParseWagoId(id, out wagoNr);

                        Module wagoModule = GetModule(wagoNr);
                        if (wagoModule != null && !string.IsNullOrEmpty(wagoModule.Name))
                            return wagoModule.Name;

                        return "Wago " + wagoNr.ToString();

                    default: // assume standard signal
                        // Lookups use the id without its prefix, and the returned text starts with
                        // this shortened id as well.
                        id = PdaId.RemovePrefixFromSignalId(id);

                        CSignal signal =  GetSignal(id);
                        if (signal == null)
                            return id;

                        string comment = signal.Name;

                        // The name mode may pick a comment instead of the signal name; an empty
                        // comment keeps the name.
                        if (ClientPreferences.SignalNameDisplayMode == SignalNameMode.Comment1)
                        {
                            if (!string.IsNullOrEmpty(signal.Comment1))
                                comment = signal.Comment1;
                        }
                        else if (ClientPreferences.SignalNameDisplayMode == SignalNameMode.Comment2)
                        {
                            if (!string.IsNullOrEmpty(signal.Comment2))
                                comment = signal.Comment2;
                        }

                        // With an empty name and comment only the id is returned, so no trailing
                        // space is added.
                        if (comment.Length > 0)
                            return id + " " + comment;

                        return id;
                }
            }
        }

        /// <summary>
        /// Gets the displayname of the module that contains the signal with the id <paramref name="id"/>.
        /// </summary>
        /// <param name="id">The channel id.</param>
        /// <returns>The modulename of the module containing this signal channel.</returns>
        public string GetModuleName(string id)
        {
            if (string.IsNullOrEmpty(id))
                return id;

            // test hd id first (is also a spy id so do it first!)
            if (HdId.IsHdId(id) && client.HdControl != null)
            {
                // For an HD id this branch is only taken when a history connection exists;
                // otherwise the id is parsed as a Spy id below.
                return client.HdControl.GetModuleName(id);
            }

            ChannelType channelType = PdaId.GetType(id);
            switch (channelType)
            {
                case ChannelType.Vector:
                    return string.Empty; // Return empty string like in server.

                case ChannelType.Inspectra:
                    int inspectraNr;
                    if (PdaId.ParseInspectraId(id, out inspectraNr))
                    {
                        Module inspectraModule = GetModule(inspectraNr);
                        if (inspectraModule != null && !string.IsNullOrEmpty(inspectraModule.Name))
                            return inspectraModule.Name;
                    }
                    // A module that has no name falls through to the empty string at the end.
                    break;

                case ChannelType.Pqu:
                    int pquNr;
                    if (PdaId.ParsePQUId(id, out pquNr))
                    {
                        Module pquModule = GetModule(pquNr);
                        if (pquModule != null && !string.IsNullOrEmpty(pquModule.Name))
                            return pquModule.Name;
                    }
                    break;

                case ChannelType.Wago:
                    int wagoNr;
                    if (PdaId.ParseWagoId(id, out wagoNr))
                    {
                        Module wagoModule = GetModule(wagoNr);
                        if (wagoModule != null && !string.IsNullOrEmpty(wagoModule.Name))
                            return wagoModule.Name;
                    }
                    break;

                default: // assume standard signal
                    global::qualelia.SignalId sigId = new global::qualelia.SignalId();
                    if (PdaId.ParseSignalId(id, out sigId) == true)
                    {
                        // Unlike the module cases above, a module found here returns its name even
                        // when that name is empty or null.
                        Module mod = GetModule((int)sigId.ModuleNr);
                        if (mod != null)
                            return mod.Name;
                    }
                    break;
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the dimension of the channel with the channel id <paramref name="id"/>.
        /// </summary>
        /// <param name="id">The channel id.</param>
        /// <returns>The dimension of the channel with the channel id. Returns 0 if id is not found.</returns>
        public int GetChannelDimension(string id)
        {
            // The type comes from ParseChannelType, so HD array curves arrive here as Vector and
            // are told apart by IsHdId below.
            switch (this.GetChannelType(id))
            {
                case ChannelType.Signal:
                case ChannelType.Fft:
                case ChannelType.BOStat:
                    return 1;
                case ChannelType.Vector:
                    if (HdId.IsHdId(id))
                    {
                        // HD vector
                        var hd = client.HdControl;
                        if (hd == null)
                            return 0;
                        // The dimension is taken from the channel manager of the history
                        // connection.
                        return hd.ChannelManager.GetDimension(id);
                    }
                    else
                    {
                        string name;
                        if (PdaId.ParseVectorId(id, out name))
                        {
                            // spy vector (or aggregate, dimension is the same)
                            Group group = this.GetGroup(name);

                            if (group == null || group.Signals == null)
                                return 0;

                            // A group's signal count is its dimension; for example, a group of 8
                            // signals gives 8.
                            return group.Signals.Length;
                        }
                        return 0;
                    }
                default:
                    // Aggregate, Alert, module channels and unknown ids all report 0.
                    return 0;
            }
        }

        /// <summary>
        /// Gets an image appropriate for a channel with the specified id.
        /// </summary>
        /// <param name="id">The id of the channel.</param>
        /// <returns>An image appropriate for the channel.</returns>
        public Image GetImage(string id)
        {
            // test number of channel from channel type
            ChannelType channelType = this.GetChannelType(id);
            // The numbers are fixed positions in the shared signal tree image list, so they have
            // to follow the order of that list.
            switch (channelType)
            {
                case ChannelType.Signal: 
                    return SignalTreeImageList.List.Images[0];
                case ChannelType.Fft: 
                    return SignalTreeImageList.List.Images[1];
                case ChannelType.BOStat: 
                    return SignalTreeImageList.List.Images[46];
                case ChannelType.Vector: 
                    return SignalTreeImageList.List.Images[112];
                case ChannelType.Aggregate:
                    return SignalTreeImageList.List.Images[118];

                case ChannelType.Inspectra:
                    int inspectraNr;
                    if (PdaId.ParseInspectraId(id, out inspectraNr))
                    {
                        Module module = GetModule(inspectraNr);
                        if (module != null)
                            return SignalTreeImageList.List.Images[module.ImageIndex];
                    }
                    return SignalTreeImageList.List.Images[166];

                case ChannelType.Pqu:
                    {
                        int pquNr;
                        if (PdaId.ParsePQUId(id, out pquNr))
                        {
                            Module pquModule = GetModule(pquNr);
                            if (pquModule != null)
                                return SignalTreeImageList.List.Images[pquModule.ImageIndex];
                        }
                        // Pqu and Wago channels share the same fallback image.
                        return SignalTreeImageList.List.Images[209];
                    }
                case ChannelType.Wago:
                    {
                        int wagoNr;
                        if (PdaId.ParseWagoId(id, out wagoNr))
                        {
                            Module wagoModule = GetModule(wagoNr);
                            if (wagoModule != null)
                                return SignalTreeImageList.List.Images[wagoModule.ImageIndex];
                        }
                        return SignalTreeImageList.List.Images[209];
                    }

                    //alert
                case ChannelType.Alert:
                    // Alerts use the event image of the HD tree, not an entry of the signal tree
                    // list.
                    return HdTreeNodes.GetImage(LogicalType.Event);
                default:
                    // Fallback image for NoChannel and any other type.
                    return SignalTreeImageList.List.Images[23];
            }
        }

        /// <summary>
        /// Gets the pm service providerId of the providing service the channel id belongs to.
        /// </summary>
        /// <param name="id">The channel id.</param>
        /// <returns>The provider Id.
        /// 0 = spy (default).
        /// 1 = history server.</returns>
        public int GetProviderId(string id)
        {
            return ChannelIdParser.ParseProviderId(id);
        }

        /// <summary>
        /// Gets the pm service providerId of the providing service the channel id belongs to.
        /// </summary>
        /// <param name="id">The channel id.</param>
        /// <returns>The provider Id.
        /// 0 = spy (default).
        /// 1 = history server.</returns>
        public static int ParseProviderId(string id)
        {
            // Any id recognized as an HD id belongs to the history server; every other id,
            // including null, gives 0.
            if (HdId.IsHdId(id))
                return 1;

            return 0;
        }

        /// <summary>
        /// Gets the channel type for the specified channel id.
        /// </summary>
        /// <param name="id">The channel id.</param>
        /// <returns>The <see cref="ChannelType"/> of the specified channel id.</returns>
        public static ChannelType ParseChannelType(string id)
        {
            if (string.IsNullOrEmpty(id))
                return ChannelType.NoChannel;

            // HD ids are also valid Spy ids, so they have to be checked before PdaId.GetType.
            if (ParseProviderId(id) == 1) // hd channel
            {
                return ChannelIdParser.GetHdChannelType(id);
            }

            return PdaId.GetType(id);
        }

        private static ChannelType GetHdChannelType(string id)
        {
            try
            {
                // Digital HD types map to Fft and peak curves to BOStat, so the Spy image and
                // dimension rules apply to them.
                switch (HdId.GetType(id))
                {
                    case HdChannelType.Analog:
                        return ChannelType.Signal;
                    case HdChannelType.Digital:
                        return ChannelType.Fft;
                    case HdChannelType.AnalogBinaryOutputStatistics:
                        return ChannelType.Signal;
                    case HdChannelType.DigitalBinaryOutputStatistics:
                        return ChannelType.Fft;
                    case HdChannelType.PeakCurve:
                        return ChannelType.BOStat;
                    case HdChannelType.SignalEvent:
                        return ChannelType.Alert;
                    case HdChannelType.AggregateCurve:
                        return ChannelType.Signal;
                    case HdChannelType.AggregateCurveBinaryOutputStatistics:
                        return ChannelType.BOStat;
                    case HdChannelType.AggregateDigital:
                    case HdChannelType.AggregateAnalog:
                        return ChannelType.Aggregate;
                    case HdChannelType.ArrayCurve:
                    case HdChannelType.ArrayCurveBinaryOutputStatistics:
                        return ChannelType.Vector;

                    default:
                        break;
                }
            }
            catch (Exception)
            {

            }
            
            return ChannelType.NoChannel;
        }

        /// <summary>
        /// Gets the IoConfig module with nr <paramref name="nr"/>.
        /// </summary>
        /// <param name="nr">The module nr.</param>
        /// <returns>The module or null if not found.</returns>
        private Module GetModule(int nr)
        {
            if (ioConfig != null) // in memory config
            {
                // Modules are compared by ModuleNr, not by position, and the first match wins.
                foreach (Module module in ioConfig.Modules)
                {
                    if (module.ModuleNr == nr)
                        return module;
                }
            }
            else if (client._config != null) // live config (not IOEditor)
            {
                return client._config.GetModule(nr);
            }

            return null;
        }

        /// <summary>
        /// Gets the IO signal with the name.
        /// </summary>
        /// <param name="name">The signal name.</param>
        /// <returns></returns>
        private CSignal GetSignal(string name)
        {
            if (ioConfig != null) // in memory config
                return ioConfig.Search(name);

            return client._config?.Search(name);
        }

        /// <summary>
        /// Gets the IO group with name.
        /// </summary>
        /// <param name="name">The group name</param>
        /// <returns></returns>
        private CGroup GetGroup(string name)
        {
            if (ioConfig != null) // in memory config
            {
                if (ioConfig.Groups != null)
                {
                    // The name must match exactly, including case, and the first matching group is
                    // returned.
                    return Array.Find<CGroup>(ioConfig.Groups, x=>x.Name == name);
                }
                // An in-memory configuration without groups does not fall back to the live
                // configuration.
                return null;
            }
            
            return client._config?.Groups == null ? null : Array.Find<CGroup>(client._config.Groups, x => x.Name == name);
        }
        
        private ClientInstanceControl client;
        private IoConfig ioConfig;
    }
}
