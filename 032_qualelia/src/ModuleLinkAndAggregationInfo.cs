using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia
{
    /// <summary>
    /// The connection of a module (or sub-module) to the place it is configured at: the module,
    /// its location, the signal kind shown (Type), what it is assigned to and the link target it
    /// points to. Links are the device links the module occupies.
    /// </summary>
    public class ModuleLink
    {
        public CDeviceModuleItem Module { get; set; }
        public global::qualelia.IoConfiguration.Module Mod { get; set; }
        public ModuleIoAssignment IOAssignment { get; set; }
        public PhysId Location { get; set; }
        public IoList.IO_Type Type { get; set; }
        public LinkTarget Target { get; set; }
        public Link[] Links { get; set; } = new Link[0];

        /// <summary>A link of a configuration module as a module link: its target is owned by the interface input it is connected to.</summary>
        public static implicit operator ModuleLink(iocals link)
        {
            return link == null ? null : new ModuleLink { Target = new LinkTarget { Owner = link.ioch } };
        }
    }
}

namespace cytaRio.Shared.PQU
{
    /// <summary>
    /// An aggregation of a PQU module (values aggregated over an interval). Buffer is the
    /// information it aggregates, Parent the aggregation manager holding it. LockedToIOManager:
    /// the aggregation is fixed by the I/O manager and cannot be edited. UpdateGridEvent tells the
    /// grids showing it to refresh.
    /// </summary>
    public class PQUAggregationInformation : PQUInformation
    {
        public event EventHandler GridUpdate;

        public object Parent { get; set; }
        public PQUAggregationIntervalType Interval { get; set; }
        public PQUAggregationMode Mode { get; set; }
        public bool LockedToIOManager { get; set; }
        public PQUInformation Buffer { get; set; }

        public void UpdateGridEvent()
        {
            GridUpdate?.Invoke(this, EventArgs.Empty);
        }
    }
}
