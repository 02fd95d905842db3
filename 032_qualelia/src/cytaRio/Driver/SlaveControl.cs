using System;
using System.Text;
using System.Windows.Forms;

namespace cytaRio.Driver
{
    /// <summary>
    /// One bus slave of a link: its address, data length and status, and the master data read for it
    /// (in hex, at most the length the slave's record gives).
    /// </summary>
    public class SlaveControl : UserControl
    {
        private readonly TextBox tbInfo = new TextBox();
        private readonly TextBox tbData = new TextBox();

        public SlaveControl()
        {
            tbInfo.ReadOnly = true;
            tbInfo.Dock = DockStyle.Top;
            tbData.ReadOnly = true;
            tbData.Multiline = true;
            tbData.ScrollBars = ScrollBars.Vertical;
            tbData.Font = new System.Drawing.Font("Courier New", 8.25f);
            tbData.Dock = DockStyle.Fill;
            Controls.Add(tbData);
            Controls.Add(tbInfo);
        }

        /// <summary>Null data empties the page.</summary>
        public void UpdateData(byte[] data, ushort address, ushort length, byte status)
        {
            if (data == null)
            {
                tbInfo.Text = string.Empty;
                tbData.Text = string.Empty;
                return;
            }
            tbInfo.Text = string.Format("Address {0}, length {1}, status 0x{2:X2}", address, length, status);
            int count = Math.Min(length, data.Length);
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                if (i > 0)
                    text.Append(i % 16 == 0 ? Environment.NewLine : " ");
                text.Append(data[i].ToString("X2"));
            }
            tbData.Text = text.ToString();
        }
    }
}
