// Kind of a configuration object: a container holds further modules.
namespace qualelia.IoConfiguration
{
    public enum IocKind
    {
        Container = 0,
    }
}
