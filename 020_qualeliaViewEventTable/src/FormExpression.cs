/*
 * Dialog that edits one RuleExpression. The user picks a rule field from a combo sorted by display
 * text, then enters a value: as free text, as one of two choices for Ack and Trigger, or, when a
 * reader is given, through popup signal trees for event names and custom field names. The
 * constructor builds the trees and puts popup edits in place of the designer boxes tbEvent and
 * tbFieldName, and OnLoad aligns the value editors. SetExpression loads an expression into the
 * controls and GetExpression reads it back, with the selected signal id. Two flags keep the
 * TextChanged handlers from clearing a just-selected id or mirroring text in a loop.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using qualelia.Data;
using qualelia.Logging;

using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;
using qualelia.HD.Client;

namespace qualelia.View.EventTable
{
    internal class FormExpression : Form
    {
        private IHdReader reader;
        private IHdSignalTree treeEvent;
        private DevExpress.XtraEditors.PopupContainerEdit editEvent;
        private IHdSignalTree treeCustom;
        private DevExpress.XtraEditors.PopupContainerEdit editCustom;
        /// <summary>
        /// True while a tree selection writes its name into a popup edit, so the TextChanged it
        /// raises does not clear the id that was just selected.
        /// </summary>
        private bool ignoreClearSignalId;
        /// <summary>
        /// True while ValueChanged writes into the other control, so the mirrored TextChanged
        /// returns at once instead of copying the text back.
        /// </summary>
        private bool ignoreValueChanged;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox comboField;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbValue;
        private System.Windows.Forms.ComboBox comboValue;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbFieldName;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox tbEvent;

        /// <summary>
        /// Pairs a localized display text with its rule field; ToString returns Text, so the combo
        /// shows it. Code reads the field from Item, never from the combo index.
        /// </summary>
        private struct Item
        {
            public string Text;
            public RuleField Field;

            public Item(string text, RuleField field)
            {
                Text = text;
                Field = field;
            }

            public override string ToString()
            {
                return Text;
            }
        }

        public FormExpression(IHdReader reader)
        {
            this.reader = reader;
            InitializeComponent();

            if (reader != null)
            {
                // Event tree: Pda stores only, event signals only, single selection, with the
                // settings grouped between BeginStateChange and EndStateChange.
                treeEvent = reader.CreateSignalTree(false);
                treeEvent.BeginStateChange();
                treeEvent.SetComparer(new PdaSignalComparer());
                treeEvent.StoreTypeFilter = HdTreeTypeFilter.Pda;
                treeEvent.LogicalFilter = HdTreeLogicalFilter.Event;
                treeEvent.ContextOptions = HdTreeContextOptions.None;
                treeEvent.MultiSelect = false;
                treeEvent.EndStateChange();
                treeEvent.ExpandAll(1);
                treeEvent.Control.Dock = DockStyle.Fill;
                treeEvent.SignalSelected += this.treeEvent_SignalSelected;

                // Custom tree lists event fields, hides extract signals and opens two levels deep
                // instead of one.
                treeCustom = reader.CreateSignalTree(false);
                treeCustom.BeginStateChange();
                treeCustom.SetComparer(new PdaSignalComparer());
                treeCustom.StoreTypeFilter = HdTreeTypeFilter.Pda;
                treeCustom.LogicalFilter = HdTreeLogicalFilter.EventField;
                treeCustom.ContextOptions = HdTreeContextOptions.None;
                treeCustom.AggregateOptions = HdTreeAggregateOptions.HideExtractSignals;
                treeCustom.MultiSelect = false;
                treeCustom.EndStateChange();
                treeCustom.ExpandAll(2);
                treeCustom.Control.Dock = DockStyle.Fill;
                treeCustom.SignalSelected += this.treeCustom_SignalSelected;

                //editEvent stuff
                editEvent = new DevExpress.XtraEditors.PopupContainerEdit();
                editEvent.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
                editEvent.Properties.ShowPopupCloseButton = false;
                // The popup edit takes tbEvent's tab index and bounds, and tbEvent is then
                // removed, so the designer box only marks the position.
                editEvent.TabIndex = tbEvent.TabIndex;
                editEvent.Bounds = tbEvent.Bounds;
                this.Controls.Add(editEvent);
                this.Controls.Remove(tbEvent);             

                //editCustom stuff
                editCustom = new DevExpress.XtraEditors.PopupContainerEdit();
                editCustom.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
                editCustom.Properties.ShowPopupCloseButton = false;
                // Same swap for tbFieldName; without a reader it stays, and SetExpression and
                // GetExpression use it for the custom field name.
                editCustom.TabIndex = tbFieldName.TabIndex;
                editCustom.Bounds = tbFieldName.Bounds;
                this.Controls.Add(editCustom);
                this.Controls.Remove(tbFieldName);  
                
                //set the popups
                DevExpress.XtraEditors.PopupContainerControl ep = new DevExpress.XtraEditors.PopupContainerControl();
                ep.Controls.Add(treeEvent.Control);
                editEvent.Properties.PopupControl = ep;

                
                DevExpress.XtraEditors.PopupContainerControl cp = new DevExpress.XtraEditors.PopupContainerControl();
                cp.Controls.Add(treeCustom.Control);
                editCustom.Properties.PopupControl = cp;

                //stuff to communicate
                editEvent.TextChanged += new EventHandler(ValueChanged);
                editEvent.TextChanged += new EventHandler(ClearSignalId);
                editCustom.TextChanged += new EventHandler(ClearSignalId);
                
            }

            List<Item> items = new List<Item>();
            items.AddRange(new Item[] { new Item(View.EventTable.Properties.Resources.Event, RuleField.Event),
                new Item(View.EventTable.Properties.Resources.Store, RuleField.Store),
                new Item(View.EventTable.Properties.Resources.Comment1, RuleField.Comment1),
                new Item(View.EventTable.Properties.Resources.Comment2, RuleField.Comment2),
                new Item(View.EventTable.Properties.Resources.Priority, RuleField.Priority),
                new Item(View.EventTable.Properties.Resources.Trigger, RuleField.Trigger),
                new Item(View.EventTable.Properties.Resources.Acknowledged, RuleField.Ack),
                new Item(View.EventTable.Properties.Resources.Custom, RuleField.Custom),
                new Item(View.EventTable.Properties.Resources.Folder, RuleField.Folder) });

            // The order depends on the localized resource strings, so the combo index does not map
            // to a fixed RuleField.
            items.Sort((Item x, Item y) => { return x.Text.CompareTo(y.Text); });
            items.ForEach(i => { comboField.Items.Add(i); });

            // Leaves comboField with a selection, which comboField_SelectedIndexChanged and
            // GetExpression cast without a null check.
            SetExpression(new RuleExpression(RuleField.Event, String.Empty));
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            //resize the value to fit the other controls
            tbValue.Width = tbFieldName.Width;
            // comboValue sits exactly over the widened tbValue; the value editors overlap and the
            // field choice decides which one is visible.
            comboValue.Bounds = tbValue.Bounds;
            if (editEvent != null)
            {
                editEvent.Bounds = tbValue.Bounds;
                // Popups are 1.5 times the edit width and 300 px high; a 200 px edit gives a 300
                // by 300 popup.
                editEvent.Properties.PopupControl.Size = new System.Drawing.Size(editEvent.Width * 3 / 2, 300);
                editCustom.Properties.PopupControl.Size = new System.Drawing.Size(editCustom.Width * 3 / 2, 300);
            }

            int valueIndex = comboValue.SelectedIndex;
            comboField_SelectedIndexChanged(this, new EventArgs());
            comboValue.SelectedIndex = valueIndex;
        }

        private void comboField_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Throws if no item is selected.
            RuleField field = ((Item)comboField.SelectedItem).Field;
            if (field == RuleField.Ack)
            {
                // Item order is the stored value: GetExpression saves the index, so True is "0"
                // and False is "1", and likewise TriggerIn "0" and TriggerOut "1".
                comboValue.Items.Clear();
                comboValue.Items.AddRange(new object[] { Properties.Resources.True, Properties.Resources.False });
            }
            else if (field == RuleField.Trigger)
            {
                comboValue.Items.Clear();
                comboValue.Items.AddRange(new object[] { Properties.Resources.TriggerIn, Properties.Resources.TriggerOut});
            }
            // The custom field name can be edited only for Custom, but its text is kept while
            // other fields are shown.
            if (editCustom != null)
                editCustom.Enabled = (field == RuleField.Custom);
            if (editEvent != null)
                editEvent.Visible = (field == RuleField.Event);
            comboValue.Visible = (field == RuleField.Ack || field == RuleField.Trigger);
            // tbValue is hidden only when the event popup or the two-choice combo holds the value;
            // for Custom it holds the value while editCustom holds the field name.
            tbValue.Visible = (editEvent == null || !editEvent.Visible) && !comboValue.Visible;
            
        }

        private void ClearSignalId(object sender, EventArgs e)
        {
            //block when we call the SelectThisSignalId manually
            if (ignoreClearSignalId)
                return;

            // Typed text no longer matches the tree selection, so the id is emptied and
            // GetExpression then returns an empty SignalId.
            if (sender == editEvent)
                treeEvent.SelectedSignalId = string.Empty;

            else if (sender == editCustom)
                treeCustom.SelectedSignalId = string.Empty;
        }

        void ValueChanged(object sender, EventArgs e)
        {
            if (ignoreValueChanged)
                return;

            ignoreValueChanged = true; //prevent call feedback loop
            // Keeps tbValue and editEvent in step in both directions, so text typed under one
            // field still shows after switching to or from Event.
            if (sender == tbValue && editEvent != null)
            {
                editEvent.Text = tbValue.Text;
            }
            else if (sender == editEvent)
            {
                tbValue.Text = editEvent.Text;
            }
            ignoreValueChanged = false;
        }

        void treeEvent_SignalSelected(string id)
        {
            string name = null;
            try
            {
                //signal name is the value
                if (reader?.EventManager != null)
                {
                    HdSegmentText segmentText = reader.EventManager.GetSignalText(id);
                    if (segmentText != null)
                        name = segmentText.Name;
                }
            }
            catch { } //probably the segment id that doesn't exist

            if (String.IsNullOrEmpty(name))
                return;

            // The flag spans only the write, so ClearSignalId keeps the tree's new
            // SelectedSignalId; ValueChanged still mirrors the name into tbValue.
            ignoreClearSignalId = true;
            editEvent.Text = name;
            editEvent.ClosePopup();
            ignoreClearSignalId = false;
        }

        void treeCustom_SignalSelected(string id)
        {
            string name = null;
            try
            {
                //signal name is the value
                name = HdId.GetEventFieldName(id);
            }
            catch { } //probably the segment id that doesn't exist

            // Same rule as the event tree: only a non-empty field name from the id replaces the
            // text, and the id is kept.
            if (String.IsNullOrEmpty(name))
                return;

            ignoreClearSignalId = true;
            editCustom.Text = name;
            editCustom.ClosePopup();
            ignoreClearSignalId = false;
        }

        public RuleExpression GetExpression()
        {
            RuleExpression ret;
            RuleField field = ((Item)comboField.SelectedItem).Field;

            if (field == RuleField.Ack || field == RuleField.Trigger)
            {
                // Stores the selected index as text, "0" or "1"; with no selection it gives "-1".
                ret = new RuleExpression(field, String.Empty + comboValue.SelectedIndex.ToString());
            }
            else if (field == RuleField.Event)
            {
                // The event name comes from the popup edit when a reader exists, otherwise from
                // tbValue, with the tree's signal id when the tree exists.
                ret = new RuleExpression(field, editEvent != null ? editEvent.Text : tbValue.Text);
                if (treeEvent != null)
                    ret.SignalId = treeEvent.SelectedSignalId;
            }
            else if (field == RuleField.Custom)
            {
                ret = new RuleExpression(field, tbValue.Text);
                // Custom expressions carry both a value from tbValue and a field name, from the
                // popup edit or from tbFieldName without a reader.
                ret.FieldName = editCustom != null ? editCustom.Text : tbFieldName.Text;
                if (treeCustom != null)
                    ret.SignalId = treeCustom.SelectedSignalId;
            }
            else
            {
                ret = new RuleExpression(field, tbValue.Text);
            }

            return ret;
        }

        public void SetExpression(RuleExpression expr)
        {
            // If no item has the expression's field, the previous selection stays.
            foreach (Item item in comboField.Items)
                if (item.Field == expr.Field)
                {
                    comboField.SelectedItem = item;
                    break;
                }

            // Clears every value editor first so text from an earlier field does not leak;
            // clearing editEvent also fires ClearSignalId and empties the event tree's id.
            tbValue.Text = String.Empty;
            if (editEvent != null)
                editEvent.Text = String.Empty;
            if (editCustom != null)
                editCustom.Text = String.Empty;

            if (expr.Field == RuleField.Ack || expr.Field == RuleField.Trigger)
            {
                // Inverse of GetExpression: "1" selects index 1, and any other value, empty
                // included, selects 0.
                comboValue.SelectedIndex = (expr.Value == "1") ? 1 : 0;
            }
            else if (expr.Field == RuleField.Event)
            {
                if (editEvent != null)
                    editEvent.Text = expr.Value;
                else
                    tbValue.Text = expr.Value;
                // The id is set after the text because writing editEvent.Text fires ClearSignalId,
                // which would wipe an id set earlier.
                if (treeEvent != null)
                    treeEvent.SelectedSignalId = expr.SignalId;
            }
            else if (expr.Field == RuleField.Custom)
            {
                if (editCustom != null)
                    editCustom.Text = expr.FieldName;
                else
                    tbFieldName.Text = expr.FieldName;
                // Same order as the event branch: writing editCustom.Text clears treeCustom's id,
                // so the id follows the text.
                if (treeCustom != null)
                    treeCustom.SelectedSignalId = expr.SignalId;
                tbValue.Text = expr.Value;
            }
            else
            {
                tbValue.Text = expr.Value;
            }
        }

        /// <summary>
        /// Disposes only the designer components container, then the form and its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: ApplyResources supplies localized texts and positions, and with the
        /// control box off the dialog closes through btnOk and btnCancel, which set DialogResult.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormExpression));
            this.comboField = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbValue = new System.Windows.Forms.TextBox();
            this.comboValue = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tbFieldName = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tbEvent = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // comboField
            // 
            this.comboField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboField.FormattingEnabled = true;
            resources.ApplyResources(this.comboField, "comboField");
            this.comboField.Name = "comboField";
            this.comboField.SelectedIndexChanged += new System.EventHandler(this.comboField_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbValue
            // 
            resources.ApplyResources(this.tbValue, "tbValue");
            this.tbValue.Name = "tbValue";
            this.tbValue.TextChanged += new System.EventHandler(this.ValueChanged);
            // 
            // comboValue
            // 
            this.comboValue.FormattingEnabled = true;
            resources.ApplyResources(this.comboValue, "comboValue");
            this.comboValue.Name = "comboValue";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbFieldName
            // 
            resources.ApplyResources(this.tbFieldName, "tbFieldName");
            this.tbFieldName.Name = "tbFieldName";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // tbEvent
            // 
            resources.ApplyResources(this.tbEvent, "tbEvent");
            this.tbEvent.Name = "tbEvent";
            // 
            // FormExpression
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.tbEvent);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.tbFieldName);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboValue);
            this.Controls.Add(this.tbValue);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboField);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FormExpression";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
