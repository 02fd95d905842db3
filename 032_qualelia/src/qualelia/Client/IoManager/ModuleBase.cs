using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using qualelia.Client.IoManager;
using qualelia.Controls;
using DevExpress.XtraTreeList;

using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    class FOXModuleControlBase : ModuleControlBase
    {
        public FOXModuleControlBase(ModuleBase module, FOXModuleBase foxModule) :
            base(module, foxModule)
        {
        }
        #region IModuleControl Members

        /// <summary>
        /// Replaces the base menu with the child-type submenu only. Components that are not
        /// IDaqController get no entries.
        /// </summary>
        public override void ContextMenuPopup(ContextMenuStrip menu)
        {
            IDaqController linkController = LorderelComponent as IDaqController;
            if (linkController != null)
            {
                ModuleType[] mTC = linkController.GetAllowedChildModuleTypes();
                AddNewModuleSubmenu(mTC, menu, true);
            }
        }
        #endregion
    }

    class DpmsInspectorGlobalModuleControl : ModuleControlBase
    {
        public DpmsInspectorGlobalModuleControl(ModuleBase module, DpmsInspectorModule inspectorModule) :
            base(module, inspectorModule)
        {
        }
        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            // Settings panels are cached under a string key, so all modules of this kind share one
            // instance. The key must stay unique per panel type, or another type's cast returns
            // null.
            Control control = ModuleControlCache.Controls["DpmsInspectorGlobalControl"] as Control;

            if (control == null)
            {
                control = new DpmsInspectorGlobalControl();
                ModuleControlCache.Controls["DpmsInspectorGlobalControl"] = control;
            }

            return control;
        }
        #endregion
    }

    class DpmsInspectorBusModuleControl : ModuleControlBase
    {
        public DpmsInspectorBusModuleControl(ModuleBase module, DpmsInspectorModule inspectorModule) :
            base(module, inspectorModule)
        {
        }
        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["DpmsInspectorBusControl"] as Control;

            if (control == null)
            {
                control = new DpmsInspectorBusControl();
                ModuleControlCache.Controls["DpmsInspectorBusControl"] = control;
            }

            return control;
        }
        #endregion
    }

    class DpmsInspectorSlaveModuleControl : ModuleControlBase
    {
        public bool IsActive;
        public int SlaveIndex;

        public DpmsInspectorSlaveModuleControl(ModuleBase module, DpmsInspectorModule inspectorModule) :
            base(module, inspectorModule)
        {
        }
        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["DpmsInspectorSlaveControl"] as Control;

            if (control == null)
            {
                control = new DpmsInspectorSlaveControl();
                ModuleControlCache.Controls["DpmsInspectorSlaveControl"] = control;
            }

            return control;
        }
        #endregion
    }

    class Fox32ControlIoModule : ControlIoModule
    {
        public Fox32ControlIoModule(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject, null)
        {
        }
        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["Fox32ModuleControl"] as Control;

            if (control == null)
            {
                control = new Fox32ModuleControl();
                ModuleControlCache.Controls["Fox32ModuleControl"] = control;
            }

            return control;
        }
        #endregion
    }

    class LinkControlIoModule : ObjectModuleControlBase
    {
        public LinkControlIoModule(ModuleBase module, FOXLinkModule linkModule) :
            base(module, linkModule)
        {
        }
        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["Fox32LinkControl"] as Control;

            if (control == null)
            {
                control = new Fox32LinkControl();
                ModuleControlCache.Controls["Fox32LinkControl"] = control;
            }

            return control;
        }

        /// <summary>
        /// A link is drawn as its component's container. The cast assumes the link's LorderelComponent
        /// is an IocBase.
        /// </summary>
        public override object DrawingObject
        {
            get
            {
                FOXLinkModule module = LorderelComponent as FOXLinkModule;
                if (module != null)
                    return ((IocBase)module.LorderelComponent).Container;
                return null;
            }
        }

        /// <summary>
        /// Offers only the child module types the link controller allows. No base entries are
        /// added.
        /// </summary>
        public override void ContextMenuPopup(ContextMenuStrip menu)
        {
            ContextMenuLORDEREL cmLORDEREL = ContextMenuLORDEREL.Instance;
            IDaqController linkController = LorderelComponent as IDaqController;
            if (linkController != null)
            {
                ModuleType[] mTC = linkController.GetAllowedChildModuleTypes();
                AddNewModuleSubmenu(mTC, menu, true);
            }
        }
        #endregion
    }


    class TriggerModuleControl : ControlIoModule
    {
        public TriggerModuleControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject, null)
        {
        }
        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["TriggerModuleControl"] as Control;

            if (control == null)
            {
                control = new TriggerModuleUserControl();
                ModuleControlCache.Controls["TriggerModuleControl"] = control;
            }

            return control;
        }
        #endregion
    }

    class PaduSitDeviceControl : ControlIoModule
    {
        public PaduSitDeviceControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject, null)
        {
        }
        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["PaduSitDeviceControl"] as Control;

            if (control == null)
            {
                control = new PaduSitDeviceUserControl();
                ModuleControlCache.Controls["PaduSitDeviceControl"] = control;
            }

            return control;
        }
        #endregion
    }

    class DAQSDeviceControl : ControlIoModule
    {
        public DAQSDeviceControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject, null)
        {
        }

        public override bool ContextMenuForBasicData
        {
            get { return false; }
        }
        #region IModuleControl Members

        /// <summary>
        /// Same panel class as the PaduSit device, but under its own key, so each of the two gets a
        /// separate instance.
        /// </summary>
        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["DAQSDeviceControl"] as Control;

            if (control == null)
            {
                control = new PaduSitDeviceUserControl();
                ModuleControlCache.Controls["DAQSDeviceControl"] = control;
            }

            return control;
        }
        #endregion
        /// <summary>
        /// A read-only controller gets an empty menu. Otherwise the entries are: child types, a new
        /// DAQ module entry for containers only, and the convert entry only while the configuration
        /// is not yet 64-bit.
        /// </summary>
        public override void ContextMenuPopup(ContextMenuStrip menu)
        {
            if (m_moduleController.IsReadOnly)
                return;

            ContextMenuLORDEREL cmLORDEREL = ContextMenuLORDEREL.Instance;
            IDaqController daqController = ConfigurationObject as IDaqController;
            if (daqController != null)
            {
                ModuleType[] allowedTypes = daqController.GetAllowedChildModuleTypes();
                AddNewModuleSubmenu(allowedTypes, menu, true);
            }
            IocBase module = LorderelComponent as IocBase;
            // Without an IocBase the child-type submenu is all that is shown.
            if (module == null)
                return;
            if (module.Kind == IocKind.Container)
            {
                menu.Items.Add(cmLORDEREL.NewDaqModuleMenu);
            }
            if (!module.IsConfig64)
                menu.Items.Add(cmLORDEREL.ConvertConfigMenu);
        }
    }

    class DAQSModuleControlBase : ControlIoModule
    {
        public DAQSModuleControlBase(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject, null)
        {
        }

        public override bool ContextMenuForBasicData
        {
            get
            {
                return false;
            }
        }
        #region IModuleControl Members
        /// <summary>
        /// The base menu is built first, then the convert and grip entries are taken out of it.
        /// </summary>
        public override void ContextMenuPopup(ContextMenuStrip menu)
        {
            base.ContextMenuPopup(menu);
            menu.Items.Remove(ContextMenuLORDEREL.Instance.ConvertConfigMenu);
            menu.Items.Remove(ContextMenuLORDEREL.Instance.NewGripSubMenu);
        }
        #endregion
    }

    class EthercatModuleControl : ControlIoModule
    {
        public EthercatModuleControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject, null)
        {
        }
        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["EtherCATModuleControl"] as Control;

            if (control == null)
            {
                control = new EtherCATModuleUserControl();
                ModuleControlCache.Controls["EtherCATModuleControl"] = control;
            }

            return control;
        }
        #endregion
    }

    class PaduSitEmptySlotControlBase : ObjectModuleControlBase
    {
        public PaduSitEmptySlotControlBase(ModuleBase module, EmptySlotModule emptySlot) :
            base(module, emptySlot)
        {
        }

        #region IModuleControl Members

        /// <summary>
        /// The slot is drawn through its driver object. Null when the component is not an
        /// EmptySlotModule.
        /// </summary>
        public override object DrawingObject
        {
            get
            {
                EmptySlotModule emptySlot = LorderelComponent as EmptySlotModule;
                if (emptySlot != null)
                    return emptySlot.DriverObject;
                return null;
            }
        }

        /// <summary>
        /// Empty slots have no settings, so a plain empty Control is cached and shown as a blank
        /// panel.
        /// </summary>
        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["PaduSitEmptySlotControl"] as Control;

            if (control == null)
            {
                control = new Control();
                ModuleControlCache.Controls["PaduSitEmptySlotControl"] = control;
            }

            return control;
        }

        /// <summary>
        /// Only a read-only rack suppresses the menu. A drawing object that is not an IocRack does
        /// not block it.
        /// </summary>
        public override void ContextMenuPopup(ContextMenuStrip menu)
        {
            IocRack container = DrawingObject as IocRack;
            if (container != null)
                if (container.IsReadOnly)
                    return;

            ContextMenuLORDEREL cmLORDEREL = ContextMenuLORDEREL.Instance;
            IDaqController ownerController = LorderelComponent as IDaqController;
            if (ownerController != null)
            {
                ModuleType[] mTC = ownerController.GetAllowedChildModuleTypes();
                AddNewModuleSubmenu(mTC, menu, true);
            }
        }
        #endregion
    }

    class CanDeviceControl : ControlIoModule
    {
        public CanDeviceControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject, null)
        {
        }
        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["CanDeviceControl"] as Control;

            if (control == null)
            {
                control = new CanDeviceUserControl();
                ModuleControlCache.Controls["CanDeviceControl"] = control;
            }

            return control;
        }
        #endregion
    }

    class CanModuleControl : ControlIoModule
    {
        public CanModuleControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject, null)
        {
        }
        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["CanModuleControl"] as Control;

            if (control == null)
            {
                control = new CanModuleUserControl();
                ModuleControlCache.Controls["CanModuleControl"] = control;
            }

            return control;
        }
        #endregion
    }

    class PaduSitSubModuleControlBase : ControlIoModule
    {
        public PaduSitSubModuleControlBase(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject, null)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["PaduSitSubModuleControl"] as Control;

            if (control == null)
            {
                control = new PaduSitSubModuleControl();
                ModuleControlCache.Controls["PaduSitSubModuleControl"] = control;
            }

            return control;
        }

        /// <summary>
        /// Every PaduSit submodule menu starts without NewGripSubMenu. Subclasses that need it add
        /// it again after calling this.
        /// </summary>
        public override void ContextMenuPopup(ContextMenuStrip menu)
        {
            base.ContextMenuPopup(menu);
            menu.Items.Remove(ContextMenuLORDEREL.Instance.NewGripSubMenu);
        }
        #endregion
    }

    class PaduSitCPUSubModuleControlBase : PaduSitSubModuleControlBase
    {
        public PaduSitCPUSubModuleControlBase(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["PaduSitCPUSubModuleControl"] as Control;

            if (control == null)
            {
                // The constructor argument is false here and true for the PQU CPU panel. The two
                // use separate cache keys so they never share one instance.
                control = new PaduSitCPUSubModuleControl(false);
                ModuleControlCache.Controls["PaduSitCPUSubModuleControl"] = control;
            }

            // The FDA generators are set up only for a CPU_FDA module. The cast assumes
            // LorderelComponent is an IocBase.
            if ((LorderelComponent as IocBase).Type == ModuleType.CPU_FDA)
                InspectraModuleControlBase.EnableFDA();

            return control;
        }

        /// <summary>
        /// Removing an item that is not in the collection does nothing, so this is correct whether
        /// or not the base added it.
        /// </summary>
        public override void ContextMenuPopup(ContextMenuStrip menu)
        {
            base.ContextMenuPopup(menu);
            menu.Items.Remove(ContextMenuLORDEREL.Instance.ConvertConfigMenu);
            menu.Items.Remove(ContextMenuLORDEREL.Instance.NewGripSubMenu);
        }
        #endregion
    }

    class PaduSitSubModuleWithFreqControlBase : PaduSitSubModuleControlBase
    {
        public PaduSitSubModuleWithFreqControlBase(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["PaduSitSubModuleWithFreqControl"] as Control;

            if (control == null)
            {
                control = new PaduSitSubModuleWithFreqControl();
                ModuleControlCache.Controls["PaduSitSubModuleWithFreqControl"] = control;
            }

            return control;
        }
        #endregion
    }

    class PaduSitSubModuleWithResetControlBase : PaduSitSubModuleControlBase
    {
        public PaduSitSubModuleWithResetControlBase(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["PaduSitSubModuleWithResetControl"] as Control;

            if (control == null)
            {
                control = new PaduSitSubModuleWithResetControl();
                ModuleControlCache.Controls["PaduSitSubModuleWithResetControl"] = control;
            }

            return control;
        }
        #endregion
    }


    class PaduSitSoftModuleControl : PaduSitSubModuleControlBase
    {
        public PaduSitSoftModuleControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["PaduSitSoftModuleControl"] as Control;

            if (control == null)
            {
                control = new PaduSitSoftModuleUserControl();
                ModuleControlCache.Controls["PaduSitSoftModuleControl"] = control;
            }

            return control;
        }
        #endregion
    }

    class PQUDeviceControl : ControlIoModule
    {
        public PQUDeviceControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject, null)
        {
        }
        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["PQUDeviceControl"] as Control;

            if (control == null)
            {
                control = new PQUDeviceUserControl();
                ModuleControlCache.Controls["PQUDeviceControl"] = control;
            }

            // Creating this panel always sets up the FDA generators.
            InspectraModuleControlBase.EnableFDA(); // always enabled.

            return control;
        }
        #endregion
    }

    class PQUMainSubModuleControlBase : PaduSitSubModuleControlBase
    {
        public PQUMainSubModuleControlBase(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject)
        {
        }

        public override bool ContextMenuForBasicData
        {
            get
            {
                return false;
            }
        }
        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["PQUMainSubModuleControl"] as Control;

            if (control == null)
            {
                control = new PQUMainSubModuleControl();
                ModuleControlCache.Controls["PQUMainSubModuleControl"] = control;
            }

            InspectraModuleControlBase.EnableFDA(); // always enabled.

            // The PQU data generator is created once and then kept for all later panels.
            if (PQUDataGeneratorComponent.Instance == null)
                PQUDataGeneratorComponent.Instance = new PQUDataGenerator();
            return control;
        }

        /// <summary>
        /// Works only on the cached panel. If no PQU main panel has been created yet, nothing
        /// happens.
        /// </summary>
        public void ResetHeaderDescriptions()
        {
            PQUMainSubModuleControl c = ModuleControlCache.Controls["PQUMainSubModuleControl"] as PQUMainSubModuleControl;
            if (c != null)
                c.ResetHeaderDescriptions();
        }
        /// <summary>
        /// The base removes NewGripSubMenu, and this adds it back at the end, followed by the
        /// reset-headers entry.
        /// </summary>
        public override void ContextMenuPopup(ContextMenuStrip menu)
        {
            base.ContextMenuPopup(menu);
            menu.Items.Add(ContextMenuLORDEREL.Instance.NewGripSubMenu);
            menu.Items.Add(ContextMenuLORDEREL.Instance.ResetHeaderDescriptionsMenu);
        }

        /// <summary>
        /// Filters the base result for the device type. A null input returns null without calling
        /// the base.
        /// </summary>
        protected override ModuleType[] ChildModuleTypesFromXML(ModuleType[] mTC)
        {
            if (mTC == null)
                return null;
            List<ModuleType> mTC_list = new List<ModuleType>(base.ChildModuleTypesFromXML(mTC));
            // The controller is cast through object so the as-test compiles whatever its static
            // type. A non-PQU controller leaves the list as the base returned it.
            PQUModule module = (object)m_moduleController as PQUModule;
            // For a PQUNoOrbit device the OrbitModule type is dropped from the offered child
            // types. List.Remove drops only the first occurrence, so a list such as [A,
            // OrbitModule, B, OrbitModule] becomes [A, B, OrbitModule].
            if (module != null && module.GetDeviceType() == PQUModule.PQUDeviceType.PQUNoOrbit)
                if (mTC_list.Contains(ModuleType.OrbitModule))  // remove OrbitModule if NoOrbit
                    mTC_list.Remove(ModuleType.OrbitModule);
            return mTC_list.ToArray();
        }
        #endregion
    }

    class PQUSpectrumSubModuleControlBase : PaduSitSubModuleControlBase
    {
        public PQUSpectrumSubModuleControlBase(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["PQUSpectrumSubModuleControl"] as Control;

            if (control == null)
            {
                control = new PQUSpectrumSubModuleControl();
                ModuleControlCache.Controls["PQUSpectrumSubModuleControl"] = control;
            }

            InspectraModuleControlBase.EnableFDA(); // always enabled.

            return control;
        }
        /// <summary>
        /// The base removes NewGripSubMenu. It is added back here, so it ends up last in the menu.
        /// </summary>
        public override void ContextMenuPopup(ContextMenuStrip menu)
        {
            base.ContextMenuPopup(menu);

            menu.Items.Add(ContextMenuLORDEREL.Instance.NewGripSubMenu);

        }
        #endregion
    }

    class PQUFlickerSubModuleControlBase : PaduSitSubModuleControlBase
    {
        public PQUFlickerSubModuleControlBase(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["PQUFlickerSubModuleControl"] as Control;

            if (control == null)
            {
                control = new PQUFlickerSubModuleControl();
                ModuleControlCache.Controls["PQUFlickerSubModuleControl"] = control;
            }

            return control;
        }

        /// <summary>
        /// The base removes NewGripSubMenu. It is added back here, so it ends up last in the menu.
        /// </summary>
        public override void ContextMenuPopup(ContextMenuStrip menu)
        {
            base.ContextMenuPopup(menu);
            menu.Items.Add(ContextMenuLORDEREL.Instance.NewGripSubMenu);
        }
        #endregion
    }

    class PQUAggregationSubModuleControlBase : PaduSitSubModuleControlBase
    {
        public PQUAggregationSubModuleControlBase(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["PQUAggregationSubModuleControl"] as Control;

            if (control == null)
            {
                control = new PQUAggregationSubModuleControl();
                ModuleControlCache.Controls["PQUAggregationSubModuleControl"] = control;
            }

            InspectraModuleControlBase.EnableFDA(); // always enabled.

            return control;
        }

        /// <summary>
        /// Long-mode conditions get the reset-headers entry and short mode gets NewGripSubMenu,
        /// never both. A controller that is not a PQArt_Condition gets neither.
        /// </summary>
        public override void ContextMenuPopup(ContextMenuStrip menu)
        {
            base.ContextMenuPopup(menu);
            PQArt_Condition cond = (object)m_moduleController as PQArt_Condition;
            if (cond != null)
            {
                if (!cond.IsLongMode)
                    menu.Items.Add(ContextMenuLORDEREL.Instance.NewGripSubMenu);
                else
                    menu.Items.Add(ContextMenuLORDEREL.Instance.ResetHeaderDescriptionsMenu);
            }
        }
        #endregion
    }

    /// <summary>
    /// Inherits the aggregation menu rules, including the long-mode choice, and only swaps the
    /// panel.
    /// </summary>
    class PQUDebugSubModuleControlBase : PQUAggregationSubModuleControlBase
    {
        public PQUDebugSubModuleControlBase(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["PQUDebugSubModuleControl"] as Control;

            if (control == null)
            {
                control = new PQUDebugSubModuleControl();
                ModuleControlCache.Controls["PQUDebugSubModuleControl"] = control;
            }

            return control;
        }
        #endregion
    }

    class PQUSubModuleControlBase : PaduSitSubModuleControlBase
    {
        public PQUSubModuleControlBase(ModuleBase module, IocBase lorderelObject ) :
            base(module, lorderelObject)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["PQUSubModuleControl"] as Control;

            if (control == null)
            {
                control = new PQUSubModuleControl();
                ModuleControlCache.Controls["PQUSubModuleControl"] = control;
            }

            InspectraModuleControlBase.EnableFDA(); // always enabled.

            return control;
        }

        /// <summary>
        /// The base removes NewGripSubMenu. It is added back here, so it ends up last in the menu.
        /// </summary>
        public override void ContextMenuPopup(ContextMenuStrip menu)
        {
            base.ContextMenuPopup(menu);
            menu.Items.Add(ContextMenuLORDEREL.Instance.NewGripSubMenu);
        }
        #endregion
    }

    class PQUCPUSubModuleControlBase : PaduSitCPUSubModuleControlBase
    {
        public PQUCPUSubModuleControlBase(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject)
        {
        }

        public override bool ContextMenuForBasicData
        {
            get
            {
                return false;
            }
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["PQUCPUSubModuleControl"] as Control;

            if (control == null)
            {
                // Same panel type as the plain CPU submodule panel, but with true. It is cached
                // under its own key so it does not collide with the false instance.
                control = new PaduSitCPUSubModuleControl(true);
                ModuleControlCache.Controls["PQUCPUSubModuleControl"] = control;
            }

            InspectraModuleControlBase.EnableFDA(); // always enabled.

            return control;
        }
        #endregion
    }

    class DDCSSubModuleControl : ControlIoModule
    {
        public DDCSSubModuleControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject, null)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["DDCSSubModuleControl"] as Control;

            if (control == null)
            {
                control = new DDCSSubModuleUserControl();
                ModuleControlCache.Controls["DDCSSubModuleControl"] = control;
            }

            return control;
        }
        #endregion
    }

    class CompactModuleControl : ControlIoModule
    {
        protected IocBase m_container = null;

        public CompactModuleControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject, null)
        {
            // Precondition: the module's container must be an IocCompactBase that is also an
            // IocContainer with at least one controller, and that controller must have at least
            // one link. Otherwise the constructor throws.
            IocCompactBase iccb = lorderelObject.Container as IocCompactBase;
            m_container = ((IocContainer)iccb).Controllers[0].Links[0];
        }

        /// <summary>
        /// Edits on this control address the first link of the first controller, not the module
        /// itself.
        /// </summary>
        public override object ConfigurationObject
        {
            get { return m_container; }
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["CompactModuleControl"] as Control;

            if (control == null)
            {
                control = new CompactModuleUserControl();
                ModuleControlCache.Controls["CompactModuleControl"] = control;
            }

            return control;
        }
        #endregion
    }

    class SiLinkModuleControl : CompactModuleControl
    {
        public SiLinkModuleControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["SiLinkModuleControl"] as Control;

            if (control == null)
            {
                control = new SiLinkModuleUserControl();
                ModuleControlCache.Controls["SiLinkModuleControl"] = control;
            }

            return control;
        }

        /// <summary>
        /// Adds a clear-diagnostics entry near the top of the base menu, but only once the settings
        /// panel has been created and cached and exposes that entry.
        /// </summary>
        public override void ContextMenuPopup(ContextMenuStrip menu)
        {
            base.ContextMenuPopup(menu);
            // Insert(1, ...) needs at least one existing item. On an empty menu it would throw,
            // and an empty menu also means the base chose to show nothing.
            if (menu.Items.Count == 0)
                return;
            // This lookup uses the same cache key as CreateDerivedControl. If the two keys differ,
            // smc is always null and the entry never appears.
            SiLinkModuleUserControl smc = ModuleControlCache.Controls["SiLinkModuleControl"] as SiLinkModuleUserControl;
            if (smc != null && smc.ClearDiagMenu != null)
            {
                // Both inserts use index 1, so the later one pushes the separator down. The result
                // is: first base item, clear-diagnostics entry, separator, then the remaining base
                // items.
                menu.Items.Insert(1, new ToolStripSeparator());
                menu.Items.Insert(1, smc.ClearDiagMenu);
            }
        }
        #endregion
    }

    class SiLinkSubModuleControl : ControlIoModule
    {

        public SiLinkSubModuleControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject, null)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["SiLinkSubModuleControl"] as Control;

            if (control == null)
            {
                control = new SiLinkSubModuleUserControl();
                ModuleControlCache.Controls["SiLinkSubModuleControl"] = control;
            }

            return control;
        }

       
        #endregion
    }

    class EEpacModuleControl : CompactModuleControl
    {
        public EEpacModuleControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["EthercatDeviceControl"] as Control;

            if (control == null)
            {
                control = new EthercatDeviceControl();
                ModuleControlCache.Controls["EthercatDeviceControl"] = control;
            }

            return control;
        }
        #endregion
    }

    class EthercatDiagModuleControl : ControlIoModule
    {
        public EthercatDiagModuleControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject, null)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["EtherCATDiagModuleControl"] as Control;

            if (control == null)
            {
                control = new EtherCATDiagUserControl();
                ModuleControlCache.Controls["EtherCATDiagModuleControl"] = control;
            }

            return control;
        }
        #endregion
    }

    class ModbusModuleControl : ControlIoModule
    {
        public ModbusModuleControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject, null)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["ModbusMasterModuleControl"] as Control;

            if (control == null)
            {
                control = new ModbusSubModuleControl();
                ModuleControlCache.Controls["ModbusMasterModuleControl"] = control;
            }

            return control;
        }
        #endregion
    }

    class WagoFlexModuleControl : ControlIoModule
    {
        public WagoFlexModuleControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject, null)
        {
        }

        /// <summary>
        /// The first controller of the compact container as an EtherCAT link, or null when it is
        /// another kind.
        /// </summary>
        public EtherCATLink Flex_EcatController
        {
            get { return ((IocContainer)((LorderelComponent as IocBase).Container as IocCompactBase)).Controllers[0] as EtherCATLink; }
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["WagoFlexModuleControl"] as Control;

            if (control == null)
            {
                control = new WagoFlexModuleControlUserControl();
                ModuleControlCache.Controls["WagoFlexModuleControl"] = control;
            }

            return control;
        }


        /// <summary>
        /// Builds the menu in a fixed order: clear-diagnostics entry, device option entries, a
        /// separator, then the base entries. A read-only controller gets no entries at all.
        /// </summary>
        public override void ContextMenuPopup(ContextMenuStrip menu)
        {
            if (m_moduleController.IsReadOnly)
                return;

            WagoFlexModuleControlUserControl c = ModuleControlCache.Controls["WagoFlexModuleControl"] as WagoFlexModuleControlUserControl;
            if (c != null && c.ClearDiagMenu != null)
                menu.Items.Add(c.ClearDiagMenu);
            // Without an EtherCAT controller as first controller, the menu ends after the
            // clear-diagnostics entry, and no base entries are added.
            EtherCATLink ecat = Flex_EcatController;
            if (ecat == null)
                return;
            // The flag is true only when Shift is the sole modifier held. Shift together with Ctrl
            // or Alt gives false.
            OptionsMenuHelper.SetOptionsClick(menu, ecat.GetWagoFlexXMLOptions(Control.ModifierKeys == Keys.Shift), false);
            // The separator is added only when something precedes it, so the menu never starts
            // with a separator.
            if (menu.Items.Count > 0)
                menu.Items.Add(new ToolStripSeparator());
            // The base entries come last, after the separator.
            base.ContextMenuPopup(menu);
        }
        #endregion
    }

#if COPY // copy of 032_qualelia/src/qualelia/Client/IoManager/SMFlexModuleControl.cs
    class SMFlexModuleControl : ControlIoModule
    {
        public SMFlexModuleControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject, null)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["SMFlexModuleControl"] as Control;

            if (control == null)
            {
                control = new SMFlexModuleUserControl();
                ModuleControlCache.Controls["SMFlexModuleControl"] = control;
            }

            return control;
        }
        #endregion
    }
#endif

    class GroupModuleControl : GroupModuleControlBase
    {
        public GroupModuleControl(ModuleBase module, IocGroup group) :
            base(module, group, false)
        {
        }

        /// <summary>
        /// Inserting at index 0 puts the group settings entry at the top of the menu.
        /// </summary>
        protected override void AddCustomMenuItems(ContextMenuStrip menu)
        {
            ToolStripMenuItem settingsMenu = ContextMenuLORDEREL.Instance.GroupSettingsMenu;
            if (settingsMenu != null)
                menu.Items.Insert(0, settingsMenu);
        }
    }

    class InspectraModuleControlBase : ControlIoModule
    {
        public InspectraModuleControlBase(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject, null)
        {
        }

        /// <summary>
        /// Export and import entries are appended after the base entries. Each appears only when
        /// the driver has a handler for this container and that handler allows the action.
        /// </summary>
        protected override void AddCustomMenuItems(ContextMenuStrip menu)
        {
            base.AddCustomMenuItems(menu);
            IocBase module = LorderelComponent as IocBase;
            InspectraContainer container = module.Container as InspectraContainer;
            if (module == null || module.ParentDevice == null || container == null)
                return;
            InspectraDriver driver = module.ParentDevice.Driver as InspectraDriver;
            if (driver == null)
                return;
            IInspectraModuleHandler handler = driver.ModuleHandlers.Find(container);
            if (handler != null)
            {
                if (handler.CanExport(container))
                {
                    ToolStripMenuItem exportMenu = ContextMenuLORDEREL.Instance.ExportModuleMenu;
                    if (exportMenu != null)
                        menu.Items.Add(exportMenu);
                }
                if (handler.CanImport(container))
                {
                    ToolStripMenuItem importMenu = ContextMenuLORDEREL.Instance.ImportModuleMenu;
                    if (importMenu != null)
                        menu.Items.Add(importMenu);
                }
            }
        }

        /// <summary>
        /// Fills each generator slot that is still null. Slots that are already set are never
        /// replaced, so repeated calls from every panel creation are harmless.
        /// </summary>
        public static void EnableFDA()
        {
            if (ExpertDataGeneratorComponent.Instance == null)
                ExpertDataGeneratorComponent.Instance = new DefaultDataGenerator();
            if (OrbitDataGeneratorComponent.Instance == null)
                OrbitDataGeneratorComponent.Instance = new DefaultDataGenerator();
            if (StatisticsDataGeneratorComponent.Instance == null)
                StatisticsDataGeneratorComponent.Instance = new DefaultDataGenerator();
            if (ComputationDataGeneratorComponent.Instance == null)
                ComputationDataGeneratorComponent.Instance = new ComputationDataGenerator();
            if (FanDataGeneratorComponent.Instance == null)
                FanDataGeneratorComponent.Instance = new DefaultDataGenerator();
            if (CycleDataGeneratorComponent.Instance == null)
                CycleDataGeneratorComponent.Instance = new CycleDataGenerator();
        }
    }

    class InspectraSERModuleControl : InspectraModuleControlBase
    {
        public InspectraSERModuleControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["InspectraExpertModuleControl"] as Control;

            if (control == null)
            {
                control = new InspectraExpertModuleControl();
                ModuleControlCache.Controls["InspectraExpertModuleControl"] = control;
            }

            // The panel needs the FDA generators, so they are ensured each time it is requested,
            // even when it comes from the cache.
            InspectraModuleControlBase.EnableFDA();

            return control;
        }
        #endregion
    }

    class InspectraORBModuleControl : InspectraModuleControlBase
    {
        public InspectraORBModuleControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["InspectraOrbitModuleControl"] as Control;

            if (control == null)
            {
                control = new InspectraOrbitModuleControl();
                ModuleControlCache.Controls["InspectraOrbitModuleControl"] = control;
            }

            InspectraModuleControlBase.EnableFDA();

            return control;
        }
        #endregion
    }

    class InspectraUCMModuleControl : InspectraModuleControlBase
    {
        public InspectraUCMModuleControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["UniversalCMModuleControl"] as Control;

            if (control == null)
            {
                control = new UniversalCMModuleControl();
                ModuleControlCache.Controls["UniversalCMModuleControl"] = control;
            }

            InspectraModuleControlBase.EnableFDA();

            return control;
        }
        #endregion
    }    

    class InspectraSTMModuleControl : InspectraModuleControlBase
    {
        public InspectraSTMModuleControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["Statistics1"] as Control;

            if (control == null)
            {
                control = new InspectraStatisticsControl();
                ModuleControlCache.Controls["Statistics1"] = control;
            }

            InspectraModuleControlBase.EnableFDA();
            return control;
        }
        #endregion
    }

    class InspectraFANModuleControl : InspectraModuleControlBase
    {
        public InspectraFANModuleControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["InspectraFanModuleControl"] as Control;

            if (control == null)
            {
                control = new InspectraFanModuleControl();
                ModuleControlCache.Controls["InspectraFanModuleControl"] = control;
            }

            InspectraModuleControlBase.EnableFDA();

            return control;
        }
        #endregion
    }

    class InspectraMCARModuleControl : InspectraModuleControlBase
    {
        public InspectraMCARModuleControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["InspectraMCARBarsControl"] as Control;

            if (control == null)
            {
                control = new InspectraMCARBarsControl();
                ModuleControlCache.Controls["InspectraMCARBarsControl"] = control;
            }

            InspectraModuleControlBase.EnableFDA();

            return control;
        }
        #endregion
    }

    class InspectraTCHModuleControl : InspectraModuleControlBase
    {
        public InspectraTCHModuleControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["InspectraTeachControl"] as Control;

            if (control == null)
            {
                control = new InspectraTeachControl();
                ModuleControlCache.Controls["InspectraTeachControl"] = control;
            }

            InspectraModuleControlBase.EnableFDA();

            return control;
        }
        #endregion
    }

    /// <summary>
    /// Derives from ControlIoModule, not the Inspectra base, so it gets no export or import entries
    /// and sets up no FDA generators.
    /// </summary>
    class InspectraDBGModuleControl : ControlIoModule
    {
        public InspectraDBGModuleControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject, null)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["InspectraDebugModuleControl"] as Control;

            if (control == null)
            {
                control = new InspectraDebugModuleControl();
                ModuleControlCache.Controls["InspectraDebugModuleControl"] = control;
            }

            return control;
        }
        #endregion
    }

    class InspectraPCDModuleControl : InspectraModuleControlBase
    {
        public InspectraPCDModuleControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["InspectraProcessConditionControl"] as Control;

            if (control == null)
            {
                control = new InspectraProcessConditionControl();
                ModuleControlCache.Controls["InspectraProcessConditionControl"] = control;
            }

            InspectraModuleControlBase.EnableFDA();

            return control;
        }
        #endregion
    }

    class InspectraCMPModuleControl : InspectraModuleControlBase
    {
        public InspectraCMPModuleControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["InspectraComputationModuleControl"] as Control;

            if (control == null)
            {
                control = new InspectraComputationModuleControl();
                ModuleControlCache.Controls["InspectraComputationModuleControl"] = control;
            }

            InspectraModuleControlBase.EnableFDA();

            return control;
        }
        #endregion
    }

    class InspectraCEXModuleControl : InspectraModuleControlBase
    {
        public InspectraCEXModuleControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["InspectraCycleExpertControl"] as Control;

            if (control == null)
            {
                control = new InspectraCycleExpertControl();
                ModuleControlCache.Controls["InspectraCycleExpertControl"] = control;
            }

            InspectraModuleControlBase.EnableFDA();

            return control;
        }
        #endregion
    }

    class InspectraCAIModuleControl : InspectraModuleControlBase
    {
        public InspectraCAIModuleControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["InspectraCycleAIControl"] as Control;

            if (control == null)
            {
                control = new InspectraCycleAIControl();
                ModuleControlCache.Controls["InspectraCycleAIControl"] = control;
            }

            InspectraModuleControlBase.EnableFDA();

            return control;
        }
        #endregion
    }

    class InspectraTCAModuleControl : InspectraModuleControlBase
    {
        public InspectraTCAModuleControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["InspectraCycleTeachControl"] as Control;

            if (control == null)
            {
                control = new InspectraCycleTeachControl();
                ModuleControlCache.Controls["InspectraCycleTeachControl"] = control;
            }

            InspectraModuleControlBase.EnableFDA();

            return control;
        }
        #endregion
    }

    class GenericFlexModuleControl : ControlIoModule
    {
        public GenericFlexModuleControl(ModuleBase module, IocBase lorderelObject) :
            base(module, lorderelObject, null)
        {
        }

        #region IModuleControl Members

        public override System.Windows.Forms.Control CreateDerivedControl()
        {
            Control control = ModuleControlCache.Controls["FlexGenericModuleControl"] as Control;

            if (control == null)
            {
                control = new FlexGenericModuleControl();
                ModuleControlCache.Controls["FlexGenericModuleControl"] = control;
            }

            return control;
        }

        #endregion
    }
}
