/// <summary>Row of a digital signal of the 750-841 coupler (angular position terminals).</summary>
public class WagoAngularPositionDigitalSignalGrid : iocbkl
{
}
