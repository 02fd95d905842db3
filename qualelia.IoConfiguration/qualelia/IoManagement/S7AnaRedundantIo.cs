using qualelia.IoConfiguration;

namespace qualelia.IoManagement
{
    /// <summary>
    /// An S7 device reached over two redundant connections (an iocayn with two connection configs): the name
    /// of each connection, and for each whether the active CPU is told by an operand (software redundancy)
    /// and that operand.
    /// </summary>
    public interface S7AnaRedundantIo : iocayn
    {
        string[] ConnectionNames { get; }
        bool[] UseSoftRed { get; }
        S7Operand[] SoftRedOperand { get; }
    }
}
