using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;


namespace RalsaVik
{
    /// <summary>
    /// Exception thrown then an object of RalsaVik class is not initialized.
    /// </summary>
    public class RalsaVikNotInitialized : InvalidOperationException
    {
        /// <summary>
        /// Initialize a new instance of RalsaVikNotInitialized class
        /// </summary>
        public RalsaVikNotInitialized() : base($"{nameof(RalsaVik)} object is not initialized. Call '{nameof(RalsaVik.Initialize)}()' first.") { }
    }

    /// <summary>
    /// Contain atomic functions to read and write configuration file in 
    /// XML format which is native for Position Detection Advanced UCO64.
    /// </summary>
    internal class RalsaVik
    {
        #region Private consts

        // Properties definitions subnode
        private const string _strPropL1 = "Properties";
        // Property element definition
        private const string _strPropL2 = "Property";
        // Common attribute name of elements
        private const string _strAttrName = "Name";
        // Common attribute value of elements
        private const string _strAttrValue = "Value";

        // Root node
        private const string _strRootNode = "//Device";
        // Devie info node
        private const string _strNodeDeviceInfo = "DeviceInfo";
        // Mode0 node
        private const string _strNodeMode0 = "Mode0";
        // Specific mode nodes
        private const string _strNodeMode1 = "Mode1";
        private const string _strNodeMode2 = "Mode2";
        private const string _strNodeMode3 = "Mode3";
        private const string _strNodeMode4 = "Mode4";
        private const string _strNodeMode5 = "Mode5";
        private const string _strNodeMode6 = "Mode6";
        // Signals (inputs) node
        private const string _strNodeSignals = "Signals";
        // Epfe node (present in EPFS files only (not native UCO))
        private const string _strNodeEpfe = "Epfe";

        #endregion

        #region Private attributes

        /// <summary>
        /// Contains an instance of a memory representation of an UCO xml file.
        /// </summary>
        private XmlDocument _xmlDoc = null;

        // Nodes:
        private XmlNode _nodeRoot = null;
        private XmlNode _nodeDeviceInfo = null;
        private XmlNode _nodeSignals = null;
        private XmlNode _nodeMode0 = null;
        private XmlNode _nodeMode1 = null;
        private XmlNode _nodeMode2 = null;
        private XmlNode _nodeMode3 = null;
        private XmlNode _nodeMode4 = null;
        private XmlNode _nodeMode5 = null;
        private XmlNode _nodeMode6 = null;
        private XmlNode _nodeEpfe = null;
        private XmlNode _nodeComment = null;

        /// <summary>
        /// Encoder type in opened file. Should be set once.
        /// </summary>
        private QualeliaUcoEncoderType _encoderType = QualeliaUcoEncoderType.Unknown;
        private QualeliaUcoSsiMode _ssiMode = QualeliaUcoSsiMode.Unknown;

        #endregion

        #region Public attributes

        /// <summary>
        /// Get a filename which was last built
        /// upon call of 'CalculateFilename()'
        /// </summary>
        public string DestinationFileName { get; private set; } = null;

        /// <summary>
        /// Combines FilePath with the name from the last CalculateFilename call; that name is null
        /// until then and after a failed call.
        /// </summary>
        public string DestinationFullFileName
        {
            // Path.Combine throws ArgumentNullException when DestinationFileName is null, so
            // CalculateFilename must succeed before the parameterless SaveToFile is used.
            get => Path.Combine(this.FilePath, this.DestinationFileName);
        }

        /// <summary>
        /// Indicates whether the object is initialized or not
        /// </summary>
        public bool IsInitialized { get; private set; } = false;

        public string FilePath { get; set; } = "";
        public string PdaUcoConfigTemplatesPath { get; set; } = @"c:\Program Files (x86)\qualelia\cytaRio\Server\ConfigTemplates\UCO\";
        #endregion

        #region Common functions

        #region Initialization

        /// <summary>
        /// Initialize an object of this class
        /// </summary>
        /// <exception cref="System.Exception"></exception>
        public void Initialize()
        {
            // Initialize the XML Document
            this._xmlDoc = new XmlDocument();
            // Load XML template from the resources
            this._xmlDoc.LoadXml(Properties.Resources._enc_template);
            // LoadXml either fills the document or throws, and the constructor never yields null,
            // so this branch is not reached in practice.
            if (_xmlDoc == null)
            {
                throw new Exception("Cannot initialize XmlDocument");
            }
            // Remove the comment strings from the document because xml load saves them as DOM-less nodes.
            RemoveAllComments();
            // Gets all common nodes
            GetCommonNodes();
            // Get all nodes of individual modes
            GetModesNodes();
            // Mark as initialized
            this.IsInitialized = true;
        }

        /// <summary>
        /// Must run before any GetNode(string) call, because those searches start from _nodeRoot.
        /// </summary>
        public void GetRootNode()
        {
            // Get the root: Device node
            _nodeRoot = _xmlDoc.SelectSingleNode(_strRootNode);
            if (_nodeRoot == null)
            {
                throw new KeyNotFoundException(_strRootNode);
            }
        }

        /// <summary>
        /// Gets all mandatory modes and node independent of the encoder type
        /// </summary>
        private void GetCommonNodes()
        {
            // Any missing mandatory node surfaces as a KeyNotFoundException and is rethrown below
            // as a plain Exception naming the node path.
            try
            {
                GetRootNode();
                // Device information node
                _nodeDeviceInfo = GetNode(_strNodeDeviceInfo);
                // Signals node
                _nodeSignals = GetNode(_strNodeSignals);
                // Mode 0
                _nodeMode0 = GetNode(_strNodeMode0);
                // EPFE node (optional. Should not be present in native UCO files)
                try
                {
                    // Epfe is optional, so its absence is caught here and does not abort loading;
                    // a null _nodeEpfe marks a native UCO file.
                    _nodeEpfe = GetNode(_strNodeEpfe);
                }
                catch (KeyNotFoundException)
                {
                    _nodeEpfe = null;
                }
                // Runs after the root is resolved, so the comment is always placed as the first
                // child of Device.
                GetOrCreateCommentNode();
            }
            catch (KeyNotFoundException ex)
            {
                // The message carries the dotted path built by GetNode, for example
                // "Device.Properties.Mode0".
                throw new Exception(String.Format("Cannot find a node '{0}' in the document", ex.Message));
            }
        }

        /// <summary>
        /// Only a comment that is the very first child of Device is reused; a comment elsewhere is
        /// ignored and a new one is inserted in front.
        /// </summary>
        private void GetOrCreateCommentNode()
        {
            if (_nodeRoot.ChildNodes.Count > 0 &&
                _nodeRoot.ChildNodes[0].NodeType == XmlNodeType.Comment)
            {
                _nodeComment = _nodeRoot.ChildNodes[0];
            }
            // _nodeComment is cleared by Uninitialize, so this test is only reliable when called
            // on a fresh or uninitialized object.
            if (_nodeComment == null)
            {
                _nodeComment = _xmlDoc.CreateComment(Text.PleaseAddYourCommentsHere);
                // With no children, InsertBefore with a null reference appends, so an empty Device
                // still receives the comment.
                var refNode = _nodeRoot.ChildNodes.Count > 0 ? _nodeRoot.ChildNodes[0] : null;
                _nodeRoot.InsertBefore(_nodeComment, refNode);
            }
        }

        /// <summary>
        /// Get all modes' nodes.
        /// </summary>
        private void GetModesNodes()
        {
            // GetNode throws KeyNotFoundException, so the template must contain all six modes;
            // unneeded ones are removed later when the encoder type is chosen.
            _nodeMode1 = GetNode(_strNodeMode1);
            _nodeMode2 = GetNode(_strNodeMode2);
            _nodeMode3 = GetNode(_strNodeMode3);
            _nodeMode4 = GetNode(_strNodeMode4);
            _nodeMode5 = GetNode(_strNodeMode5);
            _nodeMode6 = GetNode(_strNodeMode6);
        }

        /// <summary>
        /// Uninitializes the RalsaVik class object
        /// </summary>
        public void Uninitialize()
        {
            // Cleared first so that any property access during or after teardown throws
            // RalsaVikNotInitialized instead of touching stale nodes.
            this.IsInitialized = false;

            _xmlDoc?.RemoveAll();
            _xmlDoc = null;

            _nodeRoot = null;
            _nodeDeviceInfo = null;
            _nodeComment = null;
            _nodeMode0 = null;
            _nodeMode1 = null;
            _nodeMode2 = null;
            _nodeMode3 = null;
            _nodeMode4 = null;
            _nodeMode5 = null;
            _nodeMode6 = null;

            // Resetting both to Unknown is what allows EncoderType and SsiMode to be set again
            // after a new Initialize or OpenFromFile.
            _encoderType = QualeliaUcoEncoderType.Unknown;
            _ssiMode = QualeliaUcoSsiMode.Unknown;
        }

        #endregion

        #region Device info properties

        /// <summary>
        /// Get or set a vendor name.
        /// </summary>
        /// <exception cref="System.FormatException">Thrown in case of fail validation when setting the name</exception>
        public string VendorName
        {
            get => GetProperty(_nodeDeviceInfo, "VendorName");
            set
            {
                // Letters and digits only, starting with a letter; no hyphen, because the hyphen
                // in the file name separates device and version.
                if (string.IsNullOrWhiteSpace(value) ||
                    !Regex.IsMatch(value, "^[a-zA-Z][a-zA-Z0-9]*$"))
                {
                    // Clear the value
                    ResetProperty(_nodeDeviceInfo, "VendorName");
                    // The property is emptied before throwing, so after a rejected value the
                    // getter returns "" and CalculateFilename refuses to build a name.
                    throw new FormatException(value);
                }
                SetProperty(_nodeDeviceInfo, "VendorName", value);
            }
        }

        /// <summary>
        /// Get or set a device name.
        /// </summary>
        /// <exception cref="System.FormatException">Thrown in case of fail validation when setting the name</exception>
        public string DeviceName
        {
            get => GetProperty(_nodeDeviceInfo, "DeviceName");
            set
            {
                // Unlike VendorName, a hyphen is allowed here; an underscore is not, because it
                // separates vendor and device in the file name.
                if (string.IsNullOrWhiteSpace(value) ||
                    !Regex.IsMatch(value, "^[a-zA-Z][a-zA-Z0-9-]*$"))
                {
                    // Clear the value
                    ResetProperty(_nodeDeviceInfo, "DeviceName");
                    throw new FormatException(value);
                }
                SetProperty(_nodeDeviceInfo, "DeviceName", value);
            }
        }

        /// <summary>
        /// Get or set file version.
        /// </summary>
        /// <exception cref="System.FormatException">Thrown in case of fail validation when setting the version</exception>
        public string FileVersion
        {
            get => GetProperty(_nodeDeviceInfo, "FileVersion");
            set
            {
                // Exactly one digit, a dot and two digits, for example "1.00" or "2.15"; "1.0" or
                // "10.00" are rejected and the stored version is cleared.
                if (string.IsNullOrWhiteSpace(value) ||
                    !Regex.IsMatch(value, @"^\d\.\d{2}$"))
                {
                    // Clear the value
                    ResetProperty(_nodeDeviceInfo, "FileVersion");
                    throw new FormatException(value);
                }
                SetProperty(_nodeDeviceInfo, "FileVersion", value);
            }
        }
        #endregion

        #region Encoder type properties
        public QualeliaUcoEncoderType EncoderType
        {
            get => _encoderType;
            set
            {
                // Setting the same type again is a no-op, so callers may repeat the assignment
                // safely.
                if (_encoderType == value)
                {
                    return;
                }
                // Only the first change from Unknown is allowed, because the switch below removes
                // mode nodes from the document and cannot put them back.
                if (_encoderType != QualeliaUcoEncoderType.Unknown)
                {
                    throw new InvalidOperationException($"Encoder type can be set only once. Current value is '{_encoderType}'");
                }
                switch (value)
                {
                    case QualeliaUcoEncoderType.Incremental:
                        // Incremental keeps modes 1 to 4; the SSI modes 5 and 6 are dropped from
                        // the document.
                        RemoveNode(_nodeMode5);
                        RemoveNode(_nodeMode6);

                        // Quadrature evaluation with all four edges enabled is the starting
                        // default for both incremental modes.
                        SetProperty(_nodeMode1, "QuadratureMode", true);
                        SetProperty(_nodeMode1, "UseRisingEdgeA", true);
                        SetProperty(_nodeMode1, "UseFallingEdgeA", true);
                        SetProperty(_nodeMode1, "UseRisingEdgeB", true);
                        SetProperty(_nodeMode1, "UseFallingEdgeB", true);

                        SetProperty(_nodeMode2, "QuadratureMode", true);
                        SetProperty(_nodeMode2, "UseRisingEdgeA", true);
                        SetProperty(_nodeMode2, "UseFallingEdgeA", true);
                        SetProperty(_nodeMode2, "UseRisingEdgeB", true);
                        SetProperty(_nodeMode2, "UseFallingEdgeB", true);

                        // Paired with the four enabled edges: four counts per quadrature cycle are
                        // divided back to one.
                        SetProperty(_nodeMode4, "DivideCounterBy4", true);
                        break;

                    case QualeliaUcoEncoderType.Absolute:
                        // Absolute keeps modes 5 and 6 until SsiMode chooses one of them.
                        RemoveNode(_nodeMode1);
                        RemoveNode(_nodeMode2);
                        RemoveNode(_nodeMode3);
                        RemoveNode(_nodeMode4);

                        // Channels A and B are used differentially and N is unused, as the SSI
                        // encoder needs two differential pairs.
                        SetProperty(_nodeSignals, "Use_A", true);
                        SetProperty(_nodeSignals, "SingleEnded_A", false);
                        SetProperty(_nodeSignals, "Use_B", true);
                        SetProperty(_nodeSignals, "SingleEnded_B", false);
                        SetProperty(_nodeSignals, "Use_N", false);
                        break;
                        default:
                        throw new ArgumentException(value.ToString());
                }
                // Stored only after the document changes succeed, so a thrown ArgumentException
                // leaves the type Unknown.
                _encoderType = value;
            }
        }

        #endregion

        #region EPFE specific comment

        /// <summary>
        /// Get or set a comment in the EPFS file.
        /// </summary>
        public string Comment
        {
            // Throws NullReferenceException before Initialize or OpenFromFile, because
            // _nodeComment is only set by GetOrCreateCommentNode.
            get => _nodeComment.Value;
            set
            {
                // XML forbids "--" inside a comment, so such text would produce an unreadable
                // file. A null value throws NullReferenceException here.
                if (value.Contains("--"))
                {
                    throw new FormatException("Comment is not allowed to inclue '--'");
                }
                _nodeComment.Value = value;
            }
        }

        /// <summary>
        /// Get or set EPFE node's ExpertModeUsed attribute, indicating
        /// what wizard dialog (Simple or Advanced) is shown when you
        /// open EPFE file in PEAK designer in 'Design & Debug Mode'.
        /// 
        /// If the same EPFE file is opened in qualelia Encoder Template Designer,
        /// this indicator is not used.
        /// </summary>
        public bool ExpertModeUsed
        {
            get
            {
                // Native UCO files have no Epfe node; reads return a fixed value and writes are
                // silently dropped.
                if (_nodeEpfe == null)
                {
                    // If it is a native UCO file, the expert mode is always 'on'
                    return true;
                }
                return GetBoolProperty(_nodeEpfe, "ExpertModeUsed");
            }
            set
            {
                if (_nodeEpfe == null)
                {
                    // If it is a native UCO file, we cannot set it
                    return;
                }

                SetProperty(_nodeEpfe, "ExpertModeUsed", value);
            }
        }

        /// <summary>
        /// Get or set EPFE node's DefaultCommentForIncrementalWizard attribute.
        /// This is a comment only wizard dialog (Simple or Advanced) when you
        /// open this EPFE file in qualelia Encoder Template Designer.
        /// 
        /// If the same EPFE file is opened in PEAK designer in 'Design & Debug Mode',
        /// this attribute if not used.
        /// </summary>
        public string DefaultCommentForIncrementalWizard
        {
            get
            {
                // Returns an empty string rather than throwing, so the UI can show this field for
                // every file type.
                if (_nodeEpfe == null)
                {
                    // If it is a native UCO file, there is no such comment
                    return "";
                }
                return GetProperty(_nodeEpfe, "DefaultCommentForIncrementalWizard");
            }
            set
            {
                if (_nodeEpfe == null)
                {
                    // If it is a native UCO file, we cannot set it
                    return;
                }
                SetProperty(_nodeEpfe, "DefaultCommentForIncrementalWizard", value);
            }
        }
        #endregion

        #region Mode5 - SSI Slave properties

        /// <summary>
        /// Get or set encoder type (master or slave)
        /// </summary>
        public QualeliaUcoSsiMode SsiMode
        {
            get => _ssiMode;
            set
            {

                // Same one-shot rule as EncoderType: an identical value is ignored, any other
                // change after the first throws.
                if (_ssiMode == value)
                {
                    return;
                }
                if (_ssiMode != QualeliaUcoSsiMode.Unknown)
                {
                    throw new InvalidOperationException($"Ssi mode can be set only once. Current value is '{_ssiMode}'");
                }
                // This setter does not check EncoderType; on an incremental file modes 5 and 6 are
                // already gone and RemoveNode throws InvalidOperationException.
                switch (value)
                {
                    case QualeliaUcoSsiMode.Master:
                        // Master keeps mode 6 and drops mode 5; termination is enabled on B only.
                        RemoveNode(_nodeMode5);

                        SetProperty(_nodeSignals, "EnableTermination_A", false);
                        SetProperty(_nodeSignals, "EnableTermination_B", true);
                        break;
                    case QualeliaUcoSsiMode.Slave:
                        // Slave keeps mode 5 and drops mode 6; termination is disabled on both A
                        // and B.
                        RemoveNode(_nodeMode6);

                        SetProperty(_nodeSignals, "EnableTermination_A", false);
                        SetProperty(_nodeSignals, "EnableTermination_B", false);
                        break;
                    default:
                        throw new ArgumentException(value.ToString());
                }
                // Set only after the nodes are removed, so a failed switch leaves the mode
                // Unknown.
                _ssiMode = value;
            }
        }
        /// <summary>
        /// Get or set SSI encoder's clock time
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">Thrown when an argument is beyond the range of 1 and 32</exception>
        public int Mode5SsiClockTime
        {
            get => GetIntProperty(_nodeMode5, "SSIClockTime");
            set
            {
                // Accepted range is 1 to 32 inclusive; values outside throw before the document is
                // changed.
                AssertValueIsInsideRange(value, 1, 32);
                SetProperty(_nodeMode5, "SSIClockTime", value);
            }

        }

        /// <summary>
        /// Get or set parity value for Gray encoder. If 'True', there is no parity check.
        /// </summary>
        public bool Mode5SkipParity
        {
            get => GetBoolProperty(_nodeMode5, "SkipParity");
            set => SetProperty(_nodeMode5, "SkipParity", value);
        }

        /// <summary>
        /// Get or set 'DecodeGray' parameter. If 'True', positions values are decoded by the Gray method.
        /// </summary>
        public bool Mode5GrayDecode
        {
            get => GetBoolProperty(_nodeMode5, "GrayDecode");
            set => SetProperty(_nodeMode5, "GrayDecode", value);
        }
        #endregion

        #region Common Signals properties
        public bool EnableTerminationA
        {
            get => GetBoolProperty(_nodeSignals, "EnableTermination_A");
            set => SetProperty(_nodeSignals, "EnableTermination_A", value);
        }

        public bool EnableTerminationB
        {
            get => GetBoolProperty(_nodeSignals, "EnableTermination_B");
            set => SetProperty(_nodeSignals, "EnableTermination_B", value);
        }
        public int Mode6SsiClockNumber
        {
            get => GetIntProperty(_nodeMode6, "SSIClockNumber");
            set {
                AssertValueIsInsideRange(value, 1, 32);
                SetProperty(_nodeMode6, "SSIClockNumber", value);
            }
        }
        public int Mode6SsiClockPeriod
        {
            get => GetIntProperty(_nodeMode6, "SSIClockPeriod");
            set {
                // Range is 1 to 34, unlike the 1 to 32 used for the clock number.
                AssertValueIsInsideRange(value, 1, 34);
                SetProperty(_nodeMode6, "SSIClockPeriod", value);
            }
        }
        public bool Mode6SkipParity
        {
            get => GetBoolProperty(_nodeMode6, "SkipParity");
            set => SetProperty(_nodeMode6, "SkipParity", value);
        }

        public bool Mode6GrayDecode
        {
            get => GetBoolProperty(_nodeMode6, "GrayDecode");
            set => SetProperty(_nodeMode6, "GrayDecode", value);
        }
        #endregion

        #region Incremental decoder encoder specific properties
        /// <summary>
        /// Get or set the mode of evaluation of quadrature encoder.
        /// Setting of the value alters several nodes and thus must be set before others.
        /// Name in the XML file is 'QuadratureMode'.
        /// </summary>
        public bool IncQuadratureMode
        {
            // Modes 1 and 2 are always written together, so reading mode 1 stands for both.
            get => GetBoolProperty(_nodeMode1, "QuadratureMode");
            set
            {
                // Writes the quadrature flag and then cascades it, so it must be set before the
                // individual edge flags or it overwrites them.
                SetProperty(_nodeMode1, "QuadratureMode", value);
                SetProperty(_nodeMode2, "QuadratureMode", value);

                // Rising edge of A is not touched here; it stays as the encoder type setter left
                // it (true).
                this.IncUseEdgeFa
                    = this.IncUseEdgeRb
                    = this.IncUseEdgeFb
                    = value;

                // Writes mode 4 directly; throws KeyNotFoundException on an absolute file where
                // mode 4 has been removed.
                this.IncDivideCounterBy4 = value;
            }
        }

        /// <summary>
        /// Get or set a validation of inputs during Falling edge of A.
        /// Name in the XML file is 'UseFallingEdgeA'.
        /// </summary>
        public bool IncUseEdgeFa
        {
            get => GetBoolProperty(_nodeMode1, "UseFallingEdgeA");
            set
            {
                SetProperty(_nodeMode1, "UseFallingEdgeA", value);
                SetProperty(_nodeMode2, "UseFallingEdgeA", value);
            }
        }

        /// <summary>
        /// Get or set a validation of inputs during Rising edge of B.
        /// Name in the XML file is 'UseRisingEdgeB'.
        /// </summary>
        public bool IncUseEdgeRb
        {
            get => GetBoolProperty(_nodeMode1, "UseRisingEdgeB");
            set
            {
                SetProperty(_nodeMode1, "UseRisingEdgeB", value);
                SetProperty(_nodeMode2, "UseRisingEdgeB", value);
            }
        }
        
        /// <summary>
        /// Get or set a validation of inputs during Falling edge of B.
        /// Name in the XML file is 'UseFallingEdgeB'.
        /// </summary>
        public bool IncUseEdgeFb
        {
            get => GetBoolProperty(_nodeMode1, "UseFallingEdgeB");
            set
            {
                SetProperty(_nodeMode1, "UseFallingEdgeB", value);
                SetProperty(_nodeMode2, "UseFallingEdgeB", value);
            }
        }

        /// <summary>
        /// Get or set a value indication whether to use the N signal and reset
        /// position value upon the incremental encoder zero mark.
        /// </summary>
        public bool IncResetOnN
        {
            get => GetBoolProperty(_nodeSignals, "Use_N");
            set
            {
                // The flag lives in three places: Signals.Use_N and ResetOnN in modes 1 and 4; all
                // three are kept equal.
                SetProperty(_nodeSignals, "Use_N", value);
                SetProperty(_nodeMode1, "ResetOnN", value);
                SetProperty(_nodeMode4, "ResetOnN", value);
                // A zero-mark edge means nothing without N, so it is cleared; turning N on leaves
                // the edge setting as it was.
                if (!value)
                {
                    this.IncDetectRisingEdge = false;
                }
            }
        }

        /// <summary>
        /// Get or set a value indicating whether the rising front
        /// should be detected in N signals as a zero mark
        /// for incremental encoders.
        /// </summary>
        public bool IncDetectRisingEdge
        {
            get => GetBoolProperty(_nodeSignals, "DetectRisingEdge");
            set => SetProperty(_nodeSignals, "DetectRisingEdge", value);
        }

        /// <summary>
        /// Get or set value indication whther to decode position from
        /// the incremental signal quadrature by factor 4 (only one
        /// signal slope is sufficient to evaluate position).
        /// XML Node: DivideCounterBy4
        /// </summary>
        public bool IncDivideCounterBy4
        {
            get => GetBoolProperty(_nodeMode4, "DivideCounterBy4");
            set => SetProperty(_nodeMode4, "DivideCounterBy4", value);
        }
        #endregion

        #region Common display properties

        /// <summary>
        /// Get or set a flag indicating whether the single ended mode is on (true)
        /// or the differential mode is on (false).
        /// </summary>
        public bool IncInputCircuitSingleEnded
        {
            get => GetBoolProperty(_nodeSignals, "SingleEnded_A");
            set
            {
                // All three channels share one circuit type; only channel A is read back.
                SetProperty(_nodeSignals, "SingleEnded_A", value);
                SetProperty(_nodeSignals, "SingleEnded_B", value);
                SetProperty(_nodeSignals, "SingleEnded_N", value);

                // Termination is enabled only in differential mode
                this.EnableTermination = !value;

                // Enabling single ended mode leaves filter and pull-ups as they were; only the
                // switch to differential clears them.
                if (!value)
                {
                    // Analog filter is switched off in differential mode
                    this.IncEnableAnalogFilter = false;
                    // Internal pull up is switched off in differential mode
                    this.IncEnablePullUpInt = false;
                    // External pull up is switched off in differential mode
                    this.IncEnablePullUpExt = false;
                }
            }
        }

        /// <summary>
        /// Get or set termination resistance value (120 Ohm)
        /// for RS422 inputs) for differential mode
        /// Name in the XML file is 'EnableTermination_A'/'EnableTermination_B'/'EnableTermination_N'.
        /// </summary>
        public bool EnableTermination
        {
            // Only channel A is read; B and N are assumed equal because the setter writes all
            // three.
            get => GetBoolProperty(_nodeSignals, "EnableTermination_A");
            set
            {
                SetProperty(_nodeSignals, "EnableTermination_A", value);
                SetProperty(_nodeSignals, "EnableTermination_B", value);
                SetProperty(_nodeSignals, "EnableTermination_N", value);
            }
        }

        public int IncInputSignalLevel
        {
            get
            {
                // Maps the stored threshold to a two-state UI level: 3 gives 1 (TTL), 1 gives 0
                // (low level); any other stored value gives -1.
                int val = GetIntProperty(_nodeSignals, "TTLThreshold");
                switch (val)
                {
                    case 3: return 1; // 'TTL'
                    case 1: return 0; // 'Low Level'
                }
                return -1;
            }
            set
            {
                // Only 0 or 1 are accepted; 1 is stored as 3 and 0 as 1, the reverse of the
                // getter.
                AssertValueIsInsideRange(value, 0, 1);
                SetProperty(_nodeSignals, "TTLThreshold",
                    value == 1 ? 3 : 1);
            }
        }

        /// <summary>
        /// Get or set a TTL threshold for encoder inputs.
        /// Name in the XML file is 'TTLThreshold'.
        /// </summary>
        public int IncTtlThreshold
        {
            get => GetIntProperty(_nodeSignals, "TTLThreshold");
            set
            {
                // Writes the raw threshold in 0 to 3; values 0 and 2 read back through
                // IncInputSignalLevel as -1.
                AssertValueIsInsideRange(value, 0, 3);
                SetProperty(_nodeSignals, "TTLThreshold", value);
            }
        }


        /// <summary>
        /// Получение/Установка значения флага, определяющего:
        /// Enable 5 V for encoder power supply (0: 0 V / 1: 5 V)
        /// Name in the XML file is 'Enable5VOut'.
        /// </summary>
        public bool IncEnable5VOutput
        {
            get => GetBoolProperty(_nodeSignals, "Enable5VOut");
            set
            {
                SetProperty(_nodeSignals, "Enable5VOut", value);
            }
        }

        /// <summary>
        /// Получение/Установка значения флага, определяющего:
        /// pull-Up to 5V internally (0: none / 1: 30 kΩ)
        /// Name in the XML file is 'EnablePullUpInt'.
        /// </summary>
        public bool IncEnablePullUpInt
        {
            get => GetBoolProperty(_nodeSignals, "EnablePullUpInt");
            set
            {
                SetProperty(_nodeSignals, "EnablePullUpInt", value);
                // Enabling the internal pull-up clears the external one; each setter clears the
                // other only when its own value is true, so there is no endless recursion.
                if (value == true)
                {
                    // These two options are exclusive
                    this.IncEnablePullUpExt = false;
                }

                // Re-read after the exclusion above: if any pull-up remains on, the 5 V output is
                // forced off.
                if (this.IncEnablePullUpInt || this.IncEnablePullUpExt)
                {
                    // Enable5VOut is not allowed to be set here
                    this.IncEnable5VOutput = false;
                }
            }
        }

        /// <summary>
        /// Получение/Установка значения флага, определяющего:
        /// pull-up to 5 V externally (0: none / 1: 120 Ω)
        /// Name in the XML file is 'EnablePullUpExt'.
        /// </summary>
        public bool IncEnablePullUpExt
        {
            get => GetBoolProperty(_nodeSignals, "EnablePullUpExt");
            set
            {
                SetProperty(_nodeSignals, "EnablePullUpExt", value);
                // Same exclusion as IncEnablePullUpInt, seen from the other side.
                if (value == true)
                {
                    // These two options are exclusive
                    this.IncEnablePullUpInt = false;
                }

                if (this.IncEnablePullUpInt || this.IncEnablePullUpExt)
                {
                    // Enable5VOut is not allowed to be set here
                    this.IncEnable5VOutput = false;
                }
            }
        }

        /// <summary>
        /// Получение/Установка значения флага, определяющего:
        /// InvertPolarity
        /// Name in the XML file is 'InvertPolarity_A'/'InvertPolarity_B'/'InvertPolarity_N'.
        /// </summary>
        public bool IncInvertPolarity
        {
            get => GetBoolProperty(_nodeSignals, "InvertPolarity_A");
            set
            {
                SetProperty(_nodeSignals, "InvertPolarity_A", value);
                SetProperty(_nodeSignals, "InvertPolarity_B", value);
                SetProperty(_nodeSignals, "InvertPolarity_N", value);
            }
        }

        /// <summary>
        /// Получение/Установка значения флага, определяющего:
        /// 100ns Filter (1 MHz)
        /// Name in the XML file is 'EnableAnalogFilter_A'/'EnableAnalogFilter_B'/'EnableAnalogFilter_N'.
        /// </summary>
        public bool IncEnableAnalogFilter
        {
            get => GetBoolProperty(_nodeSignals, "EnableAnalogFilter_A");
            // Private setter: the filter can only be switched off from outside, through
            // IncInputCircuitSingleEnded.
            private set
            {
                SetProperty(_nodeSignals, "EnableAnalogFilter_A", value);
                SetProperty(_nodeSignals, "EnableAnalogFilter_B", value);
                SetProperty(_nodeSignals, "EnableAnalogFilter_N", value);
            }
        }

        #region Debounce filter properties

        /// <summary>
        /// Получение значения флага, определяющего:
        /// включен ли фильтр дребезга или нет
        /// </summary>
        public bool IncIsDebounceFilterOn
        {
            // Derived from channel A only; mode 0 means the filter is off.
            get => this.IncDebounceFilterMode != 0;
        }

        /// <summary>
        /// Получение/Установка значения режима работы фильтра дребезга
        /// (0 - фильтр выключен).
        /// Name in the XML file is 'FilterMode_A'/'FilterMode_B'/'FilterMode_N'.
        /// </summary>
        public int IncDebounceFilterMode
        {

            get => GetIntProperty(_nodeSignals, "FilterMode_A");
            set
            {
                // Modes 0 to 4 are valid; 0 switches the filter off.
                AssertValueIsInsideRange(value, 0, 4);
                SetProperty(_nodeSignals, "FilterMode_A", value);
                SetProperty(_nodeSignals, "FilterMode_B", value);
                SetProperty(_nodeSignals, "FilterMode_N", value);
                // Turning the filter off resets the time to 1000 on all channels, so a later
                // re-enable starts from that value, not from the old time.
                if (this.IncIsDebounceFilterOn == false)
                {
                    // Reset the time back to default
                    this.IncDebounceFilterTime = 1000;
                }
            }
        }

        /// <summary>
        /// Получение/Установка значения филтра дребезга:
        /// время фильтра дребезга в микросекундах
        /// Name in the XML file is 'FilterTime_A'/'FilterTime_B'/'FilterTime_N'.
        /// </summary>
        public int IncDebounceFilterTime
        {
            get => GetIntProperty(_nodeSignals, "FilterTime_A");
            set
            {
                // 1 to 65535 fits an unsigned 16-bit field; zero is rejected.
                AssertValueIsInsideRange(value, 1, 65535);
                SetProperty(_nodeSignals, "FilterTime_A", value);
                SetProperty(_nodeSignals, "FilterTime_B", value);
                SetProperty(_nodeSignals, "FilterTime_N", value);
            }
        }


        #endregion

        #endregion

        #region Write/load functions

        /// <summary>
        /// Throws InvalidOperationException naming the first empty field; for example "Acme",
        /// "UCO-64" and "1.00" give "Acme_UCO-64-v1.00.xml".
        /// </summary>
        public string CalculateFilename()
        {
            // In case of fail, clear the value
            DestinationFileName = null;

            // Validate the attributes
            if (string.IsNullOrWhiteSpace(VendorName))
            {
                throw new InvalidOperationException(nameof(VendorName));
            }
            if (string.IsNullOrWhiteSpace(DeviceName))
            {
                throw new InvalidOperationException(nameof(DeviceName));
            }
            if (string.IsNullOrWhiteSpace(FileVersion))
            {
                throw new InvalidOperationException(nameof(FileVersion));
            }

            // Build the filename
            DestinationFileName = $"{VendorName}_{DeviceName}-v{FileVersion}.xml";
            return DestinationFileName;
        }

        /// <summary>
        /// Save the current configuration to a file using a name build automatically
        /// </summary>
        /// <param name="overwriteExisting">Choose whether to overwrite an existing file or not</param>
        /// <returns>Returns 'True' on success. Returns 'False' when file exists but flag 'overwriteExisting' is not 'True'</returns>
        /// <exception cref="System.FormatException">Thrown at attempt to save a file when one of the fields is empty</exception>
        /// <exception cref="System.ArgumentException">Thrown when built filename is empty</exception>
        public bool SaveToFile(bool overwriteExisting = true)
        {
            // Relies on CalculateFilename having been called; otherwise Path.Combine throws on the
            // null name.
            return SaveToFile(DestinationFullFileName, overwriteExisting);
        }

        /// <summary>
        /// Save the current configuration to a file
        /// </summary>
        /// <param name="filename">Filename to save to</param>
        /// <param name="overwriteExisting">Indication whether to overwrite an existing file or not</param>
        /// <returns>Returns 'True' on success. Returns 'False' when file exists but flag 'overwriteExisting' is not 'True'</returns>
        /// <exception cref="System.ArgumentException">Thrown when a file name is empty string or null</exception>
        public bool SaveToFile(string filename, bool overwriteExisting = true)
        {
            if (string.IsNullOrWhiteSpace(filename))
            {
                throw new ArgumentException(nameof(filename));
            }

            // Returns false without writing only when overwriting is not allowed and the file
            // already exists.
            if (overwriteExisting == false &&
                File.Exists(filename) == true)
            {
                return false;
            }

            // Save an XML document to a file
            _xmlDoc.Save(filename);
            return true;
        }

        /// <summary>
        /// Открыть из файла
        /// </summary>
        /// <param name="filename"></param>
        public void OpenFromFile(string filename)
        {
            // Validated before Uninitialize, so a bad name keeps the current document loaded.
            if (string.IsNullOrWhiteSpace(filename))
            {
                throw new ArgumentException($"Wrong filename: '{filename}'");
            }

            // Clear any data and set the RalsaVik to a pristine state
            this.Uninitialize();

            _xmlDoc = new XmlDocument();
            // Load an XML document from a file
            _xmlDoc.Load(filename);
            // Load either succeeds or throws, so _xmlDoc is never null here.
            if (_xmlDoc == null)
            {
                throw new Exception($"Cannot open XmlDocument: '{filename}'");
            }

            // Get the common nodes or throw exceptions 
            // if it has difficulties getting them
            try
            {
                // GetNode checks IsInitialized, which Uninitialize just cleared; any exception
                // here is wrapped in a message that names the file.
                GetCommonNodes();
            }
            catch (Exception ex)
            {
                throw new Exception($"Cannot open a file '{filename}' because of the following reason: \r\n" + ex.Message);
            }

            // Flag inficating presence of all nodes of incremental encoder
            bool isIncremental = false;
            // Flags indicating presense of all nodes of absolute encoder
            bool isSsiSlave = false;
            bool isSsiMaster = false;

            // Incremental
            try
            {
                // All four incremental modes must be present; if any is missing the whole group
                // counts as absent.
                _nodeMode1 = GetNode(_strNodeMode1);
                _nodeMode2 = GetNode(_strNodeMode2);
                _nodeMode3 = GetNode(_strNodeMode3);
                _nodeMode4 = GetNode(_strNodeMode4);
                isIncremental = true;
            }
            catch { }

            // Absolute
            try
            {
                // Mode 5 alone marks an SSI slave, and mode 6 alone an SSI master.
                _nodeMode5 = GetNode(_strNodeMode5);
                isSsiSlave = true;
            }
            catch { }
            try
            {
                _nodeMode6 = GetNode(_strNodeMode6);
                isSsiMaster = true;
            }
            catch { }

            // Set the encoder type
            var isAbsoluteEncoder = (isSsiMaster || isSsiSlave);
            // Exactly one encoder family may be present; both or neither means the file is
            // rejected.
            if (isAbsoluteEncoder && isIncremental)
            {
                throw new Exception("File is inconsistent. Configuration for both Absolute encoder and Incremental encoder is present.");
            }

            if (!isAbsoluteEncoder && !isIncremental)
            {
                throw new Exception("File is inconsistent. Some of nodes of required modes are missing.");
            }
            if (isAbsoluteEncoder)
            {
                this._encoderType = QualeliaUcoEncoderType.Absolute;
                // Only one of the two SSI modes may remain, matching the single removal done by
                // SsiMode.
                if (isSsiMaster && isSsiSlave)
                {
                    throw new Exception("File is inconsistent. Both Master and Slave SSI nodes are present (mode 5 and mode 6).");
                }
                this._ssiMode = isSsiSlave ? QualeliaUcoSsiMode.Slave : QualeliaUcoSsiMode.Master;
            }
            else if (isIncremental)
            {
                this._encoderType = QualeliaUcoEncoderType.Incremental;
            }

            // Set before the fixes below, because they use GetNode and the property setters, which
            // require initialization.
            this.IsInitialized = true;

            // Post import fixes
            if(_nodeEpfe == null)
            {
                ImportNonEpfeFile();
            }
        }

        /// <summary>
        /// Validate or make fixes in Epfs files which were not created by EPF designer. Call this after import. 
        /// </summary>
        private void ImportNonEpfeFile()
        {
            // Writing the same value back runs the setter's format check; on failure the setter
            // has already cleared it, so the fallback "1.00" is used.
            var fileVersion = this.FileVersion; // Keep current file version
            try
            {
                this.FileVersion = fileVersion; // The old version may fail validation
            }
            catch (Exception){
                this.FileVersion = "1.00"; // For some reason the original version was old and failed on the current interface. It is now reset to its default
            }
            if (_nodeMode4 != null)
            {
                try
                {
                    // Renames the misspelled property to the name the templates expect; if it is
                    // absent GetNode throws and the catch ignores it.
                    var n = GetNode(_nodeMode4, "DevideCounterBy4");
                    if (n != null)
                    {
                        // Change the name as required by UCO xml templates
                        n.Attributes[_strAttrName].Value = "DivideCounterBy4";
                    }
                }
                catch (Exception)
                {
                }
            }

            if (_nodeSignals != null)
            {
                System.Xml.XmlNode nodeDetRisEdge = null;
                try
                {
                    // DetectRisingEdge node should exist, but if not then add it
                    // as a child of Signals node
                    nodeDetRisEdge = GetNode(_nodeSignals, "DetectRisingEdge");
                }
                catch (Exception)
                { }
                // A missing DetectRisingEdge is added with value false so that IncDetectRisingEdge
                // and IncResetOnN do not throw on older files.
                if (nodeDetRisEdge == null)
                {
                    var node = this._xmlDoc.CreateElement(_strPropL2);
                    node.SetAttribute(_strAttrName, "DetectRisingEdge");
                    node.SetAttribute(_strAttrValue, "false");
                    this._nodeSignals.AppendChild(node);
                }
            }
        }

        #endregion

        #region Private node/properties functions

        /// <summary>
        /// Gets a Property node using specified name, which is withing another node
        /// </summary>
        /// <param name="source"></param>
        /// <param name="nodeName"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">Thrown when any of the arguments are null</exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">Thrown when Node is not found</exception>
        private XmlNode GetNode(XmlNode source, string nodeName, string propertyName)
        {
            // Property nodes are matched by their Name attribute, not by element name; the first
            // match is returned and later duplicates are ignored.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
            if (string.IsNullOrWhiteSpace(nodeName))
            {
                throw new ArgumentNullException(nameof(nodeName));
            }
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                throw new ArgumentNullException(nameof(propertyName));
            }

            // Get the set of nodes with Property == 'NodeName'
            var nodes = source.SelectNodes(nodeName);
            // SelectNodes on an XmlNode does not return null, so the loop normally runs and an
            // unmatched name ends in KeyNotFoundException.
            if(nodes == null)
            {
                return null;
            }

            // Walk themm
            foreach (XmlNode node in nodes)
            {
                // Check the property name
                if (node?.Attributes?[_strAttrName]?.Value == propertyName)
                {
                    return node;
                }
             }
            // Node is not found
            // Get the mode number, if available
            var strModeAttribute = source.Attributes?[_strAttrName]?.Value;
            if (string.IsNullOrWhiteSpace(strModeAttribute))
            {
                strModeAttribute ="";
            }
            else
            {
                strModeAttribute = "." + strModeAttribute;
            }
            throw new KeyNotFoundException($"{source.Name}{strModeAttribute}.{nodeName}.{propertyName}");
        }
        /// <summary>
        /// Gets a Property node by a name (first letter of the name is in lower case) of its child node.
        /// </summary>
        /// <param name="propsNode">Parent node</param>
        /// <param name="lowerName">Name of the required node in lower case</param>
        /// <returns>Property item node based on the parent node</returns>
        /// <exception cref="RalsaVikNotInitialized">Thrown when the object has not been initialized</exception>
        /// <exception cref="System.ArgumentNullException">Thrown when an argument is null</exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">Thrown when a node has not been found</exception>
        private XmlNode GetNode(XmlNode propsNode, string lowerName)
        {
            // Guards every lookup under a property node; lookups from the root through
            // GetNode(string) skip this check and can run during loading.
            if (this.IsInitialized == false)
            {
                throw new RalsaVikNotInitialized();
            }
            return GetNode(propsNode, _strPropL2, lowerName);
        }

        /// <summary>
        /// Gets a Property node by a name (first letter of the name is in upper case) of its child node.
        /// </summary>
        /// <param name="propsNode">Parent node</param>
        /// <param name="upperName">Name of the required node with the first letter in upper case</param>
        /// <returns>Property item node based on the parent node</returns>
        /// <exception cref="RalsaVikNotInitialized">Thrown when the object has not been initialized</exception>
        /// <exception cref="System.ArgumentNullException">Thrown when an argument is null</exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">Thrown when a node has not been found</exception>
        private XmlNode GetNode(string upperName)
        {
            // Top-level lookup: finds the Properties element under Device whose Name equals the
            // given value, such as "Mode1".
            return GetNode(_nodeRoot, _strPropL1, upperName);
        }

        private void RemoveNode(XmlNode node)
        {
            // Also throws for a null node or a node already removed, which is how the one-shot
            // setters fail on a repeated removal.
            if(node?.ParentNode == null)
            {
                throw new InvalidOperationException($"Cannot remove node '{node}' because it has no parent");
            }
            node.ParentNode.RemoveChild(node);
        }

        private XmlAttribute GetValueAttribute(XmlNode propsNode, string lowerName)
        {
            if (this.IsInitialized == false)
            {
                throw new RalsaVikNotInitialized();
            }

            // A Property element without a Value attribute is reported as missing, just like a
            // missing element.
            var valueAttr = GetNode(propsNode, lowerName)?.Attributes?[_strAttrValue];
            if (valueAttr == null)
            {
                throw new KeyNotFoundException($"{propsNode}.{lowerName}.{_strAttrValue}");
            }
            return valueAttr;
        }

        private string GetProperty(XmlNode propsNode, string propertyName)
        {
            return GetValueAttribute(propsNode, propertyName).Value;
        }

        private int GetIntProperty(XmlNode propsNode, string propertyName)
        {
            // XmlConvert uses invariant XML formats, so values like "true" and "12" read the same
            // under any Windows culture.
            return XmlConvert.ToInt32(GetProperty(propsNode, propertyName));
        }

        private bool GetBoolProperty(XmlNode propsNode, string lowerName)
        {
            return XmlConvert.ToBoolean(GetProperty(propsNode, lowerName));
        }

        private void SetProperty(XmlNode propsNode, string lowerName, string value)
        {
            GetValueAttribute(propsNode, lowerName).Value = value;
        }

        private void SetProperty(XmlNode propsNode, string lowerName, bool value)
        {
            // Writes lowercase "true" or "false", the form that XmlConvert.ToBoolean reads back.
            SetProperty(propsNode, lowerName, XmlConvert.ToString(value));
        }

        private void SetProperty(XmlNode propsNode, string lowerName, int value)
        {
            SetProperty(propsNode, lowerName, XmlConvert.ToString(value));
        }

        private void ResetProperty(XmlNode propsNode, string lowerName)
        {
            // An empty value is what the name setters store on failure; reading it later as bool
            // or int throws a FormatException.
            SetProperty(propsNode, lowerName, "");
        }

        /// <summary>
        /// Документ xml загружается вместе с комментариями, которые мешают при работе.
        /// Удаляем их, т.к. мы все равно удалим коментарии при сохранении.
        /// </summary>
        private void RemoveAllComments()
        {
            // Runs on the template only, before GetOrCreateCommentNode, so the template's own
            // comments never become the user comment.
            RemoveComments(_xmlDoc.DocumentElement);
        }

        /// <summary>
        /// Удаляет коментарии из ноды (частично - только содержимое).
        /// </summary>
        /// <param name="node">Нода</param>
        /// <param name="deleteInChildrenAlso">Удалить ли коментарии из дочерних нод</param>
        void RemoveComments(XmlNode node, bool deleteInChildrenAlso = true)
        {
            if (node == null)
            {
                return;
            }
            // Составить список дочерних нод-комментариев, которые затем будут удалены.
            var comments = new List<XmlNode>();
            // Comments are collected first and removed after the loop, because removing children
            // while iterating ChildNodes would skip entries.
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Comment)
                {
                    comments.Add(child);
                }
                else if (deleteInChildrenAlso)
                {
                    RemoveComments(child, true);
                }
            }

            // Удаление коментариев
            foreach (var comment in comments)
            {
                comment?.ParentNode?.RemoveChild(comment);
            }
        }

        private void AssertValueIsInsideRange(int value, int lower, int upper)
        {
            // Called only with constant bounds, so this check protects against a coding slip, not
            // against user input.
            if(lower > upper)
            {
                throw new ArgumentException("Borders inconsistency");
            }
            if(value < lower || value > upper)
            {
                throw new ArgumentOutOfRangeException($"{value}");
            }
        }
        #endregion

        #endregion
    }
}
