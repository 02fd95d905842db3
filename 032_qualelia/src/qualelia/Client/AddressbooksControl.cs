/*
 * Hosts one tab per controller interface found in an IO configuration object and routes each
 * update to the matching child control. UpdateObject runs eight detection checks in a fixed order.
 * For each check that passes, it creates the page and its child control on first need, puts the
 * page into the tab control if it is absent, and forwards the object and owner. For each check
 * that fails, it takes the page out but keeps it for later reuse. ShowPage selects an existing
 * page by interface type, StopUpdate is passed on to the Simatic, SIMOTION and TwinCAT children
 * while their pages are shown, and Dispose frees the Siemens, SIMOTION and DTBox pages when they
 * are detached.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Docking;
using qualelia.Plugins;
using qualelia.Controls;
using qualelia.IoConfiguration;



namespace qualelia.Client
{
	/// <summary>
	/// Control to hold all addressbook pages
	/// </summary>
	public class AddressbooksControl : System.Windows.Forms.UserControl, IIoInterfaceControl
	{
		/// <summary>
		/// Each page field is paired with the child control it hosts. Both stay null until
		/// UpdateObject first needs that interface, and are then kept even while the page is out of
		/// the tab control.
		/// </summary>
		private Crownwood.DotNetMagic.Controls.TabPage siemensPage;
		private qualelia.Client.Siemens siemens;
		private Crownwood.DotNetMagic.Controls.TabPage opcPage;
		private qualelia.Client.Opc opc;
		private Crownwood.DotNetMagic.Controls.TabPage simotionPage;
		private qualelia.Client.Simotion simotion;
		private Crownwood.DotNetMagic.Controls.TabPage dtBoxPage;
		private qualelia.Client.DTBox dtBox;
		private Crownwood.DotNetMagic.Controls.TabPage twinCATPage;
		private qualelia.Client.TwinCATHandler twinCAT;
		private Crownwood.DotNetMagic.Controls.TabPage bachmannPage;
		private qualelia.Client.Bachmann bachmann;
        private Crownwood.DotNetMagic.Controls.TabPage hmsPage;
        private qualelia.Client.HmsControl hms;
        private Crownwood.DotNetMagic.Controls.TabPage ABBPage;
        private qualelia.Client.AbbControl abb;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds only the pages currently shown, so a page field can refer to a page that is not in
        /// its TabPages.
        /// </summary>
        private Crownwood.DotNetMagic.Controls.TabControl tabControl1;

		public AddressbooksControl()
		{
			// This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // The image indices that UpdateObject gets from ImageProvider.GetImageIndex and passes
            // to each TabPage are looked up in this shared list.
            tabControl1.ImageList = SignalTreeImageList.List;

		}

		#region IDispose
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}

                // A page removed by UpdateObject has no parent, so it is not freed along with the
                // tab control and is disposed here. A page that is still shown is left alone, and
                // the field is cleared only for a page disposed here.
                if (siemensPage != null && siemensPage.Parent == null)
                {
                    // Not currently displayed. Clean up
                    siemensPage.Dispose();
                    siemensPage = null;
                }
                if (simotionPage != null && simotionPage.Parent == null)
                {
                    // Not currently displayed. Clean up
                    simotionPage.Dispose();
                    simotionPage = null;
                }
                if (dtBoxPage != null && dtBoxPage.Parent == null)
                {
                    // Not currently displayed. Clean up
                    dtBoxPage.Dispose();
                    dtBoxPage = null;
                }
			}
			base.Dispose( disposing );
		}
		#endregion

        /// <summary>
        /// Selects the tab for the interface type of id and reads nothing else from id. A page that
        /// has never been created, or a type with no branch here, leaves the selection unchanged.
        /// </summary>
        public void ShowPage(PhysId id)
        {
            if (id.InterfaceType == PcInterfaceType.interfaceSimatic)
            {
                if (siemensPage != null)
                    siemensPage.Selected = true;
            }
            else if (id.InterfaceType == PcInterfaceType.interfaceSimotion)
            {
                if (simotionPage != null)
                    simotionPage.Selected = true;
            }
            else if (id.InterfaceType == PcInterfaceType.interfaceOpcDaUa)
            {
                if (opcPage != null)
                    opcPage.Selected = true;
            }
            else if (id.InterfaceType == PcInterfaceType.interfaceTwinCAT)
            {
                if (twinCATPage != null)
                    twinCATPage.Selected = true;
            }
            else if (id.InterfaceType == PcInterfaceType.interfaceDtBox)
            {
                if (dtBoxPage != null)
                    dtBoxPage.Selected = true;
            }
            else if (id.InterfaceType == PcInterfaceType.interfaceBachmann)
            {
                if (bachmannPage != null)
                    bachmannPage.Selected = true;
            }
            else if (id.InterfaceType == PcInterfaceType.interfaceHms)
            {
                if (hmsPage != null)
                    hmsPage.Selected = true;
            }
            else if (id.InterfaceType == PcInterfaceType.interfaceABB)
            {
                if (ABBPage != null)
                    ABBPage.Selected = true;
            }
        }
		#region IIoInterfaceControl Members

		/// <summary>
		/// Input that is not IIoConfigCopyable, including null, returns before any tab changes, so
		/// the previous pages stay. For a Simatic object, for example, HasSiemens is true, so the
		/// Siemens page is created once, added if absent and handed o and owner, while each
		/// interface whose check fails has its page removed.
		/// </summary>
		public void UpdateObject(object o, object owner)
		{
			IIoConfigCopyable obj = o as IIoConfigCopyable;
			if (obj == null)
				return;

            //dtBox
            if (HasDTBox(obj))
			{
				// The null guard builds the page and its control at most once per instance of this
				// control; later calls reuse them.
				if (dtBoxPage == null)
				{
					dtBox = new DTBox();
					dtBox.Dock = System.Windows.Forms.DockStyle.Fill;

                    // The page wraps dtBox as its content, and the same pairing is built for each
                    // interface below. Pages missing from the tab control are added in the order
                    // of these blocks.
                    dtBoxPage = new Crownwood.DotNetMagic.Controls.TabPage("DTBox", dtBox, qualelia.Utility.ImageProvider.GetImageIndex(PcInterfaceType.interfaceDtBox));
				}
                // Contains keeps the same page from being added twice when several updates in a
                // row all need DTBox.
                if (!tabControl1.TabPages.Contains(dtBoxPage))
                    tabControl1.TabPages.Add(dtBoxPage);
                // The child receives o and owner every time the check passes, even when its page
                // was already shown.
                dtBox.UpdateObject(o, owner);
			}
            else
            {
                // The page is only detached, not disposed, so its control and whatever it holds
                // are reused if the interface appears again.
                if (dtBoxPage != null)
                    if (tabControl1.TabPages.Contains(dtBoxPage))
                        tabControl1.TabPages.Remove(dtBoxPage);
            }

            //opc
			if (HasOpc(obj))
			{
                if (opcPage == null)
                {
                    opc = new Opc();
                    opc.Dock = System.Windows.Forms.DockStyle.Fill;

                    opcPage = new Crownwood.DotNetMagic.Controls.TabPage("OPC UA", opc, qualelia.Utility.ImageProvider.GetImageIndex(PcInterfaceType.interfaceOpcDaUa));
                }
                if (!tabControl1.TabPages.Contains(opcPage))
                    tabControl1.TabPages.Add(opcPage);
                opc.UpdateObject(o, owner);
			}
            else
            {
                if (opcPage != null)
                    if (tabControl1.TabPages.Contains(opcPage))
                        tabControl1.TabPages.Remove(opcPage);
            }

            //simatic
			if (HasSiemens(obj))
			{
                if (siemensPage == null)
                {
                    siemens = new Siemens();
                    siemens.Dock = System.Windows.Forms.DockStyle.Fill;

                    siemensPage = new Crownwood.DotNetMagic.Controls.TabPage("Simatic S7", siemens, qualelia.Utility.ImageProvider.GetImageIndex(PcInterfaceType.interfaceSimatic));
                }
                if (!tabControl1.TabPages.Contains(siemensPage))
                    tabControl1.TabPages.Add(siemensPage);

                siemens.UpdateObject(o, owner);
			}
            else
            {
                if (siemensPage != null)
                    if (tabControl1.TabPages.Contains(siemensPage))
                        tabControl1.TabPages.Remove(siemensPage);
            }

            //simotion
			if (HasSimotion(obj))
			{
				if (simotionPage == null)
				{
					simotion = new Simotion();
					simotion.Dock = System.Windows.Forms.DockStyle.Fill;

                    simotionPage = new Crownwood.DotNetMagic.Controls.TabPage("SIMOTION", simotion, qualelia.Utility.ImageProvider.GetImageIndex(PcInterfaceType.interfaceSimotion));
				}
                if (!tabControl1.TabPages.Contains(simotionPage))
                    tabControl1.TabPages.Add(simotionPage);
                simotion.UpdateObject(o, owner);
			}
            else
            {
                if (simotionPage != null)
                    if (tabControl1.TabPages.Contains(simotionPage))
                        tabControl1.TabPages.Remove(simotionPage);
            }

            //twinCAT
            if (HasTwinCAT(obj))
            {
                if (twinCATPage == null)
                {
                    twinCAT = new TwinCATHandler();
                    twinCAT.Dock = System.Windows.Forms.DockStyle.Fill;

                    twinCATPage = new Crownwood.DotNetMagic.Controls.TabPage("TwinCAT", twinCAT, qualelia.Utility.ImageProvider.GetImageIndex(PcInterfaceType.interfaceTwinCAT));
                }
                if (!tabControl1.TabPages.Contains(twinCATPage))
                    tabControl1.TabPages.Add(twinCATPage);
                twinCAT.UpdateObject(o, owner);
            }
            else
            {
                if (twinCATPage != null)
                    if (tabControl1.TabPages.Contains(twinCATPage))
                        tabControl1.TabPages.Remove(twinCATPage);
            }

            //interfaceBachmann
            if (HasBachmann(obj))
            {
                if (bachmannPage == null)
                {
                    bachmann = new Bachmann();
                    bachmann.Dock = System.Windows.Forms.DockStyle.Fill;

                    bachmannPage = new Crownwood.DotNetMagic.Controls.TabPage("Bachmann M1", bachmann, qualelia.Utility.ImageProvider.GetImageIndex(PcInterfaceType.interfaceBachmann));
                }
                if (!tabControl1.TabPages.Contains(bachmannPage))
                    tabControl1.TabPages.Add(bachmannPage);
                bachmann.UpdateObject(o, owner);
            }
            else
            {
                if (bachmannPage != null)
                    if (tabControl1.TabPages.Contains(bachmannPage))
                        tabControl1.TabPages.Remove(bachmannPage);
            }

            //hms
            if (HasHMS(obj))
            {
                if (hmsPage == null)
                {
                    hms = new HmsControl();
                    hms.Dock = System.Windows.Forms.DockStyle.Fill;

                    hmsPage = new Crownwood.DotNetMagic.Controls.TabPage("Hitachi MicroSigma", hms, qualelia.Utility.ImageProvider.GetImageIndex(PcInterfaceType.interfaceHms));
                }
                if (!tabControl1.TabPages.Contains(hmsPage))
                    tabControl1.TabPages.Add(hmsPage);
                hms.UpdateObject(o, owner);
            }
            else
            {
                if (hmsPage != null)
                    if (tabControl1.TabPages.Contains(hmsPage))
                        tabControl1.TabPages.Remove(hmsPage);
            }

            //abb
            if (HasABB(obj))
            {
                if (ABBPage == null)
                {
                    abb = new AbbControl();
                    abb.Dock = System.Windows.Forms.DockStyle.Fill;

                    ABBPage = new Crownwood.DotNetMagic.Controls.TabPage("ABB", abb, qualelia.Utility.ImageProvider.GetImageIndex(PcInterfaceType.interfaceABB));
                }
                if (!tabControl1.TabPages.Contains(ABBPage))
                    tabControl1.TabPages.Add(ABBPage);
                abb.UpdateObject(o, owner);
            }
            else
            {
                if (ABBPage != null)
                    if (tabControl1.TabPages.Contains(ABBPage))
                        tabControl1.TabPages.Remove(ABBPage);
            }

            //display this control only if it has any pages
            tabControl1.Visible = tabControl1.TabPages.Count > 0;
		}

		/// <summary>
		/// Only the Simatic, SIMOTION and TwinCAT children receive this call, and only while their
		/// page is in the tab control. A detached child gets no call.
		/// </summary>
		public void StopUpdate()
		{
			if (siemensPage != null)
				if (tabControl1.TabPages.Contains(siemensPage))
					siemens.StopUpdate();

			if (simotionPage != null)
				if (tabControl1.TabPages.Contains(simotionPage))
					simotion.StopUpdate();

            if (twinCATPage != null)
                if (tabControl1.TabPages.Contains(twinCATPage))
                    twinCAT.StopUpdate();
		}

		#endregion

		/// <summary>
		/// Each Has check tries three sources and returns true at the first hit: the object's own
		/// IoConfig type, an IO interface at the addressbook id for that type with index 0, and any
		/// direct child module of the matching class. An object with no modules that fails the
		/// first two tests yields false. Here the Easy700 and Easy500 module types also count as
		/// Simatic.
		/// </summary>
		private bool HasSiemens(IIoConfigCopyable obj)
		{
            if (obj.IoConfig.IsType(PcInterfaceType.interfaceSimatic)//virtual simatic interface
                || obj.IoConfig.IsType(ModuleType.itfEasy700) || obj.IoConfig.IsType(ModuleType.itfEasy500))
                return true;
            //check tab pages
            if (obj.GetIoInterface(PhysId.GetAddressbook(PcInterfaceType.interfaceSimatic, 0)) != null)
                return true;
            //check child modules
            foreach (var module in obj.Modules)
            {
                // Only direct entries of Modules are checked, and the is test also matches
                // subclasses of the module class.
                if (module is CModuleGate)
                    return true;
            }
            return false;
		}

		private bool HasSimotion(IIoConfigCopyable obj)
		{
            if (obj.IoConfig.IsType(PcInterfaceType.interfaceSimotion))
                return true;
            //check Tab pages
            if (obj.GetIoInterface(PhysId.GetAddressbook(PcInterfaceType.interfaceSimotion, 0)) != null)
                return true;
            //check child modules
            foreach (var module in obj.Modules)
            {
                if (module is CModuleSimotionDevice)
                    return true;
            }
            return false;
		}

        private bool HasTwinCAT(IIoConfigCopyable obj)
        {
            // TwinCAT also matches the itfTwincat and itfTwincatLoopback module types, not only
            // the interface type.
            if (obj.IoConfig.IsType(PcInterfaceType.interfaceTwinCAT) || obj.IoConfig.IsType(ModuleType.itfTwincat) || obj.IoConfig.IsType(ModuleType.itfTwincatLoopback))
                return true;
            //check Tab pages
            if (obj.GetIoInterface(PhysId.GetAddressbook(PcInterfaceType.interfaceTwinCAT, 0)) != null)
                return true;
            //check for child modules
            foreach (var module in obj.Modules)
            {
                if (module is CModuleTyBrowser)
                    return true;
            }
            return false;
        }

		private bool HasOpc(IIoConfigCopyable obj)
		{
            if (obj.IoConfig.IsType(PcInterfaceType.interfaceOpcDaUa))
                return true;
            //check tab pages
            if (obj.GetIoInterface(PhysId.GetAddressbook(PcInterfaceType.interfaceOpcDaUa, 0)) != null)
                return true;
            //check subnodes
            foreach (var module in obj.Modules)
            {
                if (module is CModuleOpcUaClient)
                    return true;
            }
            return false;
		}

		/// <summary>
		/// The checks are independent of each other, so one object can show several tabs. For
		/// example, a Simatic configuration holding a CModuleDDO child gets both a Simatic S7 and a
		/// DTBox tab.
		/// </summary>
		private bool HasDTBox(IIoConfigCopyable obj)
		{
            if (obj.IoConfig.IsType(PcInterfaceType.interfaceDtBox))
                return true;
            //check tab pages
            if (obj.GetIoInterface(PhysId.GetAddressbook(PcInterfaceType.interfaceDtBox, 0)) != null)
                return true;
            //check sub nodes
            foreach (var module in obj.Modules)
            {
                if (module is CModuleDDO)
                    return true;
            }
            return false;
		}

        private bool HasBachmann(IIoConfigCopyable obj)
        {
            if (obj.IoConfig.IsType(PcInterfaceType.interfaceBachmann))
                return true;
            //check tab pages
            if (obj.GetIoInterface(PhysId.GetAddressbook(PcInterfaceType.interfaceBachmann, 0)) != null)
                return true;
            //check subnodes
            foreach (var module in obj.Modules)
            {
                if (module is CModuleBachmannDevice)
                    return true;
            }
            return false;
        }

        private bool HasHMS(IIoConfigCopyable obj)
        {
            if (obj.IoConfig.IsType(PcInterfaceType.interfaceHms))
                return true;
            //check tab pages
            if (obj.GetIoInterface(PhysId.GetAddressbook(PcInterfaceType.interfaceHms, 0)) != null)
                return true;
            //check subnodes
            foreach (var module in obj.Modules)
            {
                if (module is CModuleHmsDevice)
                    return true;
            }
            return false;
        }

        private bool HasABB(IIoConfigCopyable obj)
        {
            if (obj.IoConfig.IsType(PcInterfaceType.interfaceABB))
                return true;
            //check tab pages
            if (obj.GetIoInterface(PhysId.GetAddressbook(PcInterfaceType.interfaceABB, 0)) != null)
                return true;
            //check subnodes
            foreach (var module in obj.Modules)
            {
                if (module is CModuleABBDevice)
                    return true;
            }
            return false;
        }

        #region Component Designer generated code
        /// <summary>
        /// The tab control fills this control and shows no arrows, close or drop-select buttons, so
        /// tabs change only through UpdateObject.
        /// </summary>
        private void InitializeComponent()
		{
            this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.IDEPixelBorder = true;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.MediaPlayerDockSides = false;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.OfficeDockSides = false;
            this.tabControl1.ShowArrows = false;
            this.tabControl1.ShowClose = false;
            this.tabControl1.ShowDropSelect = false;
            this.tabControl1.Size = new System.Drawing.Size(706, 540);
            this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Office2007Blue;
            this.tabControl1.TabIndex = 1;
            this.tabControl1.TextTips = true;
            // 
            // AddressbooksControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "AddressbooksControl";
            this.Size = new System.Drawing.Size(706, 540);
            this.ResumeLayout(false);

		}
		#endregion

	}
}
