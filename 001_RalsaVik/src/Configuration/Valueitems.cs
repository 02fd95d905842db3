// The namespace that UcoConfigBase.cs imports. None of its types is used by the files yet,
// so it is declared here without members.
namespace RalsaVik.Configuration.Valueitems
{
}
