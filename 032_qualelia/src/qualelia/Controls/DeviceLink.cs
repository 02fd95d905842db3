/*
 * Groups the links of one base device over a window of eight I/O positions, filling the gaps with
 * unused placeholder links. It also answers IDeviceTypeSelector queries by combining the answers
 * of the contained links. The constructor builds the list once. The query methods then loop over
 * it and hand each question to those links that implement IDeviceTypeSelector.
 */
using System.Collections.Generic;
using qualelia.IoConfiguration;
using qualelia.Client.Data;

namespace qualelia.Controls
{
    /// <summary>
    /// Diese Klasse bildet eine Verbindung zu einem Modul.
    /// </summary>
    class DeviceLink : IDeviceTypeSelector
    {
        /// <summary>
        /// Holds the base position passed to the constructor.
        /// </summary>
        public int ConfiguredDeviceId;

        /// <summary>
        /// das Basisdevice, dessen Links hier zusammengefasst werden.
        /// </summary>
        public DeviceBase BaseDevice;

        /// <summary>
        /// Starts at 4 and becomes 7 as soon as any existing link is found in the window.
        /// </summary>
        public int MaxConnector;

        public List<Link> Links;

        public DeviceLink( int nBasePosition, DeviceBase tbase )
        {
            ConfiguredDeviceId = nBasePosition;
            BaseDevice = tbase;
            MaxConnector = 4;
            Links = new List<Link>();

            // The window covers the eight positions from this start, one entry per position unless
            // a link spans several.
            int nIOBegin = DeviceBase.GetInputRangeBegin( nBasePosition );

            for ( int i = 0; i < 8; i++ )
            {
                int pos = nIOBegin + i;

                Link l = null;
                if ( tbase.HasAddress( pos ) )
                {
                    foreach ( Link start in BaseDevice.Links )
                        if ( start.Address.Position == pos )
                        {
                            l = start;
                            break;
                        }
                }

                if ( l != null )
                {
                    // A link covering several positions skips the ones it spans; e.g. a link with
                    // LinkCount 3 found at i=2 sets i to 4, and the loop continues at 5. The link
                    // must implement ILinkRange or the cast throws.
                    i += ( (ILinkRange)l ).LinkCount - 1;
                    Links.Add( l );
                    MaxConnector = 7;
                }
                else
                {
                    // Empty positions get an analog placeholder link inserted at that absolute
                    // position.
                    DeviceLinkInputUnused unused = new DeviceLinkInputUnused( i, ChannelType.Analog, tbase );
                    unused.Links[0].InsertLink( BaseDevice.Device, pos );
                    Links.Add( unused.Links[0] );
                }
            }
        }

        private IDeviceTypeSelector GetFirstSelector()
        {
            for ( int i = 0; i < Links.Count; i++ )
            {
                if ( Links[i] is IDeviceTypeSelector )
                    return Links[i] as IDeviceTypeSelector;
            }
            return null;
        }

        /// <summary>
        /// entscheidet, ob ein Link verändert werden kann.
        /// </summary>
        /// <param name="link">ein Link des Moduls</param>
        /// <param name="helpText">der Hilfetext</param>
        /// <returns>false es kann nicht verändert werden.</returns>
        public bool CanSetDeviceType( Link link, ref string helpText )
        {
            // A locked owner blocks every change, whatever the links would allow.
            if ( BaseDevice.Owner.Locked )
                return false;

            foreach ( Link l in Links )
            {
                IDeviceTypeSelector selector = l as IDeviceTypeSelector;
                // The first selector that allows the change wins; helpText is passed by reference
                // to each selector in turn, so one that refuses may still change it.
                if ( selector != null && selector.CanSetDeviceType( link, ref helpText ) )
                    return true;
            }
            return false;
        }

        /// <summary>
        /// liefert alle Modultypen, die von den enthaltenen Links unterstützt werden.
        /// </summary>
        public ModuleType[] GetValidDeviceTypes()
        {
            // The bit set has one bit per existing module type; the module type's numeric value is
            // its bit index.
            BitSet typesInDevice = new BitSet( LinkConfigs.GetExistentTypes() );
            foreach ( Link l in Links )
            {
                IDeviceTypeSelector selector = l as IDeviceTypeSelector;
                if ( selector != null )
                {
                    // Each selector's types are filtered by the main form before being merged, and
                    // a null result adds nothing.
                    ModuleType[] moduletypes = MainForm.FilterModuleTypes( selector.GetValidDeviceTypes() );
                    if ( moduletypes != null )
                        for ( int k = 0; k < moduletypes.Length; k++ )
                            typesInDevice[(int)moduletypes[k]] = true;
                }
            }

            int nModTypeCount = typesInDevice.CountTrues();
            // No supported type gives null rather than an empty array.
            if ( nModTypeCount == 0 )
                return null;

            ModuleType[] mtTypes = new ModuleType[nModTypeCount];
            int n = 0;
            // The result is the union in ascending numeric order; e.g. selectors returning {3,5}
            // and {5,7} give [3,5,7].
            for ( int k = 0; k < typesInDevice.Length; k++ )
            {
                if ( typesInDevice[k] )
                {
                    mtTypes[n++] = (ModuleType)k;
                }
            }
            return mtTypes;
        }

        public bool IsDeviceTypeSet( Link link )
        {
            foreach ( Link l in Links )
            {
                IDeviceTypeSelector selector = l as IDeviceTypeSelector;
                if ( selector != null && selector.IsDeviceTypeSet( link ) )
                    return true;
            }
            return false;
        }

        public bool IsOutputLink( Link link )
        {
            return BaseDevice.IsOutputLink( link );
        }
    }
}
