/*
 * Adds module-specific behaviour to a base control. It registers type resolvers on iomde and iomdd
 * that answer only when iomdf is iocahb.ioma, removes the iomdb tab when debug signals are hidden,
 * and flags grid cells by field name.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Client.IoManager;

internal class ModuleWithDebugSignalsControl : iomgd
{
	public ModuleWithDebugSignalsControl()
	{
		iomde.ioma += GetFirstSignalType;
		iomdd.ioma += GetSecondSignalType;
	}

	private Type GetFirstSignalType(object context)
	{
		if (iomdf == iocahb.ioma)
		{
			return typeof(iocapw);
		}
		return null;
	}

	private Type GetSecondSignalType(object context)
	{
		if (iomdf == iocahb.ioma)
		{
			return typeof(iocbap);
		}
		return null;
	}

	protected override void iomag(bool a)
	{
		base.iomag(a);
		UpdateDebugTab();
	}

	public void UpdateDebugTab()
	{
		iocaoo module = iomcz as iocaoo;
		if (module == null)
		{
			return;
		}
		// The tab is only ever removed here, never added back.
		if (!module.ShowDebugSignals)
		{
			int num = iomcv.TabPages.IndexOf(iomdb);
			if (num >= 0)
			{
				iomcv.TabPages.RemoveAt(num);
			}
		}
	}

	protected override bool ionn(bool a)
	{
		if (a && iomcz != null)
		{
			return iomdf == iocahb.ioma;
		}
		return false;
	}

	protected override void iono(GridView view, iombz args)
	{
		if (args.iomc != null)
		{
			// Debounce fields are flagged only on iocawh rows, while Active is flagged on every
			// row.
			if (args.iomc.FieldName == "DebounceFilterAsString" || args.iomc.FieldName == "DebounceTime")
			{
				if (view.GetRow(args.iomb) is iocawh)
				{
					args.ioma = true;
				}
			}
			else if (args.iomc.FieldName == "Active")
			{
				args.ioma = true;
			}
		}
	}

	protected override void iomae(object sender, PropertyValueChangedEventArgs e)
	{
		base.iomae(sender, e);
		_ = iomcx.SelectedObject;
		// Changing ShowDebugSignals refreshes both iomdd and iomde and then calls iomag.
		if (e.ChangedItem.PropertyDescriptor.Name == "ShowDebugSignals")
		{
			iomdd.iombw();
			iomde.iombw();
			iomag();
		}
	}
}
