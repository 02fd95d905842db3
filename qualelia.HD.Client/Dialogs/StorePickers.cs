/*
 * Server and store selection for HD. A shared helper keeps a most-recently-used server list in a
 * combo box and stores it as one ';'-joined string. A user control connects with the entered
 * credentials and lists the stores that match its filters, a dialog wraps that control, and a
 * separate dialog validates just a server and port. Each connection uses a reader that is created,
 * connected, queried and disposed within a single method, so nothing stays connected between
 * calls. Wanted store names survive a relisting because the control remembers them and reapplies
 * them after each ListStores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;

namespace qualelia.HD.Client.Dialogs
{
    /// <summary>
    /// Default lists only stores that are both visible and valid; the other members also admit
    /// hidden stores, invalid stores, or both (see ListStores).
    /// </summary>
    public enum HdControlStoreFilter { Default, IncludeHidden, IncludeInvalid, IncludeHiddenAndInvalid }

    /// <summary>The most recently used servers: "host:port" entries separated by ';', newest first.</summary>
    static class ServerMru
    {
        /// <summary>
        /// Save keeps at most this many entries; anything beyond drops off the end.
        /// </summary>
        const int Max = 10;

        /// <summary>
        /// Entries are trimmed and exact repeats skipped: "a:1; b:2;;a:1" loads the items a:1 and
        /// b:2.
        /// </summary>
        public static void Load(ComboBox combo, string list)
        {
            combo.Items.Clear();
            foreach (string s in (list ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                if (!combo.Items.Contains(s.Trim())) combo.Items.Add(s.Trim());
        }

        /// <summary>
        /// Builds the new list from the combo's items without changing the combo, moving the
        /// current server to the front. For example, items {b:2, a:1} with server "a" and port 1
        /// give "a:1;b:2". An empty server leaves the order unchanged.
        /// </summary>
        public static string Save(ComboBox combo, string server, int port)
        {
            List<string> items = combo.Items.Cast<string>().ToList();
            if (!string.IsNullOrEmpty(server))
            {
                string entry = server + ":" + port;
                // Removes any earlier copy of the entry, ignoring case, so it appears only once,
                // at the front.
                items.RemoveAll(i => string.Equals(i, entry, StringComparison.OrdinalIgnoreCase));
                items.Insert(0, entry);
            }
            return string.Join(";", items.Take(Max));
        }

        /// <summary>Splits "host:port"; a bare host keeps the given port.</summary>
        public static string Split(string text, ref int port)
        {
            // Only a colon after at least one character, followed by a number, splits the text.
            // "srv:9000" gives "srv" and port 9000; "srv" and "srv:x" come back unchanged, with
            // port untouched.
            text = (text ?? "").Trim();
            int i = text.LastIndexOf(':');
            int p;
            if (i > 0 && int.TryParse(text.Substring(i + 1), out p)) { port = p; return text.Substring(0, i); }
            return text;
        }
    }

    /// <summary>
    /// Picks an HD server (with port and credentials) and one or more of its stores: Connect asks the
    /// server for its stores and lists those of the wanted type that offer the checked features.
    /// </summary>
    public class HdControlStorePicker : UserControl
    {
        /// <summary>
        /// Its items are "host:port" entries; choosing one splits it into host and port.
        /// </summary>
        readonly ComboBox cbServer = new ComboBox { Left = 80, Top = 4, Width = 160 };
        readonly NumericUpDown udPort = new NumericUpDown { Left = 246, Top = 4, Width = 64, Minimum = 1, Maximum = 65535, Value = 9180 };
        readonly TextBox tbUser = new TextBox { Left = 80, Top = 30, Width = 230 };
        readonly TextBox tbPassword = new TextBox { Left = 80, Top = 56, Width = 230, UseSystemPasswordChar = true };
        readonly Button btConnect = new Button { Left = 316, Top = 3, Width = 70, Text = "Connect" };
        readonly ListBox lbStores = new ListBox { Left = 80, Top = 82, Width = 306, Height = 100 };
        readonly Label lbError = new Label { Left = 80, Top = 186, Width = 306, AutoSize = false, ForeColor = System.Drawing.Color.Firebrick };
        /// <summary>
        /// Empty means every store type is listed.
        /// </summary>
        List<HdStoreType> storeTypes = new List<HdStoreType>();
        List<ReaderFeature> readerFeatures = new List<ReaderFeature>();
        List<WriterFeature> writerFeatures = new List<WriterFeature>();
        /// <summary>
        /// Names the caller asked to select, reapplied after each listing.
        /// </summary>
        string[] wantedStores = new string[0];

        public HdControlStorePicker()
        {
            Size = new System.Drawing.Size(392, 210);
            Controls.Add(new Label { Text = "Server", Left = 4, Top = 7, Width = 70 });
            Controls.Add(new Label { Text = "User", Left = 4, Top = 33, Width = 70 });
            Controls.Add(new Label { Text = "Password", Left = 4, Top = 59, Width = 70 });
            Controls.Add(new Label { Text = "Store", Left = 4, Top = 85, Width = 70 });
            Controls.AddRange(new Control[] { cbServer, udPort, tbUser, tbPassword, btConnect, lbStores, lbError });
            btConnect.Click += delegate { ListStores(); };
            // Choosing an MRU entry moves its port into udPort. The port is clamped to 1..65535
            // because a NumericUpDown Value outside its Minimum and Maximum throws.
            cbServer.SelectedIndexChanged += delegate
            {
                int port = (int)udPort.Value;
                cbServer.Text = ServerMru.Split(cbServer.Text, ref port);
                udPort.Value = Math.Max(1, Math.Min(65535, port));
            };
        }

        public string SelectedServer { get { return cbServer.Text.Trim(); } set { cbServer.Text = value ?? ""; } }
        /// <summary>
        /// Clamped for the same reason: 0 becomes 1 and 70000 becomes 65535.
        /// </summary>
        public int SelectedPort { get { return (int)udPort.Value; } set { udPort.Value = Math.Max(1, Math.Min(65535, value)); } }
        public string Username { get { return tbUser.Text; } set { tbUser.Text = value ?? ""; } }
        public string Password { get { return tbPassword.Text; } set { tbPassword.Text = value ?? ""; } }
        public HdControlStoreFilter StoreFilter { get; set; }

        public bool StoreMultiSelect
        {
            get { return lbStores.SelectionMode == SelectionMode.MultiExtended; }
            // MultiExtended lets the user pick several stores with Shift and Ctrl; otherwise only
            // one can be selected.
            set { lbStores.SelectionMode = value ? SelectionMode.MultiExtended : SelectionMode.One; }
        }

        /// <summary>The one store type listed (null: all types).</summary>
        public HdStoreType? StoreTypeFilter
        {
            // Returns a type only when exactly one is set, so a filter of two types reads as null
            // even though it still applies.
            get { return storeTypes.Count == 1 ? storeTypes[0] : (HdStoreType?)null; }
            set { storeTypes = value.HasValue ? new List<HdStoreType> { value.Value } : new List<HdStoreType>(); }
        }

        /// <summary>
        /// Hands out the live list, so changes the caller makes to it affect the next ListStores.
        /// </summary>
        public List<HdStoreType> StoreTypeFilters { get { return storeTypes; } set { storeTypes = value ?? new List<HdStoreType>(); } }

        public string SelectedStoreName
        {
            // Before any store is selected, falls back to the first wanted name, or "" if there is
            // none.
            get { return lbStores.SelectedItem != null ? lbStores.SelectedItem.ToString() : wantedStores.FirstOrDefault() ?? ""; }
            set { SelectedStoreNames = string.IsNullOrEmpty(value) ? new string[0] : new[] { value }; }
        }

        public string[] SelectedStoreNames
        {
            get { return lbStores.SelectedItems.Count > 0 ? lbStores.SelectedItems.Cast<object>().Select(o => o.ToString()).ToArray() : wantedStores; }
            set
            {
                // Before the first listing, the wanted names are added as items so they are
                // visible and selected; ListStores later replaces them. Names that are not in the
                // list stay wanted without being selected, and in single mode the last name found
                // wins.
                wantedStores = value ?? new string[0];
                lbStores.ClearSelected();
                if (lbStores.Items.Count == 0 && wantedStores.Length > 0) lbStores.Items.AddRange(wantedStores);
                foreach (string s in wantedStores)
                {
                    int i = lbStores.Items.IndexOf(s);
                    if (i >= 0) lbStores.SetSelected(i, true);
                }
            }
        }

        /// <summary>
        /// Null lists become empty. ListStores checks the reader features against the server.
        /// </summary>
        public void SetCheckedFeatures(List<ReaderFeature> reader, List<WriterFeature> writer)
        {
            readerFeatures = reader ?? new List<ReaderFeature>();
            writerFeatures = writer ?? new List<WriterFeature>();
        }

        public void LoadServerMRUList(string list) { ServerMru.Load(cbServer, list); }

        /// <summary>
        /// Records the current server and port as the newest entry.
        /// </summary>
        public string SaveServerMRUList() { return ServerMru.Save(cbServer, SelectedServer, SelectedPort); }

        /// <summary>Connects with the entered credentials and lists the stores that fit the filters.</summary>
        public void ListStores()
        {
            // Clears the previous error so only this attempt's message shows.
            lbError.Text = "";
            using (IHdReader reader = HdClient.CreateReader(HdUserType.PdaClient))
            {
                reader.ShowConnectionError = false;
                // Logs in with the user name and password typed into the control.
                reader.UserLoginOptions = HdUserLoginOptions.UserNameProvided;
                reader.UserLoginInfo.UserName = Username;
                reader.UserLoginInfo.Password = Password;
                // On failure the previous list is left unchanged and only the error is shown.
                if (!reader.Connect(SelectedServer, SelectedPort)) { lbError.Text = reader.ConnectionError; return; }
                if (!reader.Supports(readerFeatures)) { lbError.Text = "The server lacks a required feature."; return; }
                // Both flags come from StoreFilter: for example, IncludeHidden admits a hidden
                // store only if it is also valid.
                bool hidden = StoreFilter == HdControlStoreFilter.IncludeHidden || StoreFilter == HdControlStoreFilter.IncludeHiddenAndInvalid;
                bool invalid = StoreFilter == HdControlStoreFilter.IncludeInvalid || StoreFilter == HdControlStoreFilter.IncludeHiddenAndInvalid;
                // The list is cleared only after the server has connected and passed the feature
                // check.
                lbStores.Items.Clear();
                foreach (HdReaderStore s in reader.Stores)
                    if ((hidden || !s.Hidden) && (invalid || s.Valid) && (storeTypes.Count == 0 || storeTypes.Contains(s.Type)))
                        lbStores.Items.Add(s.Id.StoreName);
                // Reapplies names set through the SelectedStore properties. A selection the user
                // made by hand in the list is not held in wantedStores, so it is lost on
                // relisting.
                SelectedStoreNames = wantedStores;
            }
        }
    }

    /// <summary>A dialog around HdControlStorePicker.</summary>
    public class HdFormStorePicker : Form
    {
        /// <summary>
        /// Fills the form above the button panel, which is added after it and so docks first.
        /// </summary>
        readonly HdControlStorePicker picker = new HdControlStorePicker { Dock = DockStyle.Fill };

        public HdFormStorePicker(string server, int port)
        {
            Text = "Select HD store";
            ClientSize = new System.Drawing.Size(400, 250);
            StartPosition = FormStartPosition.CenterParent;
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 32 };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            buttons.Controls.AddRange(new Control[] { ok, cancel });
            Controls.Add(picker);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            // An empty server falls back to this machine's host name.
            picker.SelectedServer = string.IsNullOrEmpty(server) ? Dns.GetHostName() : server;
            // Goes through SelectedPort's clamp, so a port of 0 becomes 1.
            picker.SelectedPort = port;
        }

        public List<HdStoreType> StoreTypeFilters { get { return picker.StoreTypeFilters; } set { picker.StoreTypeFilters = value; } }
        public string SelectedServer { get { return picker.SelectedServer; } }
        public int SelectedPort { get { return picker.SelectedPort; } }
        /// <summary>
        /// Like the other properties here, it only forwards to the picker and is meaningful after
        /// ListStores or a preset name.
        /// </summary>
        public string SelectedStoreName { get { return picker.SelectedStoreName; } }
        public string Username { get { return picker.Username; } }
        public string Password { get { return picker.Password; } }

        public void SetCheckedFeatures(List<ReaderFeature> reader, List<WriterFeature> writer) { picker.SetCheckedFeatures(reader, writer); }
        public void LoadMRUList(string list) { picker.LoadServerMRUList(list); }
        public string SaveMRUList() { return picker.SaveServerMRUList(); }
    }

    /// <summary>Picks an HD server and port; OK checks that the server answers with the wanted features.</summary>
    public class HdFormServerPicker : Form
    {
        readonly ComboBox cbServer = new ComboBox { Left = 70, Top = 10, Width = 200 };
        /// <summary>
        /// Has no Value in its initializer; the constructor sets it.
        /// </summary>
        readonly NumericUpDown udPort = new NumericUpDown { Left = 276, Top = 10, Width = 70, Minimum = 1, Maximum = 65535 };
        readonly Label lbError = new Label { Left = 10, Top = 40, Width = 336, Height = 30, ForeColor = System.Drawing.Color.Firebrick };
        List<ReaderFeature> readerFeatures = new List<ReaderFeature>();

        public HdFormServerPicker(string server, int port)
        {
            Text = "Select HD server";
            ClientSize = new System.Drawing.Size(356, 110);
            StartPosition = FormStartPosition.CenterParent;
            Button ok = new Button { Text = "OK", Left = 190, Top = 76 };
            Button cancel = new Button { Text = "Cancel", Left = 271, Top = 76, DialogResult = DialogResult.Cancel };
            Controls.Add(new Label { Text = "Server", Left = 10, Top = 13, Width = 56 });
            Controls.AddRange(new Control[] { cbServer, udPort, lbError, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            cbServer.Text = server ?? "";
            // A port of 0 or less falls back to 9180; anything above the range is clamped, so
            // 70000 becomes 65535.
            udPort.Value = Math.Max(1, Math.Min(65535, port <= 0 ? 9180 : port));
            // Choosing a "host:port" MRU entry splits it into the text box and the port field.
            cbServer.SelectedIndexChanged += delegate
            {
                int p = (int)udPort.Value;
                cbServer.Text = ServerMru.Split(cbServer.Text, ref p);
                udPort.Value = p;
            };
            // The dialog closes with OK only when Check passes; otherwise it stays open showing
            // the error.
            ok.Click += delegate { if (Check()) { DialogResult = DialogResult.OK; Close(); } };
        }

        public string SelectedServer { get { return cbServer.Text.Trim(); } }
        public int SelectedPort { get { return (int)udPort.Value; } }
        /// <summary>The first IPv4 address of the server; null when the name does not resolve.</summary>
        public string SelectedIPAddress { get; private set; }

        /// <summary>
        /// Replaces the feature list with this single reader feature.
        /// </summary>
        public void SetCheckedFeatures(ReaderFeature reader, List<WriterFeature> writer)
        {
            readerFeatures = new List<ReaderFeature> { reader };
        }

        public void LoadMRUList(string list) { ServerMru.Load(cbServer, list); }
        public string SaveMRUList() { return ServerMru.Save(cbServer, SelectedServer, SelectedPort); }

        /// <summary>
        /// Runs in order: a non-empty name, a DNS lookup that only fills SelectedIPAddress, a
        /// connection without login, then the feature check. A failed lookup does not stop the
        /// check.
        /// </summary>
        bool Check()
        {
            lbError.Text = "";
            if (SelectedServer.Length == 0) { lbError.Text = "Enter a server."; return false; }
            try
            {
                // Takes the first IPv4 address; a name that has only IPv6 addresses gives null.
                IPAddress ip = Dns.GetHostAddresses(SelectedServer).FirstOrDefault(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
                SelectedIPAddress = ip == null ? null : ip.ToString();
            }
            catch (System.Net.Sockets.SocketException) { SelectedIPAddress = null; }
            // The reader is disposed as soon as the check finishes; the dialog holds no
            // connection.
            using (IHdReader reader = HdClient.CreateReader(HdUserType.PdaClient))
            {
                reader.ShowConnectionError = false;
                reader.UserLoginOptions = HdUserLoginOptions.SkipLogin;
                if (!reader.Connect(SelectedServer, SelectedPort)) { lbError.Text = reader.ConnectionError; return false; }
                if (!reader.Supports(readerFeatures)) { lbError.Text = "The server lacks a required feature."; return false; }
            }
            return true;
        }
    }
}
