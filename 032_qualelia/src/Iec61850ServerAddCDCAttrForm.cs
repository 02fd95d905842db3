/// <summary>
/// Lists iocku attributes by their iocf text in the shared add-item dialog. The setter adds them in
/// array order, so SelectedAttribute can return the array entry at the single selected list index.
/// </summary>
public class Iec61850ServerAddCDCAttrForm : Iec61850ServerAddItemForm
{
    private iocku[] attributes;

    public Iec61850ServerAddCDCAttrForm(System.Drawing.Bitmap bitmap) : base(bitmap)
    {
        Text = iomf.ioma("IEC61850AddAttribute");
    }

    public iocku[] Attributes
    {
        set
        {
            attributes = value;
            listItems.Items.Clear();
            foreach (iocku attribute in attributes)
            {
                listItems.Items.Add(attribute.iocf);
            }
        }
    }

    public iocku SelectedAttribute
    {
        get
        {
            // Returns null when nothing or more than one item is selected, or when the index falls
            // outside the array.
            if (listItems.SelectedIndices.Count != 1)
            {
                return null;
            }
            int index = listItems.SelectedIndices[0];
            if (index < 0 || index >= attributes.Length)
            {
                return null;
            }
            return attributes[index];
        }
    }
}
