/// <summary>
/// Lists logical-node types by the text from their iockj info in the shared add-item dialog. Types
/// without info are left out, and the stored array is trimmed to match the list.
/// </summary>
public class Iec61850ServerAddLNForm : Iec61850ServerAddItemForm
{
    private qualelia.IoConfiguration.Iec61850ServerCfg_LN_Type[] lnTypes;

    public Iec61850ServerAddLNForm(System.Drawing.Bitmap bitmap) : base(bitmap)
    {
        Text = iomf.ioma("IEC61850AddLN");
    }

    public qualelia.IoConfiguration.Iec61850ServerCfg_LN_Type[] LNTypes
    {
        set
        {
            lnTypes = value;
            listItems.Items.Clear();
            System.Collections.Generic.List<qualelia.IoConfiguration.Iec61850ServerCfg_LN_Type> shown = new System.Collections.Generic.List<qualelia.IoConfiguration.Iec61850ServerCfg_LN_Type>();
            foreach (qualelia.IoConfiguration.Iec61850ServerCfg_LN_Type lnType in lnTypes)
            {
                // Types for which iockj.ioca returns null are skipped and never shown.
                iockj info = iockj.ioca(lnType);
                if (info != null)
                {
                    listItems.Items.Add(info.ioce);
                    shown.Add(lnType);
                }
            }
            // Keeping only the shown types keeps list index and array index aligned. For example,
            // if type B of A,B,C is skipped, list index 1 must map to C, not B.
            lnTypes = shown.ToArray();
        }
    }

    public qualelia.IoConfiguration.Iec61850ServerCfg_LN_Type SelectedLNType
    {
        get
        {
            // Returns 0, the enum's default value, when the selection is not exactly one item or
            // the index is out of range.
            if (listItems.SelectedIndices.Count != 1)
            {
                return 0;
            }
            int index = listItems.SelectedIndices[0];
            if (index < 0 || index >= lnTypes.Length)
            {
                return 0;
            }
            return lnTypes[index];
        }
    }
}
