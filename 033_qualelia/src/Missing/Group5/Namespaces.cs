// The client's instance control imports namespace IoConfig (using IoConfig;), which holds no type
// the client uses; declaring it lets the import resolve.
namespace IoConfig
{
}
