/// <summary>Row of an analog signal of the 750-841 coupler (angular position terminals).</summary>
public class WagoAngularPositionSignalGrid : iocbkk
{
}
