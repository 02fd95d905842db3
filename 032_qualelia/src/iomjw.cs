/*
 * Shows a relay board's diagnostic view, adding relay indicators to the base board display.
 * CreateDiagnoseRequests appends four one-byte IoRead requests per relay card after the base
 * requests and records where they start. iomac reads the replies at those same positions into
 * relayStates. DrawBoardState then paints an indicator over each relay's spot. baseRequestCount is
 * set in CreateDiagnoseRequests, and iomac relies on it to find the relay replies.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.Client;


public partial class iomjw : iomiy
{
	private System.Windows.Forms.ImageList okNokImages;
	/// <summary>
	/// Index where this class's relay requests and replies begin, in both the request array and the
	/// reply array.
	/// </summary>
	private int baseRequestCount;
	bool[] relayStates = new bool[8];
	/// <summary>
	/// Top-left pixel of each 17x17 relay indicator on the board image, indexed card*4+relay like
	/// relayStates.
	/// </summary>
	Point[] relayPositions = new Point[8] {new Point(218, 56),//A0
								  new Point(178, 90),//A1
								  new Point(218, 90),//B0
								  new Point(178, 56),//B1
								  new Point(344, 56),//C0
								  new Point(302, 90),//C1
								  new Point(344, 90),//D0
								  new Point(302, 56)};//D1
	Bitmap relayBitmap;

	#region plaatje
	public iomjw()
	{
		InitializeComponent();
		Image lst = iomf.dye("oknok.bmp");
		okNokImages = new ImageList();
		okNokImages.ColorDepth = ColorDepth.Depth8Bit;
		okNokImages.TransparentColor = Color.Magenta;
		okNokImages.ImageSize = new Size(17, 17);
		okNokImages.Images.AddStrip(lst);
		// Scratch buffer reused for every indicator so nothing is allocated per paint.
		relayBitmap = new Bitmap(17, 17, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
		this.cbIntMode.Items.RemoveAt(1); //remove clear ints button
	}

	protected override DiagnoseRequest[] CreateDiagnoseRequests()
	{
		DiagnoseRequest[] baseRequests = base.CreateDiagnoseRequests();
		int cardCount = ((iocarg)board).iocd;
		DiagnoseRequest[] requests = new DiagnoseRequest[baseRequests.Length + cardCount * 4]; //4 requests per relay card
		Array.Copy(baseRequests, 0, requests, 0, baseRequests.Length);
		baseRequestCount = baseRequests.Length;
		for (int i = 0; i < cardCount; ++i)
		{
			for (int j = 0; j < 4; ++j)
			{
				DiagnoseRequest request = new DiagnoseRequest();
				request.RequestType = DiagnoseRequestType.IoRead;
				request.Id = (int)iocbbk.ioca(((iocarg)board).iocb, iocahb.iocj, i);
				// Relay j of the card reads one byte at 512+(4+j)*16+7, so j=0 gives 583 and j=3
				// gives 631.
				request.Offset = 512 + (4 + j) * 16 + 7; //get data of relay card
				request.Size = 1;
				requests[baseRequestCount + i * 4 + j] = request;
			}
		}
		return requests;
	}

	/// <summary>
	/// Handle new data
	/// </summary>
	public override void iomac(string name, Int32 id, object[] data)
	{
		base.iomac(name, id, data);
		// Replies to other request ids are ignored.
		if ((id != requestId) || (data == null)) return;
		if (data.Length > baseRequestCount)
		{
			for (int i = 0; i < ((iocarg)board).iocd; ++i)
			{
				for (int j = 0; j < 4; ++j)
				{
					int index = baseRequestCount + i * 4 + j;
					bool state = false;
					// A missing or empty reply leaves the relay state false.
					if (index < data.Length)
					{
						byte[] bytes = data[index] as byte[];
						if ((bytes != null) && (bytes.Length > 0)) state = iocahw.ioca((uint)bytes[0]);
					}
					relayStates[i * 4 + j] = state;
				}
			}
		}
	}

	protected override void DrawBoardState(Graphics graphics)
	{
		base.DrawBoardState(graphics);
		Image background = boardPicture.Image;
		for (int i = 0; i < ((iocarg)board).iocd; ++i)
		{
			for (int j = 0; j < 4; ++j)
			{
				using (Graphics bitmapGraphics = Graphics.FromImage(relayBitmap))
				{
					Rectangle source = new Rectangle(relayPositions[i * 4 + j].X, relayPositions[i * 4 + j].Y, 17, 17);
					// Copying the board background in first lets transparent parts of the
					// indicator strip show the board rather than the previous frame.
					bitmapGraphics.DrawImage(background, 0, 0, source, GraphicsUnit.Pixel);
					okNokImages.Draw(bitmapGraphics, 0, 0, relayStates[i * 4 + j] ? 0 : 1); //0 == ok == green
				}
				graphics.DrawImageUnscaled(relayBitmap, relayPositions[i * 4 + j]);
			}
		}
	}

	protected override Image GetBoardImage()
	{
		ledRows = new int[] { 65, 149 };
		ledColumns = new int[] { 1, 12, 23 };
		segmentTop = 34;
		segmentLeft = 12;
		Image ledStrip = iomf.dye("leds.bmp");

		ledImages = new ImageList();
		ledImages.ColorDepth = ColorDepth.Depth8Bit;
		ledImages.ImageSize = new Size(10, 10);
		ledImages.Images.AddStrip(ledStrip);
		// More than one card selects the full board image; otherwise the _H variant is used.
		if (((iocarg)board).iocd > 1) return iomf.iomb("L2B-PCI.png");
		else return iomf.iomb("L2B-PCI_H.png");
	}
	#endregion
}
