/*
 * Edits to SlaveNr, RegisterType or CoilType in the property grid, and changes to Register,
 * RawDataTypeString or Coil raised by iomdd and iomde, call iomm(true).
 */
using System.Windows.Forms;

internal class iomux : iomjl
{
	public iomux()
		:
		base()
	{
		iomdd.iomh += ConfigItemChanged;
		iomde.iomh += ConfigItemChanged;
	}

	protected override void iomae(object sender, PropertyValueChangedEventArgs e)
	{
		if (e.ChangedItem.PropertyDescriptor.Name == "SlaveNr" ||
			e.ChangedItem.PropertyDescriptor.Name == "RegisterType" ||
			e.ChangedItem.PropertyDescriptor.Name == "CoilType")
		{
			// These three properties skip the base handler.
			iomm(true);
			return;
		}
		base.iomae(sender, e);
	}

	protected void ConfigItemChanged(object sender, iomcd e)
	{
		if (e.iomb == "Register" ||
			e.iomb == "RawDataTypeString" ||
			e.iomb == "Coil")
		{
			iomm(true);
		}
	}
}
