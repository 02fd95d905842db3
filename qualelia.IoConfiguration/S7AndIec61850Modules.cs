using System;
using System.Collections.Generic;
using System.Linq;
using cytaRio.Shared.PQU;
using qualelia.IoConfiguration;

// Module and channel kinds of the S7, IEC 61850 and PQU module controls.

/// <summary>
/// An S7 connection that may be redundant: IsRedundant, iohc (addressed by operands rather than
/// symbols is its negation on the settings page), the request settings (iohd) and the connection names (iohe)
/// of the two modules.
/// </summary>
public interface iocazf
{
    bool IsRedundant { get; }
    bool iohc { get; set; }
    qualelia.IoConfiguration.S7RequestConnectionSettings[] iohd { get; }
    string[] iohe { get; }
}

/// <summary>
/// A module of an IEC 61850 client: the logical device it reads, the data set (iocny; "dynamic": one
/// the client makes), the report and GOOSE control blocks, and whether the server's time stamps are used.
/// </summary>
public partial class iocacz : iocalv
{
    public string iocny { get; set; } = "";
    public string LogicalDevice { get; set; } = "";
    public string ControlBlockProp { get; set; } = "";
    public string GooseControlBlockProp { get; set; } = "";
    public bool UseExternalTimestamp { get; set; }

    /// <summary>The data set as the property grid shows it (iocny).</summary>
    public string DataSetProp { get { return iocny; } set { iocny = value ?? ""; } }

    /// <summary>The connection module (iocacx) the module belongs to, or null.</summary>
    public new iocacx ioca
    {
        get
        {
            for (qualelia.IoConfiguration.IocBase c = Container; c != null; c = c.Container)
                if (c is iocacx)
                    return (iocacx)c;
            return null;
        }
    }
}

/// <summary>
/// An analog channel of a PQU module: its function (iohp) on an input (iocak), its place among the
/// computed channels (Order, -1: none) and ioks (the order is fixed by the user).
/// </summary>
public class iocawd : iocbap
{
    public PQUAnalogSignalFunction iohp { get; set; } = PQUAnalogSignalFunction.NotUsed;
    public PQUInput iocak { get; set; } = PQUInput.NA;
    public int Order { get; set; } = -1;
    public bool ioks { get; set; }

    /// <summary>The input channel (its name) a computing module's channel is taken from; iocath.ioca(iocg) finds that channel's module.</summary>
    public string iocg { get; set; }

    /// <summary>Brings the channel in line with its function after the function or input changed: unused channels are inactive.</summary>
    public void iock()
    {
        Active = iohp != PQUAnalogSignalFunction.NotUsed;
    }

    /// <summary>Whether the input is a voltage (a user function then takes the voltage order).</summary>
    public static bool iocab(PQUInput input)
    {
        return PQUInputs.IsVoltage(input);
    }

    /// <summary>The functions a channel can be given; None never, NotUsed only with withNotUsed.</summary>
    public static IEnumerable<PQUAnalogSignalFunction> iocb(bool withNotUsed)
    {
        return Enum.GetValues(typeof(PQUAnalogSignalFunction)).Cast<PQUAnalogSignalFunction>()
            .Where(f => f != PQUAnalogSignalFunction.None && (withNotUsed || f != PQUAnalogSignalFunction.NotUsed));
    }
}
