/*
 * Holds the spectrum profile being edited in the diagnostics view, together with the data loaded
 * alongside it. That data is int-keyed maps of functions, function connections, markers and
 * per-marker offsets, plus named parameters, two offset file names, three output signal ids and
 * the session GUID. Setters store the object given, so the collections stay shared with whoever
 * assigned them. Nothing here copies, checks or raises change events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using cytaRio.Shared.Preprocessing;
using qualelia.Logging;
using qualelia.FFT.Managed;
using qualelia.View.FFT;

namespace qualelia.Client
{
    /// <summary>
    /// Holds the profile and side data last loaded from the server for the diagnostics view; every
    /// member is a plain field with no validation.
    /// </summary>
    public class EditedInspectraProfile
    {
        /// <summary>
        /// There are three separate slots, for the last edited output, marker output and band limit
        /// output signal. Each setter writes only its own field, so one kind of edit never clears
        /// the others.
        /// </summary>
        private SignalId _signalIdPair;
        private SignalId _signalIdPair2;
        private SignalId _signalIdPair3;
        private InspectraSpectrumProfile _profile;
        /// <summary>
        /// Reference fields start as null and stay null until a caller assigns them, so readers of
        /// these maps must allow for null.
        /// </summary>
        private Dictionary<int, List<InspectraAnalogSignalFunction>> _functions;
        private Dictionary<int, List<int>> _functionConnections;
        private string _offsetFile;

        private string _realNameOffsetFile;
        private Dictionary<int, List<CInspectraMarker>> _markers;
        private Dictionary<string, StaticOrSignalValue> _parameters;
        private Guid _sessionGuid;
        private Dictionary<int, string> _offsetForEachMarkerValue;

        /// <summary>
        /// Whether parameter lookups ignore case depends on the comparer of the dictionary the
        /// caller assigns. A Dictionary created without one compares names exactly.
        /// </summary>
        public Dictionary<string, StaticOrSignalValue> Parameters
        {
            get { return _parameters; }
            set { _parameters = value; }
        }

        /// <summary>
        /// OffsetFile and RealNameOffsetFile are set independently and nothing keeps them in step,
        /// so code that changes one has to set the other itself.
        /// </summary>
        public string OffsetFile
        {
            get { return _offsetFile; }
            set { _offsetFile = value; }
        }

        public string RealNameOffsetFile
        {
            get { return _realNameOffsetFile; }
            set { _realNameOffsetFile = value; }
        }

        public SignalId LastEditedOutputSignal
        {
            get
            {
                return _signalIdPair;
            }
            set
            {
                _signalIdPair = value;
            }
        }

        public SignalId LastEditedMarkerOutputSignal
        {
            get
            {
                return _signalIdPair2;
            }
            set
            {
                _signalIdPair2 = value;
            }
        }

        public SignalId LastEditedBandLimitOutputSignal
        {
            get
            {
                return _signalIdPair3;
            }
            set
            {
                _signalIdPair3 = value;
            }
        }

        public InspectraSpectrumProfile Profile
        {
            get
            {
                return _profile;
            }
            set
            {
                _profile = value;
            }
        }

        public Dictionary<int, List<InspectraAnalogSignalFunction>> Functions
        {
            get
            {
                return _functions;
            }
            set
            {
                _functions = value;
            }
        }

        public Dictionary<int, List<int>> FunctionConnections
        {
            get
            {
                return _functionConnections;
            }
            set
            {
                _functionConnections = value;
            }
        }
        
        public Dictionary<int, List<CInspectraMarker>> Markers
        {
            get
            {
                return _markers;
            }
            set
            {
                _markers = value;
            }
        }

        public Guid SessionGuid
        {
            get
            {
                return _sessionGuid;
            }
            set
            {
                _sessionGuid = value;
            }
        }

        /// <summary>
        /// True once the server has sent a non-empty session GUID.
        /// </summary>
        public bool HasSessionGuid
        {
            get
            {
                return _sessionGuid != Guid.Empty;
            }
        }

        /// <summary>
        /// The keys of this map are not checked against those of Markers. The two maps are assigned
        /// separately and can disagree.
        /// </summary>
        public Dictionary<int, string> OffsetForEachMarkerValue
        {
            get
            {
                return _offsetForEachMarkerValue;
            }
            set
            {
                _offsetForEachMarkerValue = value;
            }
        }
    }
}
