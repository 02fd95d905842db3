// Namespaces the files directly under src/ import that hold none of the types they use (markers).
namespace qualelia.Client.IoManager.XPAdv { }
namespace qualelia.client.iomanager { }
namespace qualelia.S7V3 { }
