// MelsecAddressMode is the Melsec page's operand mode iocaju (Octal, Decimal, Hexadecimal; the
// module page, its browser and the operand editors pass it between each other).
global using MelsecAddressMode = iocaju;
