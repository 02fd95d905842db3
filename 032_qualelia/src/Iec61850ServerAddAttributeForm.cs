/// <summary>
/// Lists iockr attributes by their iocg text in the shared add-item dialog. The setter fills the
/// list in array order, so each list index equals its array index. SelectedAttribute maps the
/// single selected index back to the array entry.
/// </summary>
public class Iec61850ServerAddAttributeForm : Iec61850ServerAddItemForm
{
    private iockr[] attributes;

    public Iec61850ServerAddAttributeForm(System.Drawing.Bitmap bitmap) : base(bitmap)
    {
        Text = iomf.ioma("IEC61850AddAttribute");
    }

    public iockr[] Attributes
    {
        set
        {
            attributes = value;
            listItems.Items.Clear();
            foreach (iockr attribute in attributes)
            {
                listItems.Items.Add(attribute.iocg);
            }
        }
    }

    public iockr SelectedAttribute
    {
        get
        {
            // Returns null when nothing or more than one item is selected, or when the index lies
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
