namespace qualelia
{
	/// <summary>
	/// The data store dialog reaches its pages through ibagl and iomeg: load a level (iomax), store it
	/// (iomay), follow its lock (ibaby). This page holds the same steps under readable names.
	/// </summary>
	public partial class ArchiverLevelTechnostring
	{
		void iomeg.iomax(object data)
		{
			DataToControls(data);
		}

		void iomeg.iomay()
		{
			ControlsToData();
		}

		void ibagl.ibaby()
		{
			GroupLocked();
		}
	}
}
