using qualelia.IoConfiguration;

/// <summary>Row type of the binary grid of the OPC page in diagnostics: a binary OPC item's columns.</summary>
public class DiagOPCBinaryItem : OPCBinaryItem
{
}
