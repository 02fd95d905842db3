// Names the client's files use for classes the tree already holds under another name. Aliases only.
// The channel of a vector group (cytaRio/ibafi.cs CreateChannel): qualelia/Client/VectorChannel.cs.
global using ibafw = qualelia.Client.VectorChannel;
