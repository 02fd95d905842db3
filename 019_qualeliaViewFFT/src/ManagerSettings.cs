/*
 * Gathers one instance of each FFT-view settings type, builds them from the registry profile for a
 * view mode, and writes them back. LoadFromRegistry must populate the object before SaveToRegistry
 * is called, because the save dereferences every member it writes without null checks. Zone, color
 * and additional-legend settings are created but not written back here.
 */
using qualelia.View.Utility;
using qualelia.View;
using qualelia.View.Interfaces;
namespace qualelia.View.FFT
{
    public class ManagerSettings
    {
        public UserInteractionSettings userInteractionSettings;
        public PrintSettings printSettings;
        public ResourceSettings resourceSettings;
        public GeneralSettings generalSettings;
        public LayoutSettings layoutSettings;
        public MarkerSettings markerSettings;
        public ZoneManagerSettings zoneSettings;
        public AcSettings acSettings;
        public AbSettings abSettings;
        public AtSettings atSettings;
        public ColorSettings colorSettings;
        public AdditonalLegendSettings alSettings;

        /// <summary>
        /// plrHost is passed only to the resource settings; some members load through a static
        /// LoadFromRegistry, others through constructors.
        /// </summary>
        public static ManagerSettings LoadFromRegistry(bool plrHost, FFTView.ViewMode viewMode)
        {
            ManagerSettings ms = new ManagerSettings();

            ms.userInteractionSettings = new UserInteractionSettings(ViewPlugin.GetMainProfile(viewMode));
            ms.userInteractionSettings.LoadFromRegistry();
            ms.printSettings = new PrintSettings(viewMode);
            ms.resourceSettings = ResourceSettings.LoadFromRegistry(viewMode, plrHost);
            ms.generalSettings = new GeneralSettings(viewMode);
            ms.layoutSettings = new LayoutSettings(viewMode);
            ms.markerSettings = new MarkerSettings(viewMode);
            ms.zoneSettings = new ZoneManagerSettings();


            ms.acSettings = AcSettings.LoadFromRegistry(viewMode);
            
            ms.abSettings = new AbSettings(viewMode);
            // Adds the single main axis whose index 0 SaveToRegistry later writes; without this
            // entry that write would fail.
            ms.abSettings.axisSettingsList.Add(new AxisBaseSettings(viewMode, AxisBaseType.Main));
            ms.abSettings.axisSettingsList[0].TickGenerator = true;
            ms.atSettings = new AtSettings(viewMode);
            ms.colorSettings = new ColorSettings(viewMode);
            ms.alSettings = new AdditonalLegendSettings();
            return ms;
        }

        public void SaveToRegistry()
        {
            userInteractionSettings.SaveToRegistry();
            printSettings.SaveToRegistry();
            resourceSettings.SaveToRegistry();
            generalSettings.SaveToRegistry();
            layoutSettings.SaveToRegistry();
            markerSettings.SaveToRegistry();
            // Only the first axis of each list and the first curve are saved, so each of those
            // lists must hold at least one entry.
            abSettings.axisSettingsList[0].SaveToRegistry();
            acSettings.axisSettingsList[0].SaveToRegistry();
            acSettings.curveSettingsList[0].SaveToRegistry();
            atSettings.SaveToRegistry();
        }
    }
}
