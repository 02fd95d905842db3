// Namespaces the files directly under src/ import that hold none of the types they use (markers).
namespace qualelia.Client.IoManager.XPAdv { }
namespace qualelia.client.iomanager { }
namespace qualelia.S7V3 { }
namespace qualelia.DeviceControls { }
// the main window's imports (iomjp.cs, iomjp.SignalTree.cs)
namespace qualelia.LocalizationSupport { }
namespace qualelia.Server.Archiver.Database { }
namespace qualelia.SoundTree { }
namespace qualelia.VW { }
namespace qualelia.XmlIo { }
namespace qualelia.Data.SoundTree { }
namespace qualelia.Data.SqlDB { }
namespace cytaRio.Mail { }
namespace cytaRio.Shared.Expressions { }
namespace qualeliaMeasurementLink.IoConfiguration { }
namespace cytaRioServerInterfaces.Connect { }
namespace qualeliaPDF.Lib.Printer { }
namespace qualeliaPDFForm { }
