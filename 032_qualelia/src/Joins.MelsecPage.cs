// The operand browser's "data grid control" is the Melsec module page iomafa (it creates the
// browser with itself; the grid editor finds it three parents above a signal grid: grid, tab
// page, tab control), and its grid rows are the Melsec signals iocajy (OperandName: iojh).
global using MelsecOutputParameterDataGridControl = iomafa;
