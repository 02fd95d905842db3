/*
 * Lets the user edit an IOConfiguration across seven channel rows plus general options, and
 * optionally upload it over a COM port. The constructor copies the configuration into the
 * controls; OK or Upload copies the controls back into the same object and saves the chosen port
 * to the profile. Upload disables the form and runs Driver.UploadSimolink on a thread-pool thread.
 * Driver status text is marshalled to the UI thread through UserLogCallback, and RestoreForm
 * re-enables the form when the upload returns. Validating handlers keep focus in a text box whose
 * text is not an acceptable integer.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using qualelia.Processing;
using IoUpload;
using qualelia.Utility;

#endregion

namespace qualelia.Client
{
    public partial class SimolinkUploadForm : Form
    {
        #region Members

        /// <summary>
        /// Edited in place: OK and Upload both write the controls into this object, so an upload
        /// followed by Cancel still leaves the caller's configuration changed.
        /// </summary>
        private IOConfiguration m_ioconfig;

        // for simplifying access to checkboxes
        CheckBox[] m_allCheckBoxes;
        // for simplifying access to min max textfields
        TextBox[] m_allMinText;
        TextBox[] m_allMaxText;
        TextBox[] m_allChannelText;
        TextBox[] m_allStepText;
        TextBox[] m_allAddressText;

        // our modal error provider
        private ErrorProvider m_modalErrorProvider;

        /// <summary>
        /// Prefix for every status line, read by SetStatus.
        /// </summary>
        private string m_strReady;
        /// <summary>
        /// One-based port number, captured on the UI thread before the worker starts and read by
        /// ConfigureIo.
        /// </summary>
        private int m_comPort;

        #endregion

        // our own status callback
        internal delegate void StatusDelegate(string status);

        public SimolinkUploadForm(IOConfiguration ioconfig)
        {
            InitializeComponent();

            // Each array lists its controls in row order, so the same index in every array is one
            // channel row; UserConfigs must have no more than seven entries or the loops below
            // index past the end.
            m_allCheckBoxes = new CheckBox[] {ckEnable0, ckEnable1, ckEnable2, ckEnable3, ckEnable4, ckEnable5, ckEnable6 };

            m_allAddressText = new TextBox[] { tbAddress0, tbAddress1, tbAddress2, tbAddress3, tbAddress4, tbAddress5, tbAddress6 };
            m_allChannelText = new TextBox[] { tbChannel0, tbChannel1, tbChannel2, tbChannel3, tbChannel4, tbChannel5, tbChannel6 };
            m_allStepText = new TextBox[] { tbStep0, tbStep1, tbStep2, tbStep3, tbStep4, tbStep5, tbStep6 };
            m_allMinText = new TextBox[] { tbMin0, tbMin1, tbMin2, tbMin3, tbMin4, tbMin5, tbMin6 };
            m_allMaxText = new TextBox[] { tbMax0, tbMax1, tbMax2, tbMax3, tbMax4, tbMax5, tbMax6 };

            m_ioconfig = ioconfig;

            // do init
            InitControls();

            // Must be set before the first SetStatus call, because SetStatus formats it as the
            // prefix.
            m_strReady = R.strStatus;

            // clear status
            SetStatus("");

            AcceptButton = m_btOk;
            CancelButton = m_btCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Set/Get configuration

        void InitControls()
        {
            m_ckLoadReset.Checked = m_ioconfig.LoadReset;
            m_ckFlashErase.Checked = m_ioconfig.FlashErase;
            m_ckSimulationActive.Checked = m_ioconfig.SimulationActive;
            m_tbComments.Text = m_ioconfig.Comments;

            for (int ch = 0; ch < m_ioconfig.UserConfigs.Length; ch++)
            {
                m_allCheckBoxes[ch].Checked = m_ioconfig.UserConfigs[ch].Enabled;
                m_allAddressText[ch].Text = m_ioconfig.UserConfigs[ch].Address.ToString();
                m_allChannelText[ch].Text = m_ioconfig.UserConfigs[ch].Channel.ToString();
                m_allStepText[ch].Text = m_ioconfig.UserConfigs[ch].Step.ToString();
                m_allMinText[ch].Text = m_ioconfig.UserConfigs[ch].Minimum.ToString();
                m_allMaxText[ch].Text = m_ioconfig.UserConfigs[ch].Maximum.ToString();
            }

            // The profile stores a one-based port, defaulting to 1; a stored 3 selects index 2.
            // The value must lie between 1 and the number of combo items, or setting SelectedIndex
            // throws.
            int comPort = Profiler.ReadProfileInt("SimolinkUploadComPort", 1);
            m_cbComPort.SelectedIndex = comPort - 1;
        }

        void InitIOConfiguration()
        {
            m_ioconfig.LoadReset = m_ckLoadReset.Checked;
            m_ioconfig.FlashErase = m_ckFlashErase.Checked;
            m_ioconfig.SimulationActive = m_ckSimulationActive.Checked;
            m_ioconfig.Comments = m_tbComments.Text;

            for (int ch = 0; ch < m_ioconfig.UserConfigs.Length; ch++)
            {
                m_ioconfig.UserConfigs[ch].Enabled = m_allCheckBoxes[ch].Checked;
                // Int32.Parse throws on non-integer text; the Validating handlers normally stop
                // such text from leaving a box.
                m_ioconfig.UserConfigs[ch].Address = Int32.Parse(m_allAddressText[ch].Text);
                m_ioconfig.UserConfigs[ch].Channel = Int32.Parse(m_allChannelText[ch].Text);
                m_ioconfig.UserConfigs[ch].Step = Int32.Parse(m_allStepText[ch].Text);
                m_ioconfig.UserConfigs[ch].Minimum = Int32.Parse(m_allMinText[ch].Text);
                m_ioconfig.UserConfigs[ch].Maximum = Int32.Parse(m_allMaxText[ch].Text);
            }

            // Converts back to one-based, so index 2 is saved as 3.
            Profiler.WriteProfileInt("SimolinkUploadComPort", m_cbComPort.SelectedIndex + 1);
        }

        #endregion

        #region IO comm events & threads

        /// <summary>
        /// The driver calls this from the worker thread; controls may only be touched on their UI
        /// thread, so Invoke marshals the call there and blocks the worker until the label is
        /// updated.
        /// </summary>
        void UserLogCallback(string status)
        {
            if (this.InvokeRequired)
            {
                Invoke(new StatusDelegate(SetStatus), status);
            }
            else
                SetStatus(status);
        }

        void SetStatus(string status)
        {
            // An empty status yields the prefix followed by " : ".
            string text = String.Format("{0} : {1}", m_strReady, status);

            m_lblStatus.Text = text;
        }

        #endregion

        #region ToolConfigForm button events

        // upload button
        void UploadIoConfig(object sender, EventArgs e)
        {
            // Writes the controls into m_ioconfig first so the upload sends the values currently
            // shown.
            InitIOConfiguration();

            SuspendLayout();
            // Buttons and both groups stay disabled while the worker reads m_ioconfig, so the
            // dialog can't be closed or edited mid-upload.
            m_btOk.Enabled = false;
            m_btCancel.Enabled = false;
            m_btUpload.Enabled = false;

            groupBox1.Enabled = false;
            groupBox2.Enabled = false;
        
            ResumeLayout();

            this.Cursor = Cursors.WaitCursor;
            m_comPort = m_cbComPort.SelectedIndex + 1;
            ThreadPool.QueueUserWorkItem(new WaitCallback(ConfigureIo));
        }

        void ConfigureIo(object nr)
        {
            // Runs on a pool thread; the state argument is not used. RestoreForm must go through
            // Invoke because it changes controls.
            Driver.UploadSimolink(m_ioconfig, m_comPort, new Action<string>(UserLogCallback));

            Invoke(new MethodInvoker(RestoreForm));
        }

        void RestoreForm()
        {
            this.Cursor = Cursors.Default;

            SuspendLayout();
            m_btOk.Enabled = true;
            m_btCancel.Enabled = true;
            m_btUpload.Enabled = true;

            groupBox1.Enabled = true;
            groupBox2.Enabled = true;

            ResumeLayout();
        }
        
        // OK button
        void OkClicked(object sender, EventArgs e)
        {
            InitIOConfiguration();

            DialogResult = DialogResult.OK;
        }

        // cancel button
        void CancelClicked(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
        #endregion

        #region checks util
        /// <summary>
        /// Any exception from the cast result or Int32.Parse (null, bad format, overflow) leaves
        /// ret false. With min 0 and max 7, "8" fails and "7" passes; the error icon is set on
        /// failure and cleared on success.
        /// </summary>
        private bool TestIntRange(Object tb, int min, int max)
        {
            TextBox t = tb as TextBox;
            bool ret = false;

            try
            {
                int i = Int32.Parse(t.Text);
                if ((i >= min) && (i <= max)) ret = true;
            }
            catch (Exception)
            {
            }

            if (ret)
            {
                m_modalErrorProvider.SetError(t, "");
            }
            else
            {
                m_modalErrorProvider.SetError(t, R.InvalidRange(min, max));
            }
            return ret;
        }


        /// <summary>
        /// Same error-icon handling as TestIntRange, but accepts any text that parses as an Int32.
        /// </summary>
        private bool TestIsInt(Object tb)
        {
            TextBox t = tb as TextBox;
            bool ret = false;

            try
            {
                Int32.Parse(t.Text);
                ret = true;
            }
            catch (Exception)
            {
            }

            if (ret)
            {
                m_modalErrorProvider.SetError(t, "");
            }
            else
            {
                m_modalErrorProvider.SetError(t, R.InvalidIntegerNumber());
            }
            return ret;
        }
        #endregion

        #region validation events
        private void ValidateChannelNumber(object sender, CancelEventArgs e)
        {
            // Wired to the address boxes; accepts 0 to 200 inclusive. Setting Cancel keeps focus
            // in the box.
            e.Cancel = !TestIntRange(sender, 0, 200);
        }

        private void ValidateType(object sender, CancelEventArgs e)
        {
            // Wired to the channel boxes; accepts 0 to 7 inclusive.
            e.Cancel = !TestIntRange(sender, 0, 7);
        }

        private void ValidateStepSize(object sender, CancelEventArgs e)
        {
            // Wired to the step boxes; any Int32 passes, with no range check.
            e.Cancel = !TestIsInt(sender);
        }

        private void ValidateIsInt(object sender, CancelEventArgs e)
        {
            e.Cancel = !TestIsInt(sender);
        }
        #endregion
    }
}
