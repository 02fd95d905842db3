/// <summary>Handler of a hex view's write (HexViewer.WriteData): the user changed bytes starting at the address.</summary>
public delegate void iomae(int address, byte[] bytes);
