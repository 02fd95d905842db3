/*
 * Two small modal dialogs, both built entirely in code. The measuring-location dialog connects
 * once, while it is being constructed, to the store's server without logging in. It lists a fixed
 * entry for a new location first, followed by the store's locations that are not in the used list,
 * and copies the selection into its result properties whenever it closes. The password dialog
 * collects a user name and password; when checking is requested, its OK button keeps the dialog
 * open until the owner accepts the pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;

namespace qualelia.HD.Client.Dialogs
{
    /// <summary>
    /// Picks a measuring location of a length store for a new measuring location of the level: one
    /// of the store's locations not used yet (ids in usedIds), or a new one (SelectedLocationId -1).
    /// </summary>
    public class FormMeasuringLocation : Form
    {
        /// <summary>
        /// Holds the NewEntry string at index 0, followed by MlEntry items; only an MlEntry
        /// selection yields a real id.
        /// </summary>
        readonly ListBox list = new ListBox { Dock = DockStyle.Fill };
        readonly Label status = new Label { Dock = DockStyle.Bottom, Height = 30 };
        /// <summary>
        /// Text of the first list item; because it is a plain string rather than an MlEntry,
        /// choosing it gives id -1.
        /// </summary>
        const string NewEntry = "<New measuring location>";

        public FormMeasuringLocation(HdStoreId storeId, List<int> usedIds)
        {
            Text = "Measuring location";
            ClientSize = new System.Drawing.Size(320, 280);
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 32 };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            buttons.Controls.AddRange(new Control[] { ok, cancel });
            // The list is added before the bottom-docked controls. WinForms docks from the
            // last-added control, so the button panel takes the bottom edge, the status label sits
            // above it and the list fills the rest.
            Controls.Add(list);
            Controls.Add(status);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            // Defaults are set before loading, so a store that cannot be read still leaves -1 and
            // "".
            SelectedLocationId = -1;
            SelectedLocationName = "";
            list.Items.Add(NewEntry);
            // The reader is disposed right after filling, so the list is loaded once and never
            // refreshed.
            using (IHdReader reader = HdClient.CreateReader(HdUserType.PdaClient))
            {
                reader.ShowConnectionError = false;
                reader.UserLoginOptions = HdUserLoginOptions.SkipLogin;
                // A null storeId skips the connection and takes the else branch, which shows
                // whatever error text the unconnected reader reports.
                if (storeId != null && reader.Connect(storeId.ServerHost, storeId.ServerPort))
                {
                    // Stores are matched by name only, on the given server; if none matches, the
                    // list keeps just the new-location entry.
                    HdReaderStore store = reader.Stores.FirstOrDefault(s => s.Id.StoreName == storeId.StoreName);
                    // A null usedIds excludes nothing. For example, store locations 1, 2 and 3
                    // with usedIds {2} list the entries for 1 and 3.
                    if (store != null)
                        foreach (KeyValuePair<int, string> ml in store.MeasuringLocations)
                            if (usedIds == null || !usedIds.Contains(ml.Key)) list.Items.Add(new MlEntry(ml.Key, ml.Value));
                }
                else status.Text = reader.ConnectionError;
            }
            // Preselects the new-location entry, so OK without touching the list means "create a
            // new one".
            list.SelectedIndex = 0;
            // Double-click accepts whichever item is currently selected.
            list.DoubleClick += delegate { DialogResult = DialogResult.OK; Close(); };
            // Runs on every close, Cancel included, so the properties always mirror the selection;
            // callers must look at DialogResult to tell OK from Cancel.
            FormClosing += delegate
            {
                // The cast yields null for the NewEntry string, which maps to -1 and "".
                MlEntry l = list.SelectedItem as MlEntry;
                SelectedLocationId = l == null ? -1 : l.Id;
                SelectedLocationName = l == null ? "" : l.Name;
            };
        }

        public int SelectedLocationId { get; private set; }
        public string SelectedLocationName { get; private set; }

        /// <summary>
        /// List item for one location. ToString supplies the shown text: id 7 named "Roll" appears
        /// as "Roll (7)", and a null name appears as " (7)".
        /// </summary>
        class MlEntry
        {
            public readonly int Id;
            public readonly string Name;
            public MlEntry(int id, string name) { Id = id; Name = name ?? ""; }
            public override string ToString() { return Name + " (" + Id + ")"; }
        }
    }

    /// <summary>
    /// Asks for a user name and password. With check, OK passes only when the owner (an
    /// IUserPasswordCheck) accepts the entry; an owner that cannot check refuses it.
    /// </summary>
    public class FormUserNameAndPassword : Form
    {
        readonly TextBox tbUser = new TextBox { Left = 100, Top = 12, Width = 200 };
        readonly TextBox tbPassword = new TextBox { Left = 100, Top = 40, Width = 200, UseSystemPasswordChar = true };
        readonly Label lbError = new Label { Left = 12, Top = 68, Width = 290, ForeColor = System.Drawing.Color.Firebrick };
        /// <summary>
        /// Null when the owner is null or does not implement IUserPasswordCheck.
        /// </summary>
        readonly IUserPasswordCheck checker;

        public FormUserNameAndPassword(IWin32Window owner, string userName, bool allowEditUserName, bool check)
        {
            checker = owner as IUserPasswordCheck;
            Text = "User name and password";
            ClientSize = new System.Drawing.Size(314, 126);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            // OK has no DialogResult of its own, so pressing it closes nothing by itself; the
            // Click handler decides.
            Button ok = new Button { Text = "OK", Left = 144, Top = 92 };
            Button cancel = new Button { Text = "Cancel", Left = 226, Top = 92, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { new Label { Text = "User name", Left = 12, Top = 15, Width = 86 }, tbUser,
                new Label { Text = "Password", Left = 12, Top = 43, Width = 86 }, tbPassword, lbError, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            tbUser.Text = userName ?? "";
            tbUser.ReadOnly = !allowEditUserName;
            // Focus starts in the first field the user can actually edit.
            ActiveControl = tbUser.ReadOnly ? tbPassword : tbUser;
            ok.Click += delegate
            {
                // Without check, any entry is accepted. With check and no checker, every attempt
                // is refused, so only Cancel can close the dialog.
                if (check && (checker == null || !checker.CheckUserPassword(UserName, Password)))
                {
                    lbError.Text = checker == null ? "The password cannot be checked here." : "Wrong user name or password.";
                    // Selects the password so a retry overwrites it.
                    tbPassword.SelectAll();
                    tbPassword.Focus();
                    return;
                }
                DialogResult = DialogResult.OK;
                Close();
            };
        }

        /// <summary>
        /// Both values are read live from the text boxes, so they are still available after the
        /// dialog closes, including after Cancel.
        /// </summary>
        public string UserName { get { return tbUser.Text; } }
        public string Password { get { return tbPassword.Text; } }
    }
}
