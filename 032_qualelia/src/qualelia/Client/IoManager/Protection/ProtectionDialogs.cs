// The protection page's dialogs: NewVersionForm is the dialog confirming a scheme's changes with its
// password (ProtectionConfirmChangesPasswordForm), ImportFromFile_Form the import of a protected file's
// profiles and schemes (InspectraProfileImportForm, whose InitFromDat is the page's fill).
global using NewVersionForm = qualelia.Client.IoManager.Protection.ProtectionConfirmChangesPasswordForm;
global using ImportFromFile_Form = InspectraProfileImportForm;
// AskForPasswordAtSchemeChange is the form asking for the passwords of the schemes that protect the selected elements now.
global using AskForPasswordAtSchemeChange = qualelia.Client.IoManager.ProtectionUnprotectForm;

using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using cytaRio.Shared;
using qualelia.Client.IoManager.Protection;

namespace qualelia.Client.IoManager.Protection.Dialogs
{
    internal static class ImportFromFileFormFill
    {
        public static bool fill(this InspectraProfileImportForm form, IProfileManager profileManager, IProtectionManager protectionManager, string fileName, bool bImportDat, bool bImportSchemes)
        {
            return form.InitFromDat(profileManager, protectionManager, fileName, bImportDat, bImportSchemes);
        }
    }

    /// <summary>
    /// Base of the protection page's small dialogs: labelled rows above OK and Cancel. OK closes the
    /// dialog with OK only when Accept returns true; a wrong password leaves it open for another try.
    /// </summary>
    internal abstract class ProtectionDialog : Form
    {
        private readonly Button ok = new Button();
        private readonly Button cancel = new Button();
        private int rows;

        protected ProtectionDialog(string caption)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ok.Text = IOManagerResources.GetString("OK");
            cancel.Text = IOManagerResources.GetString("Cancel");
            cancel.DialogResult = DialogResult.Cancel;
            ok.Click += (sender, e) =>
            {
                if (Accept())
                    DialogResult = DialogResult.OK;
            };
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(ok);
            Controls.Add(cancel);
            Layout(140);
        }

        protected T AddRow<T>(string label, T control, int height = 20) where T : Control
        {
            int y = 12 + rows * 28;
            Controls.Add(new Label { Text = label, Location = new Point(12, y + 3), AutoSize = true });
            control.Location = new Point(160, y);
            control.Size = new Size(220, height);
            Controls.Add(control);
            rows += (height + 27) / 28;
            Layout(12 + rows * 28 + 8);
            return control;
        }

        protected TextBox AddPassword(string label)
        {
            return AddRow(label, new TextBox { UseSystemPasswordChar = true });
        }

        private new void Layout(int buttonsTop)
        {
            ok.SetBounds(224, buttonsTop, 75, 23);
            cancel.SetBounds(305, buttonsTop, 75, 23);
            ClientSize = new Size(392, buttonsTop + 35);
        }

        protected abstract bool Accept();

        protected static byte[] Hash(string password)
        {
            return CPasswordHasher.GetHasher(ProtectionHashType.SHA256).HashPassword(password);
        }

        protected bool Check(CheckHashedPassword check, string password, string schemeName = null)
        {
            if (check(Hash(password)) == ProtectionProblem.NoProblem)
                return true;
            string text = schemeName == null ? IOManagerResources.WrongPassword : IOManagerResources.WrongPassword + ": " + schemeName;
            MessageBox.Show(this, text, IOManagerResources.ProtectionPasswordCheckerCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        /// <summary>A new password must be valid (CPasswordValidation) and typed twice alike.</summary>
        protected bool CheckNew(TextBox password, TextBox confirm)
        {
            string problem = null;
            if (!CPasswordValidation.IsValidPassword(password.Text))
                problem = IOManagerResources.GetString("ProtectionPasswordInvalid");
            else if (password.Text != confirm.Text)
                problem = IOManagerResources.GetString("ProtectionPasswordsDiffer");
            if (problem == null)
                return true;
            MessageBox.Show(this, problem, IOManagerResources.ProtectionPasswordCheckerCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }
    }

    /// <summary>Asks for the password of the scheme about to be assigned.</summary>
    internal class EnterPasswordForm : ProtectionDialog
    {
        private readonly CheckHashedPassword check;
        private readonly TextBox password;

        public EnterPasswordForm(CheckHashedPassword check)
            : base(IOManagerResources.protectElement)
        {
            this.check = check;
            password = AddPassword(IOManagerResources.GetString("ProtectionPassword"));
        }

        protected override bool Accept()
        {
            return Check(check, password.Text);
        }
    }

    /// <summary>Changes a scheme's password: the current one, then the new one twice.</summary>
    internal class ChangePasswordForm : ProtectionDialog
    {
        private readonly CheckHashedPassword check;
        private readonly TextBox oldPassword;
        private readonly TextBox newPassword;
        private readonly TextBox confirm;

        public ChangePasswordForm(CheckHashedPassword check)
            : base(IOManagerResources.changePassword)
        {
            this.check = check;
            oldPassword = AddPassword(IOManagerResources.GetString("ProtectionPassword"));
            newPassword = AddPassword(IOManagerResources.GetString("ProtectionNewPassword"));
            confirm = AddPassword(IOManagerResources.GetString("ProtectionConfirmPassword"));
        }

        /// <summary>The new password, hashed as the scheme keeps it.</summary>
        public byte[] NewPassword
        {
            get { return Hash(newPassword.Text); }
        }

        protected override bool Accept()
        {
            return Check(check, oldPassword.Text) && CheckNew(newPassword, confirm);
        }
    }

    /// <summary>
    /// Makes a new scheme (or a clone): its name, author, copyright and dongles on the scheme tab, its
    /// password typed twice. OK stores them in the scheme.
    /// </summary>
    internal class ProtectionManagerForm : ProtectionDialog
    {
        private readonly CProtectionScheme scheme;
        private readonly ProtectionSchemeControl schemeControl = new ProtectionSchemeControl(true, true);
        private readonly TextBox password;
        private readonly TextBox confirm;

        public ProtectionManagerForm(CProtectionScheme scheme, IoConfigurationConfigurationControl parent)
            : base(IOManagerResources.newScheme)
        {
            this.scheme = scheme;
            int height = schemeControl.Height + 30;
            ProtectionSchemesTab tab = new ProtectionSchemesTab(parent.DongleInfo);
            tab.Text = IOManagerResources.newScheme;
            schemeControl.Dock = DockStyle.Fill;
            schemeControl.parent = tab;
            schemeControl.ReadOnly = false;
            schemeControl.SetProperties(scheme);
            tab.Controls.Add(schemeControl);
            TabControl tabs = new TabControl();
            tabs.TabPages.Add(tab);
            AddRow(string.Empty, tabs, height).SetBounds(12, 12, 368, height);
            password = AddPassword(IOManagerResources.GetString("ProtectionPassword"));
            confirm = AddPassword(IOManagerResources.GetString("ProtectionConfirmPassword"));
        }

        protected override bool Accept()
        {
            if (!CheckNew(password, confirm) || !schemeControl.SaveProperties())
                return false;
            scheme.ProtectionInfo.ChangePassword(Hash(password.Text));
            return true;
        }
    }

    /// <summary>Lets the user pick which of a scheme's elements are exported; all are ticked at first.</summary>
    internal class ChooseElementsForExport : ProtectionDialog
    {
        private readonly CheckedListBox list = new CheckedListBox { CheckOnClick = true };
        private readonly List<IProtectableElement> elements = new List<IProtectableElement>();

        public ChooseElementsForExport(bool bExport)
            : base(IOManagerResources.exportSchemeToFile)
        {
            AddRow(IOManagerResources.chooseElements, list, 140);
        }

        public void FillGrid(List<IProtectableElement> elementsToExport, Dictionary<IProtectableElement, CProtectionScheme> schemes)
        {
            elements.Clear();
            list.Items.Clear();
            foreach (IProtectableElement element in elementsToExport)
            {
                elements.Add(element);
                list.Items.Add(ProtectableElement.GetProtectionTypePluralString(element.ProtectionType) + ": " + element.Name, true);
            }
        }

        public List<IProtectableElement> ElementsToSave
        {
            get
            {
                List<IProtectableElement> result = new List<IProtectableElement>();
                foreach (int index in list.CheckedIndices)
                    result.Add(elements[index]);
                return result;
            }
        }

        protected override bool Accept()
        {
            return true;
        }
    }
}

namespace qualelia.Client.IoManager.Protection
{
    /// <summary>The scheme tab of the new-scheme dialog: its scheme control adds the dongle the server reports.</summary>
    public class ProtectionSchemesTab : TabPage
    {
        public ProtectionSchemesTab(ConnectedDongle connectedDongle)
        {
            ConnectedDongle = connectedDongle;
        }

        public ConnectedDongle ConnectedDongle { get; private set; }
    }
}
