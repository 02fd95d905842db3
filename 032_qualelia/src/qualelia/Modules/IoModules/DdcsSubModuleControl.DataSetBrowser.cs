namespace qualelia.Modules.IoModules
{
	/// <summary>
	/// The DDCS data set browser's owner (iomhb): the module browsed is the control's driver data,
	/// a browsed data set value is added as a symbol, and the browser's analog/digital choice
	/// selects the page the values go to.
	/// </summary>
	internal partial class DdcsSubModuleControl : iomhb
	{
		iocqu iomhb.ioma
		{
			get { return DriverData; }
		}

		bool DDCSDataSetBrowserHost.ioma(string address, string name, bool analog)
		{
			return AddSymbol(address, name, analog);
		}

		void DDCSDataSetBrowserHost.ioma(bool analog)
		{
			ShowPage(analog);
		}
	}
}
