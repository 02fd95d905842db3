/*
 * Shows two grids of slave entries, one per master, and a colour-coded status box, all driven from
 * a diagnostic state byte array. The public ioma(states, isOnline, memory) decodes per-slave bits
 * into the two ioman views and the status bytes into tbStatus, or hands a memory image to the
 * one-argument overload. A 500 ms timer runs only while the control is visible and refreshes each
 * view. Clicks in a view come back through OnSlaveEvent, are mapped to a master index and slave
 * number, and are sent to SlaveSelected handlers together with the last memory image passed in.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using qualelia.Utility;

namespace IOManagement
{
	public partial class iomalc : UserControl
	{
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.GroupBox gbSlaves0;
		private System.Windows.Forms.GroupBox gbSlaves1;
		private System.Windows.Forms.GroupBox[] gbSlaves;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbStatus;
		private ioman[] hwmacs;
		private System.Windows.Forms.Timer refreshTimer;

		public iocsd iomj;

        private byte[] dp_memory;
        private jn slaveSelectedHandler;

		public iomalc()
		{
			InitializeComponent();
			// Cell size is 24x24 at the 6x13 design font; with AutoScaleDimensions of 12x26 both
			// ratios are 2, so each cell becomes 48x48.
			int width = 24;
			int height = 24;
			SizeF baseSize = new SizeF(6, 13);
			if (AutoScaleDimensions != baseSize)
			{
				width = (int)Math.Ceiling(width * (AutoScaleDimensions.Width / baseSize.Width));
				height = (int)Math.Ceiling(height * (AutoScaleDimensions.Height / baseSize.Height));
			}
			gbSlaves = new GroupBox[] { gbSlaves0, gbSlaves1 };

			// One ioman view per group box, index 0 for the first master and index 1 for the
			// second; OnSlaveEvent relies on this order.
			hwmacs = new ioman[gbSlaves.Length];
			int nb;
			for (nb = 0; nb < hwmacs.Length; nb++)
			{
				hwmacs[nb] = new ioman(width, height, 0);
				hwmacs[nb].Dock = DockStyle.Fill;
				gbSlaves[nb].Controls.Add(hwmacs[nb]);
				hwmacs[nb].ioma += new iomal(OnSlaveEvent);
			}
			// Initial paint: an all-zero 64-byte state array with isOnline false marks every slave
			// as 3 and shows the "NotConnected" text on dark gray.
			ioma(null, false, null);
			refreshTimer = new Timer();
			refreshTimer.Tick += new EventHandler(OnTimerTick);
			refreshTimer.Interval = 500;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				refreshTimer.Dispose();
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#region Komponenten-Designer_generierter_Code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomalc));
			this.gbSlaves0 = new System.Windows.Forms.GroupBox();
			this.gbSlaves1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tbStatus = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// gbSlaves0
			// 
			resources.ApplyResources(this.gbSlaves0, "gbSlaves0");
			this.gbSlaves0.Name = "gbSlaves0";
			this.gbSlaves0.TabStop = false;
			// 
			// gbSlaves1
			// 
			resources.ApplyResources(this.gbSlaves1, "gbSlaves1");
			this.gbSlaves1.Name = "gbSlaves1";
			this.gbSlaves1.TabStop = false;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// tbStatus
			// 
			resources.ApplyResources(this.tbStatus, "tbStatus");
			this.tbStatus.Name = "tbStatus";
			this.tbStatus.ReadOnly = true;
			// 
			// DPSnifferDiagnoseControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tbStatus);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.gbSlaves1);
			this.Controls.Add(this.gbSlaves0);
			this.Name = "DPSnifferDiagnoseControl";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		/// <summary>
		/// Updates the view with new diagnostic data.
		/// </summary>
		public void ioma(byte[] states, bool isOnline, byte[] memory) {
			if (states == null) {
				states = new Byte[64];
			}
			// Kept so that a later slave selection hands the same memory image to SlaveSelected; a
			// call with null memory clears it.
			this.dp_memory = memory;

            if (memory != null)
            {
				ioma(memory);
				return;
            }

            int i;
			for (i = 0; i < 2; i++)
			{
				ioman u = hwmacs[i];
				// Bit 127 of each master's 128-bit block is the master's active flag: for master 0
				// that is bit 383 (byte 47, bit 7), for master 1 bit 511 (byte 63, bit 7), which
				// the default 64-byte array still covers.
				int bitOffset = 256 + i * 128 + 127;
				bool active = false;
				// if offset lies inside data array
				if (bitOffset / 8 < states.Length)
				{
					// test bit offset = active bit
					active = (states[bitOffset / 8] & (1 << bitOffset % 8)) != 0;
				}
				active &= isOnline; // setting online state Active to false when there is no data
				// Only the first 127 entries map to slave bits; any entries beyond that are set
				// with iomb false.
				for (int j = 0; j < u.ioma.Length; j++)
				{
					ioman.q q = u.ioma[j];
					if (j < 127)
					{
						q.ioma = j.ToString();
						q.iomc = false;
						q.ioma = false;
						q.iomb = null;
						q.iomd = false;
						// Per-slave bit, for example master 1, slave 5: 256 + 128 + 5 = 389, which
						// is byte 48, bit 5.
						bitOffset = 256 + i * 128 + j;
						bool online = false;
						if (bitOffset / 8 < states.Length)
						{
							online = (states[bitOffset / 8] & (1 << bitOffset % 8)) != 0;
						}
						// When the master is inactive or the view is offline, every slave shows 3
						// whatever its own bit says; otherwise 2 if its bit is set and 0 if it is
						// not.
						if (active)
						{
							hwmacs[i].ioma[j].ioma = (online ? 2 : 0);
						}
						else
						{
							hwmacs[i].ioma[j].ioma = 3; // offline
						}
						q.iomb = true;
					}
					else
					{
						q.iomb = false;
					}
				}
			}
			// Byte 1 selects which byte is passed on as the master state (1 selects byte 8, 2
			// selects byte 7, anything else byte 4), and byte 2 is the connection state. states
			// must therefore hold at least 9 bytes.
			int state = states[1];
			int statusIndex = -1;
			int act = 2;
			switch (state)
			{
				case 1:
					statusIndex = 8;
					break;
				case 2:
					statusIndex = 7;
					break;
				default:
					statusIndex = 4;
					break;
			}
			byte con = states[act];
			Color offlineColor = Color.DarkGray;
			if (isOnline)
			{
				if (statusIndex >= 0)
				{
					UpdateStatus(con, states[statusIndex], true);
				}
				else
				{
					UpdateStatus(con, 0, false);
				}
			}
			else
			{
				TBHelper.Update(tbStatus, global::iomf.ioma("NotConnected"));
				TBHelper.UpdateBackColor(tbStatus, offlineColor);
			}
		}

		/// <summary>
		/// Updates the controls to display new status data.
		/// </summary>
		/// <param name="connectionState">the connection status </param>
		/// <param name="masterState">the master device status </param>
		/// <param name="active">connection active state</param>
		private void UpdateStatus(byte connectionState, byte masterState, bool active) {
			Color Status;
			// Connection states 17 and 25 show lime and 50 and 53 orange; every other value shows
			// red.
			if (connectionState == 17 || connectionState == 25)
			{
				Status = Color.Lime;
			}
			else if (connectionState == 50 || connectionState == 53)
			{
				Status = Color.Orange;
			}
			else
			{
				Status = Color.Red;
			}
			string text;
			// The text comes from the key "DPMS_State" plus the number. A value with no entry,
			// such as 99, falls back to "DPMS_State_Unknown" formatted with "99".
			if (!global::iomf.ioma("DPMS_State" + connectionState, out text))
				text = global::iomf.ioma("DPMS_State_Unknown", connectionState.ToString());

			TBHelper.Update(tbStatus, text);
			TBHelper.UpdateBackColor(tbStatus, Status);

		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			refreshTimer.Enabled = Visible;
		}

		private void OnTimerTick(object sender, EventArgs e)
		{
			// The timer is paused while the views refresh so ticks cannot overlap, and it restarts
			// only if the control is still visible.
			refreshTimer.Enabled = false;
			for (int i = 0; i < hwmacs.Length; i++)
			{
				hwmacs[i].iomf();
			}

			refreshTimer.Enabled = Visible;
		}

		/// <summary>
		/// Turns one slave state byte into display text. 0x43 gives the text for state 3 plus a
		/// collision line; 0x12 gives state 2 plus the "own" line; a low nibble of 0 returns null;
		/// 6 to 15 show as plain numbers.
		/// </summary>
		public static string ioma(byte state)
		{
			string text;
			byte status = (byte)(state & 0x0F); // Status is determined in 4 lower bits
			if (status == 0)
			{
				return null;
			}

			if (status >= 1 & status < 6)
			{
				text = global::iomf.ioma("DpmsSlaveState" + status);
			}
			else
			{
				text = status.ToString();
			}

			// Bit 6 takes priority, so when bits 6 and 4 are both set only the collision line is
			// added.
			if ((state & (1 << 6)) != 0) // collision bit set
			{ // MM collision Communication is processed, but DD is not responsive. 
				text += "\r\n" + global::iomf.ioma("DpmsSlaveCollision");
			}
			else if ((state & (1 << 4)) != 0) // own bit set
			{ // Devices are not all on the same token ring
				text += "\r\n" + global::iomf.ioma("DpmsSlaveOwn");
			}

			return text;
		}

		private void OnSlaveEvent(ioman view, ioman.q slave)
		{
			// Any view other than the first is reported as master 1.
			RaiseSlaveSelected(view == hwmacs[0] ? 0 : 1, slave);
		}

		private void RaiseSlaveSelected(int master, ioman.q slave)
		{
            int slaveNumber;
            // The entry's text must parse as an integer; otherwise the selection is dropped
            // silently.
            if (!int.TryParse(slave.ioma, out slaveNumber))
                return;
            RaiseSlaveSelected(master, slaveNumber);
		}

		private void RaiseSlaveSelected(int master, int slaveNumber)
        {
            if (slaveSelectedHandler != null)
            {
				slaveSelectedHandler(new iomakr(master, slaveNumber, null), dp_memory);
            }
        }

        /// <summary>
        /// Event that is raised for a slave entry of one of the slave views.
        /// </summary>
        /// <remarks>
        /// Uses the explicit add and remove with private backing delegate
        /// to be able to use Interlocked.Exchange to make thread-safe event handling.
        /// </remarks>
        internal event jn SlaveSelected
		{
			add
			{
				jn originalHandler;
				jn clientHandler = slaveSelectedHandler;
				// Compare-and-swap loop: if another thread replaced the delegate between the read
				// and the exchange, CompareExchange returns that newer value and the combine is
				// retried against it.
				do
				{
					originalHandler = clientHandler;
					jn newHandler = (jn)Delegate.Combine(originalHandler, value);
					clientHandler = System.Threading.Interlocked.CompareExchange(ref slaveSelectedHandler,
						newHandler, originalHandler);
				} while (clientHandler != originalHandler);
			}
			remove
			{
				jn originalHandler;
				jn clientHandler = slaveSelectedHandler;
				do
				{
					originalHandler = clientHandler;
					jn newHandler = (jn)Delegate.Remove(originalHandler, value);
					clientHandler = System.Threading.Interlocked.CompareExchange(ref slaveSelectedHandler,
						newHandler, originalHandler);
				} while (clientHandler != originalHandler);
			}
		}

		#region "Data types"
		/// <summary>
		/// Handler signature for SlaveSelected: the selected master and slave address and the
		/// memory image last passed to ioma, which may be null.
		/// </summary>
		internal delegate void jn(iomakr address, byte[] memory);
        #endregion "Data types"
    }
}
