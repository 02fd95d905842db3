/*
 * Shows one selected AR of a network device as a control: status text boxes, a two-row grid of
 * input and output communication data, a slot grid, and a bit view of the cyclic data. The host
 * first calls SetData, then SetDiagRequests to append two requests, then SetDiagResults with
 * results in the same order; each of these ends up refreshing the boxes, grids and bit view. Focus
 * in the two grids decides which direction and which slot's byte range the bit view marks. The
 * choice of visible bands is saved in the profile. A button adds a device entry for the AR to the
 * module configuration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.QualeliaIOGui;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Columns;
using qualelia.HD.Client;
using qualelia.Client.Diagnostics;

namespace qualelia.Client
{
    partial class PNDiagARControl : UserControl, IPNDiagChildControl
    {
        #region Init

        public PNDiagARControl()
        {
            // CreateDigitalView must run after InitializeComponent, because it reads the sizes of
            // pnlData and gridSlots.
            InitializeComponent();
            CreateDigitalView();

            // Two fixed rows: index 0 is inputs and index 1 is outputs. UpdateCRInfo, UpdateData
            // and the CR focus handler all rely on this order.
            crData = new[]
            {
                new PNDiagCRInfo("IN", null),
                new PNDiagCRInfo("OUT", null),
            };
            gridCR.DataSource = crData;

            // A BindingList, so rows added or removed by UpdateSlotInfo show up in the grid.
            slots = new BindingList<PNDiagSlotInfo>();
            gridSlots.DataSource = slots;

            // Band visibility is loaded before the menu is built, so each item's check mark
            // matches the loaded state.
            MenuLoadFromRegistry();
            crContextMenu.Closing += MenuShiftHook;
            foreach (GridBand gb in gridViewCR.Bands)
            {
                // Captions from resources hold a literal backslash-n, which is turned into a real
                // line break. The menu text joins the lines with a space.
                gb.Caption = gb.Caption.Replace("\\n", "\n");
                var mi = new ToolStripMenuItem(gb.Caption.Replace("\n", " "));
                mi.Checked = gb.Visible;
                mi.Tag = gb;
                mi.Click += crColumnMenu_Click;
                crContextMenu.Items.Add(mi);
            }


            // Puts the direction text 5 pixels right of its header.
            lbData.Left = lbDataHeader.Right + 5;
            lbData.Font = new System.Drawing.Font(lbData.Font, System.Drawing.FontStyle.Bold);
        }

        /// <summary>
        /// Keeps the context menu open after an item is clicked, so several bands can be toggled in
        /// one go.
        /// </summary>
        private void MenuShiftHook(object sender, ToolStripDropDownClosingEventArgs e)
        {
            if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
                e.Cancel = true;
        }

        /// <summary>
        /// Toggles the band stored in the item's Tag. It then numbers the visible top-level bands
        /// 0, 1, 2… in collection order, so hidden bands leave no gaps, and saves the result.
        /// </summary>
        private void crColumnMenu_Click(object sender, EventArgs e)
        {
            var item = sender as ToolStripMenuItem;
            if (item == null) return;
            var band = item.Tag as GridBand;
            band.Visible = !band.Visible;
            item.Checked = band.Visible;
            gridViewCR.BeginUpdate();
            int i = 0;
            foreach (GridBand gb in gridViewCR.Bands)
            {
                if (gb.Visible)
                    gb.VisibleIndex = i++;
            }
            gridViewCR.EndUpdate();
            MenuSaveToRegistry();
        }

        /// <summary>
        /// Empty profile value, or Shift held down when the control is created: falls back to
        /// defaults, with only the FrameId and Watchdog bands hidden. The stored value is not read
        /// in that case.
        /// </summary>
        private void MenuLoadFromRegistry()
        {
            string s = Profiler.ReadProfileString("IOManager", "PNSnifferARColumns", "");
            if (string.IsNullOrEmpty(s) || ModifierKeys.HasFlag(Keys.Shift))
            {
                gridViewCR.BeginUpdate();
                bandFrameId.Visible = false;
                bandWatchdog.Visible = false;
                gridViewCR.EndUpdate();
                return;
            }

            gridViewCR.BeginUpdate();
            // The format is tab-separated pairs of column field name and "1" or "0". For example,
            // "Type\t1\tFrameId\t0" shows the Type band and hides the FrameId band. An odd
            // trailing name with no flag is ignored.
            var sp = s.Split('\t');
            for (int i = 0; i < sp.Length; i += 2)
            {
                var column = sp[i];
                if (i == sp.Length - 1) break;
                bool visible = (sp[i + 1] == "1");
                // Names that match no column are skipped. The loop climbs to the top-level band,
                // so CycleTime sets the visibility of the whole cycle-time group.
                var b = gridViewCR.Columns[column]?.OwnerBand;
                if (b == null) continue;
                while (b.ParentBand != null) b = b.ParentBand;
                b.Visible = visible;
            }
            gridViewCR.EndUpdate();
        }

        /// <summary>
        /// Writes one pair per top-level band, naming it by its first column, or by the first
        /// column of its first child band for grouped bands. The trailing tab is removed, giving
        /// the format MenuLoadFromRegistry parses.
        /// </summary>
        private void MenuSaveToRegistry()
        {
            var s = new System.Text.StringBuilder();
            foreach (GridBand gb in gridViewCR.Bands)
            {
                if (gb.HasChildren)
                    s.Append(((BandedGridColumn)gb.Children[0].Columns[0]).FieldName);
                else
                    s.Append(((BandedGridColumn)gb.Columns[0]).FieldName);

                s.Append(gb.Visible ? "\t1\t" : "\t0\t");
            }
            if (s.Length > 0)
                s.Remove(s.Length - 1, 1);

            qualelia.Utility.Profiler.WriteProfileString("IOManager", "PNSnifferARColumns", s.ToString());
        }

        /// <summary>
        /// Clears the old AR data, so the bit view shows an empty buffer until SetDiagResults
        /// supplies new data.
        /// </summary>
        public void SetData(IViewControlledObject data)
        {
            pnio = data as iomjp.Data;
            SetDeviceInfo(pnio.SelectedAR());
            arData = null;
            UpdateData();
            updateCreateDiag();
        }

        public void SetDiagRequests(System.Collections.Generic.List<DiagnoseRequest> requests, int id)
        {
            // Remembers where this control's two requests start in the shared list. SetDiagResults
            // reads its results at this index and the next one.
            diagDataIndex = requests.Count;
            var reqInfo = new DiagnoseRequest(DiagnoseRequestType.PNSnifferDeviceInfo, id, 0, 0);
            // Extra carries the module key for the device-info request and the selected AR key for
            // the data request. A missing key becomes 0.
            reqInfo.Extra = (UInt64)(pnio?.Device?.Module?.Key ?? 0);
            requests.Add(reqInfo);

            var reqData = new DiagnoseRequest(DiagnoseRequestType.PNSnifferARData, id, 0, 0);
            // The AR key asked for is kept, so SetDiagResults can tell whether the selection
            // changed in the meantime.
            arIDinUse = (UInt64)(pnio?.SelectedAR()?.Key ?? 0);
            reqData.Extra = arIDinUse;
            requests.Add(reqData);

        }

        public void SetDiagResults(object[] results)
        {
            CPNDeviceInfo devinfo = null;
            arData = null;
            // A short or null results array leaves device info and AR data null. SetDeviceInfo
            // then receives whatever SelectedAR returns after the device info is reset.
            if (results != null && results.Length > diagDataIndex)
            {
                devinfo = results[diagDataIndex] as CPNDeviceInfo;
                if (results.Length > diagDataIndex + 1)
                    arData = results[diagDataIndex + 1] as CPNARData;
            }
            pnio.Device.SetDeviceInfo(devinfo);
            var ar = pnio.SelectedAR();
            SetDeviceInfo(ar);
            UpdateData();
            updateCreateDiag();
            // If the AR now selected differs from the one the data was requested for, the device
            // is told so the selection can be handled again.
            if ((UInt64)(ar?.Key ?? 0) != arIDinUse)
                pnio?.Device?.NotifyARSelectionChanged();
        }

        /// <summary>
        /// With no AR, the text boxes are blanked but the CR and slot grids keep their last
        /// content.
        /// </summary>
        private void SetDeviceInfo(CPNARInfo ar)
        {
            if (ar == null)
            {
                TBHelper.Update(tbStatus, "");
                TBHelper.UpdateBackColor(tbStatus, SystemColors.Control);
                TBHelper.Update(tbCtrlMac, "");
                TBHelper.Update(tbArType, "");
                TBHelper.Update(tbCreationTime, "");
            }
            else
            {
                var status = ar.Status;
                string s = "";
                Color c = SystemColors.Control;
                // Bit 0x80 means timeout and wins over the low nibble. For example, 0x8D shows
                // "Timeout", while 0x2D is masked to 0x0D and shows the OK text in lime.
                if ((status & 0x80) != 0)
                {
                    s = "Timeout";
                    c = Color.Red;
                }
                else
                {
                    // Red is the default for every low-nibble value except 0x0D (lime) and 0x0F
                    // (yellow).
                    c = Color.Red;
                    status &= 0xF;
                    switch (status)
                    {
                        case 0x01:
                            s = "AR request with fragments (1)";
                            break;
                        case 0x02:
                            s = "AR request ready (2)";
                            break;
                        case 0x03:
                            s = "AR response with fragments (3)";
                            break;
                        case 0x04:
                            s = "AR response ready (4)";
                            break;
                        case 0x08:
                            s = "End of Parametrization from Controller (8)";
                            break;
                        case 0x0D:
                            s = IOManagerResources.SelectedPNAR_StatusOK;
                            c = Color.Lime;
                            break;
                        case 0x0F:
                            s = IOManagerResources.SelectedPNAR_StatusActiveSecondary;
                            c = Color.Yellow;
                            break;
                        default:
                            // Unlisted values below 0x0D are shown as connecting, e.g. 5 gives "AR
                            // Connecting (5)". 0x0E gives "Unknown (14)".
                            if (status < 0x0D)
                                s = "AR Connecting (" + status.ToString() + ")";
                            else
                                s = "Unknown (" + status.ToString() + ")";
                            break;
                    }
                }
                TBHelper.Update(tbStatus, s);
                TBHelper.UpdateBackColor(tbStatus, c);

                TBHelper.Update(tbCtrlMac, ar.CtrlMac);
                {
                    var sbt = new System.Text.StringBuilder();
                    // Bits are tested in priority order, so 0x11 shows IRT rather than RT. An AR
                    // with none of the tested bits shows its raw value in hex, e.g. "0x0000".
                    if ((ar.ArType & 0x10) == 0x10)
                        sbt.Append("IRT");
                    else if ((ar.ArType & 0x6) == 0x6)
                        sbt.Append("SUPERVISOR");
                    else if ((ar.ArType & 0x20) == 0x20)
                        sbt.Append("RT, S2 REDUNDANCY");
                    else if ((ar.ArType & 1) == 1)
                        sbt.Append("RT");
                    else
                        sbt.Append("0x" + ar.ArType.ToString("X4"));

                    // 0x4 takes precedence over 0x2, so a value of 0x6 adds only the
                    // fast-forwarding text.
                    if ((ar.FrameDataProp & 0x4) == 0x4)
                        sbt.Append(", MULTICAST DESTINATION MAC, FAST FORWARDING");
                    else if ((ar.FrameDataProp & 0x2) == 0x2)
                        sbt.Append(", MULTICAST DESTINATION MAC");
                    // The same frame bit reads MRPD for IRT ARs and MRP for all others.
                    if ((ar.FrameDataProp & 0x40) == 0x40)
                    {
                        if ((ar.ArType & 0x10) == 0x10)
                            sbt.Append(", MRPD");
                        else
                            sbt.Append(", MRP");
                    }
                    TBHelper.Update(tbArType, sbt.ToString());
                }
                // CreationTime is taken as DateTime ticks and marked local time.
                TBHelper.Update(tbCreationTime, new DateTime(ar.CreationTime, DateTimeKind.Local).ToString());

                UpdateCRInfo(ar);
                UpdateSlotInfo(ar);
            }
        }

        private void UpdateCRInfo(CPNARInfo ar)
        {
            // Bit 0x20 of the AR type, the same bit labelled S2 redundancy above, makes the
            // data-status text name primary or backup.
            bool redundant = (ar.ArType & 0x20) == 0x20;
            crData[0].UpdateInfo(ar.InputCR, redundant);
            crData[1].UpdateInfo(ar.OutputCR, redundant);
            // The array source sends no change notifications, so the view is told to redraw.
            gridViewCR.LayoutChanged();
        }

        /// <summary>
        /// Colours each CR row with the colour PNDiagCRInfo worked out from its data and transfer
        /// status.
        /// </summary>
        private void gridViewCR_RowStyle(object sender, RowStyleEventArgs e)
        {
            PNDiagCRInfo item = gridViewCR.GetRow(e.RowHandle) as PNDiagCRInfo;
            if (item != null)
                e.Appearance.BackColor = item.Color;
        }

        private void UpdateSlotInfo(CPNARInfo ar)
        {
            // Sorts the AR's own list in place by slot, then subslot. Existing row objects are
            // updated by index and surplus rows are removed from the end, so the grid keeps its
            // rows instead of rebinding.
            ar.Slots.Sort(SortSlots);
            for (int i = 0; i < ar.Slots.Count; ++i)
            {
                if (i < slots.Count)
                    slots[i].UpdateInfo(ar.Slots[i]);
                else
                    slots.Add(new PNDiagSlotInfo(ar.Slots[i]));
            }
            while (slots.Count > ar.Slots.Count) slots.RemoveAt(slots.Count - 1);
            gridViewSlots.LayoutChanged();
        }

        private int SortSlots(CPNSubSlotInfo a, CPNSubSlotInfo b)
        {
            // Example: (1,2), (0,1) and (1,1) sort to (0,1), (1,1), (1,2).
            int cmp = a.SlotNr - b.SlotNr;
            if (cmp != 0)
                return cmp;
            return a.SubSlotNr - b.SubSlotNr;
        }

        private void CreateDigitalView()
        {
            // The empty array is what the bit view shows whenever no data buffer is available.
            data = new byte[0];
            digitalView = new DigitalView();
            digitalView.Left = Math.Max(0, pnlData.Width / 2 - digitalView.Width / 2);
            digitalView.Top = gridSlots.Top;
            digitalView.Height = pnlData.Height - digitalView.Top - 2;
            digitalView.Anchor |= AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // The view starts centred in pnlData; OnLayout places it afterwards.
            digitalView.enlargeLeft = true;
            digitalView.SetData(data);
            pnlData.Controls.Add(digitalView);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            // Layout can run inside InitializeComponent, before the bit view exists.
            if (digitalView == null)
                return;

            int dist = pnlSlots.Left;
            // When more than 400 pixels remain beside the bit view, the panels sit side by side.
            // Example: width 1000, view 300, margin 10 gives a slots panel 1000 − 40 − 300 = 660
            // wide, with the data panel starting 10 pixels to its right.
            if (this.Width - digitalView.Width > 400)
            {
                pnlSlots.Width = this.Width - dist * 4 - digitalView.Width;
                pnlSlots.Height = this.Height - pnlSlots.Top - dist;
                pnlData.Left = pnlSlots.Right + dist;
                pnlData.Width = digitalView.Width;
                pnlData.Top = pnlSlots.Top;
                pnlData.Height = pnlSlots.Height;
                digitalView.Left = 0;
            }
            else
            {
                // Stacked layout. The slots panel takes half of the height left after a 250-pixel
                // reserve, clamped to 100–360. For example, height 800, top 100 and margin 10 give
                // (800 − 100 − 10 − 250) / 2 = 220.
                pnlSlots.Width = this.Width - 2 * dist;
                int available = this.Height - pnlSlots.Top - dist - 250;
                pnlSlots.Height = Math.Max(100, Math.Min(360, available / 2));
                pnlData.Left = pnlSlots.Left;
                pnlData.Width = pnlSlots.Width;
                pnlData.Top = pnlSlots.Bottom + dist;
                pnlData.Height = this.Height - pnlData.Top;

                // Centres the view horizontally when the panel is wider than it.
                if (pnlData.Width > digitalView.Width)
                    digitalView.Left = pnlData.Width / 2 - digitalView.Width / 2;
                else
                    digitalView.Left = 0;
            }
        }

        private void UpdateData()
        {
            // The label shows "IN" or "OUT" from the CR row that matches the current direction.
            TBHelper.Update(lbData, isInputs ? crData[0].Type : crData[1].Type);
            byte[] buf = isInputs ? arData?.InputData : arData?.OutputData;
            if (buf == null || buf.Length == 0)
            {
                digitalView.SetData(data);
                return;
            }

            // When the view's bit count differs from the buffer length, it is first reset with a
            // zeroed array of that size, then filled with the real bytes.
            if (digitalView.bitCount != buf.Length)
                digitalView.SetData(new byte[buf.Length]);
            digitalView.SetData(buf, 0, buf.Length, 0);
            if (selectedSlot != null)
            {
                // The mark starts 16 past the slot's offset in the chosen direction. It is redrawn
                // only when the offset or length changed, and no mark is drawn for a zero length.
                int s = 16 + (isInputs ? selectedSlot.OffsetIn : selectedSlot.OffsetOut);
                int l = isInputs ? selectedSlot.InputLength : selectedSlot.OutputLength;
                if (markedDataOffset != s || markedDataLength != l)
                {
                    markedDataOffset = s;
                    markedDataLength = l;
                    digitalView.ClearAreaMark();
                    if (markedDataLength > 0)
                        digitalView.SetAreaMark(markedDataOffset, markedDataLength, gridViewSlots.Appearance.FocusedRow.BackColor);
                }
            }
            else if (markedDataLength != 0)
            {
                markedDataOffset = 0;
                markedDataLength = 0;
                digitalView.ClearAreaMark();
            }
        }

        private void gridViewCR_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            // Set while the other grid's handler moves focus here, so the two handlers do not
            // re-enter each other.
            if (IgnoreInput)
                return;

            // Row 0 selects inputs; any other handle, including an invalid one, selects outputs.
            isInputs = (e.FocusedRowHandle == 0);
            selectedSlot = gridViewSlots.GetFocusedRow() as PNDiagSlotInfo;
            if (selectedSlot != null)
            {
                // A slot with no data in the new direction is unfocused, so no empty range is
                // marked. The flag stops the slot handler from reacting to that focus change.
                if ((isInputs ? selectedSlot.InputLength : selectedSlot.OutputLength) == 0)
                {
                    IgnoreInput = true;
                    selectedSlot = null;
                    gridViewSlots.ClearSelection();
                    gridViewSlots.FocusInvalidRow();
                    IgnoreInput = false;
                }
            }
            UpdateData();
        }

        private void gridViewSlots_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            if (IgnoreInput)
                return;

            var slot = gridViewSlots.GetFocusedRow() as PNDiagSlotInfo;
            // Counts as a change only when a different, non-null slot is focused; this decides
            // whether the view scrolls.
            bool changed = slot != null && slot != selectedSlot;
            selectedSlot = slot;
            if (selectedSlot != null)
            {
                // If the slot has no data in the current direction but has some in the other, the
                // direction flips and the CR grid's focus follows. Example: inputs selected, slot
                // with input length 0 and output length 4, so row 1 (OUT) gets focus.
                if ((isInputs ? selectedSlot.InputLength : selectedSlot.OutputLength) == 0)
                {
                    if ((isInputs ? selectedSlot.OutputLength : selectedSlot.InputLength) != 0)
                    {
                        IgnoreInput = true;
                        isInputs = !isInputs;
                        gridViewCR.FocusedRowHandle = isInputs ? 0 : 1;
                        IgnoreInput = false;
                    }
                }
            }
            UpdateData();
            // Scrolls to the new mark only when the user picked a different slot with a non-empty
            // range.
            if (changed && markedDataLength > 0)
                digitalView.ScrollToArea(markedDataOffset);
        }

        #endregion

        #region Create Diag

        /// <summary>
        /// The button is enabled only when an AR is selected, device info is present, and the
        /// module holds no device entry with the same name (case-insensitive) whose controller name
        /// is empty or equals the AR's controller MAC.
        /// </summary>
        private void updateCreateDiag()
        {
            var ar = pnio.SelectedAR();

            if (ar == null)
            {
                btCreateDiag.Enabled = false;
                return;
            }

            var module = pnio.Device.Module;
            var device = pnio.Device.GetDeviceInfo();
            if (device == null)
            {
                btCreateDiag.Enabled = false;
                return;
            }

            foreach (var io in module.IOObjects)
            {
                if (io is CPNDevice cpnDevice && String.Compare(cpnDevice.DeviceName, device.Name, true) == 0)
                {
                    if (string.IsNullOrEmpty(cpnDevice.ControllerName) || String.Compare(cpnDevice.ControllerName, ar.CtrlMac, true) == 0)
                    {
                        // AR already added
                        btCreateDiag.Enabled = false;
                        return;
                    }
                }
            }

            btCreateDiag.Enabled = true;
        }

        private void CreateDiagbuttonClick(object sender, EventArgs e)
        {
            var ar = pnio.SelectedAR();
            if (ar == null)
                return;

            var module = pnio.Device.Module;
            var device = pnio.Device.GetDeviceInfo();
            // The object is added to the configuration's list only when the module accepts it.
            // Name and controller are set afterwards, before the configuration update is pushed.
            var dev = module.Config.CreateIOObject(ModuleType.CPNDEVICE) as CPNDevice;
            if (module.AddIOObject(dev))
                module.Config.AllIOObjects.Add(dev);

            dev.DeviceName = device.Name;
            dev.ControllerName = ar.CtrlMac;

            iomjp.Instance.UpdateConfig(module);

            // Disabled directly, since the new entry now meets updateCreateDiag's "already added"
            // test.
            btCreateDiag.Enabled = false;
        }

        #endregion

        #region classes

        /// <summary>
        /// One row of the CR grid. All values are display strings or numbers, plus the row's
        /// background colour.
        /// </summary>
        private class PNDiagCRInfo
        {
            public PNDiagCRInfo(string type, CPNCRInfo info)
            {
                Type = type;
                UpdateInfo(info, false);
            }

            public void UpdateInfo(CPNCRInfo info, bool bRedundant)
            {
                // A null info blanks every column and restores the default colour; the constructor
                // relies on this for the initial empty rows.
                if (info == null)
                {
                    FrameId = "";
                    CycleCount = 0;
                    DataStatus = "";
                    TransferStatus = "";
                    DataLength = 0;
                    CycleTime = "";
                    Watchdog = "";
                    CycleMin = "";
                    CycleAvg = "";
                    CycleMax = "";
                    Color = SystemColors.Control;
                }
                else
                {
                    FrameId = "0x" + info.FrameId.ToString("X4");
                    // Only the low 15 bits are shown, e.g. 0x8005 becomes 5.
                    CycleCount = (ushort)(info.CyclicCnt & 0x7fff);

                    // Good only when bits 0x04, 0x10 and 0x20 are all set. Otherwise the first
                    // missing bit, in that order, names the fault. For example, 0x35 gives "GOOD
                    // (PRIMARY)" for a redundant AR, and 0x14 gives "BAD (STATION)".
                    if ((info.DataStatus & (0x04 | 0x10 | 0x20)) == (0x04 | 0x10 | 0x20))
                    {
                        if (bRedundant)
                            DataStatus = ((info.DataStatus & 0x1) == 0) ? "GOOD (BACKUP)" : "GOOD (PRIMARY)";
                        else
                            DataStatus = "GOOD";
                        Color = Color.PaleGreen;
                    }
                    else if ((info.DataStatus & 0x04) == 0)
                    {
                        DataStatus = "BAD (INVALID)";
                        Color = Color.Orange;
                    }
                    else if ((info.DataStatus & 0x10) == 0)
                    {
                        DataStatus = "BAD (STOPPED)";
                        Color = Color.Orange;
                    }
                    else if ((info.DataStatus & 0x20) == 0)
                    {
                        DataStatus = "BAD (STATION)";
                        Color = Color.Orange;
                    }
                    else
                    {
                        DataStatus = "BAD (0x" + info.DataStatus.ToString("X2") + ")";
                        Color = Color.Tomato;
                    }

                    if (info.TransferStatus == 0)
                    {
                        TransferStatus = "GOOD";
                    }
                    else
                    {
                        TransferStatus = "BAD (0x" + info.TransferStatus.ToString("X2") + ")";
                        // A transfer error downgrades a green row to orange but leaves orange rows
                        // as they are.
                        if (Color == Color.PaleGreen)
                            Color = Color.Orange;
                    }

                    DataLength = info.DataLength;

                    CycleTime = info.SendCycleUs.ToString();
                    Watchdog = info.TimeoutUs.ToString();

                    // Jitter is converted from ns to µs with three decimals, e.g. 1250000 becomes
                    // "1250.000". When both min and max are zero, all three columns are blank.
                    if (info.JitterMinNs != 0 || info.JitterMaxNs != 0)
                    {
                        CycleMin = (info.JitterMinNs / 1000.0).ToString("f3");
                        CycleAvg = (info.JitterAvgNs / 1000.0).ToString("f3");
                        CycleMax = (info.JitterMaxNs / 1000.0).ToString("f3");
                    }
                    else
                    {
                        CycleMin = "";
                        CycleAvg = "";
                        CycleMax = "";
                    }
                }
            }

            public string Type { get; }
            public string FrameId { get; set; }
            public ushort CycleCount { get; set; }
            public string DataStatus { get; set; }
            public string TransferStatus { get; set; }
            public ushort DataLength { get; set; }
            public string CycleTime { get; set; }
            public string Watchdog { get; set; }
            public string CycleMin { get; set; }
            public string CycleAvg { get; set; }
            public string CycleMax { get; set; }
            public System.Drawing.Color Color { get; set; }
        }

        /// <summary>
        /// One row of the slot grid. Text columns are computed in UpdateInfo, while lengths and
        /// offsets read live from the stored sub-slot info.
        /// </summary>
        private class PNDiagSlotInfo
        {
            private CPNSubSlotInfo info;

            public PNDiagSlotInfo(CPNSubSlotInfo info)
            {
                this.info = info;
                UpdateInfo(info);
            }

            public void UpdateInfo(CPNSubSlotInfo info)
            {
                this.info = info;
                // Subslots at 0x8000 and above are shown in hex. For example, slot 0 with subslot
                // 0x8001 gives "0.0x8001", and subslot 1 gives "0.1".
                Slot = info.SlotNr.ToString() + "." + ((info.SubSlotNr >= 0x8000) ? "0x" + info.SubSlotNr.ToString("X2") : info.SubSlotNr.ToString());
                ModuleID = "0x" + info.ModId.ToString("X4") + " - 0x" + info.SubModId.ToString("X4");
                Properties = "";
                // Only the low six bits count: 0x01 or 0x08 means IN, 0x02 or 0x10 means OUT, and
                // 0x04 means SHARED. For example, 0x0B gives "IN, OUT".
                int props = info.Props & 0x3f;
                if ((props & (0x01 | 0x08)) != 0)
                    Properties = "IN";
                if ((props & (0x02 | 0x10)) != 0)
                {
                    if (Properties.Length != 0)
                        Properties += ", OUT";
                    else
                        Properties = "OUT";
                }
                if ((props & 0x04) != 0)
                {
                    if (Properties.Length != 0)
                        Properties += ", SHARED";
                    else
                        Properties = "SHARED";
                }
            }

            public string Slot { get; set; }
            public string Properties { get; set; }
            public string ModuleID { get; set; }
            public ushort InputLength { get { return info.LengthIn; } }
            public ushort OutputLength { get { return info.LengthOut; } }
            public ushort OffsetIn { get { return info.OffsetIn; } }
            public ushort OffsetInCS { get { return info.OffsetInCS; } }
            public ushort OffsetOut { get { return info.OffsetOut; } }
            public ushort OffsetOutCS { get { return info.OffsetOutCS; } }
        }

        #endregion

        #region private data

        byte[] data;
        DigitalView digitalView;

        iomjp.Data pnio;

        /// <summary>
        /// Start index of this control's requests in the list built by SetDiagRequests.
        /// </summary>
        int diagDataIndex;
        UInt64 arIDinUse;

        CPNARData arData;
        PNDiagCRInfo[] crData;
        BindingList<PNDiagSlotInfo> slots;
        /// <summary>
        /// True when the input CR row drives the data label and bit view. It starts false, so
        /// outputs are shown until the CR grid focus changes.
        /// </summary>
        bool isInputs;
        PNDiagSlotInfo selectedSlot;
        /// <summary>
        /// Cache of the range last marked in the bit view; a length of 0 means nothing is marked.
        /// </summary>
        int markedDataOffset;
        int markedDataLength;
        const int dataHeadeLength = 16;
        /// <summary>
        /// Re-entrancy guard set around focus changes made by code, so the two grids' focus
        /// handlers ignore them.
        /// </summary>
        bool IgnoreInput;

        #endregion
    }
}
