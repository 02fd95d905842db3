/*
 * Wraps a ViewDetails object so it can act as a hosted view. The constructor asks the details
 * object for a Settings instance, applies it at once and hooks a "Properties..." context-menu item
 * to the details' control. The same Settings object then flows through three paths: XML load and
 * save, the modal properties dialog, and ApplySettings whenever either of these changes it. Lock
 * and enable state together decide whether the menu item and the control can be used. Time
 * advances and channel queries are passed straight to the details object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.Data;
using qualelia.Client.View.Plr.Utilities;
using qualelia.View.Utility;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.ViewObjects.Shared
{
    /// <summary>
    /// Serves as common base for a lot of views.
    /// Integrates a <see cref="ViewDetails"/> object that is split from the view.
    /// </summary>
    public class BaseView : IMultiSourceView, IViewWithProperties2, ICommandingView, IViewWithEnable
    {
        private IViewHost3 viewHost;
        private readonly ToolStripItem propMenu;
        private bool realTime;

        /// <summary>
        /// Attached to the details' control in the constructor; UpdateEnabledState detaches it
        /// while the view is disabled and attaches it again when enabled.
        /// </summary>
        protected readonly ContextMenuStrip contextMenu = new ContextMenuStrip();

        /// <summary>
        /// Gets the settings for this view.
        /// </summary>
        protected Settings settings;

        protected readonly ViewDetails viewDetails;

        private bool bLocked;
        private bool bEnabled = true;


        /// <summary>
        /// Order matters here: the menu item must exist before the menu is attached, and settings
        /// are applied straight after creation so the control shows default values before any
        /// layout XML is loaded. ViewName comes from the registered info for viewType.
        /// </summary>
        public BaseView(string viewType, IViewHost3 viewHost3, ViewDetails viewDetails)
        {
            ViewType = viewType;
            viewHost = viewHost3;
            this.viewDetails = viewDetails;

            propMenu = contextMenu.Items.Add(Properties.Resources.Properties + "...",
                Properties.Resources.ShowProperties, OnShowProperties);
            viewDetails.GetControl().ContextMenuStrip = contextMenu;
            settings = viewDetails.CreateSettings();

            viewDetails.ApplySettings(settings);
            var info = ViewObjectManager.GetViewObjectInfo(ViewType);
            ViewName = info.DisplayName;
        }

        public Settings GetSettings()
        {
            return settings;
        }

        /// <summary>
        /// Hooked to properties.Save only while ShowProperties has the dialog open. It reapplies
        /// the same Settings object the settings control just edited, then raises PropertiesApplied
        /// with a null sender and this view as the argument.
        /// </summary>
        protected void OnApplyProperties(object sender, EventArgs eventArgs)
        {
            viewDetails.ApplySettings(settings);
            PropertiesApplied?.Invoke(null, this);
        }

        private void OnShowProperties(object sender, EventArgs e)
        {
            var form = FormHelper.FindForm(viewDetails.GetControl());
            ShowProperties(form);
        }

        protected void OnBeginDrag(EventArgs e)
        {
            BeginDrag?.Invoke(this, e);
        }

        protected void OnEndDrag(EventArgs e)
        {
            EndDrag?.Invoke(this, e);
        }

        #region IView Members

        public Control MainControl => viewDetails.GetControl();

        public string ViewType { get; }

        public string ViewName { get; set; }

        public bool Locked
        {
            get => bLocked;
            set
            {
                bLocked = value;
                UpdateLockedState();
            }
        }

        /// <summary>
        /// The menu item is usable only when the view is unlocked and enabled; both setters
        /// recompute it, so Locked and IsViewEnabled can be set in any order.
        /// </summary>
        protected virtual void UpdateLockedState()
        {
            propMenu.Enabled = !bLocked && bEnabled;
        }

        public bool IsViewEnabled
        {
            get => bEnabled;
            set
            {
                bEnabled = value;
                UpdateEnabledState();
            }
        }

        /// <summary>
        /// Besides the menu item, this enables or disables the control itself and removes its
        /// context menu while disabled, so a right-click then shows nothing.
        /// </summary>
        protected virtual void UpdateEnabledState()
        {
            propMenu.Enabled = !bLocked && bEnabled;
            var mainControl = MainControl;
            if (mainControl == null)
            {
                return;
            }
            mainControl.Enabled = IsViewEnabled;
            mainControl.ContextMenuStrip = IsViewEnabled ? contextMenu : null;
        }

        /// <summary>
        /// Always reports not hidden; assigned values are ignored.
        /// </summary>
        public bool Hidden { get => false; set { } }

        public bool Realtime
        {
            get => realTime;
            set
            {
                realTime = value;
                viewDetails.SetRealTime(realTime);
            }
        }

        public TimeSpan UpdateTime => TimeSpan.FromMilliseconds(20);

        public void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            viewDetails.AdvanceTime(advanceInfos);
        }

        public void AdvanceTime(long timeRef, bool bTimeResync)
        {
        }

        public void HandleBeginDrag()
        {
        }

        public void HandleEndDrag()
        {
        }

        public event EventHandler BeginDrag;

        public event EventHandler EndDrag;

        public void OnChannelsUpdated()
        {
        }

        /// <summary>
        /// Settings are wrapped in an element named after ViewType, the same name LoadFromXml looks
        /// for among the children of its node.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement(ViewType);
            settings.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// If no child element named ViewType exists, the settings keep their current values, but
        /// they are still reapplied to the details object.
        /// </summary>
        public virtual void LoadFromXml(XmlNode xmlIn)
        {
            var node = xmlIn[ViewType];
            if (node != null)
            {
                settings.LoadFromXml(node);
            }

            viewDetails.ApplySettings(settings);
        }

        public void AddChannel(string id)
        {
        }

        public void GetChannels(List<string> channels)
        {
            viewDetails.GetChannels(channels);
        }


        public void Dispose()
        {
            viewDetails.Dispose();
        }

        /// <summary>
        /// A locked view opens no dialog. Otherwise BeforePropertiesShown fires first, then the
        /// page node is built with a factory that creates the settings control on demand,
        /// subclasses may add pages, and PropertiesShown receives the node so handlers can attach
        /// more. ShowDialog blocks, and the Save handler is removed afterwards so later saves of
        /// that properties object no longer reach this view.
        /// </summary>
        public void ShowProperties(IWin32Window parent)
        {
            if (bLocked)
            {
                return;
            }
            BeforePropertiesShown?.Invoke(null, this);

            var info = ViewObjectManager.GetViewObjectInfo(ViewType);

            var properties = new GenericViewProperties();
            IViewPreferencesNode node =
                properties.AddNode(info.DisplayName, info.Image, null, () => viewDetails.CreateSettingsControl(settings), false);

            DecorateGenericViewProperties(properties);

            PropertiesShown?.Invoke(node, this);

            properties.Save += OnApplyProperties;
            var form = new ViewPropertiesForm(properties);
            form.Height = 600;
            form.ShowDialog(parent);
            form.Dispose();
            properties.Save -= OnApplyProperties;
        }

        #endregion

        #region IViewWithProperties Members

        public event DynamicPropertiesEventHandler BeforePropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesApplied;

        public string ParentGUIDPrefix { get; set; }

        #endregion

        /// <summary>
        /// Hook for subclasses to add pages to the dialog before it opens; the base adds nothing.
        /// </summary>
        protected virtual void DecorateGenericViewProperties(GenericViewProperties properties)
        {
        }
    }
}
