using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.View;
using qualelia.View.FFT.Dialogs;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Slave manager that shows the configuration parameter table and prints it.
    /// </summary>
    public class ConfigDisplayManager : SlaveManagerBase, IDisposable
    {
        ConfigDisplayControlWrapper control;
        ConfigDisplaySettings configDisplaySettings;

        /// <summary>
        /// constructors
        /// </summary>

        public ConfigDisplayManager(FFTView view, AllSlavesManager allSlavesManager, bool plrHost)
            :base(view, allSlavesManager, plrHost)
        {
            // General settings are built here explicitly before the control is created, so
            // SetVisible can cast them.
            generalSettings = ConstructGeneralSettings();
            configDisplaySettings = new ConfigDisplaySettings(view.Mode);

            // The wrapper has to be made on the GUI thread and is added to the manager's control
            // list right away.
            this.control = new ConfigDisplayControlWrapper(this.GetPrintControl(), this);
            GetControls().Add(control);
        }


        public void SetVisible(bool value)
        {
            ((ConfigDisplayGeneralSettings)generalSettings).SetVisible(value);
        }


        public ConfigDisplaySettings ConfigDisplaysettings {
            get {
                return configDisplaySettings;
            }
        }


        // because of ILocalization interface, ow interface PropertyGroupInfo
        public override string GetSlaveDescription()
        {
            return Properties.Resources.ConfigDisplaySlave;
        }

        public override bool IsVisible()
        {
            return control != null && control.Visible;
        }

        public override void VisualizeSubControls()
        {
            if (this.control != null)
                this.control.Visible = true;
        }

        public override void PrepareBeforeShowing()
        {
          
        }


        public override void Reset()
        {
       
        }

        public override void HandleMouseWheel(int delta)
        {
          
        }

        // SETTINGS
        public override void PerformActions(SettingsActions actions)
        {
            base.PerformActions(actions);

            if (actions.layout || actions.FullLayoutMainAndSlaves)
                this.DoInternalLayout();

            if (actions.clearAllData)
            {
                this.control.ConfigDisplayTableControl.UpdateDataSourceAndColumns(); 
            }
        }

        /// <summary>
        /// gets rectangle for 
        /// </summary>
        public Rectangle TableBounds
        {
            get
            {
                // Printing uses printBounds, otherwise the screen bounds are used; the gripper
                // width is cut off on the left.
                Rectangle grrect = allSlavesManager.Printing ? printBounds : bounds;
                int x = GripperBounds.Width;
                grrect.X += x;
                grrect.Width -= x;              
                // Moved down 2 px, but the height is not reduced, so the bottom extends 2 px
                // beyond the source bounds.
                return new Rectangle(new Point(grrect.Left, grrect.Top + 2),
                                        new Size(grrect.Width, grrect.Height));
            }
        }

        public override void DoLayout(HashSet<IGraphManager> iManagersAlsoHavingNewLayout)
        {
            base.DoLayout(iManagersAlsoHavingNewLayout);

            // localLayout
            this.DoInternalLayout();
        }

        protected override void OnBoundsChanged(Rectangle oldValue, Rectangle newValue)
        {
            base.OnBoundsChanged(oldValue, newValue);

            // localLayout
            this.DoInternalLayout();
        }

        /// <summary>
        /// sets controls into right part of a layout
        /// </summary>
        private void DoInternalLayout()
        {
            // set printpositions and -size
            if (this.control.Bounds != TableBounds)
            {
                // Hides during the resize so the control is not repainted at intermediate sizes,
                // then restores its visibility.
                bool visible = IsVisible();
                if (visible)
                    this.control.Visible = false;
                    
                control.Bounds = TableBounds;
                
                if (visible)
                    this.control.Visible = true;
            }   
        }

        public override void AddAllControlsToAllSlavesControl()
        {
            base.AddAllControlsToAllSlavesControl();
            if (!allSlavesManager.AllSlavesControl.Controls.Contains(control))
                allSlavesManager.AllSlavesControl.Controls.Add(control); 
        }

        public override void RemoveAllControlsFromAllSlavesControl()
        {
            base.RemoveAllControlsFromAllSlavesControl();
            if (allSlavesManager.AllSlavesControl.Controls.Contains(control))
                allSlavesManager.AllSlavesControl.Controls.Remove(control);
        }

        /// <summary>
        /// gives command to all inner elements to paint itself
        /// </summary>
        public override void Invalidate()
        {
            base.Invalidate();

            if (this.control != null)
                this.control.Invalidate();
        }



        /// <summary>
        /// xml saving/loading
        /// </summary>

        protected override void LoadXmlSettingsHelp(XmlNode slaveNode, SlaveManagerSettingsBase s, Type managerType)
        {
            base.LoadXmlSettingsHelp(slaveNode, s, managerType);
            SlaveConfigDisplayManagerSettings dels = s as SlaveConfigDisplayManagerSettings;
            if (dels != null)
            {
                // Reads from the slave node itself; ConfigDisplaySettings then looks for its own
                // Elements child.
                dels.configDisplaySettings.LoadFromXml(slaveNode);
            }
        }



        // this is the normal xml saving for a plugin
        public override void SaveToXmlHelp(XmlTextWriter xmlOut)
        {
            base.SaveToXmlHelp(xmlOut);
            configDisplaySettings.SaveToXml(xmlOut);
        }

        public static bool HasLoadConfigDisplayManagers(XmlNode node)
        {
            return (node["ConfigDisplayManager"] != null);
          
        }

        public void LoadConfigDisplayManagersFromXml(XmlNode node)
        {
            XmlNode tableNode = node["ConfigDisplayManager"];
            if (tableNode != null)
            {
                LoadFromXml(tableNode);
            }
       
        }

        /// <summary>
        /// constructs and applys settings
        /// </summary>

        protected override SlaveManagerSettingsBase ConstructManagerSettings()
        {
            return new SlaveConfigDisplayManagerSettings();
        }

        protected override SlaveGeneralSettings ConstructGeneralSettings()
        {
            return new ConfigDisplayGeneralSettings(this.view.Mode);
        }

        // EVERYTHING FOR SETTINGS needed to apply from client or new PRO FESSIONAL MX saved XML
        protected override void ApplySettings(SlaveManagerSettingsBase newSettings, SettingsActions actions)
        {
            base.ApplySettings(newSettings, actions);

            SlaveConfigDisplayManagerSettings dels = newSettings as SlaveConfigDisplayManagerSettings;
            // Clones so that the applied settings do not share elements with the incoming settings
            // object.
            this.configDisplaySettings = dels.configDisplaySettings.Clone();

            // Forces the table to rebuild its columns in PerformActions.
            actions.clearAllData = true;
        }



        // EVERYTHING GETTING PROPERTIES FROM THE USER (dynamic) << for ILocalization interface

        /// <summary>
        /// applys new settings
        /// during these process every setting (property) can be checked for a change
        /// there are different actions when a setting is changed 
        /// the setting itself is only change in this method, so no deep copy needed
        /// the settings from Prof MX saved XML have additinal properties that are not neccesarry for this point on
        /// the have been loaded in the property dialog and are included in the manager now
        /// so we need to copy those 'missing' items again
        /// </summary>
        protected override void CreateSettingsHelp(SlaveManagerSettingsBase s)
        {
            base.CreateSettingsHelp(s);
            SlaveConfigDisplayManagerSettings ls = s as SlaveConfigDisplayManagerSettings;
            // Clones so that editing in the dialog does not change the live settings until they
            // are applied.
            ls.configDisplaySettings = this.configDisplaySettings.Clone();
        }


        protected override void ApplyResources(ResourceSettings newSettings, SettingsActions actions)
        {
            base.ApplyResources(newSettings, actions);
        }


        public override void ApplyPropertiesSettings(SlaveManagerSettingsBase newSettingsBase, SettingsActions actions)
        {
            this.ApplyGeneral(newSettingsBase.generalSettings, actions);
          
            SlaveConfigDisplayManagerSettings newSettings = ((SlaveConfigDisplayManagerSettings)newSettingsBase);
            // Copies into the existing object in place, so holders of ConfigDisplaysettings see
            // the change.
            newSettings.configDisplaySettings.CopyTo(this.configDisplaySettings);


            actions.clearAllData = true;
        }


        public override void ManagerUpdated(ManagerUpdatedObject updatedObject, bool doNotInvalidate = false)
        {
            if (updatedObject.ResourceSettings) {
                // The resources are applied with empty actions, so no layout or data clear happens
                // from here.
                SettingsActions actions = new SettingsActions(false, false);
                this.ApplyResources(view.GetResourceSettings().Clone(), actions);
            }
         

            if (updatedObject.AcManager) {
                this.control.ConfigDisplayTableControl.UpdateDataSourceAndColumns();
            }

            // An empty set is passed because no other manager is being relaid out together with
            // this one.
            if (updatedObject.LayoutManager) // in case of changing width/height of a graph, ow during loading from xml etc
                this.DoLayout(new HashSet<IGraphManager>()); // we need a new layout because everything relies on this (few managers)

            if (!doNotInvalidate)
                this.Invalidate();
        }

        /// <summary>
        /// until touch, we need this method also to overrule base virtual method that gives a validation exception
        /// </summary>
        public override void SourcePaintDataUpdated()
        {
            
        }

        public override void SourcePaintDataUpdated(List<Guid> ids, bool doNotInvalidate = false, bool calcPaintData = true, bool resetDynamicScaleSliders = true)
        {
            
        }

        // LOCALISATION

        /// <summary>
        /// gets the localized name for this manager (for the set. tree in properties/settings)
        /// </summary>
        public override string GetDisplayName(bool bLocalizedName)
        {
            if (bLocalizedName)
                return Properties.Resources.ConfigDisplaySlave;
            else
                return "Spectrum parameters";
        }



        // this is for getting the properties from v100
        public override string GetName()
        {
            // This name matches the XML node that HasLoadConfigDisplayManagers and
            // LoadConfigDisplayManagersFromXml look for.
            return "ConfigDisplayManager";
        }

        /// <summary>
        /// creates a dialog (properties tree) and asks for settings
        /// </summary>
        public override SlaveManagerSettingsBase GetProperties(GenericViewProperties prop, IViewPreferencesNode parent, object propertyCaller, ManagerSettings managerSettings, ref IViewPreferencesNode nodeToSelect)
        {
            bool wasLocal = this.IsLocalPropertyCaller(propertyCaller);

            this.PropSettingsForForm = this.CreateSettings();
            SlaveConfigDisplayManagerSettings newPropSettingsForForm = (SlaveConfigDisplayManagerSettings)this.PropSettingsForForm;
            ConfigDisplaySettings configDispaysettings = newPropSettingsForForm.configDisplaySettings;
            SlaveGeneralSettings generalSettings = this.PropSettingsForForm.generalSettings;

            IViewPreferencesNode slaveNode = prop.AddNode(Properties.Resources.ConfigDisplaySlave, null, null, () =>
            {
                // The dialog edits the clone in PropSettingsForForm, not the live settings.
                return new ControlConfigDisplaySlave(ControlDialogInfo.Get(this.view, false), configDispaysettings, generalSettings as ConfigDisplayGeneralSettings);
            }, !wasLocal);

            if (propertyCaller == this)
                nodeToSelect = slaveNode;

            // Must be paired with StopGettingProperties, or the handler stays subscribed to the
            // dialog.
            prop.Save += this.OnApplyProperties;

            return this.PropSettingsForForm;
        }

        public override void StopGettingProperties(GenericViewProperties prop)
        {
            prop.Save -= this.OnApplyProperties;
        }

        public override void AddOnShowPropertiesFromTableToContextMenu(ContextMenuStrip menu, Guid curveGuid)
        {
            if (menu == null)
            {
                return;
            }

            ToolStripMenuItem properties = new ToolStripMenuItem(Properties.Resources.Properties, null, this.OnShowProperties);
            properties.Tag = this;
            // Properties cannot be opened while the view is locked.
            properties.Enabled = !this.View.IsLocked();
            menu.Items.Add(properties);

        }

        public override void PrintTo(System.Drawing.Graphics gfx)
        {
            // make sure all position are right (bug #5498)
            DoLayout(null);

            control.Print(gfx, this.control.Bounds);
        }
    }
}
