using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using cytaRio.Shared.Gui.Controls.Tree;

/// <summary>
/// The signal combo (dorraDor.SignalTreeComboBox) as the time sync pages name it: create puts it in
/// the place of a placeholder control, Index is the chosen signal.
/// </summary>
public class xcombo_onss : dorraDor.SignalTreeComboBox
{
    public SignalId Index
    {
        get { return Value; }
        set { Value = value; }
    }

    /// <summary>Takes over the placeholder's place (see SignalTreeComboBox.Replace) and removes it.</summary>
    public static xcombo_onss create(Control placeholder, SignalTreeFilter filter, bool addUnassigned, string unassignedText, int unassignedImageIndex)
    {
        xcombo_onss combo = new xcombo_onss();
        combo.Location = placeholder.Location;
        combo.Size = placeholder.Size;
        combo.TabIndex = placeholder.TabIndex;
        combo.Anchor = placeholder.Anchor;
        combo.Dock = placeholder.Dock;
        combo.Filter = filter;
        if (addUnassigned)
            combo.AddSpecialNode(SignalId.Unassigned.CompactNr, unassignedText ?? iomf.ioma("Unassigned"), unassignedImageIndex);
        Control parent = placeholder.Parent;
        parent.Controls.Remove(placeholder);
        parent.Controls.Add(combo);
        placeholder.Dispose();
        return combo;
    }
}
