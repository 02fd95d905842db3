/*
 * Shows a drop-down list that both displays and writes one destination channel. ApplySettings
 * resolves the configured channel through the host's IDataProvider2 and rebuilds the list from the
 * settings items. AdvanceTime reads the channel at the current time and selects the matching item,
 * while a user selection writes the chosen item's value back through IChannelDataWriter, as text
 * or float depending on the channel kind. The bIgnoreItemChanges flag keeps the read direction
 * from triggering the write direction. Settings arrive from XML, AddChannel or the properties
 * dialog, and each path ends in ApplySettings.
 */
using qualelia.Client.Data;
using qualelia.Client.View.Plr.Properties;
using qualelia.View.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace qualelia.Client.View.Plr.ViewObjects.InputComboBox
{
    public class InputComboBoxView : IMultiSourceView, IView, IDisposable, IViewWithProperties2, IViewWithProperties, IViewWithEnable
    {
        /// <summary>
        /// This instance is handed to the properties control; after the dialog's Save,
        /// ApplySettings re-reads it.
        /// </summary>
        public InputComboBoxSettings settings;
        private readonly IViewHost3 viewHost3;
        private string viewName = Resources.InputComboBoxDisplayName;
        private bool bEnabled = true;
        private ComboBox comboBox;
        private ContextMenuStrip contextMenu;
        private ToolStripItem propMenu;
        public const string PluginViewType = "InputComboBox";

        public InputComboBoxView(IViewHost3 viewHost3)
        {
            this.viewHost3 = viewHost3;

            comboBox = new ComboBox();
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox.SelectedIndexChanged += new EventHandler(OnComboBoxSelectedIndexChanged);
            contextMenu = new ContextMenuStrip();
            propMenu = contextMenu.Items.Add(Resources.Properties + "...", Resources.ShowProperties, new EventHandler(OnShowProperties));
            comboBox.ContextMenuStrip = contextMenu;

            this.settings = new InputComboBoxSettings();
            ApplySettings();
        }

        #region IView implementation
        public Control MainControl
        {
            get
            {
                return comboBox;
            }
        }

        public string ViewType
        {
            get
            {
                return PluginViewType;
            }
        }

        public string ViewName
        {
            get
            {
                return viewName;
            }
            set
            {
                viewName = value;
            }
        }

        private bool bLocked;
        public bool Locked
        {
            get
            {
                return bLocked;
            }
            set
            {
                bLocked = value;
                // Locking disables the properties menu item, and ShowProperties checks the same
                // flag, so neither path opens the dialog.
                this.propMenu.Enabled = !this.bLocked;
            }
        }

        public bool IsViewEnabled
        {
            get
            {
                return bEnabled;
            }
            set
            {
                bEnabled = value;
                MainControl.Enabled = bEnabled;
                // A disabled view also loses its context menu, so properties can't be opened from
                // it.
                MainControl.ContextMenuStrip = bEnabled ? contextMenu : null;
            }
        }

        public bool Hidden
        {
            get
            {
                return false;
            }
            set
            {
                // not supported
            }
        }

        public TimeSpan UpdateTime
        {
            get
            {
                return TimeSpan.FromMilliseconds(50);
            }
        }

        private bool bRealtime;
        public bool Realtime
        {
            get
            {
                return bRealtime;
            }
            set
            {
                bRealtime = value;
            }
        }

        /// <summary>
        /// Resolved destination channel, or null when none is configured or the provider could not
        /// resolve it; while null, AdvanceTime and user selections do nothing.
        /// </summary>
        private IChannelInfo2 channel;
        long lastX = 0;
        private bool bIgnoreItemChanges = false;
        /// <summary>
        /// Last string read from the channel; AdvanceTime skips re-selection while it is unchanged,
        /// and null forces the next call to re-select.
        /// </summary>
        string lastText = null;

        public void AdvanceTime(AdvanceInfo[] infos)
        {
            if (null == channel)
                return;

            // The infos array is indexed by the channel's ProviderId, so it must hold an entry at
            // that index.
            long newX = infos[channel.ProviderId].AdvanceTime;
            lastX = newX;

            float value;
            string strValue = GetDestChannelValue(newX, out value);
            // The check compares the formatted string, so for numeric channels an unchanged
            // formatted value is skipped as well.
            if (strValue == lastText)
                return;
            lastText = strValue;

            // Stays -1 when nothing matches, which clears the selection.
            int index = -1;
            // Numeric values match ValueAsFloat by exact equality. Text values (value stays NaN)
            // try an exact Value match first, then the first item whose Value starts with the
            // text: with items "Off" and "On", reading "Of" selects "Off". An empty read with no
            // empty Value selects the first item, since every string starts with the empty string.
            if (!float.IsNaN(value))
            {
                // if the returned value is numeric find item that matches the value
                for (int i = 0; i < comboBox.Items.Count; i++)
                {
                    InputComboBoxItem item = comboBox.Items[i] as InputComboBoxItem;
                    // A list entry that is not an InputComboBoxItem ends the search.
                    if (null == item)
                        break;

                    if (item.ValueAsFloat == value)
                    {
                        index = i;
                        break;
                    }
                }
            }
            else
            {
                // else find item by its value
                for (int i = 0; i < comboBox.Items.Count; i++)
                {
                    InputComboBoxItem item = comboBox.Items[i] as InputComboBoxItem;
                    if (null == item)
                        break;

                    if (item.Value == strValue)
                    {
                        index = i;
                        break;
                    }
                }
                if (index < 0)
                {
                    for (int i = 0; i < comboBox.Items.Count; i++)
                    {
                        InputComboBoxItem item = comboBox.Items[i] as InputComboBoxItem;
                        if (null == item)
                            break;

                        if (item.Value.StartsWith(strValue))
                        {
                            index = i;
                            break;
                        }
                    }
                }
            }

            // Suppresses OnComboBoxSelectedIndexChanged so showing the channel's value is not
            // written back to it.
            bIgnoreItemChanges = true;
            comboBox.SelectedIndex = index;
            bIgnoreItemChanges = false;
        }

        public void AdvanceTime(long timeRef, bool bTimeResync)
        {
            // not supported
        }

        /// <summary>
        /// Text channels return the read text trimmed and leave value as NaN; other channels return
        /// the float and its string form; with no data the result is an empty string.
        /// </summary>
        private string GetDestChannelValue(long x, out float value)
        {
            value = float.NaN;

            ITextChannelInfo _textChannel = channel as ITextChannelInfo;
            if (null != _textChannel && _textChannel.IsTextChannel)
            {
                ITextChannelData data = _textChannel.GetTextData();
                if (null == data)
                    return string.Empty;

                string strValue = data.GetValue(x);
                // TrimEnd(null) removes trailing white space, so padded channel text can still
                // match item values.
                if (!string.IsNullOrEmpty(strValue))
                    strValue = strValue.TrimEnd(null);
                return strValue ?? string.Empty;
            }

            IChannelData channelData = channel?.Data;
            if (null != channelData)
            {
                value = channelData.GetFloat(x);
                // Formatted with the current culture; this string only feeds the lastText check,
                // since numeric matching uses value.
                return value.ToString();
            }

            return string.Empty;
        }

        public void HandleBeginDrag()
        {
            // not supported
        }

        public void HandleEndDrag()
        {
            // not supported
        }

        public event EventHandler BeginDrag;
        public event EventHandler EndDrag;

        protected void OnBeginDrag(EventArgs e)
        {
            if (null != BeginDrag)
                BeginDrag(this, e);
        }

        protected void OnEndDrag(EventArgs e)
        {
            if (null != EndDrag)
                EndDrag(this, e);
        }

        /// <summary>
        /// Clearing lastText makes the next AdvanceTime re-evaluate the selection against the
        /// updated channel data.
        /// </summary>
        public void OnChannelsUpdated()
        {
            lastX = 0;
            lastText = null;
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            settings.SaveToXml(xmlOut);
        }

        public void LoadFromXml(XmlNode xmlIn)
        {
            settings.LoadFromXml(xmlIn);
            ApplySettings();
        }

        /// <summary>
        /// An unchanged id returns early, skipping the list rebuild in ApplySettings.
        /// </summary>
        public void AddChannel(string id)
        {
            if (settings.DestinationSignal == id)
                return;

            settings.DestinationSignal = id;
            ApplySettings();
        }

        public void GetChannels(List<String> channels)
        {
            if (!string.IsNullOrEmpty(settings.DestinationSignal))
                channels.Add(settings.DestinationSignal);
        }

        public void ShowProperties(IWin32Window parent)
        {
            if (bLocked)
                return;

            // BeforePropertiesShown gets a null sender; PropertiesShown later receives the node
            // created for this view, letting listeners extend the dialog.
            if (null != BeforePropertiesShown)
                BeforePropertiesShown(null, this);

            GenericViewProperties properties = new GenericViewProperties();
            IViewPreferencesNode node = properties.AddNode(Resources.InputComboBoxDisplayName, Resources.combobox_small, null,
                delegate ()
                {
                    return new InputComboBoxPropertiesControl(settings, viewHost3, false);
                }, false);

            if (null != PropertiesShown)
                PropertiesShown(node, this);

            // OnApplyProperties is attached only while the modal dialog is open, so Save events
            // after it closes do not reach this view.
            properties.Save += new EventHandler(OnApplyProperties);
            ViewPropertiesForm f = new ViewPropertiesForm(properties);
            f.ShowDialog(parent);
            f.Dispose();
            properties.Save -= new EventHandler(OnApplyProperties);
        }

        private void OnShowProperties(object sender, EventArgs e)
        {
            ShowProperties(FormHelper.FindForm(comboBox));
        }

        private void OnApplyProperties(object sender, EventArgs e)
        {
            ApplySettings();

            if (null != PropertiesApplied)
                PropertiesApplied(null, this);
        }

        /// <summary>
        /// Builds a preferences node for the host that edits a new default settings object rather
        /// than any view's settings.
        /// </summary>
        public static IViewPreferencesNode CreatePreferencesNode(IViewHost3 host)
        {
            DynamicViewPropertiesNode node = new DynamicViewPropertiesNode(Resources.InputComboBoxDisplayName, Resources.combobox_small,
                delegate ()
                {
                    return new InputComboBoxPropertiesControl(new InputComboBoxSettings(), host, true);
                }, false);
            return node;
        }

        public event DynamicPropertiesEventHandler BeforePropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesApplied;

        /// <summary>
        /// Releases the channel reference taken in ApplySettings, then the controls; with channel
        /// nulled and IsDisposed checked, a repeat call does nothing more.
        /// </summary>
        public void Dispose()
        {
            if (null != channel)
            {
                viewHost3.DataProvider.RemoveReferences(new string[] { channel.Id });
                channel = null;
            }

            if (!comboBox.IsDisposed)
                comboBox.Dispose();
            if (!contextMenu.IsDisposed)
                contextMenu.Dispose();
        }
        #endregion

        private void ApplySettings()
        {
            // The reference is replaced only when the destination id differs; otherwise the
            // existing reference is kept and only font and items are refreshed.
            if (channel == null || channel.Id != settings.DestinationSignal)
            {
                if (null != channel)
                {
                    // The old reference is released before the new one is requested, so the view
                    // holds at most one.
                    viewHost3.DataProvider.RemoveReferences(new string[] { channel.Id });
                    channel = null;
                }

                IDataProvider2 provider = viewHost3.GetService(typeof(IDataProvider2)) as IDataProvider2;
                // Without a provider this returns before the font and list are touched, leaving
                // the previous items in place.
                if (null == provider)
                    return;

                IChannelInfo2[] infos;
                string[] refs = new string[] { settings.DestinationSignal };
                provider.AddReferencesEx(refs, out infos);

                // An empty or null result leaves channel null, which disables reading and writing.
                if (null != infos && infos.Length > 0)
                    channel = infos[0];
            }

            comboBox.Font = settings.DisplayFont;
            // Clear and Add can change the selection; the flag stops that from writing to the
            // channel.
            bIgnoreItemChanges = true;
            comboBox.Items.Clear();
            foreach (InputComboBoxItem item in settings.Items)
            {
                // Display text is resolved through the host on every apply, not cached from the
                // settings.
                item.DisplayText = item.Text.Resolve(viewHost3);
                comboBox.Items.Add(item);
            }
            bIgnoreItemChanges = false;

            // The rebuilt list has no selection, so clearing lastText makes the next AdvanceTime
            // select again even if the channel value is unchanged.
            lastText = null;
            AdvanceTime(lastX, false);
        }

        private void OnComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            // Only real user choices are written: programmatic changes, a missing item, channel or
            // writer all end here without writing.
            if (bIgnoreItemChanges)
                return;

            InputComboBoxItem item = comboBox.SelectedItem as InputComboBoxItem;
            if (null == item)
                return;
            if (null == channel)
                return;

            IChannelDataWriter writer = viewHost3.GetService(typeof(IChannelDataWriter)) as IChannelDataWriter;
            if (null == writer)
                return;

            try
            {
                // Text channels receive the item's string Value, all others its ValueAsFloat.
                ITextChannelInfo _textChannel = channel as ITextChannelInfo;
                if (null != _textChannel && _textChannel.IsTextChannel)
                    writer.WriteTextChannelValue(channel.Id, item.Value);
                else
                    writer.WriteChannelValue(channel.Id, item.ValueAsFloat);
            }
            catch (Exception ex)
            {
                // Write failures are shown in a message box rather than thrown, and the combo box
                // keeps the new selection.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
    }
}
