using qualelia.IoConfiguration;

/// <summary>Row type of the analog grid of the OPC page in diagnostics: an analog OPC item's columns.</summary>
public class DiagOPCItem : OPCAnalogItem
{
}
