using System;
using System.Linq;
using System.Windows.Forms;

namespace qualelia.Utility
{
	/// <summary>A combo box whose drop-down is a list of check boxes (the network adapters to use): the box
	/// shows the checked items, comma separated; ListBox holds the items and their check state.</summary>
	public class CheckedCombobox : ComboBox
	{
		readonly CheckedListBox listBox = new CheckedListBox { CheckOnClick = true, BorderStyle = BorderStyle.None };
		readonly ToolStripDropDown dropDown = new ToolStripDropDown { Padding = Padding.Empty };

		public CheckedCombobox()
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
			DropDownHeight = 1;
			dropDown.Items.Add(new ToolStripControlHost(listBox) { Padding = Padding.Empty, AutoSize = false });
			listBox.ItemCheck += (s, e) => BeginInvokeIfCreated(ShowChecked);
		}

		/// <summary>The items and their check boxes.</summary>
		public CheckedListBox ListBox { get { return listBox; } }

		/// <summary>Removes every item.</summary>
		public void Clear()
		{
			listBox.Items.Clear();
			ShowChecked();
		}

		protected override void OnDropDown(EventArgs e)
		{
			base.OnDropDown(e);
			BeginInvokeIfCreated(() =>
			{
				DroppedDown = false;
				ToolStripControlHost host = (ToolStripControlHost)dropDown.Items[0];
				host.Size = listBox.Size = new System.Drawing.Size(Width, Math.Min(200, Math.Max(1, listBox.Items.Count) * listBox.ItemHeight + 4));
				dropDown.Show(this, 0, Height);
			});
		}

		void ShowChecked()
		{
			Items.Clear();
			string text = string.Join(", ", listBox.CheckedItems.Cast<object>().Select(o => o.ToString()));
			if (text.Length > 0)
			{
				Items.Add(text);
				SelectedIndex = 0;
			}
		}

		void BeginInvokeIfCreated(Action a)
		{
			if (IsHandleCreated) BeginInvoke(a); else a();
		}
	}
}
