/*
 * Holds the per-curve display settings of the orbit view and moves them between the object, the
 * registry profile and XML. A CurveSettings carries the values that every curve has in common and
 * owns one SpecificSettings, an orbit or a circle variant chosen by the view mode. It hands the
 * mode-dependent part of each load, save, clone and comparison to that variant. Every construction
 * first reads the registry values; XML loading and cloning then overwrite the fields one by one.
 * Comparisons are split into a visual half and a non-visual half, each covering its own set of
 * fields, and SpeedStepPoint is a small holder that formats a speed label.
 */
using System;
using System.Xml;
using qualelia.View.Utility;
using System.Windows.Forms;

namespace qualelia.View.Orbit
{
    /// <summary>
    /// Defines the settings of a used curve item. Contains the item name.
    /// </summary>
    internal class CurveSettings : RegistrySettings , IItemSettingsWithColorIndex
    {
        #region Fields

        /// <summary>
        /// The registry section and key names are fixed, so all CurveSettings instances read and
        /// write the same values. A save by one curve therefore becomes the starting values of the
        /// next curve that is constructed. SpecificOrbitSettings writes into the same section under
        /// its own keys.
        /// </summary>
        public const string section = "Curve";

        /// <summary>
        /// This is the mode-dependent part. Init creates it as the orbit or circle variant, and
        /// LoadFromXml and Clone later replace it wholesale.
        /// </summary>
        SpecificSettings specificSettings;
        string name;

        public const int DefaultColorIndexOrbit = 0;
        int colorIndexOrbit;
        public const int DefaultPenWidthOrbit = 1;
        int penWidthOrbit;
        /// <summary>
        /// A single show flag serves both modes and is persisted under the key showOrbit in the
        /// registry and in XML, whichever mode is active.
        /// </summary>
        bool bShowOrbitOrCircle;

        public const int DefaultBufferSize = 100;
        int bufferSize;
        
        public const int DefaultNrToSkip = 4;
        bool bEnableResultSkipping;
        int nrToSkip;

        /// <summary>
        /// The axis indices and the draw position are persisted only to XML, never to the registry.
        /// The constructors leave the axes at 0, and Init sets drawPosition to 0.
        /// </summary>
        int xAxisIndex;
        int yAxisIndex;
        int drawPosition;
        #endregion Fields

        #region Properties

        /// <summary>
        /// Assign a variant that matches Mode, because each variant's comparison methods return
        /// false when given the other type.
        /// </summary>
        public SpecificSettings SpecificSettings
        {
            get { return specificSettings; }
            set { specificSettings = value; }
        }

        /// <summary>
        /// Gets or sets the name of the item.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets or sets the color index for the color of the item.
        /// </summary>
        public int ColorIndex
        {
            // Implements the interface's color index by forwarding to ColorIndexOrbit, so both
            // properties read and write the same field.
            get { return this.ColorIndexOrbit; }
            set { this.ColorIndexOrbit = value; }
        }

        public int ColorIndexOrbit
        {
            get { return colorIndexOrbit; }
            set { colorIndexOrbit = value; }
        }   
        
        public int PenWidthOrbit
        {
            get { return penWidthOrbit; }
            set { penWidthOrbit = value; }
        }


        public bool ShowOrbitOrCircle
        {
            get { return bShowOrbitOrCircle; }
            set { bShowOrbitOrCircle = value; }
        }

        public int BufferSize
        {
            get { return bufferSize; }
            set { bufferSize = value; }
        }

        public bool EnableResultSkipping
        {
            get { return bEnableResultSkipping; }
            set { bEnableResultSkipping = value; }
        }

        public int NrToSkip
        {
            get { return nrToSkip; }
            set { nrToSkip = value; }
        }

        public int XAxis
        {
            get { return xAxisIndex; }
            set { xAxisIndex = value; }
        }

        public int YAxis
        {
            get { return yAxisIndex; }
            set { yAxisIndex = value; }
        }

        public int DrawPosition
        {
            get { return drawPosition; }
            set { drawPosition = value; }
        }
        #endregion

        #region IItemSettings
        /// <summary>
        /// Gets the name of the item to display in the legend.
        /// </summary>
        public string LegendName
        {
            // The legend shows the item name as it is, so it follows every change to Name.
            get { return name;}
        }
        #endregion IItemSettings

        /// <summary>
        /// Init(0) first sets an initial name and reads the registry values. The name is then
        /// replaced by one that AcManager reports as available among acSettings, looked up with the
        /// item type that matches Mode.
        /// </summary>
        public CurveSettings(AcSettings acSettings, OrbitView.ViewMode mode):base(mode)
        {
            this.Init(0);
            this.name = AcManager.GetAvailableName(acSettings, ((this.Mode == OrbitView.ViewMode.Orbit) ? typeof(ItemOrbitCurve) : typeof(ItemCircleCurve)));
        }

        /// <summary>
        /// number only feeds the initial name; every other value comes from the registry through
        /// Init.
        /// </summary>
        public CurveSettings(int number, OrbitView.ViewMode mode):base(mode)
        {
            this.Init(number);           
        }

        /// <summary>
        /// This runs after the base constructor, since it branches on this.Mode. The variant must
        /// be created before LoadFromRegistry, because that method ends by calling the variant's
        /// own LoadFromRegistry.
        /// </summary>
        private void Init(int number)
        {
            this.drawPosition = 0;

            // In Orbit mode the variant is SpecificOrbitSettings and the name is built from
            // ItemOrbitCurve; every other mode gets SpecificCircleSettings and ItemCircleCurve.
            if(this.Mode == OrbitView.ViewMode.Orbit)
            {
                this.specificSettings = new SpecificOrbitSettings();
                this.name = AcManager.GetInitialName(typeof(ItemOrbitCurve), number);
            }
            else
            {
                this.specificSettings = new SpecificCircleSettings();
                this.name = AcManager.GetInitialName(typeof(ItemCircleCurve), number);
            }

            this.LoadFromRegistry();
        }

        /// <summary>
        /// The registry read happens inside the constructor through Init; this wrapper only
        /// constructs and returns.
        /// </summary>
        public static CurveSettings LoadFromRegistry(int colorIndex,  int number, OrbitView.ViewMode mode)
        {
            CurveSettings settings = new CurveSettings(number,mode);
            return settings;
        }

        /// <summary>
        /// Same as above, but with the available-name constructor, so the result gets a name not
        /// yet in use among acSettings.
        /// </summary>
        public static CurveSettings LoadFromRegistryWithAvailableName(int colorIndex, AcSettings acSettings, OrbitView.ViewMode mode)
        {
            CurveSettings settings = new CurveSettings(acSettings, mode);
            
            return settings;
        }
        
        /// <summary>
        /// Only the shared values and the variant's values are written. Name, axes and draw
        /// position stay out of the registry.
        /// </summary>
        public void SaveToRegistry()
        {
            Profiler.WriteProfileInt(section, "penWidthOrbit", this.penWidthOrbit);
            Profiler.WriteProfileInt(section, "colorIndexOrbit", this.colorIndexOrbit);
            Profiler.WriteProfileBool(section, "showOrbit", this.bShowOrbitOrCircle);
            Profiler.WriteProfileInt(section, "bufferSize", this.bufferSize);
            Profiler.WriteProfileInt(section, "nrToSkip", this.nrToSkip);
            Profiler.WriteProfileBool(section, "enableResultSkipping", this.bEnableResultSkipping);

            //// spezielle Settings
            this.specificSettings.SaveToRegistry();
        }

        /// <summary>
        /// A missing key falls back to its Default constant. The show flag defaults to true and
        /// result skipping defaults to false.
        /// </summary>
        private void LoadFromRegistry()
        {
            this.penWidthOrbit = Profiler.ReadProfileInt(section, "penWidthOrbit", DefaultPenWidthOrbit);
            this.colorIndexOrbit = Profiler.ReadProfileInt(section, "colorIndexOrbit", DefaultColorIndexOrbit);
            this.bShowOrbitOrCircle = Profiler.ReadProfileBool(section, "showOrbit", true);
            this.bufferSize = Profiler.ReadProfileInt(section, "bufferSize", DefaultBufferSize);
            this.nrToSkip = Profiler.ReadProfileInt(section, "nrToSkip", DefaultNrToSkip);
            this.bEnableResultSkipping = Profiler.ReadProfileBool(section, "enableResultSkipping", false);

            //// spezielle Settings
            this.specificSettings.LoadFromRegistry();
        }


        /// <summary>
        /// The instance starts fully constructed, so its fields first hold registry values. Each
        /// XML element then overrides its field, but a missing element falls back to the Default
        /// constant passed here, not to the registry value. For example, a node without bufferSize
        /// yields 100 even if the registry held 200.
        /// </summary>
        public static CurveSettings LoadFromXml(XmlNode node, int number, OrbitView.ViewMode mode)
        {
            CurveSettings settings = new CurveSettings(number,mode);
            
            // Curve-Specific Settings
            if(mode == OrbitView.ViewMode.Orbit)
            {
                // The variant that Init created is discarded and rebuilt from the same node. Here
                // the branch uses the mode argument.
                settings.specificSettings = SpecificOrbitSettings.LoadFromXml(node);
            }
            else
            {
                settings.specificSettings = SpecificCircleSettings.LoadFromXml(node);
            }
            
            // If the name element is missing, the initial name that GetInitialName produced from
            // number is kept.
            settings.name = XmlHelper.LoadElementString(node, "name", settings.name);
            
            // Individual axes 
            settings.xAxisIndex = XmlHelper.LoadElementInt(node, "xAxis", 0);
            settings.yAxisIndex = XmlHelper.LoadElementInt(node, "yAxis", 0);


            settings.penWidthOrbit = XmlHelper.LoadElementInt(node, "penWidth", DefaultPenWidthOrbit);
            settings.colorIndexOrbit = XmlHelper.LoadElementInt(node, "colorIndex", DefaultColorIndexOrbit);

            settings.bShowOrbitOrCircle = XmlHelper.LoadElementBool(node, "showOrbit", true);
            settings.drawPosition = XmlHelper.LoadElementInt(node, "drawPosition" , 0);

            settings.bufferSize = XmlHelper.LoadElementInt(node, "bufferSize", DefaultBufferSize);
            
            settings.nrToSkip = XmlHelper.LoadElementInt(node, "nrToSkip", DefaultNrToSkip);
            settings.bEnableResultSkipping = XmlHelper.LoadElementBool(node, "enableResultSkipping", false);

            return settings;
        }

        /// <summary>
        /// The shared elements are written first and the variant's elements after them, into the
        /// same open element. LoadFromXml reads both groups from one node, so element names must
        /// not clash between the two groups.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "name", this.name);
            XmlHelper.AddElement(xmlOut, "xAxis", this.xAxisIndex);
            XmlHelper.AddElement(xmlOut, "yAxis", this.yAxisIndex);

            XmlHelper.AddElement(xmlOut, "penWidth", this.penWidthOrbit);
            XmlHelper.AddElement(xmlOut, "colorIndex", this.colorIndexOrbit);

            XmlHelper.AddElement(xmlOut, "showOrbit", this.bShowOrbitOrCircle);
            XmlHelper.AddElement(xmlOut, "drawPosition", drawPosition);

            XmlHelper.AddElement(xmlOut , "bufferSize" , bufferSize);

            XmlHelper.AddElement(xmlOut, "nrToSkip", this.nrToSkip);
            XmlHelper.AddElement(xmlOut, "enableResultSkipping", this.bEnableResultSkipping);
            
            this.specificSettings.SaveToXml(xmlOut);
        }
  
        
        /// <summary>
        /// Constructing with number 0 performs a registry read and makes a fresh variant. The
        /// assignments below overwrite every field, so the clone depends only on this instance.
        /// </summary>
        public IItemSettings Clone()
        {
            CurveSettings settings = new CurveSettings(0, this.Mode);
            settings.name = this.name;
            settings.drawPosition = drawPosition;

            settings.xAxisIndex = this.xAxisIndex;
            settings.yAxisIndex = this.yAxisIndex;

            settings.penWidthOrbit = this.penWidthOrbit;
            settings.colorIndexOrbit = this.colorIndexOrbit;
            settings.bShowOrbitOrCircle = this.bShowOrbitOrCircle;
            // The variant is cloned through its own Clone, so the two CurveSettings do not share
            // one SpecificSettings.
            settings.specificSettings = this.specificSettings.Clone();

            settings.bufferSize = this.bufferSize;
            settings.nrToSkip = this.nrToSkip;
            settings.bEnableResultSkipping = this.bEnableResultSkipping;
            
            return settings;

        }
        /// <summary>
        /// The visual half covers draw position, pen width, color index, the show flag and the
        /// variant's visual fields. Name, axes, buffer size and result skipping are left to
        /// EqualsNonVisualSettings.
        /// </summary>
        public bool EqualsVisualSettings(CurveSettings cs)
        {
            if (this.drawPosition != cs.drawPosition)
                return false;
            
            if (this.penWidthOrbit != cs.penWidthOrbit)
                return false;
            if (this.colorIndexOrbit != cs.colorIndexOrbit)
                return false;
            if (this.bShowOrbitOrCircle != cs.bShowOrbitOrCircle)
                return false;
            
            // Each variant implementation checks the argument's type first, so variants of
            // different modes compare as unequal.
            return this.specificSettings.EqualsVisualSettings(cs.specificSettings);
            
        }

        /// <summary>
        /// The non-visual half covers name, axes, buffer size, skip count, the skipping flag and
        /// the variant's non-visual fields.
        /// </summary>
        public bool EqualsNonVisualSettings(CurveSettings cs)
        {
            // Names are compared with string !=, which is ordinal and case-sensitive.
            if (this.name != cs.name)
                return false;
            if (this.xAxisIndex != cs.xAxisIndex)
                return false;
            if (this.yAxisIndex != cs.yAxisIndex)
                return false;
            if (this.bufferSize != cs.bufferSize)
                return false;
            if (this.nrToSkip != cs.nrToSkip)
                return false;
            if (this.bEnableResultSkipping != cs.bEnableResultSkipping)
                return false;

            return this.specificSettings.EqualsNonVisualSettings(cs.specificSettings);
        }

        /// <summary>
        /// Picks the editor control and the icon by profile type. OrbitPC gets the orbit control
        /// with the small image. Every other type gets the circle control, with the teach image for
        /// OrbitPcTeach and the expert image for anything else.
        /// </summary>
        public DynamicViewPropertiesNode CreatePropertiesNode(Settings.ControlDialogInfo info, ManagerSettings managerSettings, cytaRio.Shared.ProfileBaseType profileType)
        {
            Func<Control> createFunc;
            System.Drawing.Bitmap img;
            if (profileType == cytaRio.Shared.ProfileBaseType.OrbitPC)
            {
                // The lambda defers building the control until the node invokes it. It captures
                // this, so the control receives this instance.
                createFunc = () => { return new Settings.ControlCurvesOrbit(info, managerSettings, this); };
                img = Properties.Resources.small;
            }
            else
            {
                createFunc = () => { return new Settings.ControlCurvesCircle(info, managerSettings, this); };
                if (profileType == cytaRio.Shared.ProfileBaseType.OrbitPcTeach)
                    img = Properties.Resources.cycleteach;
                else // if OrbitPcExpert
                    img = Properties.Resources.cycleexpert;
            }
            // The node's caption comes from FDPropertiesForm.GetItemName for this instance.
            return new DynamicViewPropertiesNode(FDPropertiesForm.GetItemName(this), 
                                              img, 
                                              createFunc,
                                              false);
        }
    }
    
    /// <summary>
    /// Base of the mode-dependent part; each subclass supplies its own registry and XML
    /// persistence, cloning and the two comparison halves.
    /// </summary>
    internal abstract class SpecificSettings:RegistrySettings
    {
        /// <summary>
        /// Starts empty. The orbit variant stores it in XML as OrbitId and the circle variant as
        /// CircleId; neither stores it in the registry.
        /// </summary>
        string id;
        
        public abstract void SaveToXml(XmlTextWriter xmlOut);
        public abstract SpecificSettings Clone();
        public abstract bool EqualsVisualSettings(SpecificSettings cs);
        public abstract bool EqualsNonVisualSettings(SpecificSettings cs);
        
        public abstract void SaveToRegistry();
        public abstract void LoadFromRegistry();

        /// <summary>
        /// Gets or sets the id (for orbit => diameter, for circle => static centres)
        /// </summary>
        public string Id { get { return this.id; } set { this.id = value; } }

        public SpecificSettings(OrbitView.ViewMode mode)
            :base(mode)
        {
            this.id = String.Empty;
        }

        /// <summary>
        /// Full comparison of Id plus both halves. For the orbit variant this is the only
        /// comparison that includes Id, because its two halves skip it; the circle variant also
        /// checks Id in its non-visual half.
        /// </summary>
        public bool EqualsNotOverride(SpecificSettings s)
        {
            if (s.Id != this.Id)
                return false;
            if (!this.EqualsVisualSettings(s))
                return false;
            if (!this.EqualsNonVisualSettings(s))
                return false;
            return true;
        } 
    }
    
    #region Orbit settings
    /// <summary>
    /// The orbit variant holds the display values for centerline, keyphasor, sensors and speed
    /// steps, plus a speed-step reset signal.
    /// </summary>
    internal class SpecificOrbitSettings : SpecificSettings
    {
        public const int DefaultColorIndexCenterline = 1;
        private int colorIndexCenterline;

        public const int DefaultPenWidthCenterline = 2;
        private int penWidthCenterline;

        public const int DefaultColorIndexKeyphasor = 2;
        private int colorIndexKeyphasor;
        public const int DefaultPenWidthKeyphasor = 4;
        private int penWidthKeyphasor;

        private bool bShowCenterline;
        private bool bShowKeyphasor;
        
        public const bool DefaultEnableSpeedSteps = false;
        private bool bEnableSpeedSteps;
        public const SpeedDirection DefaultSpeedStepDirection = SpeedDirection.Up;
        SpeedDirection speedStepDirection;
        public const double DefaultSpeedStepRPM = 50;
        double speedStepRPM;

        /// <summary>
        /// The reset signal is kept only in XML and in Clone; the registry methods never touch it,
        /// so a fresh instance has it empty.
        /// </summary>
        string speedStepResetSignal;

        private bool bShowSensors;
        private bool bShowSpeedStepLabels;
        
        public const int DefaultPenWidthSpeedSteps = 2;
        int penwidthSpeedsteps;
        public const int DefaultColorIndexSpeedSteps = 3;
        int colorIndexSpeedsteps;

        /// <summary>
        /// Numeric and flag fields stay at zero or false until LoadFromRegistry or LoadFromXml
        /// assigns them; the Default constants apply only through those methods.
        /// </summary>
        public SpecificOrbitSettings()
            : base(OrbitView.ViewMode.Orbit)
        {
            speedStepResetSignal = String.Empty;
        }

        
        public int ColorIndexCenterline
        {
            get { return colorIndexCenterline; }
            set { colorIndexCenterline = value; }
        }

        public int PenWidthCenterline
        {
            get { return penWidthCenterline; }
            set { penWidthCenterline = value; }
        }

        public int ColorIndexKeyphasor
        {
            get { return colorIndexKeyphasor; }
            set { colorIndexKeyphasor = value; }
        }

        public int PenWidthKeyphasor
        {
            get { return penWidthKeyphasor; }
            set { penWidthKeyphasor = value; }
        }
        
        public bool ShowCenterline
        {
            get { return bShowCenterline; }
            set { bShowCenterline = value; }
        }

        public bool ShowKeyphasor
        {
            get { return bShowKeyphasor; }
            set { bShowKeyphasor = value; }
        }

        public bool EnableSpeedSteps
        {
            get { return bEnableSpeedSteps; }
            set { bEnableSpeedSteps = value; }
        }

        public SpeedDirection SpeedStepDirection
        {
            get { return speedStepDirection; }
            set { speedStepDirection = value; }
        }

        public double SpeedStepRPM
        {
            get
            {
                return speedStepRPM;
            }
            set
            {
                speedStepRPM = value;
            }
        }

        public string SpeedStepResetSignal
        {
            get { return speedStepResetSignal; }
            set { speedStepResetSignal = value; }
        }

        public bool ShowSensors
        {
            get { return bShowSensors; }
            set { bShowSensors = value; }
        }

        public bool ShowSpeedStepLabels
        {
            get { return bShowSpeedStepLabels; }
            set { bShowSpeedStepLabels = value; }
        }

        public int PenwidthSpeedsteps
        {
            get { return penwidthSpeedsteps; }
            set { penwidthSpeedsteps = value; }
        }

        public int ColorIndexSpeedSteps
        {
            get { return colorIndexSpeedsteps; }
            set { colorIndexSpeedsteps = value; }
        }

        /// <summary>
        /// Uses the same Curve section as CurveSettings but with its own key names. Id and the
        /// reset signal are not written.
        /// </summary>
        public override void SaveToRegistry()
        {
            string section = "Curve";
            Profiler.WriteProfileInt(section, "penWidthCenterline", this.penWidthCenterline);
            Profiler.WriteProfileInt(section, "penWidthKeyphasor", this.penWidthKeyphasor);
            Profiler.WriteProfileInt(section, "colorIndexCenterline", this.colorIndexCenterline);
            Profiler.WriteProfileInt(section, "colorIndexKeyphasor", this.colorIndexKeyphasor);
            Profiler.WriteProfileBool(section, "showCenterline", this.bShowCenterline);
            Profiler.WriteProfileBool(section, "showKeyphasor", this.bShowKeyphasor);
            Profiler.WriteProfileBool(section, "enableSpeedSteps", this.bEnableSpeedSteps);
            Profiler.WriteProfileDouble(section, "speedStepRPM", this.speedStepRPM);
            // The direction is stored as its integer value, so renumbering SpeedDirection members
            // would change what previously saved values mean.
            Profiler.WriteProfileInt(section, "speedStepDirection", (int)this.speedStepDirection);
            Profiler.WriteProfileBool(section, "showSensors", bShowSensors);
            Profiler.WriteProfileBool(section, "showSpeedStepLabels", bShowSpeedStepLabels);
            Profiler.WriteProfileInt(section, "colorIndexSpeedSteps", this.colorIndexSpeedsteps);
            Profiler.WriteProfileInt(section, "penwidthSpeedSteps", this.penwidthSpeedsteps);
        }

        public override void LoadFromRegistry()
        {
            string section = "Curve";
            this.penWidthCenterline = Profiler.ReadProfileInt(section, "penWidthCenterline", DefaultPenWidthCenterline);
            this.penWidthKeyphasor = Profiler.ReadProfileInt(section, "penWidthKeyphasor", DefaultPenWidthKeyphasor);
            this.colorIndexCenterline = Profiler.ReadProfileInt(section, "colorIndexCenterline", DefaultColorIndexCenterline);
            this.colorIndexKeyphasor = Profiler.ReadProfileInt(section, "colorIndexKeyphasor", DefaultColorIndexKeyphasor);
            this.bShowCenterline = Profiler.ReadProfileBool(section, "showCenterline", true);
            this.bShowKeyphasor = Profiler.ReadProfileBool(section, "showKeyphasor", true);
            
            this.bEnableSpeedSteps = Profiler.ReadProfileBool(section, "enableSpeedSteps", DefaultEnableSpeedSteps);
            this.speedStepRPM = Profiler.ReadProfileDouble(section, "speedStepRPM", DefaultSpeedStepRPM);
            // The stored integer is cast back to SpeedDirection as it is, and the default is the
            // integer of Up.
            this.speedStepDirection = (SpeedDirection)Profiler.ReadProfileInt(section, "speedStepDirection", (int)DefaultSpeedStepDirection);
            this.bShowSensors = Profiler.ReadProfileBool(section, "showSensors", false);
            this.bShowSpeedStepLabels = Profiler.ReadProfileBool(section, "showSpeedStepLabels", false);
            this.colorIndexSpeedsteps = Profiler.ReadProfileInt(section, "colorIndexSpeedSteps", DefaultColorIndexSpeedSteps);
            this.penwidthSpeedsteps = Profiler.ReadProfileInt(section, "penwidthSpeedSteps", DefaultPenWidthSpeedSteps);
        }

        /// <summary>
        /// The object initializer can set private fields because it runs inside this class. Every
        /// field, including Id and the reset signal, is copied.
        /// </summary>
        public override SpecificSettings Clone()
        {
            return new SpecificOrbitSettings()
            {
                Id = this.Id,
                penWidthCenterline = this.penWidthCenterline,
                colorIndexCenterline = this.colorIndexCenterline,
                penWidthKeyphasor = this.penWidthKeyphasor,
                colorIndexKeyphasor = this.colorIndexKeyphasor,
                bShowCenterline = this.bShowCenterline,
                bShowKeyphasor = this.bShowKeyphasor,
                bEnableSpeedSteps = this.bEnableSpeedSteps,
                speedStepRPM = this.speedStepRPM,
                speedStepDirection = speedStepDirection,
                bShowSpeedStepLabels = this.bShowSpeedStepLabels,
                bShowSensors = this.bShowSensors,
                colorIndexSpeedsteps = this.colorIndexSpeedsteps,
                penwidthSpeedsteps = this.penwidthSpeedsteps,
                speedStepResetSignal = this.speedStepResetSignal
            };
        }

        /// <summary>
        /// Creates a fresh instance without reading the registry, so every value comes from the
        /// node or from the defaults passed here.
        /// </summary>
        public static SpecificOrbitSettings LoadFromXml(XmlNode node)
        {
            SpecificOrbitSettings settings = new SpecificOrbitSettings();

            // If any read throws, the exception is swallowed and the partial object is still
            // returned. Fields read before the failure keep their XML values. The rest keep the
            // constructor's values (0, false, empty string), not the Default constants.
            try
            {
                settings.Id = XmlHelper.LoadElementString(node, "OrbitId", String.Empty);
                settings.penWidthCenterline = XmlHelper.LoadElementInt(node, "penWidthCenterline", DefaultPenWidthCenterline);
                settings.colorIndexCenterline = XmlHelper.LoadElementInt(node, "colorIndexCenterline", DefaultPenWidthCenterline);
                settings.penWidthKeyphasor = XmlHelper.LoadElementInt(node, "penWidthKeyphasor", DefaultPenWidthKeyphasor);
                settings.colorIndexKeyphasor = XmlHelper.LoadElementInt(node, "colorIndexKeyphasor", DefaultPenWidthKeyphasor);

                settings.bShowCenterline = XmlHelper.LoadElementBool(node, "showCenterline", true);
                settings.bShowKeyphasor = XmlHelper.LoadElementBool(node, "showKeyphasor", true);
                
                settings.bEnableSpeedSteps = XmlHelper.LoadElementBool(node, "enableSpeedSteps", DefaultEnableSpeedSteps);
                settings.speedStepRPM = XmlHelper.LoadElementDouble(node, "speedStepRPM", DefaultSpeedStepRPM);
                settings.speedStepDirection = (SpeedDirection)XmlHelper.LoadElementInt(node, "speedStepDirection",( int) DefaultSpeedStepDirection);
                settings.bShowSensors = XmlHelper.LoadElementBool(node, "showSensors", false);
                settings.bShowSpeedStepLabels = XmlHelper.LoadElementBool(node, "showSpeedStepLabels", false);
                settings.colorIndexSpeedsteps = XmlHelper.LoadElementInt(node, "colorIndexSpeedSteps",DefaultColorIndexSpeedSteps);
                settings.penwidthSpeedsteps = XmlHelper.LoadElementInt(node, "penwidthSpeedSteps", DefaultPenWidthSpeedSteps);
                settings.speedStepResetSignal = XmlHelper.LoadElementString(node, "speedStepResetSignal", String.Empty);
            }
            catch
            {
            }
            return settings;
        }

        /// <summary>
        /// Writes the same element names that LoadFromXml reads, including the lowercase w in
        /// penwidthSpeedSteps; the two methods list them in a slightly different order.
        /// </summary>
        public override void SaveToXml(XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "OrbitId", this.Id);
            XmlHelper.AddElement(xmlOut, "penWidthCenterline", this.penWidthCenterline);
            XmlHelper.AddElement(xmlOut, "colorIndexCenterline", this.colorIndexCenterline);
            XmlHelper.AddElement(xmlOut, "penWidthKeyphasor", this.penWidthKeyphasor);
            XmlHelper.AddElement(xmlOut, "colorIndexKeyphasor", this.colorIndexKeyphasor);
            XmlHelper.AddElement(xmlOut, "showCenterline", this.bShowCenterline);
            XmlHelper.AddElement(xmlOut, "showKeyphasor", this.bShowKeyphasor);
    

            XmlHelper.AddElement(xmlOut, "enableSpeedSteps", this.bEnableSpeedSteps);
            XmlHelper.AddElement(xmlOut, "speedStepRPM", this.speedStepRPM);
            XmlHelper.AddElement(xmlOut, "speedStepDirection", (int)this.speedStepDirection);
            XmlHelper.AddElement(xmlOut, "showSpeedStepLabels", bShowSpeedStepLabels);
            XmlHelper.AddElement(xmlOut, "showSensors", bShowSensors);
            XmlHelper.AddElement(xmlOut, "colorIndexSpeedSteps" , colorIndexSpeedsteps);
            XmlHelper.AddElement(xmlOut, "penwidthSpeedSteps", penwidthSpeedsteps);
            XmlHelper.AddElement(xmlOut, "speedStepResetSignal", speedStepResetSignal);
        }

        /// <summary>
        /// A non-orbit or null argument gives false through the as-cast. speedStepRPM is compared
        /// exactly, so 50 and 50.0001 count as different.
        /// </summary>
        public override bool EqualsVisualSettings(SpecificSettings cs)
        {
            SpecificOrbitSettings c = cs as SpecificOrbitSettings;
            if (c == null)
                return false;
            
            if (this.penWidthCenterline != c.penWidthCenterline)
                return false;
            if (this.colorIndexCenterline != c.colorIndexCenterline)
                return false;
            if (this.penWidthKeyphasor != c.penWidthKeyphasor)
                return false;
            if (this.colorIndexKeyphasor != c.colorIndexKeyphasor)
                return false;
            if (this.bShowCenterline != c.bShowCenterline)
                return false;
            if (this.bShowKeyphasor != c.bShowKeyphasor)
                return false;
            if (this.bEnableSpeedSteps != c.bEnableSpeedSteps)
                return false;
            if (this.speedStepRPM != c.speedStepRPM)
                return false;
            if (this.speedStepDirection != c.speedStepDirection)
                return false;
            if (this.bShowSensors != c.bShowSensors)
                return false;
            if (this.bShowSpeedStepLabels != c.bShowSpeedStepLabels)
                return false;
            if (this.colorIndexSpeedsteps != c.colorIndexSpeedsteps)
                return false;
            if (this.penwidthSpeedsteps != c.penwidthSpeedsteps)
                return false;
            return true;
        }

        /// <summary>
        /// Only the reset signal is non-visual here; Id is checked by EqualsNotOverride instead.
        /// </summary>
        public override bool EqualsNonVisualSettings(SpecificSettings cs)
        {
            SpecificOrbitSettings c = cs as SpecificOrbitSettings;
            if (c == null)
                return false;
            
            if (c.speedStepResetSignal != this.speedStepResetSignal)
                return false;

            return true;
        }    
    }
    #endregion Orbit settings


    #region Circle settings
    /// <summary>
    /// The circle variant carries only the inherited Id.
    /// </summary>
    internal class SpecificCircleSettings : SpecificSettings
    {
        public SpecificCircleSettings()
      : base(OrbitView.ViewMode.Circle)
        {
        }

        public override SpecificSettings Clone()
        {
            return new SpecificCircleSettings()
            {
                Id = this.Id
            };
        }

        public override void SaveToXml(XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "CircleId", this.Id);
        }

        /// <summary>
        /// A failure while reading is swallowed, which leaves Id empty.
        /// </summary>
        public static SpecificCircleSettings LoadFromXml(XmlNode node)
        {
            SpecificCircleSettings settings = new SpecificCircleSettings();
            try
            {
                settings.Id = XmlHelper.LoadElementString(node, "CircleId", String.Empty);
            }
            catch (Exception)
            {
            }

            return settings;
        }

        /// <summary>
        /// It has no visual fields of its own, so any other circle variant matches.
        /// </summary>
        public override bool EqualsVisualSettings(SpecificSettings cs)
        {
            if (!(cs is SpecificCircleSettings))
                return false;
            
            return true;
        }

        public override bool EqualsNonVisualSettings(SpecificSettings cs)
        {
            SpecificCircleSettings c = cs as SpecificCircleSettings;
            if (c == null)
                return false;
            // Id is compared ordinally and case-sensitively, so two circle variants differ
            // whenever their CircleId text differs.
            if(c.Id != this.Id)
                return false;

            return true;
        }

        /// <summary>
        /// Nothing is stored in the registry: the only value, Id, lives in XML.
        /// </summary>
        public override void SaveToRegistry()
        {
        }

        public override void LoadFromRegistry()
        {
        }

    }
  #endregion Circle Settings

    #region SpeedStepPoint

    /// <summary>
    /// Plain holder of two orbit results, a fraction and a speed; nothing in this class derives one
    /// from another.
    /// </summary>
    internal class SpeedStepPoint
    {
        public cytaRio.Shared.Inspectra.InspectraOrbitResult LowerResult;
        public cytaRio.Shared.Inspectra.InspectraOrbitResult UpperResult;
        public double Fraction;
        public double Speed;

        public string Label
        {
            get
            {
                // The f3 format gives three decimals in the current culture, followed by a space
                // and the RPM resource text. For example, 1500 becomes "1500.000", or "1500,000"
                // under a culture that uses a comma.
                return Speed.ToString("f3") + " " + Properties.Resources.RPM;
            }
        }
    }
    #endregion SpeedStepPoint

}
