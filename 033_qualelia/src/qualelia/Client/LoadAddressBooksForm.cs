/*
 * A dialog that lists a project's address books in a banded grid and lets the user tick which ones
 * to import. Each ProjectAddressBookInfo is wrapped in a row object, and the grid columns bind to
 * its properties by name. Books that have no loaded file, or whose sizes differ, start out ticked.
 * AddressBooksToImport yields the names still ticked when it is read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace qualelia.Client
{
	public partial class LoadAddressBooksForm : Form
	{
		private class AddressBookInfo		{
            qualelia.ProjectAddressBookInfo info;
            public AddressBookInfo(ProjectAddressBookInfo info)
			{
				this.info = info;
				// Rows start ticked exactly when the sizes differ or no loaded file exists.
				SelectedForImport = SizeDifferent;
			}

			public bool SelectedForImport { get; set; }
			public string Name { get { return info.Name; } }
			public string ProjectCreated { get { return info.ProjectFile.Created.ToString(); } }
			/// <summary>
			/// Bytes are shown as KB with one decimal, e.g. 1536 becomes "1.5 KB".
			/// </summary>
			public string ProjectSize { get { return $"{info.ProjectFile.Size / 1024.0:f1} KB"; } }
			public string LoadedCreated { get { return info.LoadedFile?.Created.ToString() ?? "-"; } }
			public string LoadedSize { get { return (info.LoadedFile != null) ? $"{info.LoadedFile.Size / 1024.0:f1} KB" : "-"; } }
			public bool SizeDifferent { get { return (info.LoadedFile == null) || (info.ProjectFile.Size != info.LoadedFile.Size); } }
		}

		private readonly List<AddressBookInfo> _addressBooks;

		public LoadAddressBooksForm(PdaProjectInformation projectInfo, bool missingFiles)
		{
			InitializeComponent();

			picInfo.Image = (missingFiles ? SystemIcons.Warning : SystemIcons.Question).ToBitmap();

			_addressBooks = projectInfo.AddressBooks.Select(a => new AddressBookInfo(a)).ToList();

			gridControl1.DataSource = _addressBooks;
			if (missingFiles)
			{
				lbInfo.Text = ClientResources.Project_load_ab_files_missing;

				// The label grows to 100 px. The grid moves down by the same amount and shrinks by
				// it, so its bottom edge stays in place. If the label was already taller, del is
				// negative and the grid moves up instead.
				int del = 100 - lbInfo.Height;

				lbInfo.Height = 100;
				picInfo.Top = lbInfo.Top + lbInfo.Height/2 - picInfo.Height/2;
				gridControl1.Top += del;
				gridControl1.Height -= del;
			}
		}

		/// <summary>
		/// This is evaluated on each enumeration, so it reflects the tick state at the moment it is
		/// read.
		/// </summary>
		public IEnumerable<string> AddressBooksToImport => _addressBooks.Where(a => a.SelectedForImport).Select(a => a.Name);

		private void gridView1_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
		{
			if (e.Column == colName)
				return;

			AddressBookInfo info = advBandedGridView1.GetRow(e.RowHandle) as AddressBookInfo;

			// Only the two size cells are coloured: red when the sizes differ or no file is
			// loaded, green when they match.
			if ((e.Column == colProjSize) || (e.Column == colLoadedSize))
				e.Appearance.ForeColor = info.SizeDifferent ? System.Drawing.Color.Red : System.Drawing.Color.Green;
		}

		private void btOk_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		private void btCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}
	}
}
