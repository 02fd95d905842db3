/*
 * Edits a NumberFormatter property as a text format string, with a button that opens
 * NumberFormatEditForm on the parsed text. Changed is raised when the user presses Return, leaves
 * the text box, or confirms the dialog.
 */
using System;
using System.Windows.Forms;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    public partial class NumberFormatEditControl : UserControl
    {
        private Property property;

        public Property NumberFormat
        {
            get
            {
                // Copies the stored formatter and parses the current text into the copy, so the
                // formatter held by the stored property is not modified.
                var format = new NumberFormatter(property.Value as NumberFormatter);
                format.Parse(tbFormat.Text);
                return property.NewPropertyWithValue(format);
            }
            set
            {
                property = value;
                // A direct cast, so a value that is not a NumberFormatter throws here instead of
                // being skipped.
                var format = (NumberFormatter)value.Value;
                tbFormat.Text = format.ToString();
            }
        }
        
        public event EventHandler Changed;

        public NumberFormatEditControl()
        {
            InitializeComponent();
        }

        private void btEdit_Click(object sender, EventArgs e)
        {
            // The dialog starts from the current text, including edits that have not yet raised
            // Changed.
            var format = new NumberFormatter(property.Value as NumberFormatter);
            format.Parse(tbFormat.Text);

            using (var form = new NumberFormatEditForm())
            {
                form.NumberFormat = format;

                // On cancel the text box stays as it was and no Changed is raised.
                if (form.ShowDialog(this) != DialogResult.OK) return;

                tbFormat.Text = form.NumberFormat.ToString();

                Changed?.Invoke(this, new EventArgs());
            }
        }

        private void tbFormat_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Return commits typing; other keys wait until focus leaves the box.
            if (e.KeyCode == Keys.Return)
                Changed?.Invoke(this, new EventArgs());
        }

        private void tbFormat_Leave(object sender, EventArgs e)
        {
            Changed?.Invoke(this, new EventArgs());
        }
    }
}
