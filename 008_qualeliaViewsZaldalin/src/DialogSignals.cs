/*
 * Edits the speed channel and a diameter value for each marker of the FFT view whose guid is in
 * settings.guid. The constructor puts a ChannelTreeCombobox where tbSpeed was and gives the
 * diameter column a dynamic-value editor. gridControl_VisibleChanged rebuilds the grid rows from
 * that view's markers. LoadProperties rebuilds the rows and then copies saved diameters onto them
 * by id. SaveProperties replaces settings.labelEntries with clones of the rows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View;
using qualelia.View.FFT;
using qualelia.View.Utility;

namespace qualelia.Views.Zaldalin
{
	internal partial class DialogSignals : UserControl, IViewPropertyControl
	{
		ChannelTreeCombobox edSpeed;
		IViewHost3 host3;
		PeakSettings settings;
		/// <summary>
		/// Holds the view the rows were last built from, so the next rebuild can tell whether the
		/// view has changed.
		/// </summary>
		IObservedFFT fft;

		public DialogSignals(PeakSettings settings, IViewHost host)
		{
			InitializeComponent();
			this.settings = settings;
			host3 = host as IViewHost3;

			gridControl.DataSource = new List<LabelEntry>();
			gridControl.VisibleChanged += new EventHandler(gridControl_VisibleChanged);

			edSpeed = new qualelia.View.Utility.ChannelTreeCombobox(host3);
			edSpeed.Tree.Filter = qualelia.Client.View.ChannelTreeFilter.Values;
			edSpeed.Location = tbSpeed.Location;
			edSpeed.Anchor = tbSpeed.Anchor;
			edSpeed.Size = tbSpeed.Size;
			edSpeed.MultiSource = true;
			gbSpeed.Controls.Add(edSpeed);
			tbSpeed.Parent = null;

			RepositoryItemDynValueEdit re = new RepositoryItemDynValueEdit();
			re.DefaultValue = 0d;
			re.ChannelTree = host3.CreateChannelTree();
			re.IdParser = (IChannelIdParser)host3.GetService(typeof(IChannelIdParser));
			re.MultiSource = true;
			gridControl.RepositoryItems.Add(re);
			colSignal.ColumnEdit = re;
		}

		#region IViewPropertyControl Members

		public void LoadProperties()
		{
			edSpeed.ChannelId = settings.speedId;

			// Called directly so the rows match the current view before saved diameters are
			// applied. If the control is hidden, it returns early and the rows are left as they
			// were.
			gridControl_VisibleChanged(this, EventArgs.Empty);
			foreach (var eData in (gridControl.DataSource as List<LabelEntry>))
			{
				// Rows with no saved entry keep the default diameter of 0.
				LabelEntry entry = settings.labelEntries.Find(e => e.Id == eData.Id);
				if (entry != null)
					eData.Diameter = entry.Diameter;
			}
		}

		public void SaveProperties()
		{
			settings.speedId = edSpeed.ChannelId;

			// Stores a new list of clones rather than the grid's row objects themselves.
			settings.labelEntries = new List<LabelEntry>();
			foreach(var entry in (gridControl.DataSource as List<LabelEntry>))
			{
				settings.labelEntries.Add(entry.Clone());
			}
		}

		public void CancelProperties()
		{
		}

		public void CloseProperties()
		{
		}

		#endregion

		private void gridControl_VisibleChanged(object sender, EventArgs e)
		{
			// Checks this control's own Visible, not the grid's.
			if (!Visible)
				return;

			IObservedFFT oFft = fft;
			try
			{
				// A missing view gives null through ?. and a failing service call gives null
				// through the catch. Either way the grid ends up with no rows.
				ContainedView cView = ((IViewContainer)host3.GetService(typeof(IViewContainer))).GetContainedView(settings.guid);
				fft = cView?.View as IObservedFFT;
			}
			catch
			{
				fft = null;
			}

			var prevList = (List<LabelEntry>)gridControl.DataSource;
			var list = new List<LabelEntry>();
			gridControl.DataSource = list;
			if (fft != null)
			{
				foreach (var marker in fft.Markers)
				{
					list.Add(new LabelEntry(marker.Id, marker.Text));
				}

				// Typed-in diameters carry over only when the rebuild is for the same view object.
				// With a different view, every row starts again at diameter 0.
				if (oFft == fft)
				{
					foreach (var newEntry in list)
					{
						LabelEntry existing = prevList.Find(entry => entry.Id == newEntry.Id);
						if (existing != null)
							newEntry.Diameter = existing.Diameter;
					}
				}
			}

			gridControl.RefreshDataSource();
		}
	}
}
