// The PLC-5 / SLC 500 module page's OperandPlc5 is the address iocbd (same constructors, parse
// and text form; the address form hands its iocbd to the page's SetOperand(OperandPlc5)); the
// members the page calls under readable names are in OperandPlc5.cs.
global using OperandPlc5 = iocbd;
