/*
 * Supplies a grid ellipsis-button editor that opens the server browser for the focused station row
 * and writes the chosen name, port and address back into it. The dialog is created on first use,
 * reused afterwards, and disposed in DisposeEditors. ButtonPressed starts the same flow without a
 * click.
 */
using System;

using DevExpress.XtraEditors.Repository;
using System.Windows.Forms;

using qualelia.IoConfiguration;
using qualelia.Client.IoManager.MultiStation;

namespace qualelia.Client.IoManager.MultiStation
{
	class StationGridButtonEditor
	{
		protected DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit m_item;
		protected MultiStationServerBrowserForm comport;
		protected DevExpress.XtraGrid.GridControl grid;
		protected iomxw dialog;

		public DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit MultiStationEditor
		{
			get { return m_item; }
		}

		public StationGridButtonEditor
			(DevExpress.XtraGrid.GridControl grid, iomxw dialog)
		{
			this.grid = grid;
			this.dialog = dialog;
			this.m_item = new RepositoryItemButtonEdit();
			this.m_item.Name = "MultiStationServerBrowserEditor";
			this.m_item.Buttons.Clear();
			this.m_item.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis));
			m_item.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(OnButtonPressed);
		}

		public void DisposeEditors()
		{
			this.m_item.Dispose();
			if (this.comport != null)
				this.comport.Dispose();
		}

		public void ButtonPressed()
		{
			// The active in-place editor is passed as the sender. If there is none, the address is
			// written straight to the station.
			OnButtonPressed(this.grid.MainView.ActiveEditor,
				new DevExpress.XtraEditors.Controls.ButtonPressedEventArgs(this.m_item.Buttons[0]));
		}

		protected virtual void OnButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			DevExpress.XtraEditors.ButtonEdit item = sender as DevExpress.XtraEditors.ButtonEdit;
			DevExpress.XtraGrid.Views.Grid.GridView view = this.grid.MainView as DevExpress.XtraGrid.Views.Grid.GridView;
			Form dlg = this.grid.FindForm();

			// Any exception, including a missing row, is swallowed and leaves the row
			// unchanged.
			try
			{
				StationInfo station = view.GetRow(view.FocusedRowHandle) as StationInfo;
				if (this.comport == null)
					this.comport = new MultiStationServerBrowserForm();
				comport.STAddress = station.Address;
				comport.PortNr = station.PortNr;
				comport.StationName = station.Name;
				// Synced stations limit the dialog to the plain port and to name-based addresses.
				comport.bLimitPortNr = station.Synced;
				comport.MasterMode = dialog.MasterMode;

				if (comport.ShowDialog(dlg) == DialogResult.OK)
				{
					station.Name = comport.StationName;
					station.PortNr = comport.PortNr;
					// A station is active only when the chosen address is non-empty.
					station.Active = !string.IsNullOrEmpty(comport.STAddress);
					if (item != null)
					{
						// The address goes through the editor's value so that CloseEditor commits
						// it to the row.
						item.EditValue = comport.STAddress;
						item.SelectAll();
					}
					else
						station.Address = comport.STAddress;
					view.CloseEditor();
					// After the commit, a synced station pointed at a server that IsSecondSlave
					// flags causes the master to be reset.
					if (station.Synced && comport.IsSecondSlave())
						dialog.ResetMaster();
				}
			}
			catch (Exception)
			{
			}

		}
	}
}
