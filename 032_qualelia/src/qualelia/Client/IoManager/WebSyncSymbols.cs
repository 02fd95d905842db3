// The model of the M1 web-sync symbol editor (qualelia/Client/IoManager/SymbolEditor.cs): the symbol file of an M1
// controller is the controller's address book ("address.adr" in the M1 address book folder, read by M1ConnectionManager),
// its modules the variables' modules; a picked variable is registered in the hash the editor was made with.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>A module of an M1 controller's symbol file and its variables.</summary>
    public class M1Module : CM1Object
    {
        public List<M1Variable> Variables { get; } = new List<M1Variable>();
    }

    /// <summary>The symbol file of the M1 controller at an address: its modules, read by Load.</summary>
    public class WebSyncSymbolFile
    {
        public WebSyncSymbolFile(string address)
        {
            Address = address;
        }

        public string Address { get; private set; }

        public bool Loaded { get; private set; }

        public List<M1Module> Modules { get; } = new List<M1Module>();

        /// <summary>Reads the controller's address book again; no book leaves no modules.</summary>
        public void Load()
        {
            Modules.Clear();
            M1Connection connection = M1ConnectionManager.Instance.GetConnection(Address);
            // The symbol tree is controller/module/variable: a full symbol name starts with the controller's address.
            CM1Object controller = new CM1Object { Name = Address };
            if (connection != null)
                foreach (IGrouping<string, M1Variable> group in connection.Variables.GroupBy(v => v.Module))
                {
                    M1Module module = new M1Module { Name = group.Key, Parent = controller };
                    foreach (M1Variable variable in group)
                        variable.Parent = module;
                    module.Variables.AddRange(group);
                    Modules.Add(module);
                }
            Loaded = true;
        }
    }

    /// <summary>Finds the symbol files of the M1 controllers, by address, and a variable by its full name (address/module/name).</summary>
    public class WebSyncSymbolManager
    {
        public static WebSyncSymbolManager Instance { get; } = new WebSyncSymbolManager();

        private readonly Dictionary<string, WebSyncSymbolFile> files = new Dictionary<string, WebSyncSymbolFile>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The symbol file of the controller at the address; null when it has no address book.</summary>
        public WebSyncSymbolFile FindWebSyncSymbol(string address)
        {
            if (string.IsNullOrEmpty(address) || M1ConnectionManager.Instance.GetConnection(address) == null)
                return null;
            WebSyncSymbolFile file;
            if (!files.TryGetValue(address, out file))
                files[address] = file = new WebSyncSymbolFile(address);
            return file;
        }

        /// <summary>The file, module and variable a full name address/module/name names (null where it names none).</summary>
        public void FindWebSyncSymbol(string fullName, out WebSyncSymbolFile file, out M1Module module, out M1Variable variable)
        {
            module = null;
            variable = null;
            string[] parts = (fullName ?? "").Split(new[] { '/' }, 3);
            file = parts.Length > 1 ? FindWebSyncSymbol(parts[0]) : null;
            if (file == null)
                return;
            if (!file.Loaded)
                file.Load();
            module = file.Modules.Find(m => m.Name == parts[1]);
            if (module != null && parts.Length > 2)
                variable = module.Variables.Find(v => v.Name == parts[2]) ?? module.Variables.Find(v => v.GetFullName() == parts[2]);
        }
    }

    /// <summary>Reads a symbol file (Load) while it shows, and closes when it is read.</summary>
    internal class XMLLoadDialog : Form
    {
        private readonly WebSyncSymbolFile file;

        public XMLLoadDialog(WebSyncSymbolFile file)
        {
            this.file = file;
            Text = iomf.ioma("StrLoadingAddressBook", file.Address);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Size = new System.Drawing.Size(300, 60);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Cursor = Cursors.WaitCursor;
            file.Load();
            DialogResult = DialogResult.OK;
        }
    }

    /// <summary>The variables picked in the symbol editor, by their address.</summary>
    public class VariableHash : Dictionary<string, M1Variable>
    {
        public void Register(M1Variable variable, string address)
        {
            this[address ?? variable.GetKey()] = variable;
        }
    }

    /// <summary>The variables picked in the symbol editor of the I/O manager's restricted view, by their address.</summary>
    public class SavVariableHash : Dictionary<string, M1Variable>
    {
        public void Register(M1Variable variable, string address)
        {
            this[address ?? variable.GetKey()] = variable;
        }
    }
}
