// The Melsec module page's grid rows (MelsecOutputParameterData) are its signals iocajy.
global using MelsecOutputParameterData = iocajy;
