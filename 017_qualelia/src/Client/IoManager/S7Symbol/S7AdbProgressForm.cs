/*
 * Runs address book generation for a list of S7 CPUs on a thread-pool thread while this dialog
 * shows progress. The worker writes the current CPU, status text and percentage into shared
 * fields, either directly or through the nested reporter that the generator calls. A 200 ms timer
 * copies them into the labels and bars under a lock. When the worker sets the finished flag, the
 * next tick closes the dialog with OK. Abort asks the generator to stop and waits for the worker
 * while still pumping messages.
 */
using qualelia.S7Adb;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace qualelia.Client.IoManager.S7Symbol
{
    public partial class S7AdbProgressForm : Form
    {
        /// <summary>
        /// Shared between the worker and the UI thread; cpuStatus, cpuProgress and currentCpuIndex
        /// are exchanged under updateLock.
        /// </summary>
        List<S7AdbCpu> cpus;
        S7AddressbookGenerator generator;
        AutoResetEvent finishedEvent;
        bool bAbort;
        string destDir;
        string cpuStatus;
        int cpuProgress;
        string currentCpuName;
        int currentCpuIndex;
        bool finished;
        readonly object updateLock = new object();

        /// <summary>
        /// One entry per CPU, in list order; an entry stays false if its CPU threw or was skipped
        /// by an abort.
        /// </summary>
        public bool[] Success;

        public S7AdbProgressForm(List<S7AdbCpu> cpus, string destDir)
        {
            this.cpus = cpus;
            this.destDir = destDir;
            // The list must hold at least one CPU, since cpus[0] is read here.
            currentCpuName = cpus[0].CpuName;
            currentCpuIndex = 0;
            cpuStatus = "";
            cpuProgress = 0;
            finished = false;
            bAbort = false;
            Success = new bool[cpus.Count];
            finishedEvent = new AutoResetEvent(false);

            InitializeComponent();
            FormBorderStyle = FormBorderStyle.FixedDialog;

            // Appends the process bitness to the caption, e.g. " (x64)".
            if (Environment.Is64BitProcess)
                Text = Text + " (x64)";
            else
                Text = Text + " (x86)";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The timer starts before the worker is queued, so progress is polled from the first
            // moment the worker runs.
            updateTimer.Enabled = true;
            ThreadPool.QueueUserWorkItem(new WaitCallback(CreateAddressbooks));
        }

        void CreateAddressbooks(object t)
        {
            try
            {
                S7AddressbookGenerator.ClearTiaProjectCache();
                string dataDir = ClientPath.GetAbsolutePath("S7Adb");
                string languageFile = System.IO.Path.Combine(dataDir, "s7Adb.txt");
                string codepageFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(GetType().Assembly.Location), "s7adb.def");

                currentCpuIndex = 0;
                // The progress reporter routes the generator's callbacks back into ReportStatus
                // and ReportProgress on this form.
                generator = new S7AddressbookGenerator(new S7AdbProgressReporter(this),
                                languageFile, dataDir, codepageFile);

                foreach (S7AdbCpu cpu in cpus)
                {
                    // Each CPU has its own try, so one failed address book shows an error and the
                    // loop goes on with the next CPU.
                    try
                    {
                        currentCpuName = cpu.CpuName;
                        cpuStatus = Properties.Resources.S7AdbOpeningProject;
                        string destFile = System.IO.Path.Combine(destDir, cpu.CpuName + ".adr");
                        Success[currentCpuIndex] = generator.CreateAddressbook(
                                cpu.ProjectFile, cpu.Program, cpu.CpuName, cpu.ProgramId, cpu.HwConfigFile, destFile);
                    }
                    catch (Exception ex)
                    {
                        ShowMessageBox(string.Format(Properties.Resources.S7AdbErrorCreate, cpu.CpuName, ex.Message),
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    // The reset and the increment happen together under the lock, so a tick never
                    // sees the new index paired with the old CPU's progress.
                    lock (updateLock)
                    {
                        cpuProgress = 0;
                        ++currentCpuIndex;
                    }

                    // The abort flag is checked only between CPUs; the CPU in progress is stopped
                    // through generator.Abort.
                    if (bAbort)
                        break;
                }
            }
            catch (Exception ex)
            {
                ShowMessageBox(ex.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (generator != null)
                    generator.Close();
                generator = null;
                // The finished flag is set before the event so that the wait loop in btAbort_Click
                // and the timer both see the end.
                finished = true;
                finishedEvent.Set();
            }
        }

        void btAbort_Click(object sender, EventArgs e)
        {
            bAbort = true;
            if (generator != null)
                generator.Abort();

            // wait until update is aborted
            while (!finished && !finishedEvent.WaitOne(50))
                Application.DoEvents();
        }

        DialogResult ShowMessageBox(string msg, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // From the worker thread, Invoke blocks until the user closes the box on the UI
            // thread.
            if (InvokeRequired)
                return (DialogResult)Invoke(new ShowMessageBoxDelegate(ShowMessageBox), msg, buttons, icon);
            else
                return MessageBox.Show(this, msg, Text, buttons, icon);
        }

        internal void ReportStatus(string status, int progress)
        {
            lock (updateLock)
            {
                cpuStatus = status;
                cpuProgress = progress;
            }
        }

        internal void ReportProgress(int progress)
        {
            lock (updateLock)
            {
                cpuProgress = progress;
            }
        }

        internal void ReportError(string msg)
        {
        }

        void updateTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped while the tick runs and is restarted only if work remains, so
            // ticks never overlap.
            updateTimer.Enabled = false;
            string txt;
            int progress, cpuIndex;

            lock (updateLock)
            {
                txt = cpuStatus; progress = cpuProgress; cpuIndex = currentCpuIndex;
            }

            if (lbCpuStatus.Text != txt)
                lbCpuStatus.Text = txt;
            pbCpu.Value = progress;

            if (lbCpuName.Text != currentCpuName)
                lbCpuName.Text = currentCpuName;

            // Example: with 4 CPUs, index 1 and progress 50, the total is 25 * 1 + 25 * 50 / 100 =
            // 37.5, which shows as 37. Once the index reaches the CPU count, Math.Min caps the
            // total at 100.
            double totalPercentPerCpu = 100.0 / cpus.Count;
            double totalPercent = Math.Min(100, totalPercentPerCpu * cpuIndex + totalPercentPerCpu * progress / 100);
            pbTotal.Value = (int)totalPercent;

            // Because the dialog closes only after a tick sees the flag, the final values are
            // shown once.
            if (finished)
                DialogResult = DialogResult.OK;
            else
                updateTimer.Enabled = true;
        }

        /// <summary>
        /// Adapter that forwards the generator's IS7AdbProgressReporter callbacks to the owning
        /// form.
        /// </summary>
        class S7AdbProgressReporter : IS7AdbProgressReporter
        {
            S7AdbProgressForm form;
            public S7AdbProgressReporter(S7AdbProgressForm form)
            {
                this.form = form;
            }

            public void ReportStatus(string status, int progress)
            {
                form.ReportStatus(status, progress);
            }

            public void ReportProgress(int progress)
            {
                form.ReportProgress(progress);
            }

            public void ReportError(string msg)
            {
                form.ReportError(msg);
            }
        }

        delegate DialogResult ShowMessageBoxDelegate(string msg, MessageBoxButtons buttons, MessageBoxIcon icon);
    }
}
