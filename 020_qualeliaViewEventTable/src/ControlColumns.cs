/*
 * Implements a property page where the user picks which event-table columns are shown, sets
 * acknowledgement comments, and chooses extra event fields. The constructor copies the settings'
 * visible columns into a working dictionary. LoadProperties pushes the settings into check boxes
 * and two grids bound to lists of Item. The event handlers edit those lists and keep button states
 * in step. SaveProperties writes everything back, and only in defaults mode also stores it to the
 * registry. When not in defaults mode and a reader is given, a signal tree in a popup becomes the
 * editor for the field grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.HD.Client;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;
using qualelia.View.Utility;
using qualelia.View.EventTable.Properties;

namespace qualelia.View.EventTable {
	internal class ControlColumns : UserControl, IViewPropertyControl {

		/// <summary>
		/// When true, the comment and field grids are not made visible by the constructor, and
		/// SaveProperties also calls SaveToRegistry.
		/// </summary>
		private bool showDefaults;
		private EventTableSettings settings;

		private IHdReader reader;

		private CheckBox[] checkColumns;
		/// <summary>
		/// Working copy of the visible columns, keyed by column name and holding widths. Check box
		/// changes do not touch it; it only supplies the initial ticks and the widths kept on save.
		/// </summary>
		private Dictionary<string, int> columns;

		private IHdSignalTree treeFields;
		private RepositoryItemPopupContainerEdit repoFields;
		/// <summary>
		/// Raised while CtrlPopup_GotFocus selects a signal in code, so treeFields_SignalSelected
		/// does not write that selection back into the editor.
		/// </summary>
		private bool ignoreTreeSelect;

		private IContainer components;
		private GroupBox gbStandard;
		private CheckBox cbMessage;
		private CheckBox cbPriority;
		private CheckBox cbStore;
		private CheckBox cbAck;
		private CheckBox cbFolder;
		private CheckBox cbEvent;
		private CheckBox cbStamp;
		private CheckBox cbComment2;
		private CheckBox cbComment1;
		private CheckBox cbTrigger;
		private CheckBox cbAckComment;
		private CheckBox cbAckClientUser;
		private CheckBox cbAckHdUser;
		private CheckBox cbAckOsUser;
		private CheckBox cbAckStamp;
		private CheckBox cbFields;
		private GroupBox gbAckOptions;
		private CheckBox cbAckCommentRequired;
		private DevExpress.XtraGrid.GridControl gridComment;
		private DevExpress.XtraGrid.Views.Grid.GridView viewComment;
		private DevExpress.XtraGrid.Columns.GridColumn colComment;
		private Panel pnlComment;
		private Button btnRemoveComment;
		private GroupBox gbFields;
		private Label lblAckComments;
		private CheckBox cbAckCommentInput;
		private Panel pnlField;
		private Button btnRemoveField;
		private DevExpress.XtraGrid.GridControl gridField;
		private DevExpress.XtraGrid.Views.Grid.GridView viewField;
		private DevExpress.XtraGrid.Columns.GridColumn colField;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit textEditField;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit3;
		private CheckBox cbAckAllow;
		private GroupBox gbAck;
		private RadioButton rbFieldsCustom;
		private RadioButton rbFieldsAuto;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit textEditComment;
		private Button btnDown;
		private Button btnUp;
		private GroupBox gbNote;
		private CheckBox cbNoteComment;
		private CheckBox cbNoteFile;
		private SplitContainer splitter;

		/// <summary>
		/// Row wrapper bound to both grids; their columns use FieldName "Value", so edits in a cell
		/// land in this property.
		/// </summary>
		private class Item {
			public string Value { get; set; }
			public Item(string value) { Value = value; }
		}

		public ControlColumns(EventTableSettings settings, IHdReader reader, bool showDefaults) {
			this.InitializeComponent();

			this.reader = reader;
			this.settings = settings;
			this.showDefaults = showDefaults;

			if (showDefaults == false) {
				this.gridComment.Visible = true;
				this.lblAckComments.Visible = true;
				this.pnlComment.Visible = true;

				this.gridField.Visible = true;
				this.rbFieldsCustom.Visible = true;
				this.pnlField.Visible = true;

				// Without a reader, repoFields stays null and the field column keeps its plain
				// text editor; gridField_Resize checks for that null.
				if (reader != null) {
					// create a tree with custom/event/<reader>/ events
					this.treeFields = this.reader.CreateSignalTree(false);
					this.treeFields.BeginStateChange();
					this.treeFields.SetComparer(new PdaSignalComparer());
					this.treeFields.StoreTypeFilter = HdTreeTypeFilter.AnalogAndDigital;
					this.treeFields.LogicalFilter = HdTreeLogicalFilter.FileEvents;
					this.treeFields.ContextOptions = HdTreeContextOptions.None;
					this.treeFields.AggregateOptions = HdTreeAggregateOptions.SignalOnly;
					this.treeFields.MultiSelect = false;
					this.treeFields.EndStateChange();

					this.treeFields.ExpandAll(-1);
					treeFields.Control.Dock = DockStyle.Fill;

					// Double-click and selection both go to the same handler, which writes the
					// chosen id into the open cell editor.
					this.treeFields.DoubleClick +=
							new Action<string>(this.treeFields_SignalSelected);
					this.treeFields.SignalSelected +=
							new Action<string>(this.treeFields_SignalSelected);

					// create a popup container to contain the tree
					var c = new DevExpress.XtraEditors.PopupContainerControl();
					c.Controls.Add(treeFields.Control);
					// Each time the popup gets focus, the tree is re-synced to the id of the
					// focused field row.
					c.GotFocus += new System.EventHandler(this.CtrlPopup_GotFocus);
					c.Height = 300;

					// create a editor with resembles a combo box
					this.repoFields = new RepositoryItemPopupContainerEdit();
					this.repoFields.QueryDisplayText +=
							new QueryDisplayTextEventHandler(this.repoFields_QueryDisplayText);
					this.repoFields.ShowPopupCloseButton = false;
					this.repoFields.PopupControl = c;
					// InitializeComponent never assigns components, so it is created here so that
					// Dispose also disposes repoFields.
					if (this.components == null) this.components = new Container();
					this.components.Add(this.repoFields);

					// this will cause the popup to pop up when the cell is clicked
					this.colField.ColumnEdit = this.repoFields;
				}
			}

			// Every loop in LoadProperties and SaveProperties walks this array, so a new column
			// check box must be listed here and given a Tag below.
			this.checkColumns = new CheckBox[] {
				cbStore, cbFolder, cbEvent, cbStamp, cbTrigger, cbPriority, cbMessage,
				cbComment1, cbComment2, cbAck, cbAckStamp, cbAckComment,
				cbAckOsUser, cbAckHdUser, cbAckClientUser, cbNoteComment, cbNoteFile
			};

			// the tags are used to derive the actual column name fro the CheckBox.
			this.cbStore.Tag = "Store";
			this.cbFolder.Tag = "Folder";
			// The tag is the settings key, not the control name: the event box maps to "Name".
			this.cbEvent.Tag = "Name";
			this.cbStamp.Tag = "Stamp";
			this.cbTrigger.Tag = "Trigger";
			this.cbPriority.Tag = "Priority";
			this.cbMessage.Tag = "Message";
			this.cbComment1.Tag = "Comment1";
			this.cbComment2.Tag = "Comment2";
			this.cbAck.Tag = "AckState";
			this.cbAckStamp.Tag = "AckStamp";
			this.cbAckComment.Tag = "AckComment";
			this.cbAckOsUser.Tag = "UserOs";
			this.cbAckHdUser.Tag = "UserHd";
			this.cbAckClientUser.Tag = "UserClient";
			this.cbNoteComment.Tag = "NoteComment";
			this.cbNoteFile.Tag = "NoteFile";

			// create a temporary list of columns. columns will be added to the settings
			// object when pressing OK (in SaveProperties).
			this.columns = new Dictionary<string, int>();
			// Copy the entries so that nothing in settings changes before SaveProperties;
			// CancelProperties therefore needs no undo.
			foreach (var kvp in settings.VisibleColumns) this.columns[kvp.Key] = kvp.Value;
		}

		#region implementation of IViewPropertyControl

		public void LoadProperties() {
			// set the checkboxes
			foreach (var cb in this.checkColumns) {
				// A box is ticked when its tag is a key of the working copy; a box without a
				// string tag would pass null and make ContainsKey throw.
				cb.Checked = this.columns.ContainsKey(cb.Tag as string);
			}

			// set the comment objects for acknowledge functionality
			this.cbAckAllow.Checked = this.settings.AllowAck;
			this.cbAckCommentInput.Checked = this.settings.AllowAckTextInput;
			this.cbAckCommentRequired.Checked = this.settings.ForceAckComment;

			var items = new List<Item>();
			this.settings.AckComments.ForEach(s => items.Add(new Item(s)));
			this.gridComment.DataSource = items;
			// Focusing row 0 lets FocusedRowChanged recompute the comment button states for a
			// non-empty list.
			if (items.Count > 0) this.viewComment.FocusedRowHandle = 0;

			// set the fields to display with the event

			this.cbFields.Checked = this.settings.UseColumnFields;
			this.rbFieldsAuto.Checked = this.settings.AutoColumnsFields;
			// Both radio buttons are set explicitly, so the value from InitializeComponent (auto
			// checked) never survives loading.
			this.rbFieldsCustom.Checked = !this.settings.AutoColumnsFields;
			items = new List<Item>();
			this.settings.ColumnFieldIds.ForEach(id => items.Add(new Item(id)));
			this.gridField.DataSource = items;
			if (items.Count > 0) this.viewField.FocusedRowHandle = 0;
		}

		public void SaveProperties() {
			// collect the checked check boxes. They will be ordered below.
			var list = new List<CheckBox>();
			foreach (var cb in this.checkColumns) {
				if (cb.Checked) list.Add(cb);
			}

			// these should go in order of index
			list.Sort((cb1, cb2) => cb1.TabIndex.CompareTo(cb2.TabIndex));

			this.settings.VisibleColumns.Clear();
			foreach (var cb in list) {
				var header = cb.Tag as string;
				// Columns that were already visible keep their stored width; a newly ticked one,
				// for example "Trigger" absent from the copy, is saved as ("Trigger", 60).
				if (!this.columns.TryGetValue(header, out int width)) width = 60;
				this.settings.VisibleColumns.Add(
						new KeyValuePair<string, int>(header, width));
			}

			// set the comment objects
			this.settings.AllowAck = this.cbAckAllow.Checked;
			this.settings.AllowAckTextInput = this.cbAckCommentInput.Checked;
			this.settings.ForceAckComment = this.cbAckCommentRequired.Checked;
			this.settings.AckComments.Clear();
			(this.gridComment.DataSource as List<Item>).ForEach(
					item => this.settings.AckComments.Add(item.Value));

			// set the signals to show at the bottom
			this.settings.UseColumnFields = this.cbFields.Checked;
			this.settings.AutoColumnsFields = this.rbFieldsAuto.Checked;
			this.settings.ColumnFieldIds.Clear();
			(this.gridField.DataSource as List<Item>).ForEach(
					item => this.settings.ColumnFieldIds.Add(item.Value));

			// Outside defaults mode the caller owns persisting the settings object.
			if (this.showDefaults) this.settings.SaveToRegistry();
		}

		public void CancelProperties() { }

		public void CloseProperties() { }

		#endregion implementation of IViewPropertyControl

		#region event handlers of various controls

		private void gridField_Resize(object sender, EventArgs e) {
			// gridField has been resized, make sure popup has the dimensions
			if (this.repoFields?.PopupControl != null) {
				this.repoFields.PopupControl.Width = this.gridField.Width;
			}
		}

		/// <summary>
		/// called when one of the columns in the grid-view of the comments
		/// and columns were changed.
		/// </summary>
		private void view_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e) {
			var view = sender as GridView;
			var list = view.DataSource as List<Item>;
			var s = view.ActiveEditor?.EditValue as string;

			// A non-negative handle is an existing row; the binding has already stored a non-empty
			// value, so only a cleared value needs action: the row is deleted. A negative handle
			// is the new-item row at the bottom, and non-empty text is appended as a new Item.
			if (e.RowHandle >= 0) {
				if (!string.IsNullOrEmpty(s)) return;
				var index = view.GetDataSourceRowIndex(e.RowHandle);
				list.RemoveAt(index);
				view.RefreshData();
				if (view.RowCount > 1) {
					// Focus is clamped to RowCount - 2. For example, deleting index 1 when
					// RowCount is then 5 focuses row 1, and deleting index 4 when RowCount is then
					// 4 focuses row 2.
					view.FocusedRowHandle = Math.Min(view.RowCount - 2, index);
				}
			}
			else {
				if (string.IsNullOrEmpty(s)) return;
				list.Add(new Item(s));
				view.RefreshData();
				// Focuses the row after the last data row.
				view.FocusedRowHandle = view.RowCount;
			}
		}

		/// <summary>
		/// called when the focused row changed in one of the grids. It is called
		/// by the comment and column grids. Both need validation of button status
		/// so I decided one function to handle both.
		/// </summary>
		private void view_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e) {
			if (sender == this.viewComment) {
				// All three comment buttons require acknowledging to be allowed.
				this.btnRemoveComment.Enabled = this.cbAckAllow.Checked && this.viewComment.FocusedRowHandle >= 0;
				this.btnDown.Enabled = this.cbAckAllow.Checked &&
						this.viewComment.FocusedRowHandle >= 0 && this.viewComment.FocusedRowHandle < this.viewComment.RowCount - 2;
				this.btnUp.Enabled = this.cbAckAllow.Checked && this.viewComment.FocusedRowHandle >= 1;
			}
			else if (sender == this.viewField) {
				this.btnRemoveField.Enabled = this.cbFields.Checked && this.rbFieldsCustom.Checked &&
						this.viewField.FocusedRowHandle >= 0;
			}
		}

		private void cbAckAllow_CheckedChanged(object sender, EventArgs e) {
			var enabled = this.cbAckAllow.Checked;
			this.gridComment.Enabled = enabled;
			this.cbAckCommentInput.Enabled = enabled;
			this.cbAckCommentRequired.Enabled = enabled;
			// Reuses the focus handler to refresh the comment buttons after the allow flag
			// changes; the handler reads the handles from the view, not from these arguments.
			this.view_FocusedRowChanged(this.viewComment,
					new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs(
							this.viewComment.FocusedRowHandle, this.viewComment.FocusedRowHandle));
		}

		/// <summary>
		/// Shared by both remove buttons; the sender selects the grid. Removal and focus clamping
		/// follow the same steps as clearing a cell in view_CellValueChanged.
		/// </summary>
		private void btnRemove_Click(object sender, EventArgs e) {
			var view = sender == this.btnRemoveComment ? this.viewComment : this.viewField;
			var index = view.GetDataSourceRowIndex(view.FocusedRowHandle);
			var list = view.DataSource as List<Item>;
			list.RemoveAt(index);
			view.RefreshData();
			if (view.RowCount > 1) view.FocusedRowHandle = Math.Min(view.RowCount - 2, index);

			if (sender == this.btnRemoveComment) {
				this.view_FocusedRowChanged(this.viewComment,
						new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs(
								this.viewComment.FocusedRowHandle, this.viewComment.FocusedRowHandle));
			}
			else {
				// The arguments are built from viewComment, but the handler ignores them and reads
				// viewField's focused handle itself.
				this.view_FocusedRowChanged(this.viewField,
						new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs(
								this.viewComment.FocusedRowHandle, this.viewComment.FocusedRowHandle));
			}
		}

		/// <summary>
		/// Swaps the focused comment with its neighbour and moves focus with it. With handle 2 and
		/// Up, rows 2 and 1 swap and focus goes to 1. The range is left to the enabled state of the
		/// buttons.
		/// </summary>
		private void btnUpDown_Click(object sender, EventArgs e) {
			var handle = this.viewComment.FocusedRowHandle;
			var list = this.viewComment.DataSource as List<Item>;
			var index0 = this.viewComment.GetDataSourceRowIndex(handle);
			var index1 = this.viewComment.GetDataSourceRowIndex(handle + (sender == this.btnUp ? -1 : 1));

			var x = list[index1];
			list[index1] = list[index0];
			list[index0] = x;
			this.viewComment.RefreshData();
			this.viewComment.FocusedRowHandle = handle + (sender == this.btnUp ? -1 : 1);
		}

		private void cbFields_CheckedChanged(object sender, EventArgs e) {
			var enabled = this.cbFields.Checked;
			this.rbFieldsAuto.Enabled = enabled;
			this.rbFieldsCustom.Enabled = enabled;
			// The grid is editable only when fields are used and the custom list is chosen;
			// choosing auto greys it out.
			this.gridField.Enabled = this.rbFieldsCustom.Checked && enabled;
			this.btnRemoveField.Enabled = enabled && this.rbFieldsCustom.Checked && this.viewField.FocusedRowHandle >= 0;
		}

		private void rbFields_CheckedChanged(object sender, EventArgs e) {
			// only respond if checkbox is checked
			if (!(sender as RadioButton).Checked) return;

			this.gridField.Enabled = this.cbFields.Checked && this.rbFieldsCustom.Checked;
			this.btnRemoveField.Enabled = this.cbFields.Checked && this.rbFieldsCustom.Checked && this.viewField.FocusedRowHandle >= 0;
		}

		/// <summary>
		/// Returns an empty string unless the sub-id contains a backslash, and also when any call
		/// throws. Sub-ids starting with "[0:" are translated through the resource "Field_" plus
		/// the name, falling back to the raw name. An empty result is read as an unresolved id by
		/// treeFields_SignalSelected.
		/// </summary>
		private string GetFieldName(string id) {
			var name = string.Empty;

			try {
				// extract easy fields
				var subid = HdId.GetSubId(id);
				if (subid.LastIndexOf('\\') >= 0) {
					name = HdId.GetEventFieldName(id);

					// translate custom fields
					if (subid.StartsWith("[0:")) {
						name = Resources.ResourceManager.GetString("Field_" + name) ?? name;
					}
				}
			}
			catch { }

			return name;
		}

		private string GetFieldName(int i) {
			var name = string.Empty;
			var list = this.viewField.DataSource as List<Item>;
			// Indexes outside the bound list, such as a negative new-row handle, give an empty
			// name.
			if (i >= 0 && i < list.Count) name = this.GetFieldName(list[i].Value);
			return name;
		}
		private void viewField_CustomColumnDisplayText(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs e) {
			// Shows the resolved field name instead of the stored id, looked up by list index.
			e.DisplayText = this.GetFieldName(e.ListSourceRowIndex);
		}

		private void textEditField_CustomDisplayText(object sender, CustomDisplayTextEventArgs e) {
			// Uses the focused row handle directly as the list index.
			e.DisplayText = this.GetFieldName(this.viewField.FocusedRowHandle);
		}

		private void repoFields_QueryDisplayText(object sender, QueryDisplayTextEventArgs e) {
			e.DisplayText = this.GetFieldName(this.viewField.FocusedRowHandle);
		}

		/// <summary>
		/// Writes the selected id into the cell editor that owns the popup; a null id becomes an
		/// empty string.
		/// </summary>
		private void treeFields_SignalSelected(string id) {
			if (this.ignoreTreeSelect) return;

			// see https://www.devexpress.com/Support/Center/Question/Details/T287125/custom-edit-control-with-repositoryitempopupcontainer-and-the-focusrowhandle-problem
			// for explanation on the two following statements
			var editor = this.repoFields.PopupControl.OwnerEdit;
			editor.EditValue = id ?? string.Empty;

			// close the editor if a name is resolved. That means the id is valid
			if (!string.IsNullOrEmpty(this.GetFieldName(id))) this.viewField.CloseEditor();
		}

		private void CtrlPopup_GotFocus(object sender, EventArgs e) {
			// get the index in the grid's dataset. It isn't necessarily the same as
			// the row handle because the grid may switch because of its sorting.
			var handle = this.viewField.GetDataSourceRowIndex(this.viewField.FocusedRowHandle);

			// set the selected item on the tree
			this.ignoreTreeSelect = true;
			var list = this.viewField.DataSource as List<Item>;
			this.treeFields.SelectedSignalId =
					(handle >= 0 && handle < list.Count) ? list[handle].Value : null;
			this.ignoreTreeSelect = false;
		}

		#endregion event handlers of various controls

		protected override void Dispose(bool disposing) {
			// The created components container holds repoFields, so disposing it here releases the
			// popup editor too.
			if (disposing && (this.components != null)) this.components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout from resources and wires the handlers. The starting check states set
		/// here (allow ack, comment input, auto fields) are overwritten by LoadProperties.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlColumns));
			repositoryItemTextEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			gbStandard = new GroupBox();
			cbMessage = new CheckBox();
			cbPriority = new CheckBox();
			cbStore = new CheckBox();
			cbFolder = new CheckBox();
			cbEvent = new CheckBox();
			cbStamp = new CheckBox();
			cbComment2 = new CheckBox();
			cbComment1 = new CheckBox();
			cbTrigger = new CheckBox();
			cbAck = new CheckBox();
			cbAckStamp = new CheckBox();
			cbAckOsUser = new CheckBox();
			cbAckHdUser = new CheckBox();
			cbAckClientUser = new CheckBox();
			cbAckComment = new CheckBox();
			cbFields = new CheckBox();
			gbAckOptions = new GroupBox();
			cbAckAllow = new CheckBox();
			cbAckCommentInput = new CheckBox();
			lblAckComments = new Label();
			gridComment = new DevExpress.XtraGrid.GridControl();
			viewComment = new DevExpress.XtraGrid.Views.Grid.GridView();
			colComment = new DevExpress.XtraGrid.Columns.GridColumn();
			textEditComment = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			pnlComment = new Panel();
			btnDown = new Button();
			btnUp = new Button();
			btnRemoveComment = new Button();
			cbAckCommentRequired = new CheckBox();
			gbFields = new GroupBox();
			rbFieldsCustom = new RadioButton();
			rbFieldsAuto = new RadioButton();
			pnlField = new Panel();
			btnRemoveField = new Button();
			gridField = new DevExpress.XtraGrid.GridControl();
			viewField = new DevExpress.XtraGrid.Views.Grid.GridView();
			colField = new DevExpress.XtraGrid.Columns.GridColumn();
			textEditField = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			gbAck = new GroupBox();
			gbNote = new GroupBox();
			cbNoteComment = new CheckBox();
			cbNoteFile = new CheckBox();
			splitter = new SplitContainer();
			((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit3)).BeginInit();
			gbStandard.SuspendLayout();
			gbAckOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(gridComment)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(viewComment)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(textEditComment)).BeginInit();
			pnlComment.SuspendLayout();
			gbFields.SuspendLayout();
			pnlField.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(gridField)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(viewField)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(textEditField)).BeginInit();
			gbAck.SuspendLayout();
			gbNote.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(splitter)).BeginInit();
			splitter.Panel1.SuspendLayout();
			splitter.Panel2.SuspendLayout();
			splitter.SuspendLayout();
			SuspendLayout();
			// 
			// repositoryItemTextEdit3
			// 
			resources.ApplyResources(repositoryItemTextEdit3, "repositoryItemTextEdit3");
			repositoryItemTextEdit3.Name = "repositoryItemTextEdit3";
			// 
			// gbStandard
			// 
			gbStandard.Controls.Add(cbMessage);
			gbStandard.Controls.Add(cbPriority);
			gbStandard.Controls.Add(cbStore);
			gbStandard.Controls.Add(cbFolder);
			gbStandard.Controls.Add(cbEvent);
			gbStandard.Controls.Add(cbStamp);
			gbStandard.Controls.Add(cbComment2);
			gbStandard.Controls.Add(cbComment1);
			gbStandard.Controls.Add(cbTrigger);
			resources.ApplyResources(gbStandard, "gbStandard");
			gbStandard.Name = "gbStandard";
			gbStandard.TabStop = false;
			// 
			// cbMessage
			// 
			resources.ApplyResources(cbMessage, "cbMessage");
			cbMessage.Name = "cbMessage";
			cbMessage.UseVisualStyleBackColor = true;
			// 
			// cbPriority
			// 
			resources.ApplyResources(cbPriority, "cbPriority");
			cbPriority.Name = "cbPriority";
			cbPriority.UseVisualStyleBackColor = true;
			// 
			// cbStore
			// 
			resources.ApplyResources(cbStore, "cbStore");
			cbStore.Name = "cbStore";
			cbStore.UseVisualStyleBackColor = true;
			// 
			// cbFolder
			// 
			resources.ApplyResources(cbFolder, "cbFolder");
			cbFolder.Name = "cbFolder";
			cbFolder.UseVisualStyleBackColor = true;
			// 
			// cbEvent
			// 
			resources.ApplyResources(cbEvent, "cbEvent");
			cbEvent.Name = "cbEvent";
			cbEvent.UseVisualStyleBackColor = true;
			// 
			// cbStamp
			// 
			resources.ApplyResources(cbStamp, "cbStamp");
			cbStamp.Name = "cbStamp";
			cbStamp.UseVisualStyleBackColor = true;
			// 
			// cbComment2
			// 
			resources.ApplyResources(cbComment2, "cbComment2");
			cbComment2.Name = "cbComment2";
			cbComment2.UseVisualStyleBackColor = true;
			// 
			// cbComment1
			// 
			resources.ApplyResources(cbComment1, "cbComment1");
			cbComment1.Name = "cbComment1";
			cbComment1.UseVisualStyleBackColor = true;
			// 
			// cbTrigger
			// 
			resources.ApplyResources(cbTrigger, "cbTrigger");
			cbTrigger.Name = "cbTrigger";
			cbTrigger.UseVisualStyleBackColor = true;
			// 
			// cbAck
			// 
			resources.ApplyResources(cbAck, "cbAck");
			cbAck.Name = "cbAck";
			cbAck.UseVisualStyleBackColor = true;
			// 
			// cbAckStamp
			// 
			resources.ApplyResources(cbAckStamp, "cbAckStamp");
			cbAckStamp.Name = "cbAckStamp";
			cbAckStamp.UseVisualStyleBackColor = true;
			// 
			// cbAckOsUser
			// 
			resources.ApplyResources(cbAckOsUser, "cbAckOsUser");
			cbAckOsUser.Name = "cbAckOsUser";
			cbAckOsUser.UseVisualStyleBackColor = true;
			// 
			// cbAckHdUser
			// 
			resources.ApplyResources(cbAckHdUser, "cbAckHdUser");
			cbAckHdUser.Name = "cbAckHdUser";
			cbAckHdUser.UseVisualStyleBackColor = true;
			// 
			// cbAckClientUser
			// 
			resources.ApplyResources(cbAckClientUser, "cbAckClientUser");
			cbAckClientUser.Name = "cbAckClientUser";
			cbAckClientUser.UseVisualStyleBackColor = true;
			// 
			// cbAckComment
			// 
			resources.ApplyResources(cbAckComment, "cbAckComment");
			cbAckComment.Name = "cbAckComment";
			cbAckComment.UseVisualStyleBackColor = true;
			// 
			// cbFields
			// 
			resources.ApplyResources(cbFields, "cbFields");
			cbFields.Name = "cbFields";
			cbFields.UseVisualStyleBackColor = true;
			cbFields.CheckedChanged += cbFields_CheckedChanged;
			// 
			// gbAckOptions
			// 
			gbAckOptions.Controls.Add(cbAckAllow);
			gbAckOptions.Controls.Add(cbAckCommentInput);
			gbAckOptions.Controls.Add(lblAckComments);
			gbAckOptions.Controls.Add(gridComment);
			gbAckOptions.Controls.Add(pnlComment);
			gbAckOptions.Controls.Add(cbAckCommentRequired);
			resources.ApplyResources(gbAckOptions, "gbAckOptions");
			gbAckOptions.Name = "gbAckOptions";
			gbAckOptions.TabStop = false;
			// 
			// cbAckAllow
			// 
			resources.ApplyResources(cbAckAllow, "cbAckAllow");
			cbAckAllow.Checked = true;
			cbAckAllow.CheckState = CheckState.Checked;
			cbAckAllow.Name = "cbAckAllow";
			cbAckAllow.UseVisualStyleBackColor = true;
			cbAckAllow.CheckedChanged += cbAckAllow_CheckedChanged;
			// 
			// cbAckCommentInput
			// 
			resources.ApplyResources(cbAckCommentInput, "cbAckCommentInput");
			cbAckCommentInput.Checked = true;
			cbAckCommentInput.CheckState = CheckState.Checked;
			cbAckCommentInput.Name = "cbAckCommentInput";
			cbAckCommentInput.UseVisualStyleBackColor = true;
			// 
			// lblAckComments
			// 
			resources.ApplyResources(lblAckComments, "lblAckComments");
			lblAckComments.Name = "lblAckComments";
			// 
			// gridComment
			// 
			resources.ApplyResources(gridComment, "gridComment");
			gridComment.MainView = viewComment;
			gridComment.Name = "gridComment";
			gridComment.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { textEditComment });
			gridComment.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewComment });
			// 
			// viewComment
			// 
			viewComment.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { colComment });
			viewComment.GridControl = gridComment;
			viewComment.Name = "viewComment";
			viewComment.OptionsBehavior.AutoPopulateColumns = false;
			viewComment.OptionsCustomization.AllowColumnMoving = false;
			viewComment.OptionsCustomization.AllowFilter = false;
			viewComment.OptionsCustomization.AllowGroup = false;
			viewComment.OptionsCustomization.AllowSort = false;
			viewComment.OptionsDetail.AllowZoomDetail = false;
			viewComment.OptionsDetail.EnableMasterViewMode = false;
			viewComment.OptionsDetail.ShowDetailTabs = false;
			viewComment.OptionsDetail.SmartDetailExpand = false;
			viewComment.OptionsFilter.AllowColumnMRUFilterList = false;
			viewComment.OptionsFilter.AllowFilterEditor = false;
			viewComment.OptionsFilter.AllowMRUFilterList = false;
			viewComment.OptionsHint.ShowCellHints = false;
			viewComment.OptionsHint.ShowColumnHeaderHints = false;
			viewComment.OptionsMenu.EnableColumnMenu = false;
			viewComment.OptionsMenu.EnableFooterMenu = false;
			viewComment.OptionsMenu.EnableGroupPanelMenu = false;
			viewComment.OptionsNavigation.AutoFocusNewRow = true;
			viewComment.OptionsSelection.EnableAppearanceFocusedCell = false;
			viewComment.OptionsSelection.EnableAppearanceFocusedRow = false;
			viewComment.OptionsSelection.EnableAppearanceHideSelection = false;
			viewComment.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
			viewComment.OptionsView.ShowColumnHeaders = false;
			viewComment.OptionsView.ShowGroupPanel = false;
			viewComment.OptionsView.ShowPreviewRowLines = DevExpress.Utils.DefaultBoolean.False;
			viewComment.FocusedRowChanged += view_FocusedRowChanged;
			viewComment.CellValueChanged += view_CellValueChanged;
			// 
			// colComment
			// 
			resources.ApplyResources(colComment, "colComment");
			colComment.ColumnEdit = textEditComment;
			colComment.FieldName = "Value";
			colComment.Name = "colComment";
			colComment.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
			// 
			// textEditComment
			// 
			resources.ApplyResources(textEditComment, "textEditComment");
			textEditComment.Name = "textEditComment";
			// 
			// pnlComment
			// 
			resources.ApplyResources(pnlComment, "pnlComment");
			pnlComment.Controls.Add(btnDown);
			pnlComment.Controls.Add(btnUp);
			pnlComment.Controls.Add(btnRemoveComment);
			pnlComment.Name = "pnlComment";
			// 
			// btnDown
			// 
			resources.ApplyResources(btnDown, "btnDown");
			btnDown.Image = Properties.Resources.img_arrow_down;
			btnDown.Name = "btnDown";
			btnDown.UseVisualStyleBackColor = true;
			btnDown.Click += btnUpDown_Click;
			// 
			// btnUp
			// 
			resources.ApplyResources(btnUp, "btnUp");
			btnUp.Image = Properties.Resources.img_arrow_up;
			btnUp.Name = "btnUp";
			btnUp.UseVisualStyleBackColor = true;
			btnUp.Click += btnUpDown_Click;
			// 
			// btnRemoveComment
			// 
			resources.ApplyResources(btnRemoveComment, "btnRemoveComment");
			btnRemoveComment.Image = Properties.Resources.img_remove;
			btnRemoveComment.Name = "btnRemoveComment";
			btnRemoveComment.UseVisualStyleBackColor = true;
			btnRemoveComment.Click += btnRemove_Click;
			// 
			// cbAckCommentRequired
			// 
			resources.ApplyResources(cbAckCommentRequired, "cbAckCommentRequired");
			cbAckCommentRequired.Name = "cbAckCommentRequired";
			cbAckCommentRequired.UseVisualStyleBackColor = true;
			// 
			// gbFields
			// 
			gbFields.Controls.Add(rbFieldsCustom);
			gbFields.Controls.Add(rbFieldsAuto);
			gbFields.Controls.Add(pnlField);
			gbFields.Controls.Add(gridField);
			gbFields.Controls.Add(cbFields);
			resources.ApplyResources(gbFields, "gbFields");
			gbFields.Name = "gbFields";
			gbFields.TabStop = false;
			// 
			// rbFieldsCustom
			// 
			resources.ApplyResources(rbFieldsCustom, "rbFieldsCustom");
			rbFieldsCustom.Name = "rbFieldsCustom";
			rbFieldsCustom.UseVisualStyleBackColor = true;
			rbFieldsCustom.CheckedChanged += rbFields_CheckedChanged;
			// 
			// rbFieldsAuto
			// 
			resources.ApplyResources(rbFieldsAuto, "rbFieldsAuto");
			rbFieldsAuto.Checked = true;
			rbFieldsAuto.Name = "rbFieldsAuto";
			rbFieldsAuto.TabStop = true;
			rbFieldsAuto.UseVisualStyleBackColor = true;
			rbFieldsAuto.CheckedChanged += rbFields_CheckedChanged;
			// 
			// pnlField
			// 
			resources.ApplyResources(pnlField, "pnlField");
			pnlField.Controls.Add(btnRemoveField);
			pnlField.Name = "pnlField";
			// 
			// btnRemoveField
			// 
			resources.ApplyResources(btnRemoveField, "btnRemoveField");
			btnRemoveField.Image = Properties.Resources.img_remove;
			btnRemoveField.Name = "btnRemoveField";
			btnRemoveField.UseVisualStyleBackColor = true;
			btnRemoveField.Click += btnRemove_Click;
			// 
			// gridField
			// 
			resources.ApplyResources(gridField, "gridField");
			gridField.MainView = viewField;
			gridField.Name = "gridField";
			gridField.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { textEditField });
			gridField.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { viewField });
			gridField.Resize += gridField_Resize;
			// 
			// viewField
			// 
			viewField.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { colField });
			viewField.GridControl = gridField;
			viewField.Name = "viewField";
			viewField.OptionsBehavior.AutoPopulateColumns = false;
			viewField.OptionsCustomization.AllowColumnMoving = false;
			viewField.OptionsCustomization.AllowFilter = false;
			viewField.OptionsCustomization.AllowGroup = false;
			viewField.OptionsCustomization.AllowSort = false;
			viewField.OptionsDetail.AllowZoomDetail = false;
			viewField.OptionsDetail.EnableMasterViewMode = false;
			viewField.OptionsDetail.ShowDetailTabs = false;
			viewField.OptionsDetail.SmartDetailExpand = false;
			viewField.OptionsFilter.AllowColumnMRUFilterList = false;
			viewField.OptionsFilter.AllowFilterEditor = false;
			viewField.OptionsFilter.AllowMRUFilterList = false;
			viewField.OptionsHint.ShowCellHints = false;
			viewField.OptionsHint.ShowColumnHeaderHints = false;
			viewField.OptionsMenu.EnableColumnMenu = false;
			viewField.OptionsMenu.EnableFooterMenu = false;
			viewField.OptionsMenu.EnableGroupPanelMenu = false;
			viewField.OptionsNavigation.AutoFocusNewRow = true;
			viewField.OptionsSelection.EnableAppearanceFocusedCell = false;
			viewField.OptionsSelection.EnableAppearanceFocusedRow = false;
			viewField.OptionsSelection.EnableAppearanceHideSelection = false;
			viewField.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
			viewField.OptionsView.ShowColumnHeaders = false;
			viewField.OptionsView.ShowGroupPanel = false;
			viewField.OptionsView.ShowPreviewRowLines = DevExpress.Utils.DefaultBoolean.False;
			viewField.FocusedRowChanged += view_FocusedRowChanged;
			viewField.CellValueChanged += view_CellValueChanged;
			viewField.CustomColumnDisplayText += viewField_CustomColumnDisplayText;
			// 
			// colField
			// 
			resources.ApplyResources(colField, "colField");
			colField.ColumnEdit = textEditField;
			colField.FieldName = "Value";
			colField.Name = "colField";
			colField.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
			// 
			// textEditField
			// 
			textEditField.Name = "textEditField";
			textEditField.CustomDisplayText += textEditField_CustomDisplayText;
			// 
			// gbAck
			// 
			gbAck.Controls.Add(cbAck);
			gbAck.Controls.Add(cbAckOsUser);
			gbAck.Controls.Add(cbAckHdUser);
			gbAck.Controls.Add(cbAckComment);
			gbAck.Controls.Add(cbAckClientUser);
			gbAck.Controls.Add(cbAckStamp);
			resources.ApplyResources(gbAck, "gbAck");
			gbAck.Name = "gbAck";
			gbAck.TabStop = false;
			// 
			// gbNote
			// 
			gbNote.Controls.Add(cbNoteComment);
			gbNote.Controls.Add(cbNoteFile);
			resources.ApplyResources(gbNote, "gbNote");
			gbNote.Name = "gbNote";
			gbNote.TabStop = false;
			// 
			// cbNoteComment
			// 
			resources.ApplyResources(cbNoteComment, "cbNoteComment");
			cbNoteComment.Name = "cbNoteComment";
			cbNoteComment.UseVisualStyleBackColor = true;
			// 
			// cbNoteFile
			// 
			resources.ApplyResources(cbNoteFile, "cbNoteFile");
			cbNoteFile.Name = "cbNoteFile";
			cbNoteFile.UseVisualStyleBackColor = true;
			// 
			// splitter
			// 
			resources.ApplyResources(splitter, "splitter");
			splitter.Name = "splitter";
			// 
			// splitter.Panel1
			// 
			splitter.Panel1.Controls.Add(gbAckOptions);
			// 
			// splitter.Panel2
			// 
			splitter.Panel2.Controls.Add(gbFields);
			// 
			// ControlColumns
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(splitter);
			Controls.Add(gbNote);
			Controls.Add(gbAck);
			Controls.Add(gbStandard);
			Name = "ControlColumns";
			((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit3)).EndInit();
			gbStandard.ResumeLayout(false);
			gbStandard.PerformLayout();
			gbAckOptions.ResumeLayout(false);
			gbAckOptions.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(gridComment)).EndInit();
			((System.ComponentModel.ISupportInitialize)(viewComment)).EndInit();
			((System.ComponentModel.ISupportInitialize)(textEditComment)).EndInit();
			pnlComment.ResumeLayout(false);
			gbFields.ResumeLayout(false);
			gbFields.PerformLayout();
			pnlField.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(gridField)).EndInit();
			((System.ComponentModel.ISupportInitialize)(viewField)).EndInit();
			((System.ComponentModel.ISupportInitialize)(textEditField)).EndInit();
			gbAck.ResumeLayout(false);
			gbAck.PerformLayout();
			gbNote.ResumeLayout(false);
			gbNote.PerformLayout();
			splitter.Panel1.ResumeLayout(false);
			splitter.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(splitter)).EndInit();
			splitter.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
