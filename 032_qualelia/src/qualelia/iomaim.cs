/*
 * A user control that shows link diagnostics for a bound device, a hex view of a window of its
 * memory, and a simulation of how much bandwidth its slots need. iomax binds the device and copies
 * its settings into the controls; iomay writes them back. ioov builds the diagnose requests for
 * the selected tab, ionl and RefreshRequests register them at 250, and iomac takes the results,
 * drops any whose handle is stale, and fills either the info tab or the hex viewer. The grid holds
 * 16 SlotSize rows: rows 1 to 15 are typed in or derived by OnUpdateSimParams, and row 0 is
 * computed by UpdateSimulation. The updating flag silences the change handlers while code writes
 * to controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using qualelia.Processing;
using qualelia.Utility;
using qualelia.View.Utility;
using qualelia.Plugins;
using System.ComponentModel.Design;

namespace qualelia
{
	public partial class iomaim : UserControl, iomid, iomih
	{
		/// <summary>
		/// Set by iomax; iomay, the grid handlers and UpdateSimulation use it without a null check,
		/// so iomax must run first.
		/// </summary>
		private iocwt device;
		/// <summary>
		/// Handle returned by SetRequests; iomac ignores results whose handle differs, and
		/// OnHexRefresh sets it to -1 while it re-registers.
		/// </summary>
		private int requestId = -1;
		/// <summary>
		/// Last array built by ioov; OnHexRefresh reuses element 0 to move the hex request to a new
		/// window.
		/// </summary>
		DiagnoseRequest[] requests;

		/// <summary>
		/// Size of the hex window and stride between device windows: with iocaa = 2, crj becomes
		/// 0x20000 + 2 * 0x8000 = 0x30000.
		/// </summary>
		protected int cri = 0x8000;
		/// <summary>
		/// Base added to every hex viewer offset for reads, writes and requests; recomputed in
		/// ionl.
		/// </summary>
		protected int crj = 0x20000;

		/// <summary>
		/// One grid row: Address is fixed at construction and equals the row index; a Size of 0
		/// marks the slot unused.
		/// </summary>
		private class SlotSize
		{
			private int adr;
			public SlotSize(int address)
			{
				adr = address;
			}
			public int Address { get { return adr; } }
			public int Size { get; set; }
		}
		
		/// <summary>
		/// Sixteen entries, index equal to address; entry 0 is written only by UpdateSimulation.
		/// </summary>
		private SlotSize[] slots;
		protected HexViewer crk;
		/// <summary>
		/// Set when the simulated requirement is under 3; it turns row 0 and tbSimBW orange.
		/// </summary>
		private bool lowBandwidth;
		/// <summary>
		/// The control now in pnlLinkInfo, chosen by UpdateLinkInfoControl; null for rate 3.
		/// </summary>
		private iomail linkInfoControl;
		/// <summary>
		/// While true, OnGridCellValueChanged and OnSimParamChanged return at once.
		/// </summary>
		private bool updating = false;
		/// <summary>
		/// Created on first use and kept, so switching rates back and forth reuses the same
		/// instances.
		/// </summary>
		private iomaig linkInfoDefault;
		private iomaih linkInfo3Mbit;
		private iomaie linkInfoFlex;

		/// <summary>
		/// Indexed by the 4-bit rate fields; iomac clamps the index to the last entry, so values 12
		/// to 15 all show "?".
		/// </summary>
		public static string[] crh = new string[] {
			"2 Mbit", "3.3 Mbit", "5 Mbit", "32 Mbit", "?", "?", "?", "?", "Sync", "?", "5 Mbit (LO5)", "32 Mbit flex", "?"
		};

		/// <summary>
		/// InitializeComponent must come first: CreateHexEditor sizes against iomt and InitSlots
		/// fills grid.
		/// </summary>
		public iomaim()
		{
			InitializeComponent();

			cytaRio.Shared.Gui.Controls.TabControlStyle.Style(iomp);
			iomp.SelectedIndex = 0;

			iomp.ImageList = qualelia.IoConfiguration.SignalTreeImageList.List;
			iombh.ImageIndex = 13;
			iomq.ImageIndex = 57;
			iomt.ImageIndex = 56;

			iomp.SelectionChanged += ioma;

			CreateHexEditor();
			
			cbMirrorMode.ToolTip = toolTip;
			// Tooltips are matched to cbMirrorMode items by position, in the same order as the
			// items.
			cbMirrorMode.SetTooltips(new string[] {
				global::iomf.ioma("MirrorModeDescriptionDisabled"),
				global::iomf.ioma("MirrorModeDescriptionMaster"),
				global::iomf.ioma("MirrorModeDescriptionSlave") });

			InitSlots();
		}

		/// <summary>
		/// The reserve spinner is scaled by 1024 and truncated, and the checkbox becomes the sign:
		/// 2.5 gives 2560 when checked and -2560 when not, so the amount survives being disabled.
		/// </summary>
		public void iomay()
		{
			device.MirrorMode =(FlexMirrorMode) cbMirrorMode.SelectedIndex;
			device.ioep = ckAllowStartWithoutMaster.Checked;
            int val = (int)(Convert.ToSingle(spReserveBW.Value) * 1024f);
			device.ioeo = ckReserveBW.Checked ? val : -val;
        }

		/// <summary>
		/// The hex tab is shown only when item is an iocwu, and the image panels follow the same
		/// test.
		/// </summary>
		public void iomax(object item, object context)
		{
			device = item as iocwt;
			if ( device is iocwu )
			{
				if ( !iomp.TabPages.Contains( iomt ) )
					iomp.TabPages.Add( iomt );
			}
			else
			{
				if ( iomp.TabPages.Contains( iomt ) )
					iomp.TabPages.Remove( iomt );
			}

			// Setting the index fires OnMirrorModeChanged, but the mode then equals
			// device.MirrorMode, so only the checkbox enable state is refreshed.
			cbMirrorMode.SelectedIndex = (int)device.MirrorMode;
			ckAllowStartWithoutMaster.Checked = device.ioep;
			ckAllowStartWithoutMaster.Enabled = device.MirrorMode == FlexMirrorMode.Slave;
			// Keeps OnSimParamChanged from writing back or force-checking ckReserveBW while the
			// values are loaded.
			updating = true;
            ckReserveBW.Checked = device.ioeo > 0;
            // The magnitude over 1024 is clamped into the spinner range: ioeo = -2560 shows 2.5
            // unchecked, and ioeo = 0 shows the minimum, unchecked.
            spReserveBW.Value = Math.Max(spReserveBW.Minimum, Math.Min(spReserveBW.Maximum, new decimal(Math.Abs(device.ioeo) / 1024f)));
            updating = false;
			iomjp.ape.iomhe( device );
			if ( device is iocwu )
			{
				pnlImgGenPart1.Visible = true;
				pnlImgGenPart3.Visible = true;
			}
			else
			{
				pnlImgGenPart1.Visible = false;
				pnlImgGenPart3.Visible = false;
			}
			
			// When ioeq is 128, the slot sizes are derived from the device straight away.
			if ( (int)device.ioeq == 128 )
				OnUpdateSimParams( this, EventArgs.Empty );
		}

		/// <summary>
		/// Reads the visible hex window once, then registers the requests for the current tab; any
		/// exception is swallowed, leaving the previous requests and requestId in place.
		/// </summary>
		public void ionl( IDiagnoseProvider dp )
		{
			try
			{
				crj = 0x20000 + device.iocaa * cri;

			    byte[] buffer = device.iocaw( dp, crj + crk.FirstVisibleAddress, crk.VisibleByteCount );
				if ( buffer != null )
					crk.SetData( buffer, crk.FirstVisibleAddress, cri );
				else
					crk.SetData( buffer );

				requests = ioov( dp );
				requestId = dp.SetRequests( requests, 250 );
			}
			catch ( Exception )
			{
			}
		}

		/// <summary>
		/// Info tab: the link request plus any the current link info control adds; hex tab: one
		/// Link2 request covering the visible window; any other tab yields an empty array, never
		/// null.
		/// </summary>
		protected virtual DiagnoseRequest[] ioov( IDiagnoseProvider dp )
		{
			DiagnoseRequest[] req = null;
			if ( iomp.SelectedTab == iomq )
			{
				List<DiagnoseRequest> reqs = new List<DiagnoseRequest>();
				reqs.Add( device.iocbd( iocws.Link ) );
				if ( linkInfoControl != null )
					linkInfoControl.iotd( device, reqs );
				req = reqs.ToArray();
			}
			else if ( iomp.SelectedTab == iomt )
			{
				req = new DiagnoseRequest[1];
				req[0] = device.iocbd( iocws.Link2 );
				req[0].Offset = crj + crk.FirstVisibleAddress;
				req[0].Size = crk.VisibleByteCount;
			}
			
			if ( req == null )
				req = new DiagnoseRequest[0];
			return req;
		}

		public void iomac( string name, int handle, object[] results )
		{
			// Results from an older registration are dropped, because each SetRequests returns a
			// new handle.
			if ( handle != requestId )
				return;

			if ( iomp.SelectedTab == iomq )
			{
				if ( results != null && results.Length != 0 && results[ 0 ] != null )
				{
					uint linkRate = 0;
					uint errorCount = 0;
					uint okCount = 0;
					bool imageGenEnabled = false;
					uint droppedImages = 0;
					uint dmaBufferSize = 0;

					if ( results[ 0 ] is CFobDLinkDiagnose )
					{
						CFobDLinkDiagnose info = results[ 0 ] as CFobDLinkDiagnose;
						linkRate = info.linkRateRegister;
						// Low 16 bits count errors and high 16 bits good messages: 0x00050002
						// gives 5 good and 2 errors.
						errorCount = info.msgCountRegister & 0xFFFF;
						okCount = ( info.msgCountRegister & 0xFFFF0000 ) >> 16;
						// Bit 15 enables image generation and bits 16 to 19 hold the dropped
						// count.
						imageGenEnabled = ( info.imageGenRegister & 0x8000 ) != 0;
						droppedImages = ( info.imageGenRegister & 0xF0000 ) >> 16;
						dmaBufferSize = info.dmaRxBufferSize;
					}
					else
					{
						// On this path dmaBufferSize stays 0.
						var info = results[ 0 ] as MCFGFO_LINK_DIAG_RESP;
						if (info != null)
						{
							linkRate = info.LinkCtrl.LinkRate.DWord;
							errorCount = info.LinkCtrl.MsgCount.Errors;
							okCount = info.LinkCtrl.MsgCount.Ok;
							imageGenEnabled = info.LinkCtrl.ImageGen.Enable;
							droppedImages = info.LinkCtrl.ImageGen.DroppedImg;
						}
					}

                    // Bit 7 is link OK, bits 12 to 15 the detected rate, bits 8 to 11 the selected
                    // rate, and bits 16 to 31 the telegram time: 0x00FA3180 gives OK, "32 Mbit",
                    // "3.3 Mbit" and 250 μs.
                    bool linkOk = (linkRate & 0x80) != 0;
                    uint ratedet = (linkRate & 0xF000) >> 12;
                    uint ratesel = (linkRate & 0xF00) >> 8;
                    uint timeparam = (linkRate & 0xFFFF0000) >> 16;

                    TBHelper.Update(tbCommStatus, linkOk ? "OK" : global::iomf.ioma("error"));
					TBHelper.UpdateBackColor(tbCommStatus, linkOk ? Color.LimeGreen : Color.Red);
					TBHelper.Update(tbRateDet, crh[Math.Min(crh.Length-1, ratedet)]);
					TBHelper.Update(tbRateSel, crh[Math.Min(crh.Length - 1, ratesel)]);
					TBHelper.Update(tbTelTime, linkOk ? timeparam.ToString() + " μs" : "?");
					TBHelper.Update(tbTelCounter, okCount);
					TBHelper.Update(tbErrorCounter, errorCount);

					// The detail fields come only from CFobDLinkDiagnose; the dropped count is
					// shown for both result types.
					if ( imageGenEnabled )
					{
						CFobDLinkDiagnose linkdata = results[0] as CFobDLinkDiagnose;
						if (linkdata != null)
						{
							TBHelper.Update(tbTelAvAct, linkdata.blocksProcessedFromLink[0]);
							TBHelper.Update(tbTelAvMin, linkdata.blocksProcessedFromLink[1]);
							TBHelper.Update(tbTelAvMax, linkdata.blocksProcessedFromLink[2]);
							TBHelper.Update(tbDmaBuf, linkdata.blocksInDMABuffer);
							TBHelper.Update(tbCopied, linkdata.counterCopy);
							TBHelper.Update(tbEmptyDmaBuf, linkdata.counterZeroNoDataInDMABuffer);
							// 0xFFFF means no measurement and is shown as "?".
							TBHelper.Update(tbMsgAct, linkdata.messageTime[0] == 0xFFFF ? "?" : linkdata.messageTime[0].ToString() + " μs");
							TBHelper.Update(tbMsgMin, linkdata.messageTime[1] == 0xFFFF ? "?" : linkdata.messageTime[1].ToString() + " μs");
							TBHelper.Update(tbMsgMax, linkdata.messageTime[2] == 0xFFFF ? "?" : linkdata.messageTime[2].ToString() + " μs");
                            // The raw value is divided by 10 before it is shown in μs.
                            TBHelper.Update(tbImageSampleRate, (linkdata.imageSampleRate / 10).ToString() + " μs");
							TBHelper.Update(tbImageSize, linkdata.imageSize);
							TBHelper.Update(tbDmaBufElSize, linkdata.dmaRxBufferElementSize);
						}
						TBHelper.Update(tbDroppedImages, droppedImages);
					}
					else
					{
						TBHelper.Update(tbTelAvAct, "?");
						TBHelper.Update(tbTelAvMin, "?");
						TBHelper.Update(tbTelAvMax, "?");
						TBHelper.Update(tbDmaBuf, "?");
						TBHelper.Update(tbCopied, "?");
						TBHelper.Update(tbEmptyDmaBuf, "?");
						TBHelper.Update(tbMsgAct, "?");
						TBHelper.Update(tbMsgMin, "?");
						TBHelper.Update(tbMsgMax, "?");
						TBHelper.Update(tbImageSampleRate, "?");
						TBHelper.Update(tbImageSize, "?");
						TBHelper.Update(tbDroppedImages, "?");
						TBHelper.Update(tbDmaBufElSize, "?");
					}

					TBHelper.UpdateBytes(tbDmaBufSize, dmaBufferSize);

					// When the shown control changes, the requests are rebuilt so the new control
					// can add its own, and these results are not passed on; otherwise the control
					// gets them.
					if ( UpdateLinkInfoControl(linkRate) )
						RefreshRequests();
					else if( linkInfoControl != null )
						linkInfoControl.iote( linkOk, results );
				}
			}
			else if ( iomp.SelectedTab == iomt )
			{
				// The hex data fills the viewer from offset 0 of its current window.
				byte[] data = results[ 0 ] as byte[];
				if ( data != null && iomt.Visible )
				{
					crk.UpdateData( data, 0, data.Length, 0 );
				}
			}
		}

		protected void ioma( Crownwood.DotNetMagic.Controls.TabControl tc, Crownwood.DotNetMagic.Controls.TabPage tp_old, Crownwood.DotNetMagic.Controls.TabPage tp_new )
		{
			if ( tp_new != iomt )
			{
				if(crk != null)
					crk.iomac();
			}
			
			// Only a real switch between two pages re-registers requests.
			if ( tp_old == null || tp_new == null )
				return;
			
			RefreshRequests();
		}

		/// <summary>
		/// Rebuilds and registers the requests for the selected tab; nothing happens when no
		/// provider is available.
		/// </summary>
		void RefreshRequests()
		{
			iomjp jp = iomjp.ape;
			if ( jp == null ) return;
			IDiagnoseProvider dp = jp.iomhb( false );
			if ( dp != null )
			{
				try
				{
					requests = ioov( dp );
					requestId = dp.SetRequests( requests, 250 );
				}
				catch ( Exception )
				{
				}
			}
		}

		/// <summary>
		/// Centres the viewer on the hex page, starts it with a zeroed cri-byte buffer and wires
		/// scrolling and editing.
		/// </summary>
		void CreateHexEditor()
		{
			crk = new HexViewer();
			crk.Height = Math.Min( crk.Height, iomt.Height - 20 );
			crk.Location = new Point( ( iomt.Width - crk.Width ) / 2, 10 );
			crk.Anchor = AnchorStyles.Bottom | AnchorStyles.Top;
			crk.SetData( new byte[ cri ] );
			crk.ViewChanged += OnHexRefresh;
			crk.WriteData += OnHexWrite;
			iomt.Controls.Add( crk );
			
		}

		void OnPageGotFocus( object sender, EventArgs e )
		{
			if ( iomt.Selected && crk != null )
				crk.Focus();
		}

		/// <summary>
		/// Runs when the hex view scrolls or resizes: it reads the new window at once so the
		/// display keeps up with the view.
		/// </summary>
		void OnHexRefresh( object sender, EventArgs e )
		{
			iomjp jp = iomjp.ape;
			if ( jp == null ) return;
			IDiagnoseProvider dp = jp.ioma.CreateDiagnoseProvider();
			if ( dp != null && device != null )
			{
				byte[] buffer;
				if ( iomp.SelectedTab == iomt && requests != null && requests[0] != null )
				{
					// Set to -1 before clearing, so results from the old window arriving in the
					// meantime are ignored by iomac.
					requestId = -1;
					dp.ClearRequests();

					buffer = dp.ReadMemory( requests[ 0 ].Id, crj + crk.FirstVisibleAddress, crk.VisibleByteCount );
				    if ( buffer != null )
					    crk.ReplaceData( buffer, 0, buffer.Length, 0, crk.FirstVisibleAddress );

					// Moves the standing request to the new window and registers it again.
					requests[0].Offset = crj + crk.FirstVisibleAddress;
					requests[0].Size = crk.VisibleByteCount;
					requestId = dp.SetRequests( requests, 250 );
				}
				else
				{
					// No standing hex request, so this is a one-off read.
					buffer = device.iocaw( dp, crj + crk.FirstVisibleAddress, crk.VisibleByteCount );
					if ( buffer != null )
						crk.ReplaceData( buffer, 0, buffer.Length, 0, crk.FirstVisibleAddress );
				}
			}
		}

		/// <summary>
		/// Viewer offsets are relative to the window, so crj is added; empty data is ignored.
		/// </summary>
		void OnHexWrite( int offset, byte[] data )
		{
			IDiagnoseProvider idp = iomjp.ape.iomhb( false );
			if ( idp != null && data != null && data.Length != 0 )
				device.iocax( idp, crj + offset, data );
		}

		private void OnResetClick( object sender, EventArgs e )
		{
			// Reset needs a provider that also implements IDiagnoseProvider2; otherwise the click
			// does nothing.
			IDiagnoseProvider2 dp = iomjp.ape.iomhb( false ) as IDiagnoseProvider2;
			if ( dp == null )
				return;

			device.iocbe( dp );
		}

		/// <summary>
		/// Picks the link info control from bits 12 to 15, falling back to bits 8 to 11 when they
		/// read 4: 0x4B00 gives 4, then 11, so the flex control. 2 selects iomaih, 3 none, 11
		/// iomaie, and any other value iomaig with ioma true only for 1. Returns true only when the
		/// shown control changes.
		/// </summary>
		bool UpdateLinkInfoControl(uint linkRate)
		{
			uint rate = (linkRate & 0xF000) >> 12;
			uint detected = (linkRate & 0x0F00) >> 8;
			if ( rate == 4 ) rate = detected;

			iomail control = linkInfoControl;

			switch ( rate )
			{
				case 2:
					if ( linkInfo3Mbit == null )
						linkInfo3Mbit = new iomaih();
					control = linkInfo3Mbit;
					break;
				case 3:
					control = null;
					break;
				case 11:
					if ( linkInfoFlex == null )
						linkInfoFlex = new iomaie();
					control = linkInfoFlex;
					break;
				default:
					if ( linkInfoDefault == null )
						linkInfoDefault = new iomaig();
					linkInfoDefault.ioma = rate == 1;
					control = linkInfoDefault;
					break;
			}

			if ( linkInfoControl == control ) return false;

			// Clear only detaches the old control; the cached instances stay alive for reuse.
			pnlLinkInfo.Controls.Clear();
			if ( control != null ) pnlLinkInfo.Controls.Add( control as Control );

			linkInfoControl = control;
			
			return true;
		}


		private void OnMirrorModeChanged(object sender, EventArgs e)
		{
			// The combo index is cast straight to FlexMirrorMode, so item order must match the
			// enum order.
			FlexMirrorMode newmode = ( FlexMirrorMode ) cbMirrorMode.SelectedIndex;
			// The device is written and iomci called only on a real change, which is what lets
			// iomax set the index without side effects.
			if ( newmode != device.MirrorMode )
			{
				device.MirrorMode = newmode;
				iomjp.ape.iomci( device as iocwu, false );
			}
			ckAllowStartWithoutMaster.Enabled = newmode == FlexMirrorMode.Slave;
		}

		/// <summary>
		/// Row 0 is read-only because UpdateSimulation computes it.
		/// </summary>
		void InitSlots()
		{
			slots = new SlotSize[ 16 ];
			for ( int i = 0; i < slots.Length; ++i )
			{
				slots[i] = new SlotSize( i );
			}

			grid.RowCount = slots.Length;
			grid.Rows[ 0 ].Cells[ 1 ].ReadOnly = true;
			grid.BackgroundColor = Color.Gray;
			grid.ClearSelection();

			UpdateSlotGrid();
		}

		/// <summary>
		/// Saves and restores updating rather than clearing it, so a call inside OnUpdateSimParams
		/// keeps its caller's suppression; without it SetValues would fire OnGridCellValueChanged
		/// and rerun the simulation.
		/// </summary>
		void UpdateSlotGrid()
		{
			bool e = updating;
			updating = true;
			// control frame
			int size = slots[0].Size;
			DataGridViewRow dr = grid.Rows[0];
			dr.SetValues( slots[ 0 ].Address, size );
		    // Row 0 is red when the frame size is 0, orange when bandwidth is low, and green
		    // otherwise.
		    dr.DefaultCellStyle.BackColor = size == 0 ? Color.Red : (lowBandwidth ? Color.Orange : Color.LimeGreen);
			
			// master/regular slave slots
			for ( int i = 1; i < slots.Length; ++i )
			{
				SlotSize s = slots[ i ];
				dr = grid.Rows[ i ];
				if ( s.Size > 0 )
				{
					dr.SetValues( s.Address, s.Size );
					dr.DefaultCellStyle.BackColor = Color.LimeGreen;
				}
				else
				{
					dr.SetValues( s.Address, "" );
					dr.DefaultCellStyle.BackColor = Color.Gray;
				}
				dr.HeaderCell.Value = s.Address.ToString();
			}

			updating = e;
		}

		/// <summary>
		/// Commits each keystroke-level change, so CellValueChanged fires during editing instead of
		/// only when the cell is left.
		/// </summary>
		void OnGridDirtyStateChanged( object sender, EventArgs e )
		{
			if ( grid.IsCurrentCellDirty )
				grid.CommitEdit( DataGridViewDataErrorContexts.Commit );
		}

		void OnGridCellValueChanged( object sender, DataGridViewCellEventArgs e )
		{
			if ( updating ) return;
			// Only the size column of existing rows is handled.
			if ( e.ColumnIndex != 1 || slots == null || e.RowIndex >= slots.Length || e.RowIndex < 0 ) return;

			DataGridViewCell dgvc = grid.Rows[ e.RowIndex ].Cells[ e.ColumnIndex ];
			string s = dgvc.Value as string;
			if ( string.IsNullOrEmpty( s ) )
			{
				slots[ e.RowIndex ].Size = 0;
			}
			else
			{
				int size = 0;
				// Text that does not parse leaves 0, so "abc" marks the slot unused.
				int.TryParse( s, out size );
				slots[ e.RowIndex ].Size = size;
			}

			UpdateSimulation();

			// Keeps the open editor in step with the row colour that UpdateSimulation just set.
			grid.EditingControl.BackColor = dgvc.OwningRow.DefaultCellStyle.BackColor;
			grid.EditingControl.Parent.BackColor = dgvc.OwningRow.DefaultCellStyle.BackColor;
		}

		private void OnSimParamChanged(object sender, EventArgs e)
	    {
            if (updating)
	            return;
            // If the box was unchecked, checking it fires this handler once more, re-entrantly,
            // before the current call continues.
            if (sender == spReserveBW)
                ckReserveBW.Checked = true;
			iomay();

			UpdateSimulation();
		}

		/// <summary>
		/// Euclid's algorithm, reducing a and b in turn: Gcd(40, 100) makes b = 20, then a = 0, and
		/// returns 20; Gcd(0, b) returns b.
		/// </summary>
		private int Gcd( int a, int b )
		{
			while ( true )
			{
				if ( a == 0 )
					return b;

				b %= a;
				if ( b == 0 )
					return a;

				a %= b;
			}
		}

		/// <summary>
		/// Fills slots 1 to 15 from the device's first 15 iocac entries; entry i goes to slot i +
		/// 1.
		/// </summary>
		private void OnUpdateSimParams( object sender, EventArgs e )
		{
			updating = true;
			int timebase = 0;
			// When iocab is 2, the bound device field itself is replaced by the iocay result.
			if ( device.iocab == (iocahb)2 )
				device = device.iocay();

			for ( int i = 0; i < slots.Length - 1; ++i )
			{
				iocvj mciSlot = i < ( ( iocare ) device ).iocac.Count ? ( ( iocare ) device ).iocac[ i ] as iocvj : null;
                // Entries that are not iocvj, or whose iodg is false, leave the slot unused.
                if (mciSlot == null || !mciSlot.iodg)
				{
					slots[ i + 1 ].Size = 0;
					continue;
				}

				slots[ i + 1 ].Size = CalcSlotSize( ( mciSlot as iocals ).ioca );
				if ( mciSlot.iodl != 0 )
				{
					if ( timebase == 0 )
					{
						timebase = mciSlot.iodl;
					}
					else
					{
						// The timebase is the gcd of all non-zero iodl values: 2000 and 5000 give
						// 1000, and the spinner shows 100.
						timebase = Gcd( timebase, mciSlot.iodl );
					}
				}
			}

			UpdateSlotGrid();

			if ( timebase != 0 )
			{
				// The spinner's handler is muted by updating, so the simulation runs once, at the
				// end.
				NumericUpDownHelper.SetIntValue( spSimTimebase, timebase / 10 );
			}

			updating = false;
			UpdateSimulation();
		}

		/// <summary>
		/// A disabled entry counts 0 and a group adds up its members recursively. Otherwise each
		/// link sums iofu over its active iocag entries that are not iocvk, and adds 4 per started
		/// group of 32 such iocah entries. Links with iocc 1 are totalled apart from the rest, and
		/// the larger total is returned.
		/// </summary>
		int CalcSlotSize( iocalv a )
		{
			if ( !a.Enabled ) return 0;
			iocahf group = a as iocahf;
			if ( group != null )
			{
				int sum = 0;
				foreach ( iocalv iocal in group.iodr )
				{
					sum += CalcSlotSize( iocal );
				}
				return sum;
			}

			int directionSum = 0;

			int otherSum = 0;

			foreach ( iocals ocal in a.Links )
			{

				int linkSize = 0;
				foreach ( iocbao ids in ocal.iocag )
				{
					if ( ids is iocvk || !ids.Active ) continue;

					linkSize += ids.iofu;
				}

				int signalCount = 0;
				foreach ( iocbao ids in ocal.iocah )
				{
					if ( ids is iocvk || !ids.Active ) continue;

					signalCount++;
				}

				// Example: 33 active entries give (33 + 31) / 32 * 4 = 8.
				linkSize += ( signalCount + 31 ) / 32 * 4;

				if ( ocal.iocc == (iocahb)1 )
					directionSum += linkSize;
				else
					otherSum += linkSize;
			}
			return Math.Max( directionSum, otherSum );
		}

		void UpdateSimulation()
		{
			// Reverses the division by 10 done in OnUpdateSimParams.
			int timebase = NumericUpDownHelper.GetIntValue( spSimTimebase ) * 10;
			List<iocals> hub = new List<iocals>();
			for ( int i = 1; i < slots.Length; ++i )
			{
				SlotSize s = slots[ i ];
				if ( s.Size > 0 )
				{
					iocwy dia = new iocwy( s.Address );
					dia.iodk = s.Size;
					dia.iodl = timebase;
					hub.Add( dia as iocals );
				}
			}

			// iocad is held at 0 during validation and restored in finally, even when validation
			// throws.
			int oldValue = ioma( device, 0 );
			try
			{
				FobFlexSettings flexSettingsForMaster = null;
                ErrorCollector errors = new ErrorCollector();
				iocl validator = new iocl( errors );
				FobFlexSettings flex = device.iocba().Flex;
				// The capacity is taken from the device's current flex settings, and the
				// requirement from the simulated master settings.
				double maxMbit = flex.Devices[ 0 ].SlotSize * ( 1e7 / flex.FrameTime ) / 1024;
				if ( iocwu.iocg( device, validator, ref flexSettingsForMaster, hub ) )
				{
					int ss = flexSettingsForMaster.Devices[ 0 ].SlotSize;
					double frameRate = 1e7 / flexSettingsForMaster.FrameTime;
					double requiredMbit = ss * frameRate / 1024;
					// Capped at 100: a requirement of 2 against a capacity of 8 gives 25 used and
					// 75 free, and lowBandwidth is set because 2 is under 3.
					float percent = Math.Min( 100f, ( float ) ( requiredMbit * 100 / maxMbit ) );
					float free = 100f - percent;

					lowBandwidth = requiredMbit < 3;
					TBHelper.Update( tbSimBW, global::iomf.ioma( "FlexFrameUsage", free.ToString( "f1" ), percent.ToString( "f1" ), requiredMbit.ToString( "f1" ) ) );
				    TBHelper.UpdateBackColor(tbSimBW, lowBandwidth ? Color.Orange : Color.LimeGreen);

				    // The master slot size times the whole frames per timebase, using integer
				    // division: a timebase of 10000 and a FrameTime of 2500 give 4 frames, so a
				    // slot size of 100 gives 400.
				    slots[ 0 ].Size = flexSettingsForMaster.Devices[ 0 ].SlotSize * ( timebase / flexSettingsForMaster.FrameTime );
				}
				else
				{
					TBHelper.Update( tbSimBW, errors.Text );
				    TBHelper.UpdateBackColor(tbSimBW, Color.Red);
				    slots[ 0 ].Size = 0;
				}
			}
			catch ( Exception e )
			{
				TBHelper.Update( tbSimBW, e.Message );
				TBHelper.UpdateBackColor( tbSimBW, Color.Red );
				slots[ 0 ].Size = 0;
			}
			finally
			{
				ioma( device, oldValue );
				UpdateSlotGrid();
			}
		}


		/// <summary>
		/// Keeps only Error messages, one per line, indented by level spaces when the level is
		/// above 1; Text is shown in tbSimBW when validation fails.
		/// </summary>
		private class ErrorCollector : IValidateCallback
		{
			protected StringBuilder messages;

			public ErrorCollector()
			{
				messages = new StringBuilder();
			}

			public void Report( ValidationMessage[] msgs )
			{
				foreach ( ValidationMessage msg in msgs )
				{
					if ( msg.type == qualeliaMessageType.Error )
					{
						if( msg.level > 1 )
							messages.Append(new string(' ', msg.level)); //higher indentation
						messages.AppendLine( msg.message );
					}
				}
			}

			public string Text { get { return messages.ToString(); } }
		}
		/// <summary>
		/// Sets iocad and returns its previous value, so the caller can restore it.
		/// </summary>
		protected int ioma( iocwt dmc, int b )
		{
			int oldvalue = dmc.iocad;
			dmc.iocad = b;
			return oldvalue;
		}
	}
}
