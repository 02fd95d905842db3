using System;
using System.Collections.Generic;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The main window's view of the computers of the presenters' tree (MainForm.Controller): a computer is remote when
    /// its address is not this host; it can be updated when its server software is older than this program; it is
    /// updating while its update runs (Updating holds those computers).
    /// </summary>
    public class ComputerController
    {
        public HashSet<CfgComputer> Updating { get; } = new HashSet<CfgComputer>();

        public bool IsRemote(CfgComputer computer)
        {
            return computer != null && !string.IsNullOrEmpty(computer.Address) && !iomjp.IsLocalHost(computer.Address);
        }

        public bool CanUpdate(CfgComputer computer)
        {
            Version own = typeof(ComputerController).Assembly.GetName().Version;
            return computer != null && computer.Version != null && computer.Version < own;
        }

        public bool IsUpdating(CfgComputer computer)
        {
            return computer != null && Updating.Contains(computer);
        }
    }
}
