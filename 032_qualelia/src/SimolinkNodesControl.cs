// The SIMOLINK module page's panel below its property grid (it names it "addPanel"): the bordered panel holding its
// Upload and Show all links links.
global using SimolinkNodesControl = BorderPanel;
