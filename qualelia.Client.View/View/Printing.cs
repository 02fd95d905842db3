using System;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Client.View
{
    /// <summary>
    /// What a colour of the print settings is used for. The client's print page (Preferences, Printing) shows every
    /// name but the last (Custom) as one of its five default colours, in this order, saved under the name.
    /// </summary>
    public enum ColorPurpose
    {
        Background,
        Foreground,
        Chart,
        Grid,
        Axis,
        Custom
    }

    /// <summary>
    /// The names some views give these purposes; they are no names of the enum, since the client's print page takes
    /// every name of it as a default colour. Marker and Strip are colours of a view's own, past Custom.
    /// </summary>
    public static class ColorPurposeNames
    {
        extension(ColorPurpose)
        {
            public static ColorPurpose Text => ColorPurpose.Foreground;
            public static ColorPurpose Border => ColorPurpose.Foreground;
            public static ColorPurpose View => ColorPurpose.Background;
            public static ColorPurpose ChartPanel => ColorPurpose.Chart;
            public static ColorPurpose GridLines => ColorPurpose.Grid;
            public static ColorPurpose Marker => ColorPurpose.Custom + 1;
            public static ColorPurpose Strip => ColorPurpose.Custom + 2;
        }
    }

    /// <summary>One replaceable colour of a view's print settings.</summary>
    public class PrintColor
    {
        public PrintColor(string description, ColorPurpose purpose, Color color)
        {
            Description = description;
            Purpose = purpose;
            Color = color;
        }

        public string Description { get; private set; }
        public ColorPurpose Purpose { get; private set; }
        public Color Color { get; set; }

        public override string ToString()
        {
            return Description;
        }
    }

    /// <summary>Which part of a view is printed.</summary>
    public enum PrintCommand
    {
        MainWindow,
        MaximizedView,
        SlaveWindow,
        AllArea,
        AllInOnePage,
        Picture,
        Bitmap
    }

    /// <summary>One printable part a view offers, with the id of the part (or Guid.Empty) and its name.</summary>
    public class PrintObject
    {
        public PrintObject(PrintCommand command, string name)
            : this(command, Guid.Empty, name)
        {
        }

        public PrintObject(PrintCommand command, Guid id, string name)
        {
            Command = command;
            Id = id;
            Name = name;
        }

        public PrintCommand Command { get; private set; }
        public Guid Id { get; private set; }
        public string Name { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>Views that print parts of themselves selected by a print command.</summary>
    public interface IPrintableOffline
    {
        void Print(Graphics printGfx, Rectangle printRect, PrintCommand printCommand, object[] printCommandInfo);
    }

    /// <summary>Prints a control that is not IPrintable as the image it shows on screen.</summary>
    public class PrintableControlImage : IPrintable
    {
        private readonly Control control;

        public PrintableControlImage(Control control)
        {
            this.control = control;
        }

        public Size PixelSize
        {
            get { return control != null ? control.ClientSize : Size.Empty; }
        }

        public void Print(Graphics g, Rectangle bounds)
        {
            if (control == null || control.Width <= 0 || control.Height <= 0) return;
            using (Bitmap bmp = new Bitmap(control.Width, control.Height))
            {
                control.DrawToBitmap(bmp, new Rectangle(Point.Empty, control.Size));
                // keep the aspect ratio inside the bounds
                float scale = Math.Min(bounds.Width / (float)bmp.Width, bounds.Height / (float)bmp.Height);
                g.DrawImage(bmp, bounds.X, bounds.Y, bmp.Width * scale, bmp.Height * scale);
            }
        }
    }
}
