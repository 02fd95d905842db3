/*
 * Hosts a text box and a button that send the typed value to a destination data channel, either on
 * click or Enter, or when a trigger channel steps from 0 to 1. AdvanceTime receives per-provider
 * advance positions and scans the trigger and text-reset channels for such rising edges. It also
 * refreshes the displayed value from the response channel and switches the text box styling
 * through the nested control. bBeforeTrigger is the shared state that marks a user edit the
 * destination has not yet confirmed; edits set it, and a reset edge or a matching destination
 * value clears it. ApplySettings, GetChannels and Dispose must stay in step on which channel
 * references are held.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.Client.Data;
using qualelia.Client.View.Plr.Properties;
using qualelia.Client.View.Plr.ViewObjects.Shared;
using qualelia.Client.View.Plr.ViewObjects.CommandButton;
using qualelia.Data;
using qualelia.View.Utility;
using System.Xml;
using qualelia.View;
using System.Drawing;
using qualelia.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.TextInput
{
    using TimeRange = qualelia.Client.Data.TimeRange;

    /// <summary>
    /// Channel references are acquired through the data provider and released through
    /// UpdateChannel. IO_Equal uses only the destination and trigger channels. IO_Different also
    /// watches a response channel, and any mode other than IO_Equal watches a text-reset channel
    /// when a trigger is configured.
    /// </summary>
    internal class TextInputViewObject : IMultiSourceView, IViewWithProperties2, IViewWithEnable
    {
        public const string PluginViewType = "TextInput";
        private bool bLocked;
        private readonly IViewHost3 viewHost3;
        private readonly TextInputControl inputCtrl;
        public TextInputViewSettings Settings;
        private IChannelInfo2 triggerChannel;
        /// <summary>
        /// Last time position scanned on the trigger channel; -1 means unseeded, so the next
        /// AdvanceTime only samples the value there instead of scanning for edges.
        /// </summary>
        private long currentXTrigger;
        private long currentXResetText;
        /// <summary>
        /// Last non-NaN trigger sample seen; a rising edge is a change from exactly 0 in this value
        /// to exactly 1.
        /// </summary>
        private float currentValTrigger;
        private float currentValResetText;
        /// <summary>
        /// True from a user edit, in modes other than IO_Equal, until the destination shows the
        /// edited value or a reset edge arrives. While set, incoming values do not overwrite the
        /// text box, and a trigger edge writes the box contents.
        /// </summary>
        private bool bBeforeTrigger;
        private IChannelInfo2 destChannel;
        private IChannelInfo2 respChannel;
        private IChannelInfo2 textResetChannel;
        /// <summary>
        /// Last value read from the response channel; kept when a text channel yields no value.
        /// </summary>
        private string outputCurrentVal;
        /// <summary>
        /// Set in IO_Different when destination and response differ, ignoring trailing whitespace;
        /// drives the highlight style.
        /// </summary>
        private bool bUseDifferentColors;

        public string ViewName { get; set; } = Resources.TextInputObject;

        public bool Realtime { get; set; } = true;

        private bool bEnabled = true;

        public TextInputViewObject(IViewHost3 viewHost3)
        {
            this.viewHost3 = viewHost3;
            Settings = new TextInputViewSettings();
            Settings.SettingsChanged += OnSettingsChanged;
            inputCtrl = new TextInputControl(this);
            inputCtrl.ButtonClick += inputCtrl_ButtonClick;
            triggerChannel = null;
            currentValTrigger = -1;
            currentValResetText = -1;
            currentXTrigger = -1;
            currentXResetText = -1;
            bBeforeTrigger = false;
            destChannel = null;
            respChannel = null;
            outputCurrentVal = string.Empty;
            // Runs after inputCtrl exists because it styles the control and acquires the channel
            // references named in Settings.
            ApplySettings();
        }

        public System.Windows.Forms.Control MainControl
        {
            get { return inputCtrl; }
        }

        public string ViewType
        {
            get { return PluginViewType; }
        }

        public bool Locked
        {
            get { return bLocked; }
            set
            {
                // Locking only disables the context menu, which is the route to the properties
                // dialog; ShowProperties also refuses to open while locked.
                bLocked = value;
                inputCtrl.SetLocked(bLocked);
            }
        }

        public bool IsViewEnabled
        {
            get { return bEnabled; }
            set
            {
                bEnabled = value;
                // Besides disabling the control, the context menu is detached, so a disabled view
                // offers no properties entry.
                MainControl.Enabled = value;
                inputCtrl.SetEnabled(bEnabled);
            }
        }

        public bool Hidden
        {
            get { return false; }
            set { }
        }

        internal bool UseDifferentColors
        {
            get { return bUseDifferentColors; }
        }

        public bool BeforeTrigger
        {
            get { return bBeforeTrigger; }
        }

        #region IMultiSourceView

        public TimeSpan UpdateTime
        {
            get { return TimeSpan.FromMilliseconds(50); }
        }

        /// <summary>
        /// advanceInfos is indexed by each channel's ProviderId. The text-reset channel is
        /// processed before the trigger channel, so a reset edge in the same tick ends the pending
        /// edit before the trigger scan could write it.
        /// </summary>
        public void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            bool bShowDestValue = false;
            if (textResetChannel?.Data != null)
            {
                AdvanceInfo info = advanceInfos[textResetChannel.ProviderId];
                if (info.AdvanceTime != AdvanceInfo.InvalidStamp)
                {
                    // First sight of the channel only records the starting position and value;
                    // edges are detected from the next call onwards.
                    if (currentXResetText < 0)
                    {
                        currentXResetText = info.AdvanceTime;
                        currentValResetText = textResetChannel.Data.GetFloat(currentXResetText);
                    }
                    else
                    {
                        var bTriggerFound = false;
                        // Scans from the last processed position to the new advance time; Read
                        // receives the range by reference, and its End becomes the next start.
                        TimeRange timeRange = new TimeRange(currentXResetText, info.AdvanceTime);
                        IChannelDataIterator it = textResetChannel.Data.Read(ref timeRange);
                        if (it != null && !timeRange.IsEmpty)
                        {
                            while (!it.IsEob())
                            {
                                float curVal = it.CurrentFloat;
                                // This loop runs at most once per sample because every path ends
                                // in break, so it acts as an if on a changed sample. NaN samples
                                // are skipped without replacing the stored value, so 0, NaN, 1
                                // still counts as a rising edge.
                                while (curVal != currentValResetText)
                                {
                                    if (float.IsNaN(curVal))
                                        break;

                                    // Comparing against Single.Epsilon amounts to requiring
                                    // exactly 1 now and exactly 0 before. bTriggerFound lets only
                                    // the first edge in one scan act: samples 0,1,0,1 give one
                                    // reset, though the stored value still follows every sample.
                                    if (!float.IsNaN(currentValResetText) && Math.Abs(curVal - 1) < Single.Epsilon &&
                                        Math.Abs(currentValResetText) < Single.Epsilon && !bTriggerFound)
                                    {
                                        // A reset only matters while an edit is pending. It ends
                                        // the edit, restores normal styling and forces the channel
                                        // value back into the box below, even if the box has
                                        // focus.
                                        if (bBeforeTrigger)
                                        {
                                            bShowDestValue = true;
                                            bBeforeTrigger = false;
                                            inputCtrl.UpdateDisplaySettingsOfTextBox();
                                        }
                                        bTriggerFound = true;
                                    }

                                    currentValResetText = curVal;
                                    break;
                                }

                                it.Next();
                            }
                            // Advanced only when the read returned an iterator and a non-empty
                            // range, so a failed or empty read retries from the same start next
                            // time.
                            currentXResetText = timeRange.End;
                        }
                    }
                }
            }
            if (triggerChannel?.Data != null)
            {
                AdvanceInfo info = advanceInfos[triggerChannel.ProviderId];
                if (info.AdvanceTime != AdvanceInfo.InvalidStamp)
                {
                    if (currentXTrigger < 0)
                    {
                        currentXTrigger = info.AdvanceTime;
                        currentValTrigger = triggerChannel.Data.GetFloat(currentXTrigger);
                    }
                    else
                    {
                        var bTriggerFound = false;

                        TimeRange timeRange = new TimeRange(currentXTrigger, info.AdvanceTime);
                        IChannelDataIterator it = triggerChannel.Data.Read(ref timeRange);
                        if (it != null && !timeRange.IsEmpty)
                        {
                            while (!it.IsEob())
                            {
                                float curVal = it.CurrentFloat;
                                while (curVal != currentValTrigger)
                                {
                                    if (float.IsNaN(curVal))                                        
                                        break;
                                    if (!float.IsNaN(currentValTrigger) && Math.Abs(curVal - 1) < Single.Epsilon && Math.Abs(currentValTrigger) < Single.Epsilon && !bTriggerFound)
                                    { 
                                        // On a trigger edge, IO_Equal always writes the box
                                        // contents, while other modes write only a pending user
                                        // edit.
                                        if (Settings.IoMode == IoMode.IO_Equal || bBeforeTrigger)
                                        {
                                            WriteToDestination();
                                        }
                                        bTriggerFound = true;
                                    }
                                    currentValTrigger = curVal; 
                                    break;                                  
                                }
                                it.Next();
                            }
                            currentXTrigger = timeRange.End;
                        }
                    }
                }
            }
            // In IO_Equal the text box is never refreshed from channels here; the display and
            // comparison logic below serves the other modes.
            if (Settings.IoMode == IoMode.IO_Equal)
            {
                return;
            }

            // GetValue yields null only when a text channel has no value at the advance time, so
            // the last shown value is kept in that case.
            string tRespValue = GetOutputChannelValue(advanceInfos);
            if (tRespValue != null)
            {
                outputCurrentVal = tRespValue;
            }

            string curDestValue = GetValue(advanceInfos, destChannel);
            // A pending edit stays until the destination value, formatted the same way, equals the
            // edited text, meaning the write has landed; until then the box keeps the user's text.
            if (bBeforeTrigger)
            {
                if (Settings.IoMode == IoMode.IO_Equal)
                {
                    if (outputCurrentVal == GetFormattedEditValue()) { bBeforeTrigger = false; }
                }
                else if (curDestValue == GetFormattedEditValue()) { bBeforeTrigger = false; } //remove beftrigger when user match dest value that triggered the change
            }
            else if ((!inputCtrl.TextBox.Focused && !bBeforeTrigger) || bShowDestValue)
            {
                // Incoming values replace the text only when the box is not focused, unless a
                // reset edge has just forced the display.
                inputCtrl.TextBox.Text = outputCurrentVal;
            }

            if (Settings.IoMode == IoMode.IO_Different)
            {
                // TrimEnd on both sides keeps values that differ only in trailing padding from
                // being flagged; a null on just one side counts as different.
                bUseDifferentColors = curDestValue?.TrimEnd() != outputCurrentVal?.TrimEnd();
            }
            // Restyles on every call so flag changes made in this call show at once.
            inputCtrl.UpdateDisplaySettingsOfTextBox();
        }
    
        public void AdvanceTime(long timeRef, bool bTimeResync)
        {
        }


        #endregion

        /// <summary>
        /// Reached only for user-made changes, since the caller checks TextBox.Modified. In
        /// IO_Equal edits are not tracked; otherwise the edit becomes pending and the box switches
        /// to its highlight style.
        /// </summary>
        public void OnTextBoxModified()
        {
            if (Settings.IoMode == IoMode.IO_Equal)
            {
                return;
            }

            bBeforeTrigger = true;

            inputCtrl.UpdateDisplaySettingsOfTextBox();
        }

        /// <summary>
        /// Returns the value currently present in the edit box.
        /// </summary>
        private string GetFormattedEditValue()
        {
            string value = inputCtrl.TextBox.Text;

            // The comparison channel is the destination in every mode; it decides whether the
            // text is compared raw or reformatted.
            var ch = destChannel;
            if (ch is ITextChannelInfo3 text && text.IsTextChannel)
            {
                return value;
            }
            // Numbers are reformatted with the same NumberFormatter that GetValue uses, so a typed
            // 5 and a channel value of 5 produce the same string; text that does not parse is
            // compared unchanged.
            if (double.TryParse(value, out double number))
            {
                return Settings.NumberFormatter.Format(number);
            }
            return value;
        }

        private string GetOutputChannelValue(AdvanceInfo[] advanceInfos)
        {
            // In IO_Equal the displayed value comes from the destination itself, otherwise from
            // the response channel.
            return GetValue(advanceInfos, Settings.IoMode == IoMode.IO_Equal ? destChannel : respChannel);
        }

        /// <summary>
        /// A missing channel, or one with no data, reads as an empty string. Text channels are read
        /// as text with trailing whitespace removed; other channels are read as a float at the
        /// provider's advance time and formatted by the settings' NumberFormatter.
        /// </summary>
        private string GetValue(AdvanceInfo[] advanceInfos, IChannelInfo2 channel)
        {
            if (channel == null)
            {
                return string.Empty;
            }
            AdvanceInfo info = advanceInfos[channel.ProviderId];
            ITextChannelData textData = (channel as ITextChannelInfo3)?.GetTextData();
            if (textData != null) // text channel
            {
                return textData.GetValue(info.AdvanceTime)?.TrimEnd();
            }

            IChannelData data = channel.Data;
            if (data != null) // numeric channel
            {
                return Settings.NumberFormatter.Format(data.GetFloat(info.AdvanceTime));
            }

            return string.Empty;
        }

        #region IView

        public void HandleBeginDrag()
        {
        }

        public void HandleEndDrag()
        {
        }

        public event EventHandler BeginDrag;
        public event EventHandler EndDrag;

        protected void OnBeginDrag(EventArgs e)
        {
            var handler = BeginDrag;
            if (handler != null) handler(this, e);
        }

        protected void OnEndDrag(EventArgs e)
        {
            var handler = EndDrag;
            if (handler != null) handler(this, e);
        }

        #endregion

        /// <summary>
        /// Setting both positions to -1 makes the next AdvanceTime re-seed each channel instead of
        /// scanning from a stale position. Any pending edit, cached response and difference
        /// highlight are dropped.
        /// </summary>
        public void OnChannelsUpdated()
        {
            currentXTrigger = -1;
            currentXResetText = -1;
            currentValTrigger = -1;
            currentValResetText = -1;
            bBeforeTrigger = false;
            outputCurrentVal = string.Empty;
            bUseDifferentColors = false;
            inputCtrl.UpdateDisplaySettingsOfTextBox();
            UpdateTextboxMaxLength();
        }

        private void OnSettingsChanged(object sender, EventArgs e)
        {
            ApplySettings();
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            Settings.SaveToXml(viewHost3, xmlOut);
        }

        public void LoadFromXml(XmlNode xmlIn)
        {
            Settings.LoadFromXml(viewHost3, xmlIn);
            // Applied after loading so the control and the channel references match the loaded
            // settings.
            ApplySettings();
        }
        #region IMultiSourceView
        public void AddChannel(string id)
        {
        }
        /// <summary>
        /// Reports the same conditional set of IDs that ApplySettings subscribes to: the response
        /// only in IO_Different, and the text reset only outside IO_Equal and only with a trigger
        /// configured. Empty IDs are left out.
        /// </summary>
        public void GetChannels(List<string> channels)
        {
            if (!string.IsNullOrEmpty(Settings.TriggerChannelID))
            {
                channels.Add(Settings.TriggerChannelID);
            }

            if (!string.IsNullOrEmpty(Settings.DestChannelID))
            {
                channels.Add(Settings.DestChannelID);
            }
            if (Settings.IoMode == IoMode.IO_Different && !string.IsNullOrEmpty(Settings.ResponseChannelID))
            {
                channels.Add(Settings.ResponseChannelID);
            }
            if(Settings.IoMode != IoMode.IO_Equal && !string.IsNullOrEmpty(Settings.TextResetChannelId) && !string.IsNullOrEmpty(Settings.TriggerChannelID)) {
                channels.Add(Settings.TextResetChannelId);

            }
        }
        #endregion
        #region IDisposable
        public void Dispose()
        {
            // The IsDisposed and Disposing checks keep a repeated Dispose from disposing the
            // control again. Each channel field is then passed through UpdateChannel with an empty
            // ID, which releases the reference currently held.
            if (!inputCtrl.IsDisposed && !inputCtrl.Disposing)
            {
                inputCtrl.Dispose();
            }
            string empty = string.Empty;
            UpdateChannel(empty, ref destChannel);
            UpdateChannel(empty, ref triggerChannel);
            UpdateChannel(empty, ref respChannel);
            UpdateChannel(empty, ref textResetChannel);
        }
        #endregion
        #region IViewWithProperties
        private void OnShowProperties(object sender, EventArgs e)
        {
            var parent = FormHelper.FindForm(inputCtrl);
            ShowProperties(parent);
        }

        /// <summary>
        /// BeforePropertiesShown and PropertiesShown let handlers elsewhere extend the dialog; the
        /// latter receives the text input node to add children to, and the print colors page is
        /// appended after them.
        /// </summary>
        public void ShowProperties(IWin32Window parent)
        {
            if (bLocked)
            {
                return;
            }

            BeforePropertiesShown?.Invoke(null, this);
            GenericViewProperties viewProps = new GenericViewProperties();
            IViewPreferencesNode textInputNode = viewProps.AddNode(Resources.TextInputObject, Resources.textinput_small, null,
                () => new TextInputSettingsControl(Settings, viewHost3), false);

            PropertiesShown?.Invoke(textInputNode, this);
            textInputNode.Nodes.Add(new PrintPropertiesNode(Settings.PrintSettings));
            // The Save handler is attached only for the modal dialog's lifetime and detached after
            // ShowDialog returns.
            viewProps.Save += OnApplyProperties;

            var form = new ViewPropertiesForm((IViewPreferences)viewProps);
            form.ShowDialog(parent);
            form.Dispose();

            viewProps.Save -= OnApplyProperties;
        }

        private void OnApplyProperties(object sender, EventArgs e)
        {
            ApplySettings();
            PropertiesApplied?.Invoke(null, this);
        }

        /// <summary>
        /// Builds a standalone preferences page with null settings, unlike ShowProperties, which
        /// edits this view's Settings.
        /// </summary>
        public static IViewPreferencesNode CreatePreferencesNode(IViewHost3 host)
        {
            return new DynamicViewPropertiesNode(Resources.TextInputObject, Resources.textinput_small,
                () => new TextInputSettingsControl(null, host), false);
        }

        public event DynamicPropertiesEventHandler BeforePropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesApplied;
        #endregion

        /// <summary>
        /// Response and text-reset references are requested only in the modes that use them; an
        /// empty ID releases a reference left over from a previous mode. Max length is updated last
        /// because it depends on the freshly acquired destination channel.
        /// </summary>
        private void ApplySettings()
        {
            inputCtrl.ApplySettings(Settings);
            UpdateChannel(Settings.DestChannelID, ref destChannel);
            UpdateChannel(Settings.TriggerChannelID, ref triggerChannel);
            UpdateChannel((Settings.IoMode == IoMode.IO_Different ? Settings.ResponseChannelID : string.Empty), ref respChannel);
            UpdateChannel((Settings.IoMode != IoMode.IO_Equal && !string.IsNullOrEmpty(Settings.TriggerChannelID) ? Settings.TextResetChannelId : string.Empty), ref textResetChannel);
            UpdateTextboxMaxLength();
        }

        /// <summary>
        /// Focus changes switch IO_Different between an unlimited display length and a limited edit
        /// length.
        /// </summary>
        private void OnTextBoxLostFocus()
        {
            UpdateTextboxMaxLength();
        }

        private void OnTextBoxGotFocus()
        {
            UpdateTextboxMaxLength();
        }

        /// <summary>
        /// While an IO_Different box is not focused, 0 removes the entry limit so a long response
        /// can be shown in full. Otherwise the limit comes from a text destination channel's
        /// MaxLength, else from Settings.MaxLength, with zero or negative meaning 65535.
        /// </summary>
        private void UpdateTextboxMaxLength()
        {
            if (Settings.IoMode == IoMode.IO_Different && !inputCtrl.TextBox.Focused)
            {
                inputCtrl.TextBox.MaxLength = 0;
                return;
            }

            int textLength = (destChannel as ITextChannelInfo3)?.MaxLength ?? Settings.MaxLength;
            if (textLength <= 0)
            {
                textLength = ushort.MaxValue;
            }

            inputCtrl.TextBox.MaxLength = textLength;
            // Existing text is cut to the new limit: with a limit of 8, ABCDEFGHIJ becomes
            // ABCDEFGH.
            if (inputCtrl.TextBox.Text.Length > inputCtrl.TextBox.MaxLength)
            {
                inputCtrl.TextBox.Text = inputCtrl.TextBox.Text.Substring(0, inputCtrl.TextBox.MaxLength);
            }
        }

        /// <summary>
        /// Keeps the current reference when it already has the requested ID. Otherwise it releases
        /// that reference and asks the host's IDataProvider2 for a single new one, leaving the
        /// channel null when there is no provider or no result. The ref parameter lets one routine
        /// replace any of the four channel fields.
        /// </summary>
        public void UpdateChannel(string id, ref IChannelInfo2 channel)
        {
            if (channel != null && channel.Id == id)
            {
                return;
            }
            if (channel != null)
            {
                RemoveChannel(channel);
            }
            IDataProvider2 provider = viewHost3.GetService(typeof(IDataProvider2)) as IDataProvider2;
            if (provider == null)
            {
                channel = null;
                return;
            }
            
            provider.AddReferencesEx(new string[] { id }, out IChannelInfo2[] info);
            if (info != null && info.Length > 0)
            {
                channel = info[0];
                return;
            }
            channel = null;
        }

        private void RemoveChannel(IChannelInfo2 channel)
        {
            if (channel == null)
            {
                return;
            }
            viewHost3.DataProvider.RemoveReferences(new string[] { channel.Id });
        }

        private void inputCtrl_ButtonClick(object sender, EventArgs e)
        {
            inputCtrl.Select();
            WriteToDestination();
        }

        /// <summary>
        /// Writes the box text as text to a text channel, or as a float to any other channel; text
        /// that does not parse as a float writes nothing. A missing destination or writer service
        /// is a silent no-op. A writer failure is shown in a message box instead of propagating
        /// into the trigger scan or the click handler.
        /// </summary>
        private void WriteToDestination()
        {
            if (destChannel == null)
            {
                return;
            }

            IChannelDataWriter dataWriter = viewHost3?.GetService(typeof(IChannelDataWriter)) as IChannelDataWriter;
            if (dataWriter == null)
            {
                return;
            }

            try
            {
                if (destChannel is ITextChannelInfo3 textChannel && textChannel.IsTextChannel)
                {
                    dataWriter.WriteTextChannelValue(
                        destChannel.Id,
                        inputCtrl.TextBox.Text);
                }
                else if (float.TryParse(inputCtrl.TextBox.Text, out var value))
                {
                    dataWriter.WriteChannelValue(destChannel.Id, value);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Owned by the view object, and calls back into it for edits, focus changes and the
        /// properties menu. ButtonClick is the single route to a write, raised by the configured
        /// mouse event on the button or by Enter.
        /// </summary>
        private class TextInputControl : UserControl, IPrintable
        {
            private readonly IViewHost3 viewHost3;
            private TextInputViewObject inputView;
            private bool hadFocus;

            public TextInputControl(TextInputViewObject inputView)
            {
                this.inputView = inputView;
                this.viewHost3 = inputView.viewHost3;

                // The text box sits 2 px down and the button 6 px to its right. The control starts
                // sized to fit both, and anchoring keeps the button at the right while the box
                // stretches.
                TextBox = new PrintableTextbox { Location = new Point(0, 2) };
                TextBox.TextChanged += TextBox_TextChanged;
                TextBox.MouseUp += textBox_MouseUp;
                TextBox.Leave += textBox_Leave;
                TextBox.GotFocus += TextBox_GotFocus;
                TextBox.LostFocus += TextBox_LostFocus;
                button = new PrintableButton { Location = new Point(TextBox.Width + 6, 0) };
                Controls.Add(TextBox);
                Controls.Add(button);
                Size = new Size(button.Right, Math.Max(TextBox.Height + TextBox.Top, button.Height + button.Top));

                button.AutoSize = true;
                button.AutoSizeMode = AutoSizeMode.GrowAndShrink;

                TextBox.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right |
                                 AnchorStyles.Bottom;
                button.Anchor = AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom;

                // One menu instance is shared by the control, the button and the text box, so
                // SetLocked and SetEnabled change it everywhere.
                contextMenu = new ContextMenuStrip();
                contextMenu.Items.Add(
                    Resources.Properties + "...", Resources.ShowProperties, inputView.OnShowProperties);
                ContextMenuStrip = contextMenu;
                button.ContextMenuStrip = contextMenu;
                TextBox.ContextMenuStrip = contextMenu;

                // Stored once so ApplySettings can detach the same delegate before reattaching it.
                buttonAction = button_MouseAction;
            }

            private void TextBox_TextChanged(object sender, EventArgs e)
            {
                if (TextBox.Modified)
                {
                    inputView.OnTextBoxModified();
                }
            }

            private void TextBox_LostFocus(object sender, EventArgs e)
            {
                inputView.OnTextBoxLostFocus();
            }

            private void TextBox_GotFocus(object sender, EventArgs e)
            {
                inputView.OnTextBoxGotFocus();
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    if (contextMenu != null && !contextMenu.IsDisposed)
                    {
                        contextMenu.Dispose();
                    }
                }
                base.Dispose(disposing);
            }

            public PrintableTextbox TextBox { get; }

            private readonly PrintableButton button;

            private readonly ContextMenuStrip contextMenu;
            private TextInputViewSettings settings;

            public void ApplySettings(TextInputViewSettings settings)
            {
                // Stored first because UpdateDisplaySettingsOfTextBox and Print read these
                // settings.
                this.settings = settings;

                button.Font = settings.ButtonFont;
                button.Text = settings.ButtonText.Resolve(viewHost3);
                button.TextAlign = settings.ButtonTextAlign;
                button.Image = settings.ButtonImage;
                button.ImageAlign = settings.ButtonImageAlign;
                button.TextImageRelation = settings.ButtonTextImageRelation;
                button.ShowButton = settings.ButtonVisible;
                ApplyFixedText();
                UpdateDisplaySettingsOfTextBox();

                // The button is pushed to the right edge and the box fills the rest minus a 6 px
                // gap, or the full width when the button is hidden; the height follows the taller
                // child.
                button.Left = Width - button.Width;
                if (button.ShowButton)
                {
                    TextBox.Width = button.Left - 6;
                }
                else
                {
                    TextBox.Width = Width;
                }
                Height = Math.Max(TextBox.Height + TextBox.Top, button.Height + button.Top);

                // Both handlers are removed first so repeated calls never stack subscriptions. A
                // ButtonEvent other than OnPress or OnRelease leaves Enter as the only trigger.
                button.MouseDown -= buttonAction;
                button.MouseUp -= buttonAction;
                switch (settings.ButtonEvent)
                {
                    case CommandButtonEvent.OnPress:
                        button.MouseDown += buttonAction;
                        break;
                    case CommandButtonEvent.OnRelease:
                        button.MouseUp += buttonAction;
                        break;
                }
            }

            private readonly MouseEventHandler buttonAction;

            /// <summary>
            /// Picks one of three styles. IO_Different with a difference or a pending edit uses the
            /// IO-different style, IO_Equal with a pending edit uses the before-trigger colors, and
            /// everything else uses the normal style. Back colors are forced fully opaque by
            /// setting alpha to 255.
            /// </summary>
            public void UpdateDisplaySettingsOfTextBox()
            {
                if (settings.IoMode == IoMode.IO_Different && (inputView.UseDifferentColors || inputView.BeforeTrigger))
                {
                    TextBox.Font = settings.TextFontIODifferent;
                    TextBox.TextAlign = settings.TextAlignIODifferent;
                    TextBox.ForeColor = settings.TextColorIODifferent;
                    TextBox.BackColor = Color.FromArgb(255, settings.TextBackColorIODifferent);
                }
                else if (settings.IoMode == IoMode.IO_Equal && inputView.BeforeTrigger) // IO mode == Equal, highlight only before trigger
                {
                    TextBox.Font = settings.TextFont;
                    TextBox.TextAlign = settings.TextAlign;
                    TextBox.ForeColor = settings.TextColorBeforeTrigger;
                    TextBox.BackColor = Color.FromArgb(255, settings.TextBackColorBeforeTrigger);
                }
                else
                {
                    TextBox.Font = settings.TextFont;
                    TextBox.TextAlign = settings.TextAlign;
                    TextBox.ForeColor = settings.TextColor;
                    TextBox.BackColor = Color.FromArgb(255, settings.TextBackColor);
                }
            }

            /// <summary>
            /// Fixed text applies only in IO_Equal, and only when dictionary lookup is on or the
            /// content is non-empty; the box then becomes read-only. Otherwise the box is made
            /// editable, and its current text is left as it is.
            /// </summary>
            private void ApplyFixedText()
            {
                if (settings.IoMode == IoMode.IO_Equal && settings.UseFixedText &&
                    (settings.FixedText.UseDictionary || !String.IsNullOrEmpty(settings.FixedText.Content)))
                {
                    TextBox.Text = settings.FixedText.Resolve(viewHost3);
                    TextBox.ReadOnly = true;
                }
                else
                {
                    TextBox.ReadOnly = false;
                }
            }

            /// <summary>
            /// Both size limits pin the height to the taller child, so only the width can vary. The
            /// null checks cover calls made before the constructor has created both children.
            /// </summary>
            public override Size MaximumSize
            {
                get
                {
                    if (button != null && TextBox != null)
                    {
                        Size tempVal = base.MaximumSize;
                        return new Size(tempVal.Width, Math.Max(TextBox.Height + TextBox.Top, button.Height + button.Top));
                    }
                    return base.MaximumSize;
                }
                set
                {
                    base.MaximumSize = value;
                }
            }

            public override Size MinimumSize
            {
                get
                {
                    if (button != null && TextBox != null)
                    {
                        Size tempVal = base.MinimumSize;
                        return new Size(tempVal.Width, Math.Max(TextBox.Height + TextBox.Top, button.Height + button.Top));
                    }
                    return base.MinimumSize;
                }
                set
                {
                    base.MinimumSize = value;
                }
            }

            public void SetLocked(bool bLocked)
            {
                if (!contextMenu.IsDisposed)
                {
                    contextMenu.Enabled = !bLocked;
                }
            }

            public void SetEnabled(bool bEnabled)
            {
                if (contextMenu.IsDisposed)
                {
                    return;
                }
                // A disabled view gets no context menu at all, whereas a locked one keeps the menu
                // in a disabled state.
                ContextMenuStrip menu = bEnabled ? contextMenu : null;
                ContextMenuStrip = menu;
                button.ContextMenuStrip = menu;
                TextBox.ContextMenuStrip = menu;
            }

            /// <summary>
            /// Enter raises ButtonClick regardless of ButtonEvent and is consumed, so it does not
            /// reach the text box.
            /// </summary>
            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                if (keyData == Keys.Return)
                {
                    OnButtonClick(this, EventArgs.Empty);
                    return true;
                }
                return base.ProcessCmdKey(ref msg, keyData);
            }

            /// <summary>
            /// Only the left mouse button triggers a write.
            /// </summary>
            private void button_MouseAction(object sender, MouseEventArgs e)
            {
                if (e.Button != MouseButtons.Left)
                {
                    return;
                }
                OnButtonClick(sender, e);
            }

            /// <summary>
            /// Selects all text on the first mouse-up after entering the box, so typing replaces
            /// the value; later clicks behave normally until Leave clears hadFocus.
            /// </summary>
            private void textBox_MouseUp(object sender, MouseEventArgs e)
            {
                if (hadFocus)
                {
                    return;
                }
                hadFocus = true;
                TextBox.SelectAll();
            }

            private void textBox_Leave(object sender, EventArgs e)
            {
                hadFocus = false;
            }

            public event EventHandler ButtonClick;
            private void OnButtonClick(object sender, EventArgs e)
            {
                ButtonClick?.Invoke(sender, e);
            }

            #region IPrintable Members

            public Size PixelSize
            {
                get { return this.ClientSize; }
            }

            /// <summary>
            /// Maps the screen layout proportionally onto printRect and temporarily applies the
            /// print colors. Each child is clipped to its scaled rectangle while it prints.
            /// Afterwards the control's background becomes transparent and the box returns to the
            /// normal text colors.
            /// </summary>
            public void Print(Graphics printGfx, Rectangle printRect)
            {
                ProportionalPrintLayout layout = new ProportionalPrintLayout(this.ClientRectangle, printRect);
                this.BackColor = settings.PrintSettings.BackColor;
                TextBox.BackColor = settings.PrintSettings.BackColor;
                TextBox.ForeColor = settings.PrintSettings.ForeColor;
                Rectangle textboxRect = layout.GetRectangle(TextBox.Bounds);
                printGfx.SetClip(textboxRect);
                TextBox.Print(printGfx, textboxRect);
                Rectangle buttonRect = layout.GetRectangle(button.Bounds);
                printGfx.SetClip(buttonRect);
                button.Print(printGfx, buttonRect);
                this.BackColor = Color.Transparent;
                TextBox.BackColor = Color.FromArgb(255, settings.TextBackColor);
                TextBox.ForeColor = settings.TextColor;
            }

            #endregion
        }
    }
}
