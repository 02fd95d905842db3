/*
 * Modal dialog that asks for a device name and closes with OK only when the trimmed text passes a
 * DNS-style check. The OK button is enabled only while the trimmed text is non-empty. A click
 * validates the name label by label. On failure it shows the resource error message and resets
 * DialogResult so the form stays open. The check covers total and label lengths, allowed
 * characters and hyphen placement. It also rejects a name made of four short numeric labels and a
 * first label shaped like a port name.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.Properties;


namespace qualelia.Controls
{
	public class PNAssignNameForm : Form
	{
        /// <summary>
        /// Inclusive bounds for the length of each dot-separated label.
        /// </summary>
        private const ushort eceNameMinLength = 1;
        private const ushort eceNameMaxLength = 63;

        private System.ComponentModel.IContainer components;
        private TextBox tbName;
        private Button btOk;
        private Button btCancel;
        private Label label1;

		public PNAssignNameForm()
		{
            InitializeComponents();
        }

        /// <summary>
        /// The getter trims, so leading or trailing spaces never reach validation or the caller;
        /// the setter stores the text as given.
        /// </summary>
        public string NameText
        {
            get { return tbName.Text.Trim(); }
            set { tbName.Text = value; }
        }

        private void tbName_TextChanged(object sender, EventArgs e)
        {
            // Trimming keeps OK disabled for text that is only whitespace.
            btOk.Enabled = tbName.Text.Trim().Length > 0;
        }

        private void btOk_Click(object sender, EventArgs e)
        {
            string sMessage;
            // caseSensitive true lets capital letters through; local-name style false means the
            // MAC-suffix shortcut is never taken from this dialog.
            bool bOK = IsValidDNSName(NameText, true, false, out sMessage);

            if (!bOK)
			{
                MessageBox.Show(this, sMessage, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // btOk is given DialogResult.OK in InitializeComponents, so without resetting to
                // None the form would close despite the error.
                DialogResult = DialogResult.None;
				return;
			}

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Walks the name once and treats the position one past the end as a virtual dot, so the
        /// last label goes through the same checks as the others. When caseSensitive is false,
        /// capitals A–Z are reported as invalid characters.
        /// </summary>
        private bool IsValidDNSName(string name, bool caseSensitive, bool allowLocalNameStyle, out string errMessage)
        {
            /* Rule (see RFC2181):
             * Up to 240 characters including [-.0..9a..zA..Z]
             * Dot (.) and hyphen (-) are not allowed as first char of a label,
             * hyphen is not allowed as last char of a label.
             * Length of a label = 1..63 chars
             * Name is not allowed to look like an IP-address
             * (i. e. [0-9]+\.[0-9]+\.[0-9]+\.[0-9]+) 
             * First label is not allowed to look like a port  (i.e. [pP][oO][rR][tT]-[0-9][0-9][0-9](-[0-9][0-9][0-9][0-9][0-9])?)
             **/
            ushort length = (ushort)name.Length;

            errMessage = null;

            // device name is up to 240 chars
            if ((length == 0) || (length > 240))
            {
                // Empty names and names over 240 characters fail before any label is examined.
                errMessage = Resources.PNName_InvalidLength;
                return false;
            }

            // noLabels counts finished labels. AllOctetsNumbers stays true only while every
            // character is a digit and every label has at most three characters. charPos is the
            // start index of the current label.
            ushort noLabels = 0;
            bool AllOctetsNumbers = true;    // flag for IP-looking
            ushort charPos = 0;        // index to start of label in array
            // The bound is <= length so the loop makes one extra pass for the virtual end dot.
            for (ushort domainPos = 0; domainPos <= length; ++domainPos)
            {
                char currentChar;   //fake end character '.', so that end of Name looks like a dot
                if (domainPos < length)
                    currentChar = name[domainPos];
                else
                    currentChar = '.';
                //check for Label length, if dot is reached
                if (currentChar == '.')
                {
                    // Example: in "ab.c" the dot at domainPos 2 closes "ab" with length 2. A
                    // leading dot or two adjacent dots give length 0 and fail the minimum.
                    ushort labelLength = (ushort)(domainPos - charPos);
                    if (labelLength < eceNameMinLength || labelLength > eceNameMaxLength)
                    {
                        errMessage = string.Format(Resources.PNName_InvalidLabelLength);
                        return false;
                    }
                    //check if label ends with hyphen
                    if (name[domainPos - 1] == '-')
                    {
                        // domainPos - 1 is the label's last character; a labelLength of at least 1
                        // keeps it inside the label.
                        errMessage = string.Format(Resources.PNName_LabelEndsWithHyphen, name.Substring(charPos, labelLength));
                        return false;
                    }
                    // A label longer than three characters cannot be one of four short numeric
                    // labels. Both port-name lengths (8 and 14) are above three, so the port check
                    // lives here.
                    if (labelLength > 3)
                    {
                        AllOctetsNumbers = false;
                        //check for port names
                        if (noLabels == 0)
                        {
                            // Only the first label is tested, and only at the two lengths
                            // IsPortName can accept. Passing true allows any case, so both
                            // "port-001" and "Port-001-00002" are rejected.
                            if (labelLength == 8 || labelLength == 14)
                            {
                                if (IsPortName(name.Substring(charPos, labelLength), true))
                                {
                                    errMessage = string.Format(Resources.PNName_LabelIsPortName, name.Substring(charPos, labelLength));
                                    return false;
                                }
                            }
                        }
                    }
                    ++noLabels;
                    // The next label starts after the dot; after the virtual end dot charPos
                    // becomes length + 1 and the loop ends.
                    charPos = (ushort)(domainPos + 1);

                    if (allowLocalNameStyle)
                    {
                        // With local-name style, if exactly 19 characters remain and they are "--"
                        // plus a 17-character MAC string, the name is accepted at once without
                        // checking those characters. Example: "dev.--00-1a-2b-3c-4d-5e".
                        if (length > charPos &&
                            length - charPos == 19 &&
                            name[charPos] == '-' && name[charPos + 1] == '-' && IsMacString(name.Substring(charPos + 2, length - charPos - 2), caseSensitive))
                            return true;
                    }
                }
                else                 // current char is not '.'
                {
                    //check if current char is not a number
                    if ((currentChar < '0') || (currentChar > '9'))
                    {
                        // Any non-digit character clears the IP-look flag.
                        AllOctetsNumbers = false;
                        //check if current char is not a lower case letter
                        if (!(((currentChar >= 'a') && (currentChar <= 'z')) ||
                            //check if current char is not a capital letter, if not case sensitive
                            (caseSensitive && (currentChar >= 'A') && (currentChar <= 'Z'))))
                        {
                            // Any character other than a letter or digit at a label start,
                            // including a hyphen, is reported as an invalid start before the
                            // hyphen rule is reached. A dot never gets here because dots take the
                            // branch above.
                            if (domainPos == charPos)
                            {
                                //hyphen or dot is not allowed as first character in label
                                errMessage = string.Format(Resources.PNName_InvalidLabelStart, currentChar);
                                return false;
                            }
                            // Inside a label, the hyphen is the only character allowed besides
                            // letters and digits.
                            if (currentChar != '-')
                            {
                                errMessage = string.Format(Resources.PNName_InvalidChar, currentChar);
                                return false;
                            }
                        }
                    }
                }
            } // end of loop
            //check if all labels are numbers
            if (AllOctetsNumbers && noLabels == 4)
            {
                errMessage = Resources.PNName_LikeIpAddress;
                return false;
            }
            //length ok, no weird char
            return true;
        }

        /// <summary>
        /// checks for Ethernet port name [pP][oO][rR][tT]-[0-9][0-9][0-9](-[0-9][0-9][0-9][0-9][0-9])?
        /// </summary>
        private bool IsPortName(string name, bool caseSensitive)
        {
            // Null or empty input is never a port name.
            if (string.IsNullOrEmpty(name))
                return false;
            ushort length = (ushort)name.Length;
            if (length != 8 && length != 14)  // port-xxx || port-xxx-xxxxx
                return false;
            // The first eight characters must be "port-" with the letters in any case, followed by
            // three digits. With caseSensitive false, the following block narrows this to
            // lower-case "port" only.
            if ((name[0] != 'p' && name[0] != 'P') ||
                (name[1] != 'o' && name[1] != 'O') ||
                (name[2] != 'r' && name[2] != 'R') ||
                (name[3] != 't' && name[3] != 'T') ||
                (name[4] != '-') ||
                (name[5] < '0' || name[5] > '9') ||
                (name[6] < '0' || name[6] > '9') ||
                (name[7] < '0' || name[7] > '9'))
                return false;
            //is case-insensibel. We have to check if chars are in lower case:
            if (!caseSensitive)
            {
                //all lower case?
                if (name[0] == 'P' || name[1] == 'O' || name[2] == 'R' || name[3] == 'T')
                    return false;
            }
            // An 8-character match is the short form, e.g. "port-001".
            if (length == 8)
                return true;
            // The 14-character form also needs '-' at index 8 and five digits at indexes 9–13,
            // e.g. "port-001-00002".
            return (name[8] == '-' && name[9] >= '0' && name[9] <= '9' &&
                    name[10] >= '0' && name[10] <= '9' &&
                    name[11] >= '0' && name[11] <= '9' &&
                    name[12] >= '0' && name[12] <= '9' &&
                    name[13] >= '0' && name[13] <= '9');
        }

        /// <summary>
        /// Accepts only the 17-character form xx-xx-xx-xx-xx-xx with a hex digit at every position
        /// that is not a separator.
        /// </summary>
        private bool IsMacString(string name, bool caseSensitive)
        {
            if (string.IsNullOrEmpty(name))
                return false;
            if (name.Length != 17)
                return false;
            // With caseSensitive false, an upper-case A–F at any hex position rejects the whole
            // string, so only lower-case hex passes.
            if (!caseSensitive)    // no hex digit is allowed as capital letter
            {
                if ((name[0] >= 'A' && name[0] <= 'F') ||
                    (name[1] >= 'A' && name[1] <= 'F') ||
                    (name[3] >= 'A' && name[3] <= 'F') ||
                    (name[4] >= 'A' && name[4] <= 'F') ||
                    (name[6] >= 'A' && name[6] <= 'F') ||
                    (name[7] >= 'A' && name[7] <= 'F') ||
                    (name[9] >= 'A' && name[9] <= 'F') ||
                    (name[10] >= 'A' && name[10] <= 'F') ||
                    (name[12] >= 'A' && name[12] <= 'F') ||
                    (name[13] >= 'A' && name[13] <= 'F') ||
                    (name[15] >= 'A' && name[15] <= 'F') ||
                    (name[16] >= 'A' && name[16] <= 'F'))
                    return false;
            }
            // Separators must be hyphens at indexes 2, 5, 8, 11 and 14; colons are not accepted.
            if (name[2] != '-' || name[5] != '-' || name[8] != '-' || name[11] != '-' || name[14] != '-')
                return false;

            // OR-ing with 32 folds ASCII 'A'–'F' onto 'a'–'f', so one range test accepts both
            // cases of a hex letter.
            if (!((name[0] >= '0' && name[0] <= '9') ||
                ((name[0] | 32) >= 'a' && (name[0] | 32) <= 'f')))
                return false;
            if (!((name[1] >= '0' && name[1] <= '9') ||
                ((name[1] | 32) >= 'a' && (name[1] | 32) <= 'f')))
                return false;
            if (!((name[3] >= '0' && name[3] <= '9') ||
                ((name[3] | 32) >= 'a' && (name[3] | 32) <= 'f')))
                return false;
            if (!((name[4] >= '0' && name[4] <= '9') ||
                ((name[4] | 32) >= 'a' && (name[4] | 32) <= 'f')))
                return false;
            if (!((name[6] >= '0' && name[6] <= '9') ||
                ((name[6] | 32) >= 'a' && (name[6] | 32) <= 'f')))
                return false;
            if (!((name[7] >= '0' && name[7] <= '9') ||
                ((name[7] | 32) >= 'a' && (name[7] | 32) <= 'f')))
                return false;
            if (!((name[9] >= '0' && name[9] <= '9') ||
                ((name[9] | 32) >= 'a' && (name[9] | 32) <= 'f')))
                return false;
            if (!((name[10] >= '0' && name[10] <= '9') ||
                ((name[10] | 32) >= 'a' && (name[10] | 32) <= 'f')))
                return false;
            if (!((name[12] >= '0' && name[12] <= '9') ||
                ((name[12] | 32) >= 'a' && (name[12] | 32) <= 'f')))
                return false;
            if (!((name[13] >= '0' && name[13] <= '9') ||
                ((name[13] | 32) >= 'a' && (name[13] | 32) <= 'f')))
                return false;
            if (!((name[15] >= '0' && name[15] <= '9') ||
                ((name[15] | 32) >= 'a' && (name[15] | 32) <= 'f')))
                return false;
            if (!((name[16] >= '0' && name[16] <= '9') ||
                ((name[16] | 32) >= 'a' && (name[16] | 32) <= 'f')))
                return false;

            return true;
        }

        #region cleanup
        /// <summary>
        /// Disposes the designer's component container only on an explicit dispose, then lets the
        /// base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region designer generated code
        private void InitializeComponents()
        {
            // Texts, sizes and positions of the form and its controls come from the form's
            // resources.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PNAssignNameForm));
            this.tbName = new System.Windows.Forms.TextBox();
            this.btOk = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
            // 
            // btOk
            // 
            resources.ApplyResources(this.btOk, "btOk");
            // This is what closes the dialog after a successful click; btOk_Click overrides it
            // with None when validation fails.
            this.btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOk.Name = "btOk";
            this.btOk.UseVisualStyleBackColor = true;
            this.btOk.Click += new System.EventHandler(this.btOk_Click);
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // PNAssignNameForm
            // 
            this.AcceptButton = this.btOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            // With btOk as AcceptButton and btCancel as CancelButton, Enter runs the same
            // validation as a click and Escape closes with Cancel without validating.
            this.CancelButton = this.btCancel;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.tbName);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PNAssignNameForm";
            this.ShowIcon = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
