using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Resources;
using cytaRio.Shared.PQU;
using qualelia.IoConfiguration;

// The property-grid side of the PQU (power quality) modules: the drop-down editors the I/O manager
// plugs in (one interface per setting, each with a static slot the I/O manager fills while a PQU
// module is shown), the setting values they edit, and the translation of the property names.

/// <summary>The I/O manager's translation of the PQU properties' names (#2557): GetString(property name), set before a PQU module is shown.</summary>
public static class iocaue
{
    public static ResourceManager ioca;
}

/// <summary>
/// A PQU property shown under its translated name (iocaue.ioca, else its own); selecting one in the
/// grid rebuilds the channel list, as its value decides which channels there are.
/// </summary>
public class iocawk : PropertyDescriptor
{
    private readonly PropertyDescriptor inner;

    public iocawk(PropertyDescriptor inner) : base(inner)
    {
        this.inner = inner;
    }

    public override string DisplayName
    {
        get
        {
            string text = null;
            try { text = iocaue.ioca?.GetString(Name); }
            catch (MissingManifestResourceException) { }
            return string.IsNullOrEmpty(text) ? inner.DisplayName : text;
        }
    }

    public override Type ComponentType { get { return inner.ComponentType; } }
    public override bool IsReadOnly { get { return inner.IsReadOnly; } }
    public override Type PropertyType { get { return inner.PropertyType; } }
    public override bool CanResetValue(object component) { return inner.CanResetValue(component); }
    public override object GetValue(object component) { return inner.GetValue(component); }
    public override void ResetValue(object component) { inner.ResetValue(component); }
    public override void SetValue(object component, object value) { inner.SetValue(component, value); }
    public override bool ShouldSerializeValue(object component) { return inner.ShouldSerializeValue(component); }
}

/// <summary>Drop-down editor of a PQU unit's grid type.</summary>
public interface iocato
{
    object ionb(ITypeDescriptorContext context, IServiceProvider provider, object value);
}

/// <summary>Drop-down editor of a PQU unit's wiring representation (iocavc).</summary>
public interface iocatq
{
    object ionc(ITypeDescriptorContext context, IServiceProvider provider, object value);
}

/// <summary>Drop-down editor of the wiring of a flicker input (iocavm.iocd).</summary>
public interface iocaur
{
    object ionm(ITypeDescriptorContext context, IServiceProvider provider, object value);
}

/// <summary>Drop-down editor of the aggregation interval (iocatg) of a PQU computing module.</summary>
public interface iocats
{
    object iond(ITypeDescriptorContext context, IServiceProvider provider, object value);
}

/// <summary>Drop-down editor of the input (iocawa) a PQU setting takes.</summary>
public interface iocatu
{
    object ione(ITypeDescriptorContext context, IServiceProvider provider, object value);
}

/// <summary>Drop-down editor of the mains signalling setting (enabled or not).</summary>
public interface iocaut
{
    object ionn(ITypeDescriptorContext context, IServiceProvider provider, object value);
}

/// <summary>Drop-down editor of the grid frequency settings (iocauz) of a PQU module.</summary>
public interface iocatx
{
    object ionf(ITypeDescriptorContext context, IServiceProvider provider, object value);
}

/// <summary>The grid frequency settings' editor: it drops down the I/O manager's editor (ioca) while one is set.</summary>
public class iocaty : UITypeEditor
{
    public static iocatx ioca { get; set; }

    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
        return ioca == null ? UITypeEditorEditStyle.None : UITypeEditorEditStyle.DropDown;
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
        return ioca == null ? value : ioca.ionf(context, provider, value);
    }
}

/// <summary>
/// The grid frequency settings of a PQU module: the mode (iocj), the frequency in Hz used when it
/// is Constant (ioci) and whether the module measures DC (iock). A changed setting is a new object.
/// </summary>
[TypeConverter(typeof(ExpandableObjectConverter))]
[Editor(typeof(iocaty), typeof(UITypeEditor))]
public class iocauz
{
    /// <param name="module">The PQU module the settings are of; the values are those given.</param>
    public iocauz(iocalv module, PQUGridFrequency mode, float frequency, bool dcMode)
    {
        iocj = mode;
        ioci = frequency;
        iock = dcMode;
    }

    public float ioci { get; set; }
    public PQUGridFrequency iocj { get; set; }
    public bool iock { get; set; }

    public override string ToString()
    {
        return iocj == PQUGridFrequency.Constant ? iocpi.iocd(iocj) + ": " + ioci + " " + iocah.ioca("HertzAbbreviation") : iocpi.iocd(iocj);
    }
}

/// <summary>
/// The aggregation interval (iocj) of a PQU computing module. ioca gives the texts of the two band
/// intervals, which depend on the module: the 500 ms band in values of the unit's time base, the
/// harmonics band at the computing (FFT) module's time base.
/// </summary>
[TypeConverter(typeof(ExpandableObjectConverter))]
public class iocatg
{
    public iocatg(PQUAggregationIntervalType type)
    {
        iocj = type;
    }

    /// <summary>A copy of the settings with another interval.</summary>
    public iocatg(iocatg source, PQUAggregationIntervalType type) : this(type)
    {
    }

    public PQUAggregationIntervalType iocj { get; private set; }

    public static string ioca(iocawm module)
    {
        int timebase = module.ioca != null ? module.ioca.Timebase : module.Timebase;
        return timebase > 0 ? string.Format("{0} ({1})", iocpi.iocd(PQUAggregationIntervalType.Band500ms), 500000 / timebase)
            : iocpi.iocd(PQUAggregationIntervalType.Band500ms);
    }

    public static string ioca(iocath module)
    {
        return string.Format("{0} ({1} ms)", iocpi.iocd(PQUAggregationIntervalType.BandHarm), module.Timebase / 1000.0);
    }

    public override string ToString()
    {
        return iocpi.iocd(iocj);
    }
}

/// <summary>
/// An input a PQU setting takes (ioca), among those the unit offers (iocb). The list shows its text.
/// The inputs are sorted by their order in PQUInput.
/// </summary>
public class iocawa
{
    public iocawa(PQUInput input, iocavw unit)
    {
        ioca = input;
        iocb = unit;
    }

    public PQUInput ioca { get; private set; }
    public iocavw iocb { get; private set; }

    public override string ToString()
    {
        return iocpi.iocd(ioca);
    }
}

/// <summary>The flicker input of a PQU module: how it takes the voltages (iocd).</summary>
[TypeConverter(typeof(ExpandableObjectConverter))]
public class iocavm
{
    public iocavc iocd { get; set; } = iocavc.PerPhase;

    public override string ToString()
    {
        return iocpi.iocd(iocd);
    }
}

/// <summary>A PQU computing module with a flicker input (SubModuleAnalog.FlickerInput).</summary>
public class iocavn : qualelia.IoConfiguration.SubModuleAnalog
{
}

/// <summary>The flicker module of a PQU unit; its input (SubModuleAnalog.FlickerInput).</summary>
public class iocawp : qualelia.IoConfiguration.SubModuleAnalog
{
}
