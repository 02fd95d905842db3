/*
 * Edits an input combo box's settings on one page. LoadProperties fills a signal box, a font field
 * and a two-column grid from the settings. SaveProperties writes them back and rebuilds the item
 * list from the grid rows. The font changes only through the dialog behind the Font button. Save
 * replaces all items with the grid's content, so Load must run before it or the list comes back
 * empty.
 */
using System;
using System.Windows.Forms;
using qualelia.View.Utility;
using qualelia.View.Utility.UserStrings.UI;

namespace qualelia.Client.View.Plr.ViewObjects.InputComboBox
{
    /// <summary>
    /// Properties page of the input combo box: destination signal, font and the item list (text and
    /// value per row). As the defaults page (defaults set) there is no signal to choose.
    /// </summary>
    public class InputComboBoxPropertiesControl : UserControl, IViewPropertyControl
    {
        private readonly InputComboBoxSettings settings;
        private readonly TextBox tbSignal = new TextBox { Dock = DockStyle.Fill };
        private readonly Button btFont = new Button { Text = "Font...", AutoSize = true };
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = true, AllowUserToDeleteRows = true };
        private System.Drawing.Font font;

        /// <summary>
        /// With defaults true the signal label and box are not added to the layout, yet tbSignal
        /// still takes the loaded value and Save writes it back trimmed.
        /// </summary>
        public InputComboBoxPropertiesControl(InputComboBoxSettings settings, IViewHost3 host, bool defaults)
        {
            this.settings = settings;
            grid.Columns.Add("Text", "Text");
            grid.Columns.Add("Value", "Value");
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

            var top = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2 };
            top.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            top.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            if (!defaults)
            {
                top.Controls.Add(new System.Windows.Forms.Label { Text = "Signal:", AutoSize = true, Anchor = AnchorStyles.Left });
                top.Controls.Add(tbSignal);
            }
            top.Controls.Add(btFont);
            btFont.Click += OnFontClick;
            // The grid is added before the top panel so that the Top-docked panel takes its space
            // first and the Fill grid gets the rest.
            Controls.Add(grid);
            Controls.Add(top);
        }

        private void OnFontClick(object sender, EventArgs e)
        {
            // Cancelling the dialog leaves the field unchanged; a chosen font reaches the settings
            // only on Save.
            using (var dlg = new FontDialog { Font = font })
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    font = dlg.Font;
        }

        public void LoadProperties()
        {
            tbSignal.Text = settings.DestinationSignal;
            font = settings.DisplayFont;
            grid.Rows.Clear();
            foreach (InputComboBoxItem item in settings.Items)
                grid.Rows.Add(item.Text.Content, item.Value);
        }

        public void SaveProperties()
        {
            settings.DestinationSignal = tbSignal.Text.Trim();
            settings.DisplayFont = font;
            settings.Items.Clear();
            foreach (DataGridViewRow row in grid.Rows)
            {
                // Skips the empty placeholder row that AllowUserToAddRows shows at the end; an
                // empty cell becomes an empty string through Convert.ToString.
                if (row.IsNewRow)
                    continue;
                settings.Items.Add(new InputComboBoxItem
                {
                    Text = UserString.FromString(Convert.ToString(row.Cells[0].Value)),
                    Value = Convert.ToString(row.Cells[1].Value)
                });
            }
        }
    }
}
