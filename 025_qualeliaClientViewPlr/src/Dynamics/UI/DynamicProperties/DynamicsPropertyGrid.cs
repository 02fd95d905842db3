/*
 * Lays out a dynamics model as a table. Frame names and values run across the top. Each
 * placeholder then gets a bold heading row, followed by one row per property with the frame
 * editors side by side. SetModel clears earlier controls and styles, so each call rebuilds the
 * table from scratch. Column 0 holds the row labels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.View.Plr.Dynamics.Data;
using qualelia.Client.View.Plr.PropertyModel.UI.Editor;

namespace qualelia.Client.View.Plr.Dynamics.UI.DynamicProperties
{
    public partial class DynamicsPropertyGrid : UserControl
    {
        public DynamicsPropertyGrid()
        {
            InitializeComponent();
        }

        public void SetModel(Model model)
        {
            table.Controls.Clear();

            int numFrames = model.FrameColumns.Count;

            // Example: three frames give four columns.
            int numColumns = 1 + numFrames; // First column for value names, rest for frames

            // CountNumRows returns 3 plus 2 per placeholder, so two placeholders give 7 rows.
            int numRows = model.CountNumRows();

            table.ColumnCount = numColumns;
            table.RowCount = numRows;

            table.ColumnStyles.Clear();
            for (int i = 0; i < numColumns; i++)
            {
                // Integer division: 4 columns get 25% each, and 3 columns get 33% each, 99% in
                // total.
                table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100/numColumns));
            }

            table.RowStyles.Clear();
            for (int i = 0; i < numRows; i++)
            {
                table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            }

            //First row contains the frame name
            // Second row contains value of frame name
            Font font = new Font(DefaultFont.FontFamily, DefaultFont.Size, FontStyle.Bold);

            int row = 0;

            for (int i = 0; i < numFrames; i++)
            {
                // Frame names fill row 0 from column 1 onward, so the cell above the value label
                // stays empty.
                Label n = new Label
                {
                    Text = model.FrameColumns[i].Name,
                    Font = font,
                };
                table.Controls.Add(n, i + 1, row);
            }

            row++;

            table.Controls.Add(new Label
            {
                Text = Plr.Properties.Resources.DynamicsPropertyGrid_SetModel_Value,
            }, 0, row);

            for (int i = 0; i < numFrames; i++)
            {
                Label n = new Label
                {
                    Text = String.Format("{0:0.00}", model.FrameColumns[i].Value),
                    Font = font,
                };
                table.Controls.Add(n, i + 1, row);
            }

            row++;

            foreach (PlaceholderRow pr in model.PlaceholderRows)
            {
                Label prL = new Label()
                {
                    Text = pr.PlaceholderInstance.Name,
                    Font = font
                };

                // The placeholder heading takes column 0 of its own row, and its property rows
                // follow directly below.
                table.Controls.Add(prL, 0, row);

                row++;

                foreach (PropertyRow prop in pr.Properties)
                {
                    Label propD = new Label()
                    {
                        Text = prop.PropertyDescriptor.Text,
                    };

                    table.Controls.Add(propD, 0, row);
                    // Frames that lack the placeholder have no editor (see Model.Save).
                    for (int i = 0; i < prop.FramePropertyEditors.Count; i++)
                    {
                        // Editors exist only for frames that hold the placeholder. Column i + 1
                        // therefore gets the i-th such frame, which is frame i only when no
                        // earlier frame lacks the placeholder.
                        int column = i + 1;

                        var propEd = prop.FramePropertyEditors[i].Control;
                        // Anchored to both sides so the editor stretches to its column's
                        // percentage width.
                        propEd.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                        table.Controls.Add(propEd, column, row);
                    }

                    row++;
                }
            }

            //Add a empty line at the end that stretches,
            //this is needed because we only have abolute and precentual fill sizing.
            table.Controls.Add(new Label(), 0, numRows - 1);
            // Drops the AutoSize row styles added above, after every cell has been filled.
            table.RowStyles.Clear();
        }
    }
}
