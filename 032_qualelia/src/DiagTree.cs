// The owner of a diagnose tree's nodes (DiagTreeObject): the page holding the tree, which keeps the nodes' shared
// panels, as the EtherNet/IP diagnose page (ENIPDiagnoseControl) does for its tree's handlers.
global using DiagTree = iomie;
