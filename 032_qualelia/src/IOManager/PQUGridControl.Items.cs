using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared.PQU;

namespace IOManager
{
    /// <summary>The menu a grid is about to show (MenuStrip, empty: the page adds its items); Allow false keeps it shut.</summary>
    public class AllowMenuEventArgs : EventArgs
    {
        public AllowMenuEventArgs(ContextMenuStrip menuStrip)
        {
            MenuStrip = menuStrip;
        }

        public ContextMenuStrip MenuStrip { get; }
        public bool Allow { get; set; } = true;
    }

    // The PQU grid's rows of an item, its context menu and its info line.
    public partial class PQUGridControl
    {
        Type rowType;
        Label infoLabel;
        ContextMenuStrip menu;

        /// <summary>The grid shows the item's signals that are rows of this type.</summary>
        public void SetGridType(Type type)
        {
            rowType = type;
        }

        /// <summary>
        /// Shows the signals of an item (null: none): the aggregation signals (aggregations) or the flicker
        /// ones (FlickerIndex 0 or more); the Metadata column only where the item's metadata requires it.
        /// </summary>
        public void InitializeBatchEditDataSource(object item, bool aggregations, bool metadataRequired)
        {
            List<SignalWrapperBase> rows = new List<SignalWrapperBase>();
            PQUInformation info = item as PQUInformation;
            if (info != null)
                rows.AddRange(info.Signals.Where(s => (rowType == null || rowType.IsInstanceOfType(s))
                    && ((s as PQUAggregationWrapper)?.FlickerIndex ?? -1) < 0 == aggregations));
            DataSource = rows;
            UpdateColumns(true);
            if (GridView.Columns["Metadata"] != null)
                GridView.Columns["Metadata"].Visible = metadataRequired;
        }

        /// <summary>Raised before the grid's context menu opens; the handlers fill the menu.</summary>
        public event EventHandler<AllowMenuEventArgs> ShowingContextMenu
        {
            add
            {
                if (menu == null)
                {
                    menu = new ContextMenuStrip();
                    menu.Opening += (s, e) =>
                    {
                        menu.Items.Clear();
                        AllowMenuEventArgs args = new AllowMenuEventArgs(menu);
                        showingContextMenu?.Invoke(this, args);
                        e.Cancel = !args.Allow || menu.Items.Count == 0;
                    };
                    ContextMenuStrip = menu;
                }
                showingContextMenu += value;
            }
            remove { showingContextMenu -= value; }
        }

        EventHandler<AllowMenuEventArgs> showingContextMenu;

        /// <summary>Shows a line of text above the rows (empty: none).</summary>
        public void SetInfoText(string text)
        {
            if (infoLabel == null)
            {
                infoLabel = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 20 };
                Controls.Add(infoLabel);
            }
            infoLabel.Text = text ?? "";
            infoLabel.Visible = !string.IsNullOrEmpty(text);
        }
    }
}
