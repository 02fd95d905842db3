/*
 * Bundles the display, table and specific settings of one grid. Only the display settings receive
 * bPLR, and they load from the profile as soon as they are created.
 */
using qualelia.Client;
using qualelia.View.Utility;

namespace PhasorDiagram
{
	internal class GridSettings
	{
		public GridDisplaySettings DisplaySettings;
		public TableSettings TableSettings;
		public SpecificSettings SpecificSettings;

		public GridSettings(bool bPLR)
		{
			DisplaySettings = new GridDisplaySettings(bPLR);
			this.TableSettings = new TableSettings();
			this.SpecificSettings = new SpecificSettings();
		}
	}

}
