// A signal's property changed in a signal grid (z.PropertyValueChanged) is this change under the name its users read.
global using GridPropertyValueChangedEventArgs = iomcd;

using System;
using qualelia.IoConfiguration;

/// <summary>A cell of a channel grid was changed.</summary>
public delegate void iomcc(object sender, iomcd e);

/// <summary>
/// Change of a channel grid cell: the signal of the row, the column's field name, the new value,
/// whether the change came as a side effect (not typed by the user), the row handle, the row
/// object and the value before the edit.
/// </summary>
public partial class iomcd : qualelia.Plugins.PropertyEventArgs
{
    /// <summary>The column's field name (the changed property).</summary>
    public override string Property => this.iomb;

    public iocbao Signal => this.ioma;

    public string PropertyName => this.iomb;

    public object NewValue => this.iomc;

    public iocbao ioma;
    public string iomb;
    public object iomc;
    public bool iomd;
    public object iome;
    public int iomf;
    public object iomg;

    public iomcd(iocbao signal, string fieldName, object value, bool indirect, int rowHandle, object row)
    {
        this.ioma = signal;
        this.iomb = fieldName;
        this.iomc = value;
        this.iomd = indirect;
        this.iomf = rowHandle;
        this.iome = row;
    }
}
