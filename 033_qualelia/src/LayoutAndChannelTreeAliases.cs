// Names the client's files use for classes the tree already holds under another name or in a
// namespace the using file does not import. Aliases only: no copy of any class.
global using qualeliaLayout = qualelia.Data.qualeliaLayout;   // ibaaz.cs: the layout class of qualelia/Data/qualeliaLayout.cs
global using ChannelTree = qualeliaVision.ChannelTree;       // HDEventsCtrl2, ibaia: new ChannelTree(clientInstanceControl, false)
global using qualeliaAnalyzer = ibaau;                        // cytaRio.Client.cs ClientDiagGrid.Set: the server connection (GetClientInfos)
