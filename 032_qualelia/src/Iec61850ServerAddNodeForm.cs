/// <summary>
/// Lists iocki nodes by their iocd text in the shared add-item dialog. List indexes follow array
/// order, so SelectedNode returns the node at the single selected index.
/// </summary>
public class Iec61850ServerAddNodeForm : Iec61850ServerAddItemForm
{
    private iocki[] nodes;

    public Iec61850ServerAddNodeForm(System.Drawing.Bitmap bitmap) : base(bitmap)
    {
        Text = iomf.ioma("IEC61850AddCDCNode");
    }

    public iocki[] Nodes
    {
        set
        {
            nodes = value;
            listItems.Items.Clear();
            foreach (iocki node in nodes)
            {
                listItems.Items.Add(node.iocd);
            }
        }
    }

    public iocki SelectedNode
    {
        get
        {
            // Returns null when there is no single selection or the index lies outside the array.
            if (listItems.SelectedIndices.Count != 1)
            {
                return null;
            }
            int index = listItems.SelectedIndices[0];
            if (index < 0 || index >= nodes.Length)
            {
                return null;
            }
            return nodes[index];
        }
    }
}
