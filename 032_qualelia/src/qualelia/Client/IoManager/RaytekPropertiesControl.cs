/*
 * Extends the generic device properties page with a connection tab for a RaytekDevice. The
 * constructor creates the connection control and turns on the connection column in both signal
 * grids, and InitTabs keeps the tab at index 1 each time the tabs are initialised. InitControl
 * loads the device into the connection control after the base init, and EndEdit saves it before
 * the base EndEdit. A name change raised by the connection control refreshes the view and the
 * grids' connection lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Data;
using System.IO.Ports;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Common;
using qualelia.Plugins;
using qualelia.Utility;
using qualelia.Data;

namespace qualelia.Client.IoManager
{
    #region RaytekPropertiesControl

    class RaytekPropertiesControl : DevicePropertiesControl
    {
        protected Crownwood.DotNetMagic.Controls.TabPage connectionTab;
        protected RaytekConnectionControl connectionControl;
        
        public RaytekPropertiesControl()
            : base()
        {
            connectionControl = new RaytekConnectionControl();
            connectionControl.NameChanged += new EventHandler(NameChanged);
            analogSignalGrid.ShowConnectionColumn = true;
            digitalSignalGrid.ShowConnectionColumn = true;
        }

        protected override void InitTabs(bool firsttime)
        {
            base.InitTabs(firsttime);
            // The first call creates the tab; later calls put it back at index 1 whenever it is
            // missing or somewhere else.
            if (null == connectionTab)
            {
                connectionTab = new Crownwood.DotNetMagic.Controls.TabPage(MiscStrings.GetString("Connection"), connectionControl, tabControl.ImageList, 89);
                tabControl.TabPages.Insert(1, connectionTab);
            }
            else if (tabControl.TabPages.IndexOf(connectionTab) != 1)
            {
                if (tabControl.TabPages.Contains(connectionTab))
                    tabControl.TabPages.Remove(connectionTab);

                tabControl.TabPages.Insert(1, connectionTab);
            }
        }

        protected override void OnPropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            // Both branches call the base handler; a Name change additionally refreshes the
            // property grid first.
            if (e.ChangedItem.PropertyDescriptor.Name == "Name")
            {
                propertyGrid.Refresh();
                base.OnPropertyValueChanged(sender, e);
            }
            else
                base.OnPropertyValueChanged(sender, e);
        }

        public override void InitControl(object obj, object ps)
        {
            base.InitControl(obj, ps);
            // module is set by base.InitControl; for a module that is not a RaytekDevice the as
            // cast passes null to LoadData.
            connectionControl.LoadData(module as RaytekDevice);
        }

        public override void EndEdit()
        {
            // Connection settings are stored before the base class finishes its own edit.
            connectionControl.SaveData();
            base.EndEdit();
        }

       void NameChanged(object sender, EventArgs e)
       {
            RefreshView();//refresh
            if (analogSignalGrid != null)
                analogSignalGrid.RefreshConnections();
            if (digitalSignalGrid != null)
                digitalSignalGrid.RefreshConnections();

       }

       protected override void UpdateReadOnly()
       {
           base.UpdateReadOnly();
           // Keeps the connection control read-only whenever the module is, in step with the rest
           // of the page.
           connectionControl.SetReadOnly(module.IsReadOnly);
       }
    }
    #endregion




}
