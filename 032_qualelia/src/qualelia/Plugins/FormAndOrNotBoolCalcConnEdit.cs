using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Plugins
{
    /// <summary>
    /// The dialog a condition of an AND/OR/NOT calculation is edited in: its expression, name and
    /// comment. PrepareNext shows a condition; an empty one starts from the expression of the
    /// condition before it. In automatic use (IsUseInAuto) only the expression is asked.
    /// </summary>
    internal class FormAndOrNotBoolCalcConnEdit : Form
    {
        private readonly TextBox tbExpression = new TextBox();
        private readonly TextBox tbName = new TextBox();
        private readonly TextBox tbComment = new TextBox();
        private readonly Label lbName = new Label();
        private readonly Label lbComment = new Label();
        private bool useInAuto;

        public FormAndOrNotBoolCalcConnEdit()
        {
            Text = "Condition";
            ClientSize = new Size(360, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            Label lbExpression = new Label { Text = "Expression", Location = new Point(8, 12), Size = new Size(80, 20) };
            tbExpression.Location = new Point(92, 8);
            tbExpression.Size = new Size(260, 20);
            lbName.Text = "Name";
            lbName.Location = new Point(8, 38);
            lbName.Size = new Size(80, 20);
            tbName.Location = new Point(92, 34);
            tbName.Size = new Size(260, 20);
            lbComment.Text = "Comment";
            lbComment.Location = new Point(8, 64);
            lbComment.Size = new Size(80, 20);
            tbComment.Location = new Point(92, 60);
            tbComment.Size = new Size(260, 20);
            Button btOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(196, 98), Size = new Size(75, 23) };
            Button btCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(277, 98), Size = new Size(75, 23) };
            Controls.AddRange(new Control[] { lbExpression, tbExpression, lbName, tbName, lbComment, tbComment, btOK, btCancel });
            AcceptButton = btOK;
            CancelButton = btCancel;
        }

        /// <summary>Only the expression is asked (the name and comment come from elsewhere).</summary>
        public bool IsUseInAuto
        {
            get { return useInAuto; }
            set
            {
                useInAuto = value;
                tbName.Visible = lbName.Visible = tbComment.Visible = lbComment.Visible = !value;
            }
        }

        public string Expression => tbExpression.Text;

        public string NameWithoutPrefix => tbName.Text;

        public string Comment => tbComment.Text;

        /// <summary>Shows a condition; an empty one starts from the expression of the one before it (previous may be null).</summary>
        public void PrepareNext(ConnectionItem item, ConnectionItem previous)
        {
            tbExpression.Text = string.IsNullOrEmpty(item.Info) && previous != null ? previous.Info : item.Info;
            tbName.Text = item.NameWithoutPrefix;
            tbComment.Text = item.Comment1;
        }
    }
}
