using System;
using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>
/// The data block picker of the S7 request connection panel (iomalg) in S7-1x00 mode, put in place of its
/// placeholder combo: the first entry is the symbolic root operand of the CPU's address book (IsSymRootOp: the
/// requests address their data block by symbol), the second the numbered data block last given (Reset) or typed
/// ("DB 12" or "12"). The CPU's address book (CPUName) and its project type (CPUType) are kept for the panel.
/// </summary>
internal class iomadp : ComboBox
{
    private int dbNr;

    public iomadp()
    {
        DropDownStyle = ComboBoxStyle.DropDown;
        Items.Add(iomf.ioma("SymbolicRootOperand"));
        Items.Add("");
        Reset(0);
    }

    /// <summary>The address book of the CPU whose data blocks are picked.</summary>
    public string CPUName { get; set; } = "";

    /// <summary>The project type of that address book (TIA Portal in S7-1x00 mode).</summary>
    public S7ProjectType CPUType { get; set; } = S7ProjectType.Both;

    /// <summary>Whether the symbolic root operand is chosen rather than a numbered data block.</summary>
    public bool IsSymRootOp
    {
        get { return SelectedIndex == 0; }
        set { SelectedIndex = value ? 0 : 1; }
    }

    /// <summary>Offers the data block <paramref name="dbNr"/> (none when 0 or less) and chooses it.</summary>
    public void Reset(int dbNr)
    {
        this.dbNr = Math.Max(0, dbNr);
        Items[1] = this.dbNr > 0 ? "DB " + this.dbNr : "";
        SelectedIndex = 1;
    }

    /// <summary>The number of the data block chosen or typed; 0 when the symbolic root operand is chosen or no number is given.</summary>
    public int GetPreferredProfileDatablock()
    {
        if (IsSymRootOp)
            return 0;
        string text = Text.Trim();
        if (text.StartsWith("DB", StringComparison.OrdinalIgnoreCase))
            text = text.Substring(2).Trim();
        int nr;
        return int.TryParse(text, out nr) && nr > 0 ? nr : dbNr;
    }
}

/// <summary>The names the S7 request connection panel (iomalg) gives the address book combo's members.</summary>
internal static class iomadrPanelNames
{
    extension(iomadr)
    {
        /// <summary>Puts an address book combo in place of <paramref name="cb"/> (iomadr.Retrofit).</summary>
        public static iomadr FromComboBox(ComboBox cb) => iomadr.Retrofit(cb);
    }

    extension(iomadr combo)
    {
        /// <summary>The address book chosen (AddressbookName).</summary>
        public string SelectedAddressBookTag
        {
            get => combo.AddressbookName;
            set => combo.AddressbookName = value;
        }

        /// <summary>The project type of the address books offered (ProjectTypeFilter).</summary>
        public S7ProjectType CPUType
        {
            get => combo.ProjectTypeFilter;
            set => combo.ProjectTypeFilter = value;
        }
    }
}
