/*
 * Two enums name the graph groups and the individual graph types, which add a combined power graph
 * and three numbered power graphs.
 */
using qualelia.Data.PropTree.Schema;
using qualelia.View.Utility;
using cytaRio.Shared.PQU;

namespace PhasorDiagram
{
    //special graphs with fixed content
    enum GraphGroup { Phasors, Power, Symmetry }
    enum GraphType
    {
        Phasors,

        PowerAll,
        PowerP1,
        PowerP2,
        PowerP3,

        Symmetry
    }
}
