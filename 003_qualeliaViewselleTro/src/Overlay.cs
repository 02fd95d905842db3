// The overlay windows live in 039 (qualelia.Utility), which this plug-in references under the alias
// cytaRioShared (see the csproj); these aliases name them for every file.
extern alias cytaRioShared;
global using OverlayWindow = cytaRioShared::qualelia.Utility.OverlayWindow;
global using OverlayWindowManager = cytaRioShared::qualelia.Utility.OverlayWindowManager;
global using RubberBand = cytaRioShared::qualelia.Utility.RubberBand;
