using System;
using cytaRio.Shared.PQU;

namespace qualelia.Client.IoManager.Panels.ModuleControls.Pqu
{
    /// <summary>A setting of a PQU signal group (CustomGroup; None: no group of a standard) as a property of the module's based-on information.</summary>
    public class PQUSignalGroupDescriptor : PQUSignalDescriptor
    {
        public PQUSignalGroupDescriptor(string name, PQUStandardSignalGroup customGroup, Type type, Attribute[] attributes) : base(name, type, attributes)
        {
            CustomGroup = customGroup;
        }

        public PQUStandardSignalGroup CustomGroup { get; }
    }
}
