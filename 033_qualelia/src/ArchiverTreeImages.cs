/// <summary>
/// Image indexes of the data store dialog's tree image list (ibagn.TreeImages, cut from the strip
/// Resources.ArchiverConfigTreeImage). The names follow the strip in order; ibaa (-1) is "no image",
/// which the tree uses as the empty overlay.
/// </summary>
internal static class ibai
{
	public const int ibaa = -1;
	public const int ibac = 1;
	public const int ibad = 2;
	public const int ibae = 3;
	public const int ibaq = 15;
	public const int ibar = 16;
	public const int ibas = 17;
	public const int ibat = 18;
	public const int ibau = 19;
	public const int ibav = 20;
	public const int ibaw = 21;
	public const int ibax = 22;
	public const int ibay = 23;
	public const int ibaz = 24;
	public const int ibaaa = 25;
	public const int ibaab = 26;
	public const int ibaac = 27;
	public const int ibaad = 28;
	public const int ibaae = 29;
	public const int ibaaf = 30;
	public const int ibaag = 31;
	public const int ibaah = 32;
	public const int ibaai = 33;
	public const int ibaaj = 34;
	public const int ibaak = 35;
	public const int ibaal = 36;
	public const int ibaam = 37;
	public const int ibaan = 38;
	public const int ibaao = 39;
	public const int ibaap = 40;
	public const int ibaaq = 41;
	public const int ibaar = 42;
	public const int ibaas = 43;
	public const int ibaat = 44;
	public const int ibaau = 45;
	public const int ibaax = 48;
	public const int ibaay = 49;
	public const int ibaaz = 50;
	public const int ibaba = 51;
	public const int ibabb = 52;
	public const int ibabd = 54;
	public const int ibabe = 55;
	public const int ibabf = 56;
	public const int ibabg = 57;
	public const int ibabh = 58;
	public const int ibabi = 59;
}
