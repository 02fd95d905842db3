// The signal grid's connection column, which the device pages switch on (DevicePropertiesControl).
public partial class z
{
    bool showConnectionColumn;
    bool connectionDataHooked;

    /// <summary>Shows for each signal the connection it is read over (its link's name).</summary>
    public bool ShowConnectionColumn
    {
        get { return showConnectionColumn; }
        set
        {
            if (value == showConnectionColumn)
                return;
            showConnectionColumn = value;
            if (!connectionDataHooked)
            {
                view.CustomUnboundColumnData += (s, e) =>
                {
                    if (e.Column.FieldName == "ConnectionName" && e.IsGetData)
                        e.Value = (e.Row as iocbao)?.Link?.Name ?? "";
                };
                connectionDataHooked = true;
            }
            if (value)
                iomf += AddConnectionField;
            else
                iomf -= AddConnectionField;
            ioml();
        }
    }

    void AddConnectionField(object sender, iomcl e)
    {
        e.ioma.Fields.Add("ConnectionName");
    }

    /// <summary>Shows the signals' connections again (after a connection was renamed).</summary>
    public void RefreshConnections()
    {
        iomby();
    }
}
