/*
 * Draws a fixed set of 16x16 tree icons with GDI+ into one ImageList, where each public constant
 * is the position of its icon, and maps a user type to one of those positions. The constructor
 * fills positions 0 through Client by calling Draw for each one. Positions without their own case
 * (6, 7 and 10 to 16) get the default green person. SetImage can later replace images or append
 * new ones, padding any gap with the default person. Disposing the component disposes the
 * ImageList that the tree views share.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using qualelia.User;

namespace qualelia.User.Forms
{
    /// <summary>The 16x16 images of the user trees, drawn here; the index constants name them.</summary>
    public class UserImageList : Component
    {
        /// <summary>
        /// Positions in ImageList; the numbers between them are filled with the default person, so
        /// each constant stays a valid index.
        /// </summary>
        public const int User = 0, Administrator = 1, ADUser = 2, ADGroup = 3, Anonymous = 4, Domain = 5,
            CytaRioServer = 8, HdServer = 9, Client = 17;

        public UserImageList()
        {
            ImageList = new ImageList { ImageSize = new Size(16, 16), ColorDepth = ColorDepth.Depth32Bit };
            // Adds Client + 1 = 18 images in order, so each image's list position equals its
            // constant.
            for (int i = 0; i <= Client; i++)
                ImageList.Images.Add(Draw(i));
        }

        public ImageList ImageList { get; private set; }

        /// <summary>
        /// Flags are tested in a fixed order and the first match wins, so a type with both ADUser
        /// and Administrator set gets ADUser; a type with none of the three gets User.
        /// </summary>
        public static int IndexOf(UserType type)
        {
            if ((type & UserType.ADGroup) != 0) return ADGroup;
            if ((type & UserType.ADUser) != 0) return ADUser;
            if ((type & UserType.Administrator) != 0) return Administrator;
            return User;
        }

        /// <summary>Puts an image at index, growing the list as needed.</summary>
        public void SetImage(int index, Image image)
        {
            // Pads the list with default person images until the index exists. For example, with
            // Count 18 and index 20 it adds images 18, 19 and 20, then replaces 20; a null image
            // leaves the padding image in place.
            while (ImageList.Images.Count <= index)
                ImageList.Images.Add(Draw(User));
            if (image != null)
                ImageList.Images[index] = image;
        }

        /// <summary>
        /// Starts from a transparent bitmap and paints only the shapes of the chosen case; indices
        /// without a case, User among them, get the green person.
        /// </summary>
        static Bitmap Draw(int index)
        {
            var bmp = new Bitmap(16, 16);
            using (var g = Graphics.FromImage(bmp))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                switch (index)
                {
                    case Administrator: Person(g, Color.DarkRed, 3); break;
                    case ADUser: Person(g, Color.SteelBlue, 3); break;
                    // The lighter person at x 0 is painted first, so the darker one at x 6
                    // overlaps it and appears in front.
                    case ADGroup: Person(g, Color.LightSteelBlue, 0); Person(g, Color.SteelBlue, 6); break;
                    case Anonymous: Person(g, Color.Silver, 3); break;
                    case Domain:
                        g.FillEllipse(Brushes.SteelBlue, 1, 1, 14, 14);
                        g.DrawEllipse(Pens.White, 5, 1, 6, 14);
                        g.DrawLine(Pens.White, 1, 8, 15, 8);
                        break;
                    case CytaRioServer: Server(g, Color.SeaGreen); break;
                    case HdServer: Server(g, Color.DarkOrange); break;
                    case Client:
                        g.FillRectangle(Brushes.DimGray, 1, 2, 14, 10);
                        g.FillRectangle(Brushes.LightSkyBlue, 2, 3, 12, 8);
                        g.FillRectangle(Brushes.DimGray, 5, 13, 6, 2);
                        break;
                    default: Person(g, Color.ForestGreen, 3); break;
                }
            }
            return bmp;
        }

        /// <summary>
        /// x is the left edge of a 10-pixel-wide figure: the 6x6 head is centred at x+2, and the
        /// body is the upper half of a 10x14 ellipse (a sweep of 180 degrees starting at 180),
        /// which spans y 7 to 14.
        /// </summary>
        static void Person(Graphics g, Color color, int x)
        {
            using (var b = new SolidBrush(color))
            {
                g.FillEllipse(b, x + 2, 1, 6, 6);
                g.FillPie(b, x, 7, 10, 14, 180, 180);
            }
        }

        /// <summary>
        /// Draws three 4-pixel bars at y 1, 6 and 11, each with a white 2x2 dot near its right end.
        /// </summary>
        static void Server(Graphics g, Color color)
        {
            using (var b = new SolidBrush(color))
                for (int y = 1; y < 15; y += 5)
                {
                    g.FillRectangle(b, 2, y, 12, 4);
                    g.FillRectangle(Brushes.White, 11, y + 1, 2, 2);
                }
        }

        /// <summary>
        /// This component owns the ImageList, and UserTreeView uses that same list, so disposing it
        /// also takes the icons away from the tree.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                ImageList.Dispose();
            base.Dispose(disposing);
        }
    }
}
