// The player's exception namespace: EmbeddedPlayer imports it; no caller in the tree names a type of it.
namespace qualelia.CaptureCAM.Exceptions
{
}
