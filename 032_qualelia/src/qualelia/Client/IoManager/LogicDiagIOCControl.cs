using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using CTabControl = Crownwood.DotNetMagic.Controls.TabControl;
using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// Settings page of a module (IOObject) with its channels: the general page (property grid, pre-
    /// and post-trigger channel pickers), the diagnostics page (the module's channels and whether each
    /// is active) and the info page (module number, type, name, channel count). Subclasses place
    /// their own pages after each merge (AfterMergeFromHardwareModule).
    /// </summary>
    public class LogicDiagIOCControl : UserControl, iomid
    {
        protected CTabControl tabCtrl;
        protected CTabPage generalPage;
        protected CTabPage magIOCDiagPage;
        protected CTabPage infoPage;
        protected PropertyGrid propGrid;
        protected EasyTriggerPicker easyTriggerPreTrigger;
        protected EasyTriggerPicker easyTriggerPostTrigger;
        ListBox channelList;
        TextBox infoText;

        public LogicDiagIOCControl()
        {
            tabCtrl = new CTabControl { Dock = DockStyle.Fill, Name = "tabCtrl" };
            propGrid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, Name = "propGrid" };
            propGrid.PropertyValueChanged += (s, e) => OnPropertyValueChanged(s, e);
            easyTriggerPreTrigger = new EasyTriggerPicker { Location = new Point(100, 8), Width = 250, Name = "easyTriggerPreTrigger" };
            easyTriggerPostTrigger = new EasyTriggerPicker { Location = new Point(100, 36), Width = 250, Name = "easyTriggerPostTrigger" };
            Panel triggers = new Panel { Dock = DockStyle.Bottom, Height = 66 };
            triggers.Controls.Add(new Label { Text = iomf.ioma("PreTrigger"), Location = new Point(8, 11), AutoSize = true });
            triggers.Controls.Add(new Label { Text = iomf.ioma("PostTrigger"), Location = new Point(8, 39), AutoSize = true });
            triggers.Controls.Add(easyTriggerPreTrigger);
            triggers.Controls.Add(easyTriggerPostTrigger);
            generalPage = new CTabPage(iomf.ioma("General")) { Name = "generalPage" };
            generalPage.Controls.Add(propGrid);
            generalPage.Controls.Add(triggers);
            channelList = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            magIOCDiagPage = new CTabPage(iomf.ioma("Diagnostics"), channelList) { Name = "magIOCDiagPage" };
            infoText = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true };
            infoPage = new CTabPage(iomf.ioma("Info"), infoText) { Name = "infoPage" };
            tabCtrl.TabPages.AddRange(new[] { generalPage, magIOCDiagPage, infoPage });
            Controls.Add(tabCtrl);
        }

        /// <summary>The module shown.</summary>
        public IoModule IOObject { get; private set; }

        /// <summary>Shows a module (data, else context): its settings, channels and pages.</summary>
        public void iomax(object data, object context)
        {
            IOObject = data as IoModule ?? context as IoModule;
            propGrid.SelectedObject = IOObject;
            iocagx configuration = null;
            for (IocBase c = IOObject?.Container; c != null && configuration == null; c = c.Container)
                configuration = c as iocagx;
            foreach (EasyTriggerPicker picker in new[] { easyTriggerPreTrigger, easyTriggerPostTrigger })
            {
                picker.Module = IOObject;
                picker.Configuration = configuration;
            }
            RefreshChannels();
            MergeFromHardwareModule();
            IOObjNameChanged(this, IOObject);
        }

        public void iomay()
        {
            ExitControl();
        }

        /// <summary>The module was renamed or another one is shown: the grid and the info page follow.</summary>
        public virtual void IOObjNameChanged(object sender, object e)
        {
            ShowInfo();
        }

        void ShowInfo()
        {
            propGrid.Refresh();
            infoText.Text = IOObject == null ? "" : string.Join(Environment.NewLine,
                iomf.ioma("ModuleNr") + ": " + IOObject.ModuleNr, iomf.ioma("ModuleType") + ": " + IOObject.Type,
                iomf.ioma("Name") + ": " + IOObject.Name, iomf.ioma("Channels") + ": " + IOObject.AvailableChannels(ChannelListMode.All, false).Length);
        }

        /// <summary>The page is left: the pickers drop their channel lists (the next module has others).</summary>
        public virtual void ExitControl()
        {
            easyTriggerPreTrigger.ResetChannels();
            easyTriggerPostTrigger.ResetChannels();
        }

        /// <summary>
        /// Lays the pages out for the module: general first, then diagnostics and info; connected tells
        /// the subclass whether the module sits on a device.
        /// </summary>
        public void MergeFromHardwareModule()
        {
            foreach (CTabPage page in new[] { generalPage, magIOCDiagPage, infoPage })
                if (!tabCtrl.TabPages.Contains(page))
                    tabCtrl.TabPages.Add(page);
            if (tabCtrl.TabPages.IndexOf(generalPage) != 0)
            {
                tabCtrl.TabPages.Remove(generalPage);
                tabCtrl.TabPages.Insert(0, generalPage);
            }
            AfterMergeFromHardwareModule(IOObject != null && IOObject.ParentDevice != null);
        }

        protected virtual void AfterMergeFromHardwareModule(bool connected)
        {
        }

        /// <summary>The module's channels changed: the diagnostics page lists them again.</summary>
        public void RefreshChannels()
        {
            channelList.BeginUpdate();
            channelList.Items.Clear();
            if (IOObject != null)
                foreach (IoSignalBase channel in IOObject.AvailableChannels(ChannelListMode.All, false))
                    channelList.Items.Add(channel.Name + ": " + iomf.ioma(channel.Active ? "Active" : "Inactive"));
            channelList.EndUpdate();
        }

        /// <summary>A setting of the module was changed in the grid: a new name shows, the change is told.</summary>
        protected virtual void OnPropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            if (e.ChangedItem.PropertyDescriptor != null && e.ChangedItem.PropertyDescriptor.Name == "Name")
                UpdateBlockName(IOObject);
            else
                InformObjectChanged();
        }

        /// <summary>The module (block) got a new name: the grid and the info page show it, the change is told.</summary>
        protected void UpdateBlockName(IoModule block)
        {
            ShowInfo();
            ObjectChangeNotifier.ObjectChanged(block);
        }

        /// <summary>The shown module was changed here: the grid and the channel list follow, the change is told.</summary>
        protected void InformObjectChanged()
        {
            propGrid.Refresh();
            RefreshChannels();
            ObjectChangeNotifier.ObjectChanged(IOObject);
        }
    }
}
