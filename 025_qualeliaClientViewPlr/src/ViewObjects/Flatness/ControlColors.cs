/*
 * A properties page for the view's colours: six colour buttons in a table docked at the top, over
 * a grid of colour entries that fills the rest. LoadProperties copies settings.color into the
 * buttons and binds cloned entries to the grid. SaveProperties commits the grid, writes the
 * buttons back and replaces the entry list. LoadProperties must run first, since it creates the
 * list SaveProperties reads.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.Flatness
{
    /// <summary>
    /// Page of the colours: the fixed colours of the view and the colour ranges (the first row is
    /// the fallback used when no range matches). Edits clones, copied back on save.
    /// </summary>
    class ControlColors : UserControl, IViewPropertyControl
    {
        private readonly Settings settings;
        private readonly TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2 };
        private readonly ButtonColorEdit btFore = new ButtonColorEdit(), btBack = new ButtonColorEdit(), btNoChannel = new ButtonColorEdit(),
            btProfile = new ButtonColorEdit(), btStrip = new ButtonColorEdit(), btGrid = new ButtonColorEdit();
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
        private BindingList<SettingsColor.Entry> data;

        public ControlColors(Settings settings, IViewHost host)
        {
            this.settings = settings;
            AddRow("Foreground:", btFore);
            AddRow("Background:", btBack);
            AddRow("No channel:", btNoChannel);
            AddRow("Profile:", btProfile);
            AddRow("Strip:", btStrip);
            AddRow("Grid:", btGrid);
            // The Fill grid is added before the Top-docked table, so the table takes the top and
            // the grid gets the remaining space.
            Controls.Add(grid);
            Controls.Add(table);
        }

        private void AddRow(string text, Control editor)
        {
            table.Controls.Add(new System.Windows.Forms.Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(editor);
        }

        public void LoadProperties()
        {
            SettingsColor c = settings.color;
            btFore.SelectedColor = c.colorFore;
            btBack.SelectedColor = c.colorBack;
            btNoChannel.SelectedColor = c.colorNoChannel;
            btProfile.SelectedColor = c.colorProfile;
            btStrip.SelectedColor = c.colorStrip;
            btGrid.SelectedColor = c.colorGrid;
            // AllowNew and AllowRemove let the grid add and delete rows in the bound list.
            data = new BindingList<SettingsColor.Entry> { AllowNew = true, AllowRemove = true };
            foreach (SettingsColor.Entry e in c.entries)
                data.Add(e.Clone());
            grid.DataSource = data;
        }

        public void SaveProperties()
        {
            // Commits the cell being edited, so its value is in data before it is copied.
            grid.EndEdit();
            SettingsColor c = settings.color;
            c.colorFore = btFore.SelectedColor;
            c.colorBack = btBack.SelectedColor;
            c.colorNoChannel = btNoChannel.SelectedColor;
            c.colorProfile = btProfile.SelectedColor;
            c.colorStrip = btStrip.SelectedColor;
            c.colorGrid = btGrid.SelectedColor;
            // The first entry is the fallback and always kept.
            if (data.Count == 0)
                data.Add(new SettingsColor.Entry { Ok = Color.DeepSkyBlue, Nok = Color.OrangeRed });
            // The stored list is replaced as a whole by the edited entries, including rows that
            // were added and without those that were deleted.
            c.entries.Clear();
            c.entries.AddRange(data);
        }
    }
}
