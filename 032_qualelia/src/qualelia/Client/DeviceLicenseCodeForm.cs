using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;

using qualelia;
using qualelia.Client;
using qualelia.Utility;
using cytaRio.Shared;

namespace qualelia.Client
{
    /// <summary>
    /// License dialog
    /// </summary>
    public class DeviceLicenseCodeForm : Form
    {
        /// <summary>
        /// Target server address, taken from the constructor that has an address; the parameterless
        /// constructor leaves it unset.
        /// </summary>
        string m_server;
        /// <summary>
        /// Fixed text that starts the "max active slaves" licence description; the reply is split
        /// after this prefix instead of at every space.
        /// </summary>
        const string MAX_ACTIVE_SLAVES = "Max. active slaves 16";
        const int XML_ID_LICENSE_ADD = 62101;

        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private TextBox tbLicCode;
        private Button btOk;
        private Button btCancel;

        /// <summary>
        /// constructor
        /// </summary>
        public DeviceLicenseCodeForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="address">the ip address to be used</param>
        public DeviceLicenseCodeForm(string address)
        {
            InitializeComponent();
            m_server = address;
            // OK stays disabled until the text box holds a code in the valid format.
            btOk.Enabled = false;
        }

        /// <summary>
        /// Button "Ok" clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnOk(object sender, EventArgs e)
        {
            try
            {
                uint code1;
                uint code2;
                // Invalid input returns silently; OK is normally disabled then anyway.
                if (!CheckCode(tbLicCode.Text, out code1, out code2)) return;

                // get access to diag provider
                IDiagnoseProvider3 diag = LORDERELPlugin.Instance.GetDiagProvider(true) as IDiagnoseProvider3;
                if (diag == null)
                {
                    throw new Exception(IOManagerResources.ErrorLicenseFailed);
                }

                string result = null;
                using (new WaitCursor())
                {
                    // prepare cmd
                    string xc = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r\n"
                              + "<AddLicence Key=\"0x" + code1.ToString("X8") + ";0x" + code2.ToString("X8") + "\"/>";

                    SendXmlFileArgs args = new SendXmlFileArgs(m_server, XML_ID_LICENSE_ADD, xc, TimeSpan.FromMilliseconds(5000), false);

                    // send request
                    result = diag.DoCommandEx(DiagCommandType.Licensing, args) as string;
                    if (string.IsNullOrEmpty(result))
                        throw new Exception(IOManagerResources.ErrorLicenseFailed);

                }

                // parse result

                // try to get added licenses
                XDocument doc = XDocument.Parse(result);
                // A present AddedLicences attribute means success; an empty one means nothing
                // could be added.
                string added = doc.Root.Attribute("AddedLicences")?.Value;
                if(added != null)
                {
                    if(added == "")
                        throw new Exception(IOManagerResources.ErrorLicenseNotPossible);

                    // product keys might conain 1 space 
                    // if there is more than one key, there will be 0x,0x as delimiter
                    // so we need to replace this with a comma
                    // all product keys except max slaves are 4 numbers with 8-letters,0x....
                    // MaxActive is more complicated with: "Max. active" "slaves" "16", 
                    // not possible to avoid with replace on this keys, but as starts with constant text we just cut it away

                    added = added.Trim();
                    // Several licences are separated by commas, one licence per line in the
                    // message.
                    if (added.Contains(","))
                    {
                        added = added.Replace(",", "\r\n");
                    }
                    else if (added.StartsWith(MAX_ACTIVE_SLAVES))
                    {
                        // Only the part after the fixed prefix is split at spaces, so the prefix
                        // stays on one line.
                        if (added.Length > MAX_ACTIVE_SLAVES.Length)
                            added = MAX_ACTIVE_SLAVES + (added.Length > MAX_ACTIVE_SLAVES.Length ? added.Substring(MAX_ACTIVE_SLAVES.Length).Replace(" ", "\r\n") : "");
                    }
                    else
                    {
                        added = added.Replace(" ", "\r\n");
                    }
                    // everything fine
                    MessageBox.Show(string.Format(IOManagerResources.InfoLicenseSuccess, added), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    DialogResult = DialogResult.OK;
                    return;
                }

                // try to get an error message
                string errormsg = doc.Root.Element("Errors")?.Element("Error")?.Attribute("Text")?.Value;
                if(!string.IsNullOrEmpty(errormsg))
                {
                    throw new Exception(string.Format(IOManagerResources.ErrorLicense, errormsg));
                }

                throw new Exception(string.Format(IOManagerResources.ErrorLicense, ""));
            }
            catch (Exception errex)
            {
                MessageBox.Show(errex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// check the license code
        /// </summary>
        /// <param name="text">raw text from text box</param>
        /// <param name="code1">out: the first (most significant) code element</param>
        /// <param name="code2">out: the second (least significant) code element</param>
        /// <returns>true if both code elements could be parsed</returns>
        private bool CheckCode(string text, out uint code1, out uint code2)
        {
            code1 = 0;
            code2 = 0;

            // sanity check
            if (string.IsNullOrEmpty(text)) return false;

            // remove whitespace
            text = Regex.Replace(text, @"\s+", "");

            // should be 17 characters
            if (text.Length != 17) return false;

            // dash in the middle
            if (text.IndexOf('-') != 8) return false;

            // first part
            if (!uint.TryParse(text.Substring(0, 8), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out code1))
                return false;

            // second part
            if (!uint.TryParse(text.Substring(9, 8), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out code2))
                return false;

            return true;
        }


        private void OnLicCodeTextChanged(object sender, EventArgs e)
        {
            uint dummy1;
            uint dummy2;
            // Recomputed on every keystroke so OK is enabled only for well-formed codes.
            btOk.Enabled = CheckCode(tbLicCode.Text, out dummy1, out dummy2);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceLicenseCodeForm));
            this.label1 = new System.Windows.Forms.Label();
            this.tbLicCode = new System.Windows.Forms.TextBox();
            this.btOk = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbLicCode
            // 
            resources.ApplyResources(this.tbLicCode, "tbLicCode");
            this.tbLicCode.Name = "tbLicCode";
            this.tbLicCode.TextChanged += new System.EventHandler(this.OnLicCodeTextChanged);
            // 
            // btOk
            // 
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.Name = "btOk";
            this.btOk.UseVisualStyleBackColor = true;
            this.btOk.Click += new System.EventHandler(this.OnOk);
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // DeviceLicenseCodeForm
            // 
            this.AcceptButton = this.btOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ControlBox = false;
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.tbLicCode);
            this.Controls.Add(this.label1);
            this.Name = "DeviceLicenseCodeForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
