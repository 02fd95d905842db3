// The part's files import qualelia.Client.Interfaces, a namespace that declares no type in the
// tree: the client types they use live in qualelia.Client.View and qualelia.Client.Data. Declared
// here so the import resolves.
namespace qualelia.Client.Interfaces { }
