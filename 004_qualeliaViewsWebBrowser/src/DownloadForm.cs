/*
 * Shows the progress of one download in a dialog and lets the user cancel it, open the finished
 * file, or show it in Explorer. The owner feeds it CefSharp DownloadItem snapshots through
 * UpdateItem, which refreshes the labels, progress bar, title and button states. IsCancelled only
 * reports the Cancel click; this form never stops the download itself.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using qualelia.Views.WebBrowser.Properties;

namespace qualelia.Views.WebBrowser
{
    public partial class DownloadForm : Form
    {
        private int id;

        private bool bCancel;
        private bool bCompleted;
        private string fullPath;
        private string baseTitle;

        public DownloadForm(int id)
        {
            InitializeComponent();

            this.id = id;
            btOpen.Enabled = false;
            btOpenFolder.Enabled = false;
            // Keeps the caption set in InitializeComponent as the base text that progress and
            // completion are appended to.
            baseTitle = Text;
        }

        public int Id { get { return id; } }

        public bool IsCancelled { get { return bCancel; } }

        public void UpdateItem(CefSharp.DownloadItem item)
        {
            // Completion is handled once. The bar jumps to 100, Cancel becomes Close, and the
            // title shows the completed text. This runs even after a cancel.
            if (item.IsComplete && !bCompleted)
            {
                bCompleted = true;
                progressBar.Value = 100;
                btCancel.Text = Resources.CloseButton;
                Text = baseTitle + " (" + Resources.DownloadCompleted + ")";

                UpdateText(lbTime, String.Format(Resources.DownloadEstimatedTimeFinished, FormatSize(item.ReceivedBytes)));
            }

            // Once Cancel has been clicked, nothing below runs, so the url, path, speed and
            // buttons stay as they were.
            if (bCancel) return;

            UpdateText(lbUrl, item.Url);

            if (!bCompleted) {
                // A negative percentage marks an unknown total. The bar switches to marquee and
                // only the received size is shown.
                if (item.PercentComplete < 0) {
                    progressBar.Style = ProgressBarStyle.Marquee;
                    UpdateText(lbTime, String.Format(Resources.DownloadEstimatedTimeNoMax,
                        FormatSize(item.ReceivedBytes)));
                }
                else {
                    progressBar.Style = ProgressBarStyle.Continuous;
                    progressBar.Value = Math.Max(0, Math.Min(100, item.PercentComplete));

                    // The value stays -1 when the speed is 0 or unknown, and FormatTime shows that
                    // as "?". For example, 5,000,000 bytes left at 1,000,000 bytes/s gives 5 s,
                    // which is 50,000,000 ticks, shown as "5 s".
                    long estimatedTicks = -1;
                    long remainingBytes = item.TotalBytes - item.ReceivedBytes;

                    if (item.CurrentSpeed > 0)
                        estimatedTicks = (long)Math.Ceiling(((double)remainingBytes / item.CurrentSpeed) * 1e7);

                    UpdateText(lbTime, String.Format(Resources.DownloadEstimatedTime,
                        FormatTime(TimeSpan.FromTicks(estimatedTicks)), FormatSize(item.ReceivedBytes), FormatSize(item.TotalBytes)));

                    Text = String.Format("{0} ({1}%)", baseTitle, item.PercentComplete);
                }
            }

            fullPath = item.FullPath;
            UpdateText(lbDest, item.FullPath);

            UpdateText(lbSpeed, FormatSpeed(item.CurrentSpeed));

            // Open needs a finished download with a path. The folder can be shown as soon as a
            // path is known.
            btOpen.Enabled = bCompleted && !String.IsNullOrEmpty(fullPath);
            btOpenFolder.Enabled = !String.IsNullOrEmpty(fullPath);
        }

        /// <summary>
        /// Assigns the text only when it differs, so repeated updates leave unchanged labels alone.
        /// </summary>
        private void UpdateText(Label label, string newText) {
            if (label.Text != newText) {
                label.Text = newText;
            }
        }

        /// <summary>
        /// Steps by 1024: under 1024 it shows plain bytes, then whole KB, then MB and GB with two
        /// decimals. For example, 3000 gives "3 KB" and 5,242,880 gives "5.00 MB".
        /// </summary>
        private string FormatSize(long size) {
            if (size < 1024) {
                return String.Format("{0} bytes", size);
            }
            else if (size < 1048576) {
                return (size / 1024.0).ToString("f0") + " KB";
            }
            else if (size < 1073741824) {
                return (size / 1048576.0).ToString("f2") + " MB";
            }
            else {
                return (size / 1073741824.0).ToString("f2") + " GB";
            }
        }

        /// <summary>
        /// Shows only the largest unit and reads that component. For example, 90 s gives "1 min"
        /// and 2 h 40 min gives "2 hour". A negative value, which is the -1 tick marker, gives "?".
        /// </summary>
        private string FormatTime(TimeSpan time) {
            if (time.Ticks < 0) {
                return "?";
            }
            else if (time.TotalSeconds < 60) {
                return String.Format("{0} s", time.Seconds);
            }
            else if (time.TotalHours < 1) {
                return String.Format("{0} min", time.Minutes);
            }
            else {
                return String.Format("{0} hour", time.Hours);
            }
        }

        private string FormatSpeed(Int64 speed) {
            if (speed < 0) {
                return "?";
            }
            else {
                return FormatSize(speed) + "/s";
            }
        }

        /// <summary>
        /// While the download runs this only sets the flag; once the download has completed, the
        /// same button closes the form.
        /// </summary>
        private void btCancel_Click(object sender, EventArgs e)
        {
            bCancel = true;
            if (bCompleted)
                Close();
        }

        private void btOpen_Click(object sender, EventArgs e)
        {
            try
            {
                if (!String.IsNullOrEmpty(fullPath))
                    System.Diagnostics.Process.Start(fullPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, btOpen.Text + " " + fullPath, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btOpenFolder_Click(object sender, EventArgs e)
        {
            try
            {
                if (String.IsNullOrEmpty(fullPath))
                    return;

                // Collapses each run of slashes or backslashes into one backslash, so
                // "C:/dl//a.zip" becomes "C:\dl\a.zip". Explorer's /select switch then highlights
                // that file.
                Regex regex = new Regex(@"[\\/]+");
                string translatedPath = regex.Replace(fullPath, @"\");

                System.Diagnostics.Process.Start("explorer.exe", String.Format(@"/select, ""{0}""", translatedPath));
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, btOpenFolder.Text + " " + fullPath, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
