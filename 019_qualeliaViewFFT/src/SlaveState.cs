/*
 * Plain data holders for the FFT view's slave graphs. They carry the data of a marker-move event,
 * the settings bundles a slave manager works from, and per-slave UI state such as active,
 * collapsed and graph or table visibility.
 */
namespace qualelia.View.FFT
{
	public class MarkerMovedArgs : System.EventArgs
	{
		public int RecordNumber;
		public double ValueHz;
		public bool Order;
		public double ValueOrder;

		public MarkerMovedArgs()
		{
		}
	}
	
	public class SlaveManagerSettingsBase
	{
		public SlaveGeneralSettings generalSettings;
		public ResourceSettings resourceSettings;
	}

	public class SlaveGraphManagerSettings : SlaveManagerSettingsBase
	{
        public SlaveLayoutSettings layoutSettings;
		public SlaveMarkerSettings markerSettings;
		public ZoneManagerSettings zoneSettings;
		public SlaveAcSettings acSettings;
		public AbSettings abSettings;
		public AdditonalLegendSettings alSettings;

		/// <summary>
		/// The reference is readonly but the list contents can change; the typed accessors below
		/// search this list.
		/// </summary>
		public readonly System.Collections.Generic.List<TableSettings> tableSettingsList =
			new System.Collections.Generic.List<TableSettings>();
		
		/// <summary>
		/// Saves only the general settings and each table's settings; the layout, marker, zone and
		/// other settings held here are not written by this method.
		/// </summary>
		public void SaveToRegistry()
		{
			this.generalSettings.SaveToRegistry();
			foreach (TableSettings ts in tableSettingsList)
			{
				ts.SaveToRegistry();
			}
		}

		public SpectrumBandTableSettings BandTableSettings
		{
			get
			{
				// Returns the first entry of that type, or null when there is none.
				return tableSettingsList.Find(x => x is SpectrumBandTableSettings)
					as SpectrumBandTableSettings;
			}
		}

		public SpectrumCombinationTableSettings CombinationTableSettings
		{
			get
			{
				// Returns the first combination table entry, or null when there is none.
				return tableSettingsList.Find(x => x is SpectrumCombinationTableSettings)
					as SpectrumCombinationTableSettings;
			}
		}
	}

	public class SlaveConfigDisplayManagerSettings : SlaveManagerSettingsBase
	{
		public ConfigDisplaySettings configDisplaySettings;
	}

    public class SlaveStateBase
    {
        public SlaveManagerBase SlaveManager;
        public bool Active;
        public bool Collapsed;
    }

    public class SlaveState : SlaveStateBase
    {
        public bool GraphVisible;
        public bool TableVisible;
    }
}
