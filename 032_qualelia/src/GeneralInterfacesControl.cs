/*
 * Lets the user assign configured interfaces to physical hardware slots, give each slot a new
 * board number, and choose which interfaces are visible, in two DevExpress grids. SetConfiguration
 * stores the configuration object, rebuilds the visibility rows and then the slot rows, and must
 * run before any handler that reads m_cfg or m_diagnosis. Checkbox changes and interface choices
 * are written into m_diagnosis by ApplyPhysicalLocations, which then rebuilds both grids. The slot
 * objects share the static PhysicalSlot.Devices array, and m_itfs (empty entry first) backs both
 * combo editors. The preview button reads memory for each occupied slot, makes it blink through a
 * timer while a message box is open, and then writes the memory it first read back.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.Driver;
using DevExpress.XtraEditors.Controls;
using System.Linq;
using System.Collections.Generic;
using DevExpress.XtraEditors.Repository;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.Client;

public class GeneralInterfacesControl : UserControl
{
    /// <summary>
    /// Indexed by a slot's new board number; CheckType copies entry id into the first preview byte
    /// of the four-byte interface types, and only while id lies inside the table's ten entries.
    /// </summary>
    private static byte[] checkBoardNrCodes = new byte[] { 
       0x3F, 0x06, 0x5B, 0x4F, 
       0x66, 0x6D, 0x7D, 0x07, 
       0x7F, 0x6F
      };

    public GeneralInterfacesControl()
    {
        InitializeComponent();
        m_imgCombo.SmallImages = qualelia.IoConfiguration.SignalTreeImageList.List;
        // Runs the handler once so the dependent controls match the unchecked box; m_diagnosis is
        // still null, so it returns before any dialog or apply.
        CkUseLocations_CheckedChanged(this, EventArgs.Empty);
    }

    /// <summary>
    /// Set by SetConfiguration; every handler that writes settings assumes it is not null.
    /// </summary>
    iocagx m_cfg;
    /// <summary>
    /// Re-read from m_cfg.iocf on each UpdatePhysicalLocations; holds the location flags ioci, iock
    /// and iocm and the hardware array iocl.
    /// </summary>
    iocbqk m_diagnosis;
    List<InterfaceVisibility> m_itfVisibility;

    /// <summary>
    /// One slot per entry of the hardware array; kept and updated in place while that array's
    /// length stays the same.
    /// </summary>
    PhysicalSlot[] m_physicalLocations;
    /// <summary>
    /// Index 0 is always the empty entry, which PhysicalSlot.UpdateDevice uses as its fallback.
    /// </summary>
    List<Interface> m_itfs;
    /// <summary>
    /// The full combo item list, used to restore the interface combo after its popup has been
    /// filtered.
    /// </summary>
    List<ImageComboBoxItem> m_itfCache;
    /// <summary>
    /// Set when the use-locations box is unchecked by code because the driver lacks support; the
    /// CheckedChanged call that follows shows the warning and clears it.
    /// </summary>
    bool m_warnUnknownBoard;
    StringFormat m_strFormat;
    /// <summary>
    /// Filled by BtPreview_Click and read by the timer ticks and by the final restore in
    /// ShowPreview.
    /// </summary>
    List<CheckPreview> m_checkPreview;
    /// <summary>
    /// Picks the value the next toggle writes: false writes newValue, true writes oldValue.
    /// </summary>
    bool m_toggle;

    public void SetConfiguration(iocagx cfg)
    {
        m_cfg = cfg;

        // Set before the rebuilds; the handler this fires finds the value equal to iocao and
        // writes nothing.
        m_ckHideEmptyAddress.Checked = cfg.iocao;

        //visibility
        BtVisibility_Refresh();
        //physical locations
        UpdatePhysicalLocations();
    }
    public void Finish()
    {
    }

    /// <summary>
    /// Rebuilds the interface list and combo items, matches each slot to its hardware entry,
    /// rebinds the grid and syncs the two checkboxes from m_diagnosis.
    /// </summary>
    private void UpdatePhysicalLocations()
    {
        // PhysicalSlot.Devices is then pointed at the same hardware array, so the slot Interface
        // setter edits it directly.
        m_diagnosis = m_cfg.iocf;

        //physical locations
        PhysicalSlot.Devices = m_cfg.iocf.iocl;

        m_itfs = new List<Interface>();
        m_itfs.Add(new Interface(null));
        foreach (var cfg in m_cfg.iocd)
        {
            // Only iocarh entries are taken, since the Interface constructor casts its source to
            // iocarh for the bus and slot numbers.
            if (cfg is iocarh) m_itfs.Add(new Interface(cfg));
        }

        //physical location combobox items
        m_itfCache = new List<ImageComboBoxItem>(m_itfs.Count);
        foreach (var itf in m_itfs)
        {
            m_itfCache.Add(new ImageComboBoxItem(itf.display, itf, itf.ImageIndex));
        }
        m_imgCombo.Items.Clear();
        m_imgCombo.Items.AddRange(m_itfCache);
        // The drop-down shows every entry without scrolling.
        m_imgCombo.DropDownRows = m_imgCombo.Items.Count;

        var hardware = m_diagnosis.iocl;
        int length = hardware.Length;

        // New slot objects only when the slot count changes, so the rows bound to the grid are
        // otherwise kept and refreshed.
        if (m_physicalLocations == null || m_physicalLocations.Length != length)
        {
            m_physicalLocations = new PhysicalSlot[length];
            for (int i = 0; i < length; ++i)
            {
                m_physicalLocations[i] = new PhysicalSlot(i);
                m_physicalLocations[i].UpdateDevice(hardware, m_itfs);
            }

            if (length > 0)
            {
                //adjust indicator size to location size
                using (Graphics graphics = m_gridPhysical.CreateGraphics())
                {
                    // The last label is taken as the widest; with 12 slots it is "X12". A width of
                    // 20.3 gives an indicator width of (int)32.8 = 32.
                    string strMeasure = m_physicalLocations[m_physicalLocations.Length - 1].Location;
                    AppearanceObject appearance = m_physGridView.Appearance.Row;
                    var size = graphics.MeasureString(strMeasure, appearance.Font);
                    //add some margin for the focused image
                    m_physGridView.IndicatorWidth = (int)(size.Width + 12.5f);
                }
            }
        }
        else
        {
            foreach (var cslot in m_physicalLocations)
            {
                cslot.UpdateDevice(hardware, m_itfs);
            }
        }
        m_gridPhysical.DataSource = m_physicalLocations;
        m_physGridView.LayoutChanged();
        m_physGridView.BestFitColumns();

        // Setting these fires the checkbox handlers, which only update enable states here, because
        // the values now equal those stored in m_diagnosis.
        m_ckUseLocations.Checked = m_diagnosis.ioci;
        m_ckAddPhysLoc.Checked = m_diagnosis.iock;
        m_ckAddPhysLoc.Enabled = m_ckUseLocations.Checked;
    }

    /// <summary>
    /// Syncs enable states, then decides whether to apply a change. Setting Checked by code
    /// re-enters this handler, and the early returns stop that second call.
    /// </summary>
    private void CkUseLocations_CheckedChanged(object sender, EventArgs e)
    {
        bool enabled = m_ckUseLocations.Checked;

        m_ckAddPhysLoc.Enabled = enabled;
        m_physGridView.OptionsBehavior.Editable = enabled;
        // The assigned-device column is editable only when locations are in use and
        // ConfigurationDebug.Instance.iomd is true.
        colAssignedDevice.OptionsColumn.AllowEdit = enabled && ConfigurationDebug.Instance.iomd;
        m_btPreview.Enabled = enabled;

        // Reached in the re-entrant call caused by the Checked = false below, so the warning shows
        // after the box is already unchecked.
        if (m_warnUnknownBoard)
        {
            //currently valid boards do not support physical locations, don't enable
            m_warnUnknownBoard = false;
            //messagebox
            MessageBox.Show(ConfigurationDebug.Instance, Resources.PhysicalLocationUnknownMotherboard, m_ckUseLocations.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        if (m_diagnosis == null)
            return;

        // Stops the re-entrant calls caused by reverting the box and by the sync in
        // UpdatePhysicalLocations.
        if (m_diagnosis.ioci == m_ckUseLocations.Checked)
            return;

        if (!m_diagnosis.iocm && m_ckUseLocations.Checked)
        {
            //board driver does not yet support physical locations, need new driver, tell user

            m_warnUnknownBoard = true;
            // Re-enters this handler with the flag set, which shows the warning and returns.
            m_ckUseLocations.Checked = false;
            return;
        }

        //ask user for changes and if he agrees to a reboot
        if (MessageBox.Show(ConfigurationDebug.Instance, Resources.PhysicalLocationChange, m_ckUseLocations.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
        {
            //undo changes
            m_ckUseLocations.Checked = m_diagnosis.ioci;
            // The revert above re-enters this handler and stops at the equality check.
            return;
        }

        ApplyPhysicalLocations();
    }

    private void CkAddPhysLoc_CheckedChanged(object sender, EventArgs e)
    {
        // Only a change made by the user reaches ApplyPhysicalLocations; the programmatic sync
        // leaves the stored value equal.
        if (m_diagnosis.iock == m_ckAddPhysLoc.Checked)
            return;

        ApplyPhysicalLocations();
    }

    /// <summary>
    /// Stores both checkbox states in m_diagnosis, calls m_cfg.iocak and
    /// ConfigurationDebug.Instance.iomcl, then rebuilds the visibility grid and the slot grid from
    /// the updated configuration.
    /// </summary>
    private void ApplyPhysicalLocations()
    {
        //apply changes
        m_diagnosis.ioci = m_ckUseLocations.Checked;
        m_diagnosis.iock = m_ckAddPhysLoc.Checked;

        m_cfg.iocak();
        ConfigurationDebug.Instance.iomcl();
        BtVisibility_Refresh();
        UpdatePhysicalLocations();
    }

    private void Physical_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
    {
        // Negative handles, such as the header indicator, keep the default drawing.
        if (e.RowHandle < 0)
        {
            return;
        }

        // Text and image are cleared so the painter draws only the background and arrow; the label
        // and image are drawn by hand below.
        e.Info.DisplayText = null;
        e.Info.ImageIndex = -1;

        //draw the indicator and especially the arrow
        e.Painter.DrawObject(e.Info);

        //draw itf location
        var loc = m_physGridView.GetRow(e.RowHandle) as PhysicalSlot;
        if (loc == null)
            return;

        if (m_strFormat == null)
        {
            m_strFormat = new StringFormat();
            m_strFormat.Alignment = StringAlignment.Center;
        }

        // Moved 2 pixels down and 4 pixels narrower than the indicator cell, text centered by
        // m_strFormat.
        RectangleF rect = new RectangleF(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
        e.Graphics.DrawString(loc.Location, e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), rect, m_strFormat);

        //fix the focused row image must be redrawn, since drawing the location tends to interfere somehow
        IndicatorObjectInfoArgs info = e.Info;
        if (info != null && info.Images != null && e.RowHandle == m_physGridView.FocusedRowHandle)
        {
            Size imageSize = info.Images.ImageSize;

            int x = -1, y = -1;
            // Right-aligned with a 1-pixel margin and centered vertically; a 20-pixel cell and a
            // 16-pixel image give y = Top + 2.
            x = e.Bounds.Right - imageSize.Width - 1;
            y = e.Bounds.Top + ((e.Bounds.Height - imageSize.Height) / 2);
            info.Images.Draw(e.Graphics, x, y, 0);
        }
        // Stops the grid from drawing the indicator again over this output.
        e.Handled = true;
    }

    /// <summary>
    /// Colors occupied slots: orange when the new board number differs from the current one, green
    /// when equal, grey when locations are off. Empty slots show blank id cells instead of the 0
    /// that OldBoardNr and NewBoardNr return.
    /// </summary>
    private void Physical_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
    {
        var loc = m_physGridView.GetRow(e.RowHandle) as PhysicalSlot;
        if (loc == null)
            return;
        if (!loc.IsEmpty)
        {
            if (m_ckUseLocations.Checked)     //locations are valid
            {
                //changed boards should be highlighted (if changable at all)
                e.Appearance.BackColor = (loc.NewBoardNr != loc.OldBoardNr) ? Color.Orange : Color.PaleGreen;
            }
            else
            {
                e.Appearance.BackColor = Color.Gainsboro;
            }
            e.Appearance.ForeColor = Color.Black;

            if (e.Column == colAssignedDevice)
            {
                // Shows the short hint instead of the display text with its bracketed number.
                e.DisplayText = loc.Interface.hint;
            }
        }
        else
        {
            if (e.Column == colCurrentId || e.Column == colNewId)
            {
                e.DisplayText = "";
            }
        }
    }

    private void Repository_InterfaceQueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
    {
        var combo = sender as ImageComboBoxEdit;
        if (combo == null)
            return;

        // Walks the items from the end so that RemoveAt does not shift unvisited entries, and
        // stops before item 0, the empty entry; an interface already taken by another slot is
        // removed for this popup.
        var loc = m_physGridView.GetRow(m_physGridView.FocusedRowHandle) as PhysicalSlot;
        if (loc == null)
            return;

        //check if an interface is visible already
        for (int i = combo.Properties.Items.Count - 1; i > 0; --i)
        {
            var itf = combo.Properties.Items[i].Value as Interface;
            if (itf.IsEmpty)   //empty one, always visible
                continue;

            if (loc.Interface == itf)   //our own interface, keep visible
                continue;

            //check if it is visible at other locations, if so remove
            foreach (var physItf in m_physicalLocations)
            {
                if (physItf.Interface == itf)
                {
                    combo.Properties.Items.RemoveAt(i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Puts the full list back so the next popup, perhaps for another slot, is filtered from all
    /// interfaces.
    /// </summary>
    private void Repository_InterfaceClosedUp(object sender, ClosedEventArgs e)
    {
        var combo = sender as ImageComboBoxEdit;
        if (combo == null)
            return;

        //restore original list items
        if (m_itfCache == null)
            return;
        combo.Properties.Items.Clear();
        combo.Properties.Items.AddRange(m_itfCache);
    }

    /// <summary>
    /// CloseEditor commits the chosen Interface into the slot's setter, which clears, creates or
    /// updates its device; it is applied at once only when locations are in use.
    /// </summary>
    private void Repository_InterfaceChanged(object sender, EventArgs e)
    {
        m_physGridView.CloseEditor();
        if (m_ckUseLocations.Checked)
        {
            ApplyPhysicalLocations();
        }
    }

    /// <summary>
    /// Wired to the slot grid's ShowingEditor event; it cancels editing of the new-id cell on empty
    /// slots.
    /// </summary>
    private void repItemBoardNr_QueryPopuClosedUp(object sender, CancelEventArgs e)
    {
        //no changes for empty locations possible
        var editor = m_physGridView.FocusedColumn;
        if (editor == colNewId)
        {
            //no contents in location
            var loc = m_physGridView.GetRow(m_physGridView.FocusedRowHandle) as PhysicalSlot;
            if (loc == null)
                return;

            if (loc.IsEmpty)
            {
                e.Cancel = true;
                return;
            }
        }
    }

    private void Physical_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
    {
        //no changes for empty locations possible
        if (e.Column == colNewId)
        {
            //no contents in location
            var loc = m_physGridView.GetRow(e.RowHandle) as PhysicalSlot;
            if (loc == null)
                return;

            if (loc.IsEmpty)
            {
                // The plain text editor replaces the board-number combo, so an empty slot has no
                // list to open.
                e.RepositoryItem = m_nonEditableText;
            }
        }
    }

    /// <summary>
    /// Keeps as many board-number entries as m_itfs holds interfaces of the slot's type. With two
    /// such interfaces, start is 2 and items 2 to 7 are removed, leaving two choices.
    /// </summary>
    private void Repository_InterfaceQuerying(object sender, CancelEventArgs e)
    {
        ItfInfo itfType = new ItfInfo();
        var combo = sender as ComboBoxEdit;
        if (combo == null)
            return;

        //check empty entries for filtering properties
        var loc = m_physGridView.GetRow(m_physGridView.FocusedRowHandle) as PhysicalSlot;
        if (loc == null)
            return;

        itfType.InterfaceType = loc.Interface.id.InterfaceType;

        //select all same interfaces, but not emtpy one
        int start = m_itfs.Count(itfType.Matches);

        //remove all entries domains we don't need
        for (int i = combo.Properties.Items.Count - 1; i >= start; --i)
        {
            combo.Properties.Items.RemoveAt(i);
        }
    }

    /// <summary>
    /// Restores the list to eight entries after the truncation in Repository_InterfaceQuerying;
    /// with two items left, the values 2 to 7 are added.
    /// </summary>
    private void NewBoardNr_CloseUp(object sender, DevExpress.XtraEditors.Controls.ClosedEventArgs e)
    {
        var combo = sender as DevExpress.XtraEditors.ComboBoxEdit;
        if (combo == null)
            return;
        //the eight combolist items is not automatically updated (always reset) after the queryPopUp
        //no idea how to stop manually adding the items each time
        for (int i = combo.Properties.Items.Count; i < 8; ++i)
        {
            combo.Properties.Items.Add(i);
        }
    }

    /// <summary>
    /// When the new number is already used by another slot of the same interface type, that slot
    /// takes the old number, so the two swap. Example: this slot goes from 1 to 2 and a slot
    /// holding 2 is set to 1. Only the first such slot is changed.
    /// </summary>
    private void NewBoardNr_BoardNumberChanged(object sender, EventArgs e)
    {
        var combo = sender as DevExpress.XtraEditors.ComboBoxEdit;
        if (combo == null)
            return;

        var loc = m_physGridView.GetRow(m_physGridView.FocusedRowHandle) as PhysicalSlot;

        var itfType = loc.Interface.id.InterfaceType;
        // Convert.ToInt32 accepts both the string items from the resources and the integer items
        // added in NewBoardNr_CloseUp.
        int newId = Convert.ToInt32(combo.EditValue);
        int oldId = Convert.ToInt32(combo.OldEditValue);

        //find all instances of other layers with same combobox values
        foreach (var gloc in m_physicalLocations)
        {
            if ((gloc != loc) && (gloc.Interface.id.InterfaceType == itfType)
               && (gloc.NewBoardNr == newId))
            {
                //STOP THIS: no multiple assignments by accident
                gloc.NewBoardNr = oldId;
                m_physGridView.CloseEditor();
                m_physGridView.LayoutChanged();
                return;
            }
        }
    }

    /// <summary>
    /// Builds a preview entry for two groups of interface types by reading memory through diag. It
    /// returns null for any other type, or when the read does not return the expected length.
    /// </summary>
    private CheckPreview CheckType(iocarg itf, int id, qualelia.IDiagnoseProvider diag)
    {
        var pci = itf.iokf;
        switch (pci)
        {
            case PcInterfaceType.ET200S:
            case PcInterfaceType.PROFINET_CBA:
            case PcInterfaceType.PROFINET_CBA_INPUT:
            case PcInterfaceType.ET200PRO:
                {
                    var result = new CheckPreview();
                    PhysId id2 = itf.iocb;
                    id2.Position = 1;
                    // The address is the interface's physical id with Position set to 1, cast to
                    // an integer.
                    result.address = (int)id2;
                    result.memoryAmount = 36;

                    result.memory = diag.ReadMemory(result.address, result.memoryAmount, 4);
                    if ((result.memory != null) && (result.memory.Length == 4))
                    {
                        result.newValue = (byte[])result.memory.Clone();
                        // The new value is the read bytes with only the first byte replaced; an id
                        // outside the table keeps the byte as read.
                        if ((id >= 0) && (id < checkBoardNrCodes.Length)) result.newValue[0] = checkBoardNrCodes[id];
                        result.oldValue = (byte[])result.memory.Clone();
                        // The alternate value is the same bytes with the first byte zeroed.
                        result.oldValue[0] = (byte)0;
                        return result;
                    }
                    break;
                }
            case PcInterfaceType.PCI:
            case PcInterfaceType.PCIe:
            case PcInterfaceType.PCI104:
            case PcInterfaceType.PCI104e:
                {
                    var result = new CheckPreview();
                    PhysId id2 = itf.iocb;
                    result.address = (int)id2;
                    result.memoryAmount = 226;

                    // One byte is read at the interface's own physical id.
                    result.memory = diag.ReadMemory(result.address, result.memoryAmount, 1);

                    if ((result.memory != null) && (result.memory.Length == 1))
                    {
                        // A negative id keeps the current byte; otherwise the number becomes its
                        // digit character, e.g. 3 gives '3', 0x33.
                        if (id < 0)
                            result.newValue = new byte[] { result.memory[0] };
                        else
                            result.newValue = new byte[] { (byte)(id + '0') };
                        // The alternate value is a space character.
                        result.oldValue = new byte[] { (byte)' ' };
                        return result;
                    }
                    break;
                }
        }

        return null;
    }

    /// <summary>
    /// Blinks the preview values while the dialog is open. The Windows Forms timer keeps ticking on
    /// the message loop of the modal message box, and diag reaches the tick handler through Tag.
    /// </summary>
    private void ShowPreview(string preview, string caption, qualelia.IDiagnoseProvider diag)
    {
        using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
        {
            timer.Interval = 500;
            timer.Tick += new EventHandler(PreviewTarget_Toggle);
            timer.Tag = diag;

            // The first write happens at once instead of after the first 500 ms.
            PreviewTarget_Toggle(timer, EventArgs.Empty);
            timer.Start();

            MessageBox.Show(this, preview, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);

            timer.Stop();
            // After stopping, every memory block is written back with the bytes read in CheckType;
            // the using block then disposes the timer.
            timer.Tick -= PreviewTarget_Toggle;

            //write old values
            foreach (var itf in m_checkPreview)
            {
                diag.WriteMemory(itf.address, itf.memoryAmount, itf.memory);
            }
        }
    }

    /// <summary>
    /// Collects preview entries for every occupied slot using its new board number, and shows the
    /// dialog only if at least one was built. Any exception, including one from the restore writes,
    /// ends the method silently.
    /// </summary>
    private void BtPreview_Click(object sender, EventArgs e)
    {
        try
        {
            // A null provider means nothing can be read, and the click does nothing.
            var diag = ConfigurationDebug.Instance.iomhb(false);
            if (diag == null)
                return;

            m_checkPreview = new List<CheckPreview>();
            foreach (var current in m_physicalLocations)
            {
                if (current.IsEmpty)
                    continue;

                var itf = current.Interface.source;
                int id = current.NewBoardNr;

                var result = CheckType(itf, id, diag);
                if (result != null)
                    m_checkPreview.Add(result);
            }

            if (m_checkPreview.Count == 0)
                return;

            ShowPreview(Resources.PhysLocPreview, m_btPreview.Text, diag);
        }
        catch (Exception)
        {
            //if this fails, just return
        }
    }

    private void PreviewTarget_Toggle(object sender, EventArgs e)
    {
        // Timer here is the Windows Forms timer; the direct first call from ShowPreview also
        // passes it as sender.
        var timer = sender as Timer;
        if (timer == null)
            return;
        var diag = timer.Tag as qualelia.IDiagnoseProvider;
        if (diag == null)
            return;

        try
        {
            foreach (var itf in m_checkPreview)
            {
                // Every entry gets the same phase, so all slots blink together.
                diag.WriteMemory(itf.address, itf.memoryAmount, m_toggle ? itf.oldValue : itf.newValue);
            }
            // Not flipped when a write throws; m_toggle also keeps its value from one preview to
            // the next.
            m_toggle = !m_toggle;
        }
        catch (Exception)
        {
            //if this fails, just return
        }
    }

    /// <summary>
    /// Builds the visibility rows: the ET200S_P1_2 interface, if found, forms one combined row with
    /// the PROFINET_CBA_P1_2 interface, and both go into the set that hides them as single rows.
    /// All other entries of m_cfg.iocd get their own row. The list is sorted through
    /// InterfaceVisibility.CompareTo, bound, and the previous focus restored.
    /// </summary>
    private void BtVisibility_Refresh()
    {
        //recalculate visibility values
        InterfaceVisibilityGrid view = new InterfaceVisibilityGrid();
        // int.MinValue is the grid's invalid row handle, the value used when no row is focused.
        int focusedRowHandle = m_interfaceVisibilityView.FocusedRowHandle;

        List<InterfaceVisibility> list = new List<InterfaceVisibility>(m_cfg.iocd.Count);

        //dig out interfaces
        view.visibleInterfaces = new HashSet<iocarg>();

        //visibility P1-P2
        iocarg p2 = m_cfg.iocf(iocbbk.ioca(PcInterfaceType.ET200S_P1_2, 0));
        if (p2 != null)
        {
            view.visibleInterfaces.Add(p2);

            var pair = new CombinedInterfaceVisibility(p2);

            //IO interface, add additional config
            iocarg p1 = m_cfg.iocf(iocbbk.ioca(PcInterfaceType.PROFINET_CBA_P1_2, 0));
            // The PROFINET_CBA_P1_2 interface joins only when the ET200S_P1_2 one exists;
            // otherwise it is listed as a normal row.
            if (p1 != null)
            {
                pair.AddInterface(p1);

                view.visibleInterfaces.Add(p1);
            }
            list.Add(pair);
        }

        //obtain all visible interfaces first
        foreach (var itf in m_cfg.iocd.Where(view.IsNotListed))
        {
            list.Add(new InterfaceVisibility(itf));
        }

        //sort for more info in same area
        list.Sort();
        m_itfVisibility = list;
        // The old focused row is reused only if still in range; if it was 5 and only four rows
        // remain, the else branch focuses row 0 when nothing is focused.
        m_interfaceVisibilityGrid.DataSource = list;

        //restore focus rect on item
        if ((focusedRowHandle != int.MinValue) && (focusedRowHandle < m_itfVisibility.Count))
        {
            m_interfaceVisibilityView.ClearSelection();
            m_interfaceVisibilityView.FocusedRowHandle = focusedRowHandle;
        }
        else
        {
            if ((m_interfaceVisibilityView.FocusedRowHandle == int.MinValue) && (m_itfVisibility.Count > 0))
            {
                m_interfaceVisibilityView.FocusedRowHandle = 0;
            }
        }
    }

    /// <summary>
    /// BeginInvoke defers the work until the grid has finished its own mouse handling; the event
    /// arguments are captured for the later call.
    /// </summary>
    private void m_interfaceVisibilityGrid_MouseDown(object sender, MouseEventArgs e)
    {
        this.BeginInvoke(new MethodInvoker(delegate
           //remainder after mouse up event is handled (blue cell fix)
           { m_interfaceVisibilityGrid_MouseDown_Deferred(e); }
        )
           );
    }

    /// <summary>
    /// A click on a check cell opens its editor, flips it, and copies the new value to every
    /// selected row. A click on the Visible header copies the focused row's value to every row
    /// below it. Visible rows with mapped modules are never changed in either case.
    /// </summary>
    private void m_interfaceVisibilityGrid_MouseDown_Deferred(MouseEventArgs e)
    {
        GridHitInfo hitInfo = m_interfaceVisibilityView.CalcHitInfo(e.Location);
        if (hitInfo.InRowCell)
        {
            if (hitInfo.Column.RealColumnEdit is RepositoryItemCheckEdit)
            {
                InterfaceVisibility source = m_interfaceVisibilityView.GetRow(hitInfo.RowHandle) as InterfaceVisibility;
                if (source == null)
                    return;

                m_interfaceVisibilityView.FocusedColumn = hitInfo.Column;
                m_interfaceVisibilityView.FocusedRowHandle = hitInfo.RowHandle;

                m_interfaceVisibilityView.ShowEditor();

                var edit = m_interfaceVisibilityView.ActiveEditor as CheckEdit;
                if (edit == null)
                {
                    // No CheckEdit means ShowingEditor cancelled the editor, which it does only
                    // for visible rows with mapped modules.
                    MessageBox.Show(ConfigurationDebug.Instance, Resources.InterfaceVisibleHasModules, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                //negate value, toggle is done after event handler
                edit.Toggle();

                // Marks the mouse event handled so the grid does not flip the value a second time.
                DevExpress.Utils.DXMouseEventArgs.GetMouseArgs(e).Handled = true;

                //update object
                m_interfaceVisibilityView.CloseEditor();

                //selected rows toggle to same value
                bool value = edit.Checked;
                foreach (int row in m_interfaceVisibilityView.GetSelectedRows())
                {
                    source = m_interfaceVisibilityView.GetRow(row) as InterfaceVisibility;
                    // The clicked row has already been set by the editor; protected rows are
                    // skipped.
                    if (source != null && !(source.Visible && source.HasModulesMapped()))
                    {
                        source.Visible = value;
                        // Each changed interface is passed to ConfigurationDebug.Instance.iomck.
                        ConfigurationDebug.Instance.iomck(source.Interface);
                    }
                }

                m_interfaceVisibilityView.RefreshData();
            }
        }
        else
            //column header
            if (hitInfo.InColumnPanel)
            {
                if (hitInfo.Column == colItfVisible)
                {
                    int focusedRow = m_interfaceVisibilityView.FocusedRowHandle;

                    //get existing value
                    InterfaceVisibility source = m_interfaceVisibilityView.GetRow(focusedRow) as InterfaceVisibility;
                    if (source == null)
                        return;

                    bool value = source.Visible;
                    // Starts below the focused row; focused row 2 of 6 updates rows 3, 4 and 5.
                    ++focusedRow;

                    //set all lower rows to the same value
                    for (; focusedRow < m_interfaceVisibilityView.DataRowCount; ++focusedRow)
                    {
                        source = m_interfaceVisibilityView.GetRow(focusedRow) as InterfaceVisibility;

                        // A row that is not an InterfaceVisibility ends the loop without
                        // RefreshData.
                        if (source == null)
                            return;

                        //configured points will not be changeable
                        if (source.Visible && source.HasModulesMapped())
                            continue;

                        source.Visible = value;

                        ConfigurationDebug.Instance.iomck(source.Interface);
                    }

                    m_interfaceVisibilityView.RefreshData(); //instant update (preview)
                }
            }
    }

    /// <summary>
    /// Wired to the visibility check editor's EditValueChanged. IsModified makes CloseEditor post
    /// the value to the row object before iomck is called for its interface.
    /// </summary>
    private void m_interfaceVisibilityView_ShownEditor(object sender, EventArgs e)
    {
        CheckEdit edit = sender as CheckEdit;
        if (edit == null)
            return;

        //enable changes when editor is closed
        edit.IsModified = true;

        //update grid
        m_interfaceVisibilityView.CloseEditor();

        //update object
        InterfaceVisibility vis = m_interfaceVisibilityView.GetRow(m_interfaceVisibilityView.FocusedRowHandle) as InterfaceVisibility;
        if (vis != null)
        {
            //of course cache has to be updated
            ConfigurationDebug.Instance.iomck(vis.Interface);
        }
    }

    /// <summary>
    /// Only the Visible column is guarded: a visible interface with mapped modules cannot be
    /// edited, but a hidden one can always be shown.
    /// </summary>
    private void m_interfaceVisibilityView_ShowingEditor(object sender, CancelEventArgs e)
    {
        if (m_interfaceVisibilityView.FocusedColumn != colItfVisible)
            return;

        InterfaceVisibility vis = m_interfaceVisibilityView.GetRow(m_interfaceVisibilityView.FocusedRowHandle) as InterfaceVisibility;
        if (vis == null)
            return;

        //configured points will not be changeable
        if (vis.Visible && vis.HasModulesMapped())
            e.Cancel = true;
    }

    /// <summary>
    /// The name column always uses the row color; other cells use the highlight color when
    /// selected, since the focused-row appearance is turned off.
    /// </summary>
    private void m_interfaceVisibilityView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
    {
        var vis = m_interfaceVisibilityView.GetRow(e.RowHandle) as InterfaceVisibility;
        if (vis == null)
            return;

        if (e.Column == colItfName)
        {
            //color domains with color of pair
            e.Appearance.ForeColor = Color.Black;
            e.Appearance.BackColor = vis.Color;
        }
        else
        {
            e.Appearance.BackColor = m_interfaceVisibilityView.IsRowSelected(e.RowHandle) ? SystemColors.Highlight : vis.Color;
        }
    }

    /// <summary>
    /// Writes and notifies only on a real change, so the programmatic set in SetConfiguration has
    /// no effect.
    /// </summary>
    private void m_ckHideEmptyAddress_CheckedChanged(object sender, EventArgs e)
    {
        //change display options of config object
        if (m_cfg.iocao != m_ckHideEmptyAddress.Checked)
        {
            m_cfg.iocao = m_ckHideEmptyAddress.Checked;
            ConfigurationDebug.Instance.iomcl();
        }
    }

    /// <summary>
    /// Disposes the designer container and the components registered in it.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.GroupBox m_groupPhysical;
    private System.Windows.Forms.GroupBox m_groupVisibility;
    private System.Windows.Forms.CheckBox m_ckUseLocations;
    private DevExpress.XtraGrid.GridControl m_gridPhysical;
    private DevExpress.XtraGrid.Views.Grid.GridView m_physGridView;
    private DevExpress.XtraGrid.Columns.GridColumn colCurrentId;
    private DevExpress.XtraGrid.Columns.GridColumn colNewId;
    private DevExpress.XtraGrid.GridControl m_interfaceVisibilityGrid;
    private DevExpress.XtraGrid.Views.Grid.GridView m_interfaceVisibilityView;
    private DevExpress.XtraGrid.Columns.GridColumn colItfName;
    private DevExpress.XtraGrid.Columns.GridColumn colItfVisible;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit m_repVisCheckEdit;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit m_nonEditableText;
    private DevExpress.XtraGrid.Columns.GridColumn colAssignedDevice;
    private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox m_imgCombo;
    private System.Windows.Forms.ToolTip m_toolTip;
    private System.Windows.Forms.CheckBox m_ckAddPhysLoc;
    private System.Windows.Forms.Button m_btPreview;
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox m_repItemBoardNr;
    private System.Windows.Forms.CheckBox m_ckHideEmptyAddress;

    /// <summary>
    /// Creates the controls, applies localized resources and wires every handler above. The
    /// board-number combo starts with eight items read from the resources.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralInterfacesControl));
        this.m_groupPhysical = new System.Windows.Forms.GroupBox();
        this.m_btPreview = new System.Windows.Forms.Button();
        this.m_ckAddPhysLoc = new System.Windows.Forms.CheckBox();
        this.m_ckUseLocations = new System.Windows.Forms.CheckBox();
        this.m_gridPhysical = new DevExpress.XtraGrid.GridControl();
        this.m_physGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
        this.colAssignedDevice = new DevExpress.XtraGrid.Columns.GridColumn();
        this.m_imgCombo = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
        this.colCurrentId = new DevExpress.XtraGrid.Columns.GridColumn();
        this.m_nonEditableText = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
        this.colNewId = new DevExpress.XtraGrid.Columns.GridColumn();
        this.m_repItemBoardNr = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
        this.m_groupVisibility = new System.Windows.Forms.GroupBox();
        this.m_interfaceVisibilityGrid = new DevExpress.XtraGrid.GridControl();
        this.m_interfaceVisibilityView = new DevExpress.XtraGrid.Views.Grid.GridView();
        this.colItfName = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colItfVisible = new DevExpress.XtraGrid.Columns.GridColumn();
        this.m_repVisCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
        this.m_toolTip = new System.Windows.Forms.ToolTip(this.components);
        this.m_ckHideEmptyAddress = new System.Windows.Forms.CheckBox();
        this.m_groupPhysical.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.m_gridPhysical)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.m_physGridView)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.m_imgCombo)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.m_nonEditableText)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.m_repItemBoardNr)).BeginInit();
        this.m_groupVisibility.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.m_interfaceVisibilityGrid)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.m_interfaceVisibilityView)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.m_repVisCheckEdit)).BeginInit();
        this.SuspendLayout();
        // 
        // groupBox1
        // 
        resources.ApplyResources(this.m_groupPhysical, "groupBox1");
        this.m_groupPhysical.Controls.Add(this.m_btPreview);
        this.m_groupPhysical.Controls.Add(this.m_ckAddPhysLoc);
        this.m_groupPhysical.Controls.Add(this.m_ckUseLocations);
        this.m_groupPhysical.Controls.Add(this.m_gridPhysical);
        this.m_groupPhysical.Name = "groupBox1";
        this.m_groupPhysical.TabStop = false;
        // 
        // btPreview
        // 
        resources.ApplyResources(this.m_btPreview, "btPreview");
        this.m_btPreview.Name = "btPreview";
        this.m_btPreview.UseVisualStyleBackColor = true;
        this.m_btPreview.Click += new System.EventHandler(this.BtPreview_Click);
        // 
        // ckAddPhysLoc
        // 
        resources.ApplyResources(this.m_ckAddPhysLoc, "ckAddPhysLoc");
        this.m_ckAddPhysLoc.Name = "ckAddPhysLoc";
        this.m_ckAddPhysLoc.UseVisualStyleBackColor = true;
        this.m_ckAddPhysLoc.CheckedChanged += new System.EventHandler(this.CkAddPhysLoc_CheckedChanged);
        // 
        // ckUseLocations
        // 
        resources.ApplyResources(this.m_ckUseLocations, "ckUseLocations");
        this.m_ckUseLocations.Name = "ckUseLocations";
        this.m_ckUseLocations.UseVisualStyleBackColor = true;
        this.m_ckUseLocations.CheckedChanged += new System.EventHandler(this.CkUseLocations_CheckedChanged);
        // 
        // gridPhysical
        // 
        resources.ApplyResources(this.m_gridPhysical, "gridPhysical");
        this.m_gridPhysical.EmbeddedNavigator.Name = qualelia.Client.IOManagerResources.iomkg;
        this.m_gridPhysical.MainView = this.m_physGridView;
        this.m_gridPhysical.Name = "gridPhysical";
        this.m_gridPhysical.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.m_nonEditableText,
            this.m_imgCombo,
            this.m_repItemBoardNr});
        this.m_gridPhysical.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_physGridView});
        // 
        // gridViewPhys
        // 
        this.m_physGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colAssignedDevice,
            this.colCurrentId,
            this.colNewId});
        this.m_physGridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
        this.m_physGridView.GridControl = this.m_gridPhysical;
        this.m_physGridView.IndicatorWidth = 26;
        this.m_physGridView.Name = "gridViewPhys";
        this.m_physGridView.OptionsCustomization.AllowColumnMoving = false;
        this.m_physGridView.OptionsCustomization.AllowFilter = false;
        this.m_physGridView.OptionsCustomization.AllowGroup = false;
        this.m_physGridView.OptionsCustomization.AllowSort = false;
        this.m_physGridView.OptionsMenu.EnableColumnMenu = false;
        this.m_physGridView.OptionsMenu.EnableFooterMenu = false;
        this.m_physGridView.OptionsMenu.EnableGroupPanelMenu = false;
        this.m_physGridView.OptionsView.RowAutoHeight = true;
        this.m_physGridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
        this.m_physGridView.OptionsView.ShowGroupPanel = false;
        this.m_physGridView.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.Physical_CustomDrawRowIndicator);
        this.m_physGridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.Physical_CustomDrawCell);
        this.m_physGridView.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.Physical_CustomRowCellEdit);
        this.m_physGridView.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.repItemBoardNr_QueryPopuClosedUp);
        // 
        // colDevice
        // 
        resources.ApplyResources(this.colAssignedDevice, "colDevice");
        this.colAssignedDevice.ColumnEdit = this.m_imgCombo;
        this.colAssignedDevice.FieldName = "Interface";
        this.colAssignedDevice.Name = "colDevice";
        this.colAssignedDevice.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
        // 
        // repItemImageComboBox
        // 
        resources.ApplyResources(this.m_imgCombo, "repItemImageComboBox");
        this.m_imgCombo.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
        this.m_imgCombo.Name = "repItemImageComboBox";
        this.m_imgCombo.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.Repository_InterfaceQueryPopUp);
        this.m_imgCombo.Closed += new DevExpress.XtraEditors.Controls.ClosedEventHandler(this.Repository_InterfaceClosedUp);
        this.m_imgCombo.EditValueChanged += new System.EventHandler(this.Repository_InterfaceChanged);
        // 
        // colCurrentId
        // 
        this.colCurrentId.AppearanceCell.Options.UseTextOptions = true;
        this.colCurrentId.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        resources.ApplyResources(this.colCurrentId, "colCurrentId");
        this.colCurrentId.ColumnEdit = this.m_nonEditableText;
        this.colCurrentId.FieldName = "OldBoardNr";
        this.colCurrentId.Name = "colCurrentId";
        this.colCurrentId.OptionsColumn.AllowEdit = false;
        this.colCurrentId.OptionsColumn.ReadOnly = true;
        // 
        // repositoryItemTextEdit1
        // 
        resources.ApplyResources(this.m_nonEditableText, "repositoryItemTextEdit1");
        this.m_nonEditableText.Name = "repositoryItemTextEdit1";
        // 
        // colNewId
        // 
        this.colNewId.AppearanceCell.Options.UseTextOptions = true;
        this.colNewId.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        resources.ApplyResources(this.colNewId, "colNewId");
        this.colNewId.ColumnEdit = this.m_repItemBoardNr;
        this.colNewId.FieldName = "NewBoardNr";
        this.colNewId.Name = "colNewId";
        // 
        // repItemBoardNr
        // 
        resources.ApplyResources(this.m_repItemBoardNr, "repItemBoardNr");
        this.m_repItemBoardNr.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
        this.m_repItemBoardNr.Items.AddRange(new object[] {
            resources.GetString("repItemBoardNr.Items"),
            resources.GetString("repItemBoardNr.Items1"),
            resources.GetString("repItemBoardNr.Items2"),
            resources.GetString("repItemBoardNr.Items3"),
            resources.GetString("repItemBoardNr.Items4"),
            resources.GetString("repItemBoardNr.Items5"),
            resources.GetString("repItemBoardNr.Items6"),
            resources.GetString("repItemBoardNr.Items7")});
        this.m_repItemBoardNr.Name = "repItemBoardNr";
        this.m_repItemBoardNr.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
        this.m_repItemBoardNr.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.Repository_InterfaceQuerying);
        this.m_repItemBoardNr.Closed += new DevExpress.XtraEditors.Controls.ClosedEventHandler(this.NewBoardNr_CloseUp);
        this.m_repItemBoardNr.EditValueChanged += new System.EventHandler(this.NewBoardNr_BoardNumberChanged);
        // 
        // groupBox2
        // 
        resources.ApplyResources(this.m_groupVisibility, "groupBox2");
        this.m_groupVisibility.Controls.Add(this.m_ckHideEmptyAddress);
        this.m_groupVisibility.Controls.Add(this.m_interfaceVisibilityGrid);
        this.m_groupVisibility.Name = "groupBox2";
        this.m_groupVisibility.TabStop = false;
        // 
        // gridVisibility
        // 
        resources.ApplyResources(this.m_interfaceVisibilityGrid, "gridVisibility");
        this.m_interfaceVisibilityGrid.EmbeddedNavigator.Name = qualelia.Client.IOManagerResources.iomkg;
        this.m_interfaceVisibilityGrid.MainView = this.m_interfaceVisibilityView;
        this.m_interfaceVisibilityGrid.Name = "gridVisibility";
        this.m_interfaceVisibilityGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.m_repVisCheckEdit});
        this.m_interfaceVisibilityGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_interfaceVisibilityView});
        this.m_interfaceVisibilityGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_interfaceVisibilityGrid_MouseDown);
        // 
        // gridViewVis
        // 
        this.m_interfaceVisibilityView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colItfName,
            this.colItfVisible});
        this.m_interfaceVisibilityView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
        this.m_interfaceVisibilityView.GridControl = this.m_interfaceVisibilityGrid;
        this.m_interfaceVisibilityView.IndicatorWidth = 20;
        this.m_interfaceVisibilityView.Name = "gridViewVis";
        this.m_interfaceVisibilityView.OptionsCustomization.AllowColumnMoving = false;
        this.m_interfaceVisibilityView.OptionsCustomization.AllowFilter = false;
        this.m_interfaceVisibilityView.OptionsCustomization.AllowGroup = false;
        this.m_interfaceVisibilityView.OptionsCustomization.AllowSort = false;
        this.m_interfaceVisibilityView.OptionsMenu.EnableColumnMenu = false;
        this.m_interfaceVisibilityView.OptionsMenu.EnableFooterMenu = false;
        this.m_interfaceVisibilityView.OptionsMenu.EnableGroupPanelMenu = false;
        this.m_interfaceVisibilityView.OptionsSelection.EnableAppearanceFocusedRow = false;
        this.m_interfaceVisibilityView.OptionsSelection.MultiSelect = true;
        this.m_interfaceVisibilityView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
        this.m_interfaceVisibilityView.OptionsView.ShowGroupPanel = false;
        this.m_interfaceVisibilityView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.m_interfaceVisibilityView_CustomDrawCell);
        this.m_interfaceVisibilityView.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.m_interfaceVisibilityView_ShowingEditor);
        // 
        // colItfName
        // 
        resources.ApplyResources(this.colItfName, "colItfName");
        this.colItfName.FieldName = "Name";
        this.colItfName.Name = "colItfName";
        this.colItfName.OptionsColumn.AllowEdit = false;
        // 
        // colItfVisible
        // 
        resources.ApplyResources(this.colItfVisible, "colItfVisible");
        this.colItfVisible.ColumnEdit = this.m_repVisCheckEdit;
        this.colItfVisible.FieldName = "Visible";
        this.colItfVisible.Name = "colItfVisible";
        this.colItfVisible.OptionsColumn.FixedWidth = true;
        // 
        // repVisCheckEdit
        // 
        resources.ApplyResources(this.m_repVisCheckEdit, "repVisCheckEdit");
        this.m_repVisCheckEdit.Name = "repVisCheckEdit";
        this.m_repVisCheckEdit.EditValueChanged += new System.EventHandler(this.m_interfaceVisibilityView_ShownEditor);
        // 
        // ckHideEmptyAddress
        // 
        resources.ApplyResources(this.m_ckHideEmptyAddress, "ckHideEmptyAddress");
        this.m_ckHideEmptyAddress.Name = "ckHideEmptyAddress";
        this.m_ckHideEmptyAddress.UseVisualStyleBackColor = true;
        this.m_ckHideEmptyAddress.CheckedChanged += new System.EventHandler(this.m_ckHideEmptyAddress_CheckedChanged);
        // 
        // GeneralInterfacesControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.m_groupVisibility);
        this.Controls.Add(this.m_groupPhysical);
        this.Name = "GeneralInterfacesControl";
        this.m_groupPhysical.ResumeLayout(false);
        this.m_groupPhysical.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.m_gridPhysical)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.m_physGridView)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.m_imgCombo)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.m_nonEditableText)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.m_repItemBoardNr)).EndInit();
        this.m_groupVisibility.ResumeLayout(false);
        this.m_groupVisibility.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.m_interfaceVisibilityGrid)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.m_interfaceVisibilityView)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.m_repVisCheckEdit)).EndInit();
        this.ResumeLayout(false);
    }

    /// <summary>
    /// this class unifys modules for visibility settings where more
    /// than one physical device was found (ET200S P1-2)
    /// </summary>
    private class CombinedInterfaceVisibility : InterfaceVisibility
    {
        /// <summary>
        /// One row for several interfaces; the first is the one passed to the constructor, and
        /// base.Visible reads that one.
        /// </summary>
        global::System.Collections.Generic.List<iocarg> itfs;       //modules to set

        public CombinedInterfaceVisibility(iocarg itf) : base(itf)
        {
            itfs = new List<iocarg>();
            itfs.Add(itf);
        }

        /// <summary>
        /// Duplicates are ignored; a new interface first gets the row's current visibility, so all
        /// members agree.
        /// </summary>
        public void AddInterface(iocarg itf)
        {
            if (!itfs.Contains(itf))
            {
                itf.iocg = Visible; //sync visibility when adding new module
                itfs.Add(itf);
            }
        }

        /// <summary>
        /// overridden to change all modules at once and sync with grid values
        /// </summary>
        public override bool Visible
        {
            // Returns the first interface's value, which the setter keeps equal to the others.
            get
            {
                return base.Visible;
            }
            set
            {
                // Writes every member, the first included, so the base setter is not needed.
                foreach (iocarg itf in itfs)
                {
                    itf.iocg = value;
                }
            }
        }

        /// <summary>
        /// True as soon as any member reports mapped modules through ioca(true).
        /// </summary>
        public override bool HasModulesMapped()
        {
            foreach (iocarg itf in itfs)
            {
                if (itf.ioca(true))
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// status class for visibility representation in grid
    /// </summary>
    private class InterfaceVisibility : IComparable<InterfaceVisibility>
    {
        /// <summary>
        /// The interface one grid row shows; Name, Visible and Color all read from it.
        /// </summary>
        private iocarg itf;

        public InterfaceVisibility(iocarg itf)
        {
            this.itf = itf;
        }

        public iocarg Interface
        {
            get { return itf; }
            set { itf = value; }
        }

        public string Name
        {
            get { return itf.ioccz; }
        }

        public virtual bool Visible
        {
            get { return itf.iocg; }
            set { itf.iocg = value; }
        }

        /// <summary>
        /// Visible with mapped modules is green, visible without them white, hidden grey; used by
        /// the visibility grid's cell drawing.
        /// </summary>
        public Color Color
        {
            get
            {
                if (itf.iocg)
                {
                    return HasModulesMapped() ? Color.PaleGreen : Color.White;
                }
                else
                {
                    return Color.Gainsboro;
                }
            }
        }

        public virtual bool HasModulesMapped()
        {
            //finds also boards over mesh etc
            return itf.ioca(true);
        }

        public int CompareTo(InterfaceVisibility other)
        {
            // Order follows iocarg's own comparison; a combined row sorts by its first interface.
            return itf.CompareTo(other.itf);
        }
    }

    /// <summary>
    /// One physical slot row: its label, its hardware entry (or none) and the interface chosen for
    /// it.
    /// </summary>
    private class PhysicalSlot
    {
        /// <summary>
        /// Shared by all slots and set in UpdatePhysicalLocations; the Interface setter writes
        /// entry location of it.
        /// </summary>
        public static CPhysicalDevice[] Devices;    //contains all devices in their slots
        int location;
        string loc;             //location as string

        CPhysicalDevice device;     //assigned device, if any
        Interface itf;              //interface to be used in the slot, maybe empty

        //construction & data operations
        public PhysicalSlot(int index)
        {
            location = index;
            // Labels are one-based: index 0 becomes "X1".
            loc = "X" + (index + 1).ToString();
        }

        public int SlotNr
        {
            get { return location; }
        }

        public string Location
        {
            get { return loc; }
        }

        public CPhysicalDevice Device
        {
            get { return device; }
            //updating not needed
            set
            {
                // Replaces only an existing, different device; a slot without a device stays empty
                // through this setter.
                if ((device == value) || device == null)
                    return;
                device = value;
            }
        }

        public bool IsEmpty
        {
            get { return (device == null); }
        }

        /// <summary>
        /// the device for this slot including many informations
        /// </summary>
        public Interface Interface
        {
            get { return itf; }
            // Called when the grid commits a combo choice. The empty entry clears the device here
            // and in Devices; any other interface creates a device if needed and copies its data
            // into it.
            set
            {
                if (itf == value) return;
                itf = value;

                //check if empty interface, if so remove device if any
                if (itf.IsEmpty)
                {
                    device = null;
                    Devices[location] = device;
                    return;
                }

                if (device == null)
                {
                    device = new CPhysicalDevice();
                    Devices[location] = device;
                }

                //update interface-related parameters
                device.BoardName = itf.display;
                // Current and new board numbers both start at the interface number, so a freshly
                // assigned slot shows as unchanged.
                device.IstBoardNr = itf.id.InterfaceNr;
                device.SollBoardNr = itf.id.InterfaceNr;
                device.ItfType = itf.id.InterfaceType;
                device.PhysSlot = location;

                device.BusNr = itf.busNr;
                device.SlotNr = itf.slotNr;
            }
        }

        public int OldBoardNr
        {
            get
            {
                // Empty slots report 0; the grid shows those cells blank.
                if (device == null)
                    return 0;
                return device.IstBoardNr;
            }
        }

        public int NewBoardNr
        {
            get
            {
                if (device == null)
                    return 0;
                return device.SollBoardNr;
            }
            set
            {
                // Ignored on empty slots, so a number cannot be set before an interface is
                // assigned.
                if (device != null)
                    device.SollBoardNr = value;
            }
        }

        /// <summary>
        /// Takes the hardware entry at this slot's index when the array is long enough, else none,
        /// then picks the interface of matching type and current board number, falling back to
        /// itfs[0].
        /// </summary>
        public void UpdateDevice(CPhysicalDevice[] devices, List<Interface> itfs)
        {
            //find device: (static) global contains more than these slots
            if (devices != null && location < devices.Length)
            {
                //use existing object if possible, easier to update changes
                if (devices[location] != device)
                {
                    device = devices[location];
                }
            }
            else
            {
                device = null;
            }

            //find associated interface
            if (device == null)
            {
                //if no device, take the empty one
                itf = itfs[0];
                return;
            }

            itf = itfs[0];

            foreach (var itf2 in itfs)
            {
                // A device of type PCI with current number 2 matches the interface whose id has
                // type PCI and InterfaceNr 2; the first match wins.
                if (itf2.id.InterfaceType == device.ItfType && itf2.id.InterfaceNr == device.IstBoardNr)
                {
                    itf = itf2;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// combobox representation of an interface or an empty slot
    /// </summary>
    private class Interface
    {
        /// <summary>
        /// Short text for the combo list; the full hint is shown in the grid cell.
        /// </summary>
        public string display;          //short display representation
        public string hint;
        public int ImageIndex;

        public int busNr;
        public int slotNr;

        public PhysId id;               //physical id
        /// <summary>
        /// Null for the empty entry, which is what IsEmpty tests.
        /// </summary>
        public iocarg source;      //internal config object for further usage

        //construction
        public Interface(iocarg source)
        {
            this.source = source;

            //empty interface
            if (source == null)
            {
                // The empty entry has id type NONE, number 0, and no bus or slot numbers.
                hint = Resources.EmptySlot;
                display = hint;
                ImageIndex = 14;
                id = iocbbk.ioca(PcInterfaceType.NONE, 0);
                busNr = 0;
                slotNr = 0;
                return;
            }

            //full interface
            hint = this.source.ioccz;
            //cut off X-numbering if any
            if (hint.StartsWith("X"))
            {
                // For "X3: Board", first is 2 and the hint becomes "Board"; with interface number
                // 1 the display text is "Board [1]".
                int first = hint.IndexOf(": ");
                //don't adapt if only "X123" without preceeding entry (error?)
                if (first > 0)
                {
                    hint = hint.Substring(first + 2);
                }
            }

            //always add interface number
            display = hint + " [" + this.source.iocb.InterfaceNr.ToString() + "]";
            ImageIndex = this.source.iocv;
            id = source.iocb;

            // The cast assumes an iocarh source; UpdatePhysicalLocations passes only those.
            var cfgItf = source as iocarh;
            busNr = cfgItf.BusNr;
            slotNr = cfgItf.ioee;
        }

        //properties
        public bool IsEmpty
        {
            get { return (source == null); }
        }

        /// <summary>
        /// The hint is returned, so the combo text matches the hint shown in the grid cell.
        /// </summary>
        public override string ToString()
        {
            return hint;
        }
    }

    /// <summary>
    /// eases comparison of interface in event CustomizeList
    /// </summary>
    class ItfInfo
    {
        /// <summary>
        /// Used as the predicate that counts the interfaces of one type in
        /// Repository_InterfaceQuerying.
        /// </summary>
        public PcInterfaceType InterfaceType;

        public bool Matches(Interface arg)
        {
            return arg.id.InterfaceType == InterfaceType;
        }
    }

    class CheckPreview
    {
        /// <summary>
        /// The address and amount passed to ReadMemory and WriteMemory; memory holds the bytes
        /// first read, restored after the preview, and newValue and oldValue are written
        /// alternately.
        /// </summary>
        public int address;
        public int memoryAmount;
        public byte[] memory;
        public byte[] newValue;
        public byte[] oldValue;
    }

    class InterfaceVisibilityGrid
    {
        /// <summary>
        /// Interfaces already shown in a combined row; IsNotListed keeps them out of the single
        /// rows.
        /// </summary>
        public HashSet<iocarg> visibleInterfaces;

        public bool IsNotListed(iocarg arg)
        {
            //don't list preview interfaces already combined in another
            return !visibleInterfaces.Contains(arg);
        }
    }
}
