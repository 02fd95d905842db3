// The channel type of the page of a FLEX unit link a module page shows (analog or binary) is the
// client's channel type (qualelia.Client.Data.ChannelType: Analog, Binary), which DeviceLink.cs
// also uses; the compact module page names it without its namespace.
global using ChannelType = qualelia.Client.Data.ChannelType;
