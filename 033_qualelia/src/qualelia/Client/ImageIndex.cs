/*
 * Named integer indexes into an image list, held as static readonly fields. Because they are not
 * const, they cannot appear in switch case labels or attribute arguments. Each field's value
 * matches the number in its name, and every index from 0 to 56 has at least one field. The
 * declaration order does not follow the numeric order, so ranges cannot be read off the field
 * order. A few values have more than one name, so comparing two of these fields for equality
 * cannot tell the aliases apart.
 */
namespace qualelia.Client
{
	internal static class ImageIndex
	{
		/// <summary>
		/// -1 is the WinForms image-index value for showing no image at all.
		/// </summary>
		public static readonly int None = -1;
		public static readonly int Image0 = 0;
		public static readonly int Image1 = 1;
		public static readonly int Image2 = 2;
		public static readonly int Image3 = 3;
		public static readonly int Image4 = 4;
		public static readonly int Image5 = 5;
		public static readonly int Image35 = 35;
		public static readonly int Image36 = 36;
		public static readonly int Image37 = 37;
		public static readonly int Image38 = 38;
		public static readonly int Image39 = 39;
		public static readonly int Image40 = 40;
		public static readonly int Image41 = 41;
		public static readonly int Image42 = 42;
		public static readonly int Image43 = 43;
		public static readonly int Image9 = 9;
		public static readonly int Image13 = 13;
		public static readonly int Image14 = 14;
		public static readonly int Image34 = 34;
		public static readonly int Image46 = 46;
		public static readonly int Image15 = 15;
		public static readonly int Image6 = 6;
		public static readonly int Image7 = 7;
		public static readonly int Image8 = 8;
		public static readonly int Image10 = 10;
		public static readonly int Image11 = 11;
		public static readonly int Image12 = 12;
		public static readonly int Image24 = 24;
		public static readonly int Image25 = 25;
		public static readonly int Image26 = 26;
		public static readonly int Image27 = 27;
		public static readonly int Image33 = 33;
		public static readonly int Image16 = 16;
		public static readonly int Image17 = 17;
		public static readonly int Image18 = 18;
		public static readonly int Image19 = 19;
		public static readonly int Image20 = 20;
		public static readonly int Image21 = 21;
		public static readonly int Image22 = 22;
		public static readonly int Image23 = 23;
		public static readonly int Image47 = 47;
		public static readonly int Image51 = 51;
		/// <summary>
		/// Same value as Image36, so code that compares against either name matches both.
		/// </summary>
		public static readonly int Image36Alt = 36;
		public static readonly int Image28 = 28;
		public static readonly int Image29 = 29;
		public static readonly int Image30 = 30;
		public static readonly int Image31 = 31;
		public static readonly int Image32 = 32;
		public static readonly int Image44 = 44;
		public static readonly int Image45 = 45;
		public static readonly int Image48 = 48;
		public static readonly int Image49 = 49;
		public static readonly int Image50 = 50;
		/// <summary>
		/// Image49, Image49Alt and Image49Alt2 all hold 49 and are interchangeable at run time.
		/// </summary>
		public static readonly int Image49Alt = 49;
		public static readonly int Image52 = 52;
		public static readonly int Image49Alt2 = 49;
		public static readonly int Image53 = 53;
		public static readonly int Image54 = 54;
		public static readonly int Image55 = 55;
		public static readonly int Image56 = 56;
	}
}
