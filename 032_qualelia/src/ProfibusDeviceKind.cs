// The slave a DPMS device page's PROFIBUS browser is asked to show (DpmsDeviceControl.ShowInProfibusBrowser): the bus
// panel hands it as iomakr (lorderel/DpmsBusDiagControl.cs), the bus (ioma) and the slave's station address (iomb).
global using ProfibusDeviceKind = iomakr;
