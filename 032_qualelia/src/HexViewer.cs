/*
 * Draws a byte buffer as rows of address, hex and character columns, with an info panel above them
 * that decodes the four bytes at the cursor as bits, signed and unsigned bytes, words, a dword and
 * a float in either byte order. UpdateLayout turns font measurements into pixel metrics, SetRange
 * and the scroll bar decide which lines are shown, and OnPaint draws the panel, column
 * backgrounds, highlights, lines and selection in that order. The scroll bar value is an absolute
 * line number, firstLine is that value minus the line of baseAddress, and cursor is a byte offset
 * from the first visible byte. Because of this, every scroll or range change reapplies
 * CursorOffset so its clamping runs again. Mouse, key and wheel handlers move the cursor or the
 * scroll bar, and a context menu toggles the address format, freezing and a write window.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using qualelia.Utility;

public partial class HexViewer : Control
{
    #region variables

    private const int InfoLeftMargin = 5;
    private const int AddressLeftMargin = 5;
    private const int InfoTopMargin = 2;
    private const int BottomMargin = 2;
    private const int ColumnPadding = 6;
    private const int DefaultScrollBarWidth = 17;
    private const int DefaultBytesPerLine = 16;
    private const int DefaultLineCount = 25;

    /// <summary>
    /// Win32 window style bits used by CreateParams: the plain border style that gets removed and
    /// the sunken client edge that gets added.
    /// </summary>
    private const int WsBorder = 0x00800000;
    private const int WsExClientEdge = 0x00000200;

    // Offsets (pixel) for dynamic drawing

    private static readonly Font addressFont = new Font ("Courier New", 8.25f);
    /// <summary>
    /// All three fonts are the same monospaced face, so the single character pitch that
    /// UpdateLayout measures holds for every column of text.
    /// </summary>
    private static readonly Font dataFont = new Font ("Courier New", 8.25f);
    private static readonly Font infoFont = new Font ("Courier New", 8.25f);

    /// <summary>
    /// Backing delegate for the WriteData event; RaiseWriteData invokes it when at least one
    /// handler is attached.
    /// </summary>
    private iomae writeDataHandler;

    #endregion

    /// <summary>
    /// Colours and line counts are set before InitializeScrollBar, because that call runs
    /// UpdateLayout, which reads bytesPerLine and the line counts. cursor starts at -1 and data is
    /// null, so the CursorOffset reassignment inside UpdateLayout keeps it at -1 until data
    /// arrives.
    /// </summary>
    public HexViewer ()
    {
        this.hexAddresses = true;

        this.backgroundBrush = new SolidBrush (Color.Black);
        this.hexColor = Color.FromArgb (0, 0, 255);
        this.hexBackBrush = new SolidBrush (Color.FromArgb (180, 210, 190));
        this.addressColor = Color.FromArgb (255, 0, 0);
        this.addressBackBrush = new SolidBrush (Color.FromArgb (90, 0, 0));
        this.textColor = Color.FromArgb (0, 255, 0);
        this.asciiBackBrush = new SolidBrush (Color.FromArgb (0, 0, 0));
        this.selectionBrush = new SolidBrush (Color.FromArgb (0, 90, 210));
        this.selectionTextColor = Color.FromArgb (0, 200, 0);
        this.selectionPen = new Pen (Color.FromArgb (0, 255, 255));
        this.highlightTextColor = Color.Yellow;


        this.Enabled = true;

        bytesPerLine = 16;
        visibleLines = 25;
        fullLines = 25;
        firstLine = 0;
        statusImageIndex = 0;
        this.cursor = -1;

        this.InitializeScrollBar ();

        // UserPaint together with the empty OnPaintBackground means all pixels come from OnPaint;
        // DoubleBuffer draws off screen, and ResizeRedraw repaints the whole control on every size
        // change.
        this.SetStyle (ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

        this.statusImages = new ImageList ();
        this.statusImages.ColorDepth = ColorDepth.Depth24Bit;
        this.statusImages.ImageSize = new System.Drawing.Size (24, 24);
        // The bitmap returned by iomf.dye for "lights.bmp" is cut by AddStrip into 24x24 images.
        // statusImageIndex selects one of them: 0 and 1 alternate on each live update, and 2 marks
        // the frozen state.
        Bitmap lights = iomf.dye ("lights.bmp");
        this.statusImages.Images.AddStrip (lights);

        this.isLive = true;
        this.bigEndian = false;

        // Runs after hexAddresses has been set to true, so the ShowHexAddress setter only repaints
        // and writes the profile when the stored preference is false.
        this.ShowHexAddress = Profiler.ReadProfileBool("HexViewer", "UseHex", true);
    }

    /// <summary>
    /// Removes the flat window border and adds the sunken client-edge style, so the control gets a
    /// 3D inset frame instead of a one-pixel line.
    /// </summary>
    protected override CreateParams CreateParams
    {
        get
        {
            CreateParams createParams = base.CreateParams;
            createParams.Style &= ~WsBorder;
            createParams.ExStyle |= WsExClientEdge;
            return createParams;
        }
    }

    /// <summary>
    /// Disposes the context menu this control created; everything else goes through the base
    /// Dispose.
    /// </summary>
    protected override void Dispose (bool disposing)
    {
        if (this.contextMenu != null)
        {
            this.contextMenu.Dispose ();
            this.contextMenu = null;
        }

        base.Dispose (disposing);
    }

    #region Helpers

    private int GetIndex (int column, int line)
    {
        return line * bytesPerLine + column;
    }

    /// <summary>
    /// The result uses X for the line and Y for the column, which is the reverse of screen axes.
    /// Index 35 with 16 bytes per line gives (2, 3).
    /// </summary>
    private Point GetPosition (int index)
    {
        return new Point (index / bytesPerLine, index % bytesPerLine);
    }

    /// <summary>
    /// Maps a client point to a byte index, or -1 when the point lies outside the data rows. The X
    /// coordinate picks a column from either the hex area or the character area, each checked
    /// against bytesPerLine. The row is counted from dataTop and limited to shownLines, and the
    /// result adds firstLine, so it counts from the top of the document range rather than from the
    /// top of the view.
    /// </summary>
    private int HitTestData (Point point)
    {
        if (point.X < hexLeft)
        {
            return -1;
        }

        int column;

        if (point.X < asciiLeft)
        {
            column = (point.X - hexLeft) / hexByteWidth;

            if (column >= bytesPerLine)
            {
                return -1;
            }
        }
        else
        {
            // Character cells begin half a padding width right of asciiLeft, matching where
            // DrawSelection places its character rectangles, so a click lands on the cell drawn
            // under it.
            column = (point.X - asciiLeft - asciiCharPadding / 2) / asciiCharWidth;

            if (column >= bytesPerLine)
            {
                return -1;
            }
        }

        if (point.Y < dataTop)
        {
            return -1;
        }

        int line = (point.Y - dataTop) / lineHeight;

        if (line >= shownLines)
        {
            return -1;
        }

        return (firstLine + line) * bytesPerLine + column;
    }

    /// <summary>
    /// Decides printability from the character's Unicode category as reported by
    /// Char.GetUnicodeCategory.
    /// </summary>
    private static bool IsPrintable (char character)
    {
        System.Globalization.UnicodeCategory category = Char.GetUnicodeCategory(character);

        return category != System.Globalization.UnicodeCategory.Control || category == System.Globalization.UnicodeCategory.Format ||
              category == System.Globalization.UnicodeCategory.LineSeparator || category == System.Globalization.UnicodeCategory.ParagraphSeparator ||
              category == System.Globalization.UnicodeCategory.OtherNotAssigned;
    }

    private byte[] GetLine (int topLine, int line)
    {
        byte[] result;

        int start = topLine * bytesPerLine;

        if (start + (line + 1)*bytesPerLine > this.data.Length)
        {
            result = new byte[this.data.Length % bytesPerLine];
        }
        else
        {
            result = new byte[bytesPerLine];
        }

        for (int i = 0; i < result.Length; ++i)
        {
            int index = start + GetIndex (i, line);

            if (index >= 0 && index < this.data.Length)
            {
                result[i] = this.data[index];
            }
            else
            {
                result[i] = 0;
            }
        }

        return result;
    }

    #endregion

    #region Drawing Code

    /// <summary>
    /// Builds the six-line info panel from the four bytes at the cursor. SelectionBuffer is null
    /// when the cursor is out of range, and four zero bytes are used in that case. Each typed view
    /// is a raw Buffer.BlockCopy of the same four bytes in the machine's byte order. When bigEndian
    /// is set, every view is then passed through iocam.ioca. The selected field and the active
    /// byte-order label are filled first, and the text is drawn over them.
    /// </summary>
    private void DrawInfo (Graphics g)
    {
        byte[] bytes = this.SelectionBuffer ?? (new byte[SelectionSize]);

        sbyte[] signedBytes = new sbyte [SelectionSize];

        Buffer.BlockCopy (bytes, 0, signedBytes, 0, bytes.Length);

        ushort[] words = new ushort[SelectionSize / sizeof (ushort)];
        Buffer.BlockCopy (bytes, 0, words, 0, bytes.Length);

        short[] signedWords = new short[SelectionSize / sizeof (short)];
        Buffer.BlockCopy (bytes, 0, signedWords, 0, bytes.Length);

        // One-element arrays hold exactly the four copied bytes, so the dword, signed dword and
        // float views each decode the whole selection.
        uint[] dwords = new uint[1];
        Buffer.BlockCopy (bytes, 0, dwords, 0, bytes.Length);

        int[] signedDwords = new int[1];
        Buffer.BlockCopy (bytes, 0, signedDwords, 0, bytes.Length);

        float[] floats = new float[1];
        Buffer.BlockCopy(bytes, 0, floats, 0, bytes.Length);

        if (this.bigEndian)
        {
            for (int i = 0; i < signedWords.Length; i++)
            {
                signedWords[i] = iocam.ioca(signedWords[i]);
                words[i] = iocam.ioca(words[i]);
            }

            dwords[0] = iocam.ioca(dwords[0]);
            signedDwords[0] = iocam.ioca(signedDwords[0]);
            floats[0] = iocam.ioca (floats[0]);
        }

        StringBuilder text = new StringBuilder ();
        text.Append ("Bit   : ");

        // Bits are printed from bit 7 down to bit 0 for each byte, so the leftmost character of a
        // group is the byte's most significant bit. GetFieldBounds and HitTestField rely on this
        // order.
        for (int byteIndex = 0; byteIndex < SelectionSize; byteIndex++)
        {
            for (int bit = 7; bit >= 0; bit--)
            {
                text.Append ((bytes[byteIndex] & (1 << bit)) != 0 ? "1" : "0");
            }

            text.Append ("  ");
        }

        text.Append ("\r\n");
        // The fixed field widths in these format strings set the character columns that
        // GetFieldBounds and HitTestField use. Values start at column 8, after the 8-character
        // label. Each byte takes 5 characters and each word 10. The signed values on every row
        // start at column 50.
        text.AppendFormat ("Byte  : {0,-3}  {1,-3}  {2,-3}  {3,-3}         Signed Byte  : {4,-4}  {5,-4}  {6,-4}  {7,-4}\r\n",
                             bytes[0], bytes[1], bytes[2], bytes[3], signedBytes[0], signedBytes[1], signedBytes[2], signedBytes[3]);
        text.AppendFormat ("Word  : {0,-6}    {1,-6}           Signed Word  : {2,-6}      {3,-6}\r\n",
                           words[0], words[1], signedWords[0], signedWords[1]);
        text.AppendFormat ("DWord : {0,-18}         Signed DWord : {1,-18}\r\n", dwords[0], signedDwords[0]);
        int address = this.GetCursorAddress();
        // The offset is the absolute cursor address, formatted as "0x" plus eight hex digits or as
        // eight zero-padded decimal digits, following the same address-format setting as the
        // address column.
        text.AppendFormat ("Float : {0,-26} Offset       : {1}\r\n", floats[0], (this.hexAddresses ? "0x" + address.ToString ("X8"): address.ToString ("d8")));
        text.Append ("Byte order :   Little-Endian       Big-Endian");

        if (this.fieldSelectionEnabled && selectedField != Field.None)
        {
            g.FillRectangle (this.selectionBrush, this.GetFieldBounds (selectedField));
        }

        g.FillRectangle (Brushes.SlateBlue, GetByteOrderBounds (this.bigEndian));

        TextRenderer.DrawText(g, text.ToString(), infoFont, new Point(infoLeft, infoTop), this.textColor);

        // A second pass covers the selected field's normal text with the selection fill and
        // redraws only its value in the highlight colour. The field code is split into a group
        // (hundreds) and an index. For example, SByte2 = 106 gives group 1 and index 6, which
        // reads signedBytes[2]. Bit11 = 11 gives group 0, which tests bit 3 of bytes[1].
        if (this.fieldSelectionEnabled && selectedField != Field.None)
        {
            string value = "";

            int group = (int) selectedField / 100;
            int index = (int) selectedField % 100;

            switch (group)
            {
                case 0:
                    value = (bytes[index / 8] & (1 << (index % 8))) != 0 ? "1" : "0";
                    break;
                case 1:
                    if (index < 4)
                    {
                        value = bytes[index].ToString ();
                    }
                    else
                    {
                        value = signedBytes[index - 4].ToString ();
                    }
                    break;
                case 2:
                    if (index < 2)
                    {
                        value = words[index].ToString ();
                    }
                    else
                    {
                        value = signedWords[index - 2].ToString ();
                    }
                    break;
                case 3:
                    if (index < 1)
                    {
                        value = dwords[0].ToString ();
                    }
                    else
                    {
                        value = signedDwords[0].ToString ();
                    }
                    break;
                case 4:
                    value = floats[0].ToString ();
                    break;
            }
            Rectangle bounds = this.GetFieldBounds (selectedField);

            g.FillRectangle (this.selectionBrush, bounds);
            // The value is drawn half a padding width left of the field bounds, undoing the
            // half-character offset that GetFieldBounds adds for the label text.
            TextRenderer.DrawText (g, value, infoFont, new Point (bounds.X - asciiCharPadding / 2, bounds.Y), this.highlightTextColor);
        }
    }

    /// <summary>
    /// Each column background is 6 pixels narrower than the column width that UpdateLayout
    /// computed, which leaves a visible gap between the address, hex and character columns. The
    /// height covers all visible rows, including a partial last row.
    /// </summary>
    private void DrawBackgrounds (Graphics g)
    {
        g.FillRectangle (this.addressBackBrush, addressLeft, dataTop, addressWidth - 6, visibleLines * lineHeight);
        g.FillRectangle (this.hexBackBrush,   hexLeft, dataTop, hexWidth - 6, visibleLines * lineHeight);
        g.FillRectangle (this.asciiBackBrush,   asciiLeft, dataTop, asciiWidth - 6, visibleLines * lineHeight);
    }

    private void DrawHighlights (Graphics g, int topLine, int lineCount)
    {
        foreach (Highlight highlight in highlights)
        {
            Point start = this.GetPosition (highlight.Start);

            int startLine = start.X - topLine;
            int startColumn = start.Y;

            if (startLine >= 0 && startLine < lineCount)
            {
                Rectangle startRect = new Rectangle (hexLeft + (startColumn * hexByteWidth), dataTop + (startLine * lineHeight), Math.Min (bytesPerLine - startColumn, highlight.Length) * hexByteWidth, lineHeight);
                g.FillRectangle (highlight.Brush, startRect);
            }

            Point end = this.GetPosition (highlight.Start + highlight.Length - 1);
            int endLine = end.X - topLine;
            int endColumn = end.Y;

            // Clamping startLine to -1 and endLine to lineCount+1 limits the full-width middle
            // band to visible rows when the highlight begins above or ends below the view. The
            // Math.Max(0, …) in the rectangle then starts the band at the top row.
            int middleLines = Math.Min (lineCount + 1, endLine) - Math.Max (-1, startLine) - 1;

            if (middleLines > 0)
            {
                Rectangle middleRect = new Rectangle (hexLeft, dataTop + (Math.Max (0, startLine + 1) * lineHeight), bytesPerLine * hexByteWidth, middleLines * lineHeight);
                g.FillRectangle (highlight.Brush, middleRect);
            }

            if (endLine >= 0 && endLine < lineCount && endLine != startLine)
            {
                Rectangle endRect = new Rectangle (hexLeft, dataTop + (endLine * lineHeight), (endColumn + 1) * hexByteWidth, lineHeight);
                g.FillRectangle (highlight.Brush, endRect);
            }
        }
    }

    /// <summary>
    /// The address adds baseAddress to the absolute line's first byte. For example, topLine 2, row
    /// 3, 16 per line and base 0 give 80, shown as "00000050" in hex or "00000080" in decimal.
    /// </summary>
    private void DrawAddress (Graphics g, int topLine, int line)
    {
        int address = (topLine + line) * bytesPerLine + baseAddress;
        string text = address.ToString (this.hexAddresses ? "X8" : "d8");

        TextRenderer.DrawText (g, text, addressFont, new Point (addressLeft, dataTop + (line * lineHeight)), this.addressColor);
    }

    /// <summary>
    /// The character text for a row comes from iomk applied to the row's bytes.
    /// </summary>
    private void DrawAscii (Graphics g, byte[] bytes, int line)
    {
        string text = iomk (bytes);

        TextRenderer.DrawText (g, text, dataFont, new Point (asciiLeft, dataTop + (line * lineHeight)), this.textColor);
    }

    private string ToHexString (byte[] bytes)
    {
        return ToHexString (bytes, 0, bytes.Length);
    }

    /// <summary>
    /// Emits two uppercase hex digits and a space for each byte, so every byte takes exactly three
    /// characters. For example, {0x0A, 0xFF} becomes "0A FF ". DrawSelection relies on this fixed
    /// width when it converts character positions to pixels through hexByteWidth / 3.
    /// </summary>
    private string ToHexString (byte[] bytes, int offset, int count)
    {
        StringBuilder text = new StringBuilder (count * 3 + 1);

        for (int i = 0; i < count; i++)
        {
            text.Append (bytes[offset + i].ToString ("X2"));
            text.Append (" ");
        }

        return text.ToString ();
    }

    private void DrawHex (Graphics g, byte[] bytes, int line)
    {
        string text = this.ToHexString (bytes);

        TextRenderer.DrawText (g, text, dataFont, new Point (hexLeft, dataTop + (line * lineHeight)), this.hexColor);
    }

    /// <summary>
    /// Draws the four-byte cursor selection over rows that DrawLines has already drawn. It does
    /// nothing when the cursor is -1 or SelectionBuffer is null. The first branch handles a
    /// selection that fits on the cursor's row. The second handles a selection that spills onto the
    /// next row, split into firstCount bytes at the row end and secondCount bytes at the next row's
    /// start. In both branches the selected field's hex digits and characters are then redrawn in
    /// the highlight colour.
    /// </summary>
    private void DrawSelection (Graphics g, int topLine, int lineCount)
    {
        if (this.cursor < 0)
        {
            return;
        }

        int line = this.CursorOffset / bytesPerLine;
        int column = this.CursorOffset % bytesPerLine;

        byte[] selection = this.SelectedBytes;

        if (this.SelectionBuffer == null)
        {
            return;
        }

        if (column + selection.Length <= bytesPerLine)
        {
            string hexText = this.ToHexString (selection);

            Rectangle hexRect = new Rectangle (hexLeft + (column * hexByteWidth), dataTop + (line * lineHeight), selection.Length * hexByteWidth, lineHeight);

            // A selection that ends on the last column is narrowed by one pixel, so its outline
            // stays inside the hex column.
            if (column + selection.Length == bytesPerLine)
            {
                hexRect.Width -= 1;
            }

            g.FillRectangle (this.selectionBrush, hexRect);
            g.DrawRectangle (this.selectionPen, hexRect.X, hexRect.Y, hexRect.Width, hexRect.Height);

            TextRenderer.DrawText (g, hexText, dataFont, new Point (hexRect.X, hexRect.Y), this.selectionTextColor);
            // The character row is refilled with its background, then the selected cells are
            // filled, then the whole row's text is drawn again. This puts the selection colour
            // under the characters instead of over them.
            g.FillRectangle (this.asciiBackBrush, asciiLeft, dataTop + (line * lineHeight), asciiWidth, lineHeight);

            Rectangle asciiRect = new Rectangle (asciiLeft + (column * asciiCharWidth) + asciiCharPadding / 2, dataTop + (line * lineHeight), selection.Length * asciiCharWidth, lineHeight);
            g.FillRectangle (this.selectionBrush, asciiRect);

            byte[] lineBytes = this.GetLine (topLine, line);
            this.DrawAscii (g, lineBytes, line);

            if (this.fieldSelectionEnabled && selectedField != Field.None)
            {
                int group = (int)selectedField / 100;
                int index = (int)selectedField % 100;
                int hexPos;
                int asciiPos;
                string hexPart = hexText, asciiPart = this.iomk (lineBytes);

                switch (group)
                {
                    case 0: // bit
                        {
                            // Chooses one hex digit for a bit field: each byte takes 3 characters,
                            // bits 4 to 7 map to the first digit and bits 0 to 3 to the second.
                            // For example, Bit5 gives 0 + 1 - 1 = 0 (first digit of byte 0), and
                            // Bit10 gives 3 + 1 - 0 = 4 (second digit of byte 1).
                            hexPos = ((index / 8) * 3) + 1 - ((index / 4) % 2);
                            // A selection shorter than four bytes at the end of the data makes
                            // hexText shorter, so any field that points past it stops drawing
                            // here.
                            if (hexPos >= hexPart.Length || hexPos + 1 > hexPart.Length)
                            {
                                return;
                            }

                            hexPart = hexPart.Substring (hexPos, 1);
                            asciiPos = column + (index / 8);
                            asciiPart = asciiPart.Substring(asciiPos, 1);
                        }
                        break;
                    case 1:
                        {
                            hexPos = ((index % 4) * 3);
                            if (hexPos >= hexPart.Length || hexPos + 2 > hexPart.Length)
                            {
                                return;
                            }

                            hexPart = hexPart.Substring (hexPos, 2);
                            asciiPos = column + (index % 4);
                            asciiPart = asciiPart.Substring(asciiPos, 1);
                        }
                        break;
                    case 2:
                        {
                            // A word field covers five characters ("XX XX") starting at character
                            // 0 or 6, and two character cells starting at column or column + 2.
                            hexPos = ((index % 2) * 6);
                            if (hexPos >= hexPart.Length || hexPos + 5 > hexPart.Length)
                            {
                                return;
                            }

                            hexPart = hexPart.Substring (hexPos, 5);
                            asciiPos = column + ((index % 2) * 2);
                            asciiPart = asciiPart.Substring(asciiPos, 2);
                        }
                        break;
                    default:
                        {
                            // Any other group, meaning the dword, signed dword or float,
                            // highlights all eleven hex characters and all four character cells.
                            hexPos = 0;
                            if (hexPos >= hexPart.Length || hexPos + 11 > hexPart.Length)
                            {
                                return;
                            }

                            hexPart = hexPart.Substring (hexPos, 11);
                            asciiPos = column;
                            asciiPart = asciiPart.Substring(asciiPos, 4);
                        }
                        break;
                }
                // Character positions become pixels through a third of hexByteWidth, because each
                // byte is three characters wide in the hex text.
                TextRenderer.DrawText (g, hexPart, dataFont, new Point (hexRect.X + hexPos * (hexByteWidth / 3), hexRect.Y), this.highlightTextColor);
                TextRenderer.DrawText (g, asciiPart, dataFont, new Point (asciiLeft + asciiPos * asciiCharWidth, dataTop + (line * lineHeight)), this.highlightTextColor);
            }
        }
        else // Selection continues on the next line
        {
            // firstCount bytes fit before the row ends and the rest continue on the next row. For
            // example, column 14 with 16 per line gives firstCount 2 and secondCount 2.
            int firstCount = bytesPerLine - column;
            int secondCount = selection.Length - firstCount;

            string firstHex = this.ToHexString (selection, 0, firstCount);

            Rectangle firstRect = new Rectangle(hexLeft + (column * hexByteWidth), dataTop + (line * lineHeight), firstCount * hexByteWidth, lineHeight);
            
            // The outline of the first part is one pixel narrower than the rectangle, and the fill
            // starts one pixel in, so the outline stays visible around the fill.
            g.DrawRectangle (this.selectionPen, firstRect.X, firstRect.Y, firstRect.Width - 1, firstRect.Height);
            g.FillRectangle (this.selectionBrush, firstRect.X + 1, firstRect.Y+1, firstRect.Width - 1, firstRect.Height - 1);

            TextRenderer.DrawText (g, firstHex, dataFont, new Point (firstRect.X, firstRect.Y), this.selectionTextColor);

            string secondHex = this.ToHexString (selection, firstCount, secondCount);

            Rectangle secondRect = new Rectangle(hexLeft, dataTop + ((line+1) * lineHeight), secondCount * hexByteWidth, lineHeight);

            g.DrawRectangle (this.selectionPen, secondRect.X, secondRect.Y, secondRect.Width, secondRect.Height);
            g.FillRectangle (this.selectionBrush, secondRect.X, secondRect.Y + 1, secondRect.Width, secondRect.Height - 1);

            TextRenderer.DrawText (g, secondHex, dataFont, new Point (secondRect.X, secondRect.Y), this.selectionTextColor);

            g.FillRectangle (this.asciiBackBrush, asciiLeft, dataTop + (line * lineHeight), asciiWidth, lineHeight);

            Rectangle asciiRect = new Rectangle (asciiLeft + (column * asciiCharWidth) + (asciiCharPadding / 2), dataTop + (line * lineHeight), firstCount * asciiCharWidth, lineHeight);
            g.FillRectangle (this.selectionBrush, asciiRect);

            byte[] firstLineBytes = this.GetLine (topLine, line);
            this.DrawAscii (g, firstLineBytes, line);

            g.FillRectangle (this.asciiBackBrush, asciiLeft, dataTop + ((line + 1) * lineHeight), asciiWidth, lineHeight);

            asciiRect = new Rectangle(asciiLeft + (asciiCharPadding / 2), dataTop + ((line + 1) * lineHeight), secondCount * asciiCharWidth, lineHeight);
            g.FillRectangle (this.selectionBrush, asciiRect);

            byte[] secondLineBytes = this.GetLine (topLine, line + 1);
            this.DrawAscii (g, secondLineBytes, line + 1);

            if (this.fieldSelectionEnabled && selectedField != Field.None)
            {
                int group = (int)selectedField / 100;
                int index = (int)selectedField % 100;
                int firstHexPos = 0;
                int firstAsciiPos = 0;
                int secondHexPos = 0;
                int secondAsciiPos = 0;
                string firstHexPart = firstHex, secondHexPart = secondHex, firstAsciiPart = this.iomk (firstLineBytes), secondAsciiPart = this.iomk (secondLineBytes);

                switch (group)
                {
                    case 0:
                        // For a bit field, the digit's position is the nibble number plus one
                        // separator space for each earlier byte. For example, index 12 gives 3 + 1
                        // = 4. Bits whose byte lies past firstCount are counted again from the
                        // next row's start.
                        if (index / 8 < firstCount)
                        {
                            firstHexPos = ((index / 4) + (index / 8));
                            firstHexPart = firstHexPart.Substring (firstHexPos, 1);
                            secondHexPart = "";

                            firstAsciiPos = column + (index / 8);
                            firstAsciiPart = firstAsciiPart.Substring (firstAsciiPos, 1);
                            secondAsciiPart = "";
                        }
                        else
                        {
                            index -= (firstCount * 8);
                            secondHexPos = ((index / 4) + (index / 8));
                            firstHexPart = "";
                            secondHexPart = secondHexPart.Substring (secondHexPos, 1);

                            secondAsciiPos = (index / 8);
                            firstAsciiPart = "";
                            secondAsciiPart = secondAsciiPart.Substring (secondAsciiPos, 1);
                        }
                        break;
                    case 1:
                        if (index % 4 < firstCount)
                        {
                            firstHexPos = (index % 4) * 3;
                            firstHexPart = firstHexPart.Substring (firstHexPos, 2);
                            secondHexPart = "";

                            firstAsciiPos = column + (index % 4);
                            firstAsciiPart = firstAsciiPart.Substring (firstAsciiPos, 1);
                            secondAsciiPart = "";
                        }
                        else
                        {
                            // Byte fields beyond firstCount are moved to the next row: index
                            // becomes the byte's position counted from that row's first column.
                            index = (index % 4) - firstCount;
                            secondHexPos = index * 3;
                            firstHexPart = "";
                            secondHexPart = secondHexPart.Substring (secondHexPos, 2);

                            secondAsciiPos = index;
                            firstAsciiPart = "";
                            secondAsciiPart = secondAsciiPart.Substring (secondAsciiPos, 1);
                        }
                        break;
                    case 2:
                        // Splits one word across the two rows. Trace with column 14 and firstCount
                        // 2: Word0 fits wholly on the first row (wordBytes 2) and has no second
                        // part. Word1 has no bytes on the first row, so it takes 6 characters from
                        // character 0 of the next row. With firstCount 3, Word1 takes one byte
                        // from each row. With firstCount 1, Word1 starts one byte into the next
                        // row.
                        index %= 2;
                        int wordBytes = 0;

                        if (firstCount > index * 2)
                        {
                            firstHexPos = (index * 2) * 3;
                            wordBytes = index == 0 ? Math.Min (2, firstCount) : 1;
                            firstHexPart = firstHexPart.Substring (firstHexPos, wordBytes * 3);

                            firstAsciiPos = column + (index * 2);
                            firstAsciiPart = firstAsciiPart.Substring (firstAsciiPos, wordBytes);
                        }
                        else
                        {
                            firstHexPart = "";
                            firstAsciiPart = "";
                        }

                        if (wordBytes < 2)
                        {
                            if (index == 0)
                            {
                                secondHexPos = 0;
                                secondHexPart = secondHexPart.Substring (secondHexPos, (2 - wordBytes) * 3);

                                secondAsciiPos = 0;
                                secondAsciiPart = secondAsciiPart.Substring (secondAsciiPos, (2 - wordBytes));
                            }
                            else if (firstCount == 1)
                            {
                                secondHexPos = 3;
                                secondHexPart = secondHexPart.Substring (secondHexPos, 6);

                                secondAsciiPos = 1;
                                secondAsciiPart = secondAsciiPart.Substring (secondAsciiPos, 2);
                            }
                            else if (firstCount == 2)
                            {
                                secondHexPos = 0;
                                secondHexPart = secondHexPart.Substring (secondHexPos, 6);

                                secondAsciiPos = 0;
                                secondAsciiPart = secondAsciiPart.Substring (secondAsciiPos, 2);
                            }
                            else
                            {
                                secondHexPos = 0;
                                secondHexPart = secondHexPart.Substring (secondHexPos, 3);

                                secondAsciiPos = 0;
                                secondAsciiPart = secondAsciiPart.Substring (secondAsciiPos, 1);
                            }
                        }
                        else
                        {
                            secondHexPart = "";
                            secondAsciiPart = "";
                        }

                        break;
                    default:
                        // Four-byte fields highlight everything on both rows: firstCount bytes at
                        // the end of the cursor row and secondCount bytes at the start of the
                        // next.
                        firstHexPos = 0;
                        secondHexPos = 0;
                        firstHexPart = firstHexPart.Substring (firstHexPos, firstCount * 3);
                        secondHexPart = secondHexPart.Substring (0, secondCount * 3);

                        firstAsciiPos = column;
                        secondAsciiPos = 0;
                        firstAsciiPart = firstAsciiPart.Substring (firstAsciiPos, firstCount);
                        secondAsciiPart = secondAsciiPart.Substring (0, secondCount);
                        break;
                }

                // Either part of a split field can be empty when the field lies wholly on one row,
                // and empty parts are skipped.
                if (firstHexPart.Length > 0)
                {
                    TextRenderer.DrawText(g, firstHexPart, dataFont, new Point (firstRect.X + firstHexPos * (hexByteWidth / 3), firstRect.Y), this.highlightTextColor);
                }
                if (secondHexPart.Length > 0)
                {
                    TextRenderer.DrawText(g, secondHexPart, dataFont, new Point (secondRect.X + secondHexPos * (hexByteWidth / 3), secondRect.Y), this.highlightTextColor);
                }
                if (firstAsciiPart.Length > 0)
                {
                    TextRenderer.DrawText(g, firstAsciiPart, dataFont, new Point (asciiLeft + firstAsciiPos * asciiCharWidth, dataTop + (line * lineHeight)), this.highlightTextColor);
                }
                if (secondAsciiPart.Length > 0)
                {
                    TextRenderer.DrawText(g, secondAsciiPart, dataFont, new Point (asciiLeft + secondAsciiPos * asciiCharWidth, dataTop + ((line + 1) * lineHeight)), this.highlightTextColor);
                }
            }
        }
    }

    /// <summary>
    /// Draws address, hex and characters for each shown row. The selection is drawn last, because
    /// it repaints parts of those rows.
    /// </summary>
    private void DrawLines (Graphics g, int topLine, int lineCount)
    {
        for (int line = 0; line < lineCount; line++)
        {
            byte[] bytes = this.GetLine (topLine, line);

            this.DrawAddress (g, topLine, line);
            this.DrawHex (g, bytes, line);
            this.DrawAscii (g, bytes, line);
        }

        this.DrawSelection (g, topLine, lineCount);
    }

    private void DrawStatusLight(Graphics g)
    {
        // Places the 24x24 status image 12 pixels left of the data's right edge and 6 pixels above
        // the bottom of the info panel.
        float x = dataRight - 24 - 12;
        float y = infoTop + infoHeight - 24 - 6;

        this.statusImages.Draw (g, (int) x, (int) y, this.statusImageIndex);
    }

    #endregion

    #region Events

    #region Handlers

    /// <summary>
    /// Left empty because OnPaint fills its clip rectangle with the background brush itself. A
    /// separate erase would only add flicker.
    /// </summary>
    protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
    {
    }

    /// <summary>
    /// Paint order matters: background, info panel, column backgrounds, then highlights under the
    /// text, then rows with the selection on top, and the status light last.
    /// </summary>
    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
        base.OnPaint (e);
        Graphics g = e.Graphics;
        g.FillRectangle(this.backgroundBrush, e.ClipRectangle);
        this.DrawInfo(g);
        this.DrawBackgrounds(g);
        if (highlights.Count > 0)
        {
            this.DrawHighlights(g, firstLine, shownLines);
        }
        this.DrawLines(g, firstLine, shownLines);
        this.DrawStatusLight(g);
    }

    /// <summary>
    /// Recomputes all pixel metrics from text measurements and forces the control width to fit the
    /// columns plus the scroll bar. It then derives the visible row counts from the client height.
    /// When the counts change, it resizes and reconfigures the scroll bar, recomputes shownLines
    /// and raises ViewChanged. It ends by reapplying CursorOffset so the cursor is clamped to the
    /// new view.
    /// </summary>
    private void UpdateLayout()
    {
        infoTop = 2;
        infoLeft = 5;

        Size infoSize = TextRenderer.MeasureText("Bit\r\nByte\r\nWord\r\nDWord\r\nFloat\r\nByte order", infoFont);

        infoHeight = infoSize.Height + 6;
        // The measured block has six lines, so one sixth of its height is the info panel's row
        // pitch. Mouse hit tests and field bounds use this pitch.
        infoLineHeight = infoSize.Height/6;
        // The width of "00" minus the width of "0" gives the pure character pitch, without the
        // fixed padding that TextRenderer adds to every measurement.
        infoCharWidth = TextRenderer.MeasureText ("00", infoFont).Width - TextRenderer.MeasureText ("0", infoFont).Width;
        dataTop = infoTop + infoHeight;

        addressLeft = 5;
        
        Size addressSize = TextRenderer.MeasureText("00000000", addressFont);
        addressWidth = addressSize.Width + 6;
        int addressLineHeight = addressSize.Height + 4;

        hexLeft = addressLeft + addressWidth;
        string sample = "";
        for (int i = 0; i < bytesPerLine - 1; ++i)
        {
            sample += "AF ";
        }

        sample += "AF";

        Size hexSize = TextRenderer.MeasureText(sample, dataFont);
        lineHeight = Math.Max(hexSize.Height + 4, addressLineHeight);
        hexWidth = hexSize.Width + 6;
        Size byteSize = TextRenderer.MeasureText("AF", dataFont);
        // A row of bytesPerLine "AF" groups separated by spaces, minus a single "AF", leaves
        // bytesPerLine - 1 steps, so hexByteWidth is the pitch of one "AF " group. With 16 per
        // line the difference is divided by 15.
        hexByteWidth = (hexSize.Width - byteSize.Width) / (bytesPerLine - 1);

        asciiLeft = hexLeft + hexWidth;

        sample = new String('0', bytesPerLine);
        Size asciiSize = TextRenderer.MeasureText(sample, dataFont);
        Size charSize = TextRenderer.MeasureText("0", dataFont);
        asciiCharWidth = (asciiSize.Width - charSize.Width) / (bytesPerLine - 1);
        // asciiCharPadding is the measurement padding, that is, a single character's measured
        // width minus its pitch. Character cells and hit tests are offset by half of it.
        asciiCharPadding = charSize.Width - asciiCharWidth;

        asciiWidth = asciiSize.Width + 6;
        dataRight = asciiLeft + asciiWidth;
        scrollWidth = 17;

        // The control width is pinned to the content: the data columns, the scroll bar width of 17
        // and one pixel. Any other width that a container sets is undone here.
        int width = dataRight + scrollWidth + 1;

        if (this.Size.Width != width)
        {
            this.Size = new Size (width, this.Size.Height);
        }

        Size clientSize = this.ClientSize;

        // lines rounds the available height up, so a partial bottom row counts, while
        // completeLines rounds down. For example, 100 pixels with lineHeight 15 gives 7 visible
        // rows and 6 full ones.
        int lines = (clientSize.Height - 2 - dataTop + lineHeight - 1) / lineHeight;
        int completeLines = (clientSize.Height - 2 - dataTop) / lineHeight;

        // A client area too short to reach the data rows resizes the control to hold 25 rows and
        // leaves the counts unchanged.
        if (lines < 0)
        {
            this.Height = dataTop + 25 * lineHeight + 2 + 6;
            return;
        }

        if (lines != visibleLines || completeLines != fullLines)
        {
            visibleLines = lines;
            fullLines = completeLines;

            if (this.scrollBar != null)
            {
                this.scrollBar.Size = new Size(scrollWidth, visibleLines * lineHeight);

                if (totalLines > fullLines)
                {
                    this.scrollBar.Hide ();
                    this.scrollBar.Maximum = fullLines == visibleLines ? totalLines - 1 : totalLines;
                    this.scrollBar.LargeChange = visibleLines;
                    this.scrollBar.Show ();
                    this.scrollBar.Enabled = true;
                }
                else
                {
                    this.scrollBar.Enabled = false;
                }
            }

            // topLine is absolute because FirstVisibleAddress includes baseAddress, and shownLines
            // stops at the end of the document when fewer lines than a screenful remain.
            int topLine = this.FirstVisibleAddress / bytesPerLine;
            shownLines = topLine + visibleLines < totalLines ? visibleLines : totalLines - topLine;

            if (ViewChanged != null)
            {
                ViewChanged(this, EventArgs.Empty);
            }
        }

        this.CursorOffset = this.cursor;
    }

    /// <summary>
    /// Treats minAddress as the address of the first byte and maxAddress as the end of the range.
    /// totalLines rounds up, so 40 bytes at 16 per line give 3 lines. The scroll bar value becomes
    /// the absolute line of baseAddress and firstLine is set relative to it.
    /// </summary>
    private void SetRange(int minAddress, int maxAddress)
    {
        documentSize = maxAddress;
        baseAddress = minAddress;

        totalLines = (maxAddress + bytesPerLine - 1) / bytesPerLine;
        firstLine = 0;

        // Raising this flag keeps OnScrollValueChanged from acting on the intermediate Maximum and
        // Value assignments below while the range is half set.
        updatingScrollBar = true;

        if (totalLines > fullLines)
        {
            shownLines = visibleLines;

            // The bar is hidden while Maximum, LargeChange and Value change, then shown again, so
            // the intermediate states are not drawn.
            this.scrollBar.Hide ();
            this.scrollBar.Maximum = fullLines == visibleLines ? totalLines - 1 : totalLines;
            this.scrollBar.LargeChange = visibleLines;
            this.scrollBar.Value = baseAddress / bytesPerLine;
            this.scrollBar.Show ();
            this.scrollBar.Enabled = true;
        }
        else
        {
            shownLines = totalLines;

            this.scrollBar.Hide ();
            this.scrollBar.Maximum = visibleLines;
            this.scrollBar.LargeChange = visibleLines;
            this.scrollBar.Value = 0;
            this.scrollBar.Show ();
            this.scrollBar.Enabled = false;
        }

        updatingScrollBar = false;

        // Converts the absolute line on the scroll bar to a line relative to the range start. When
        // the bar accepted baseAddress / bytesPerLine, the result is 0.
        firstLine = this.scrollBar.Value - baseAddress / bytesPerLine;

        this.CursorOffset = this.cursor;
        // The open write window is given the cursor address and bytes again, because the range
        // change may have moved what the cursor points at.
        if (this.writeForm != null)
        {
            this.writeForm.SetData(this.GetCursorAddress (), this.SelectionBuffer);
        }

        this.Invalidate();
    }

    /// <summary>
    /// UpdateLayout runs before the scroll bar exists, which is why it checks scrollBar for null.
    /// The bar's TabStop is off, so keyboard focus stays on the viewer.
    /// </summary>
    private void InitializeScrollBar()
    {
        this.UpdateLayout ();

        this.scrollBar = new VScrollBar();
        this.scrollBar.Dock = DockStyle.Right;
        this.scrollBar.Size = new Size(scrollWidth, visibleLines * lineHeight);
        this.scrollBar.ValueChanged += new EventHandler (this.OnScrollValueChanged);
        this.scrollBar.TabStop = false;

        this.Controls.Add(this.scrollBar);
        this.InitializeContextMenu ();
    }

    protected override void OnResize(System.EventArgs e)
    {
        this.UpdateLayout();

        base.OnResize (e);

        if (ViewChanged != null)
        {
            ViewChanged(this, EventArgs.Empty);
        }
    }

    public event EventHandler ViewChanged;
    #endregion

    /// <summary>
    /// Only shows a hidden scroll bar when there are more lines than rows; it never hides one.
    /// </summary>
    public virtual void UpdateScrollBarVisibility()
    {
        if (totalLines > visibleLines && !this.scrollBar.Visible)
        {
            this.scrollBar.Show ();
            this.scrollBar.Invalidate ();
        }
    }

    /// <summary>
    /// Ignores changes made inside SetRange. Otherwise it turns the new absolute scroll line into
    /// firstLine, recomputes shownLines, raises ViewChanged, and reapplies CursorOffset so the
    /// cursor's offset from the top stays in range. It then refreshes the write window and
    /// repaints.
    /// </summary>
    protected virtual void OnScrollValueChanged(object sender, EventArgs e)
    {
        if (updatingScrollBar)
        {
            return;
        }

        firstLine = this.scrollBar.Value - baseAddress / bytesPerLine;

        int topLine = this.FirstVisibleAddress / bytesPerLine;
        shownLines = topLine + visibleLines < totalLines ? visibleLines : totalLines - topLine;

        if (ViewChanged != null)
        {
            ViewChanged(this, EventArgs.Empty);
        }
        this.CursorOffset = this.cursor;
        if (this.writeForm != null)
        {
            this.writeForm.SetData(this.GetCursorAddress (), this.SelectionBuffer);
        }
        Invalidate ();
    }

    /// <summary>
    /// The highest value a user can reach on the scroll bar, since WinForms limits Value to Maximum
    /// - LargeChange + 1 through its own UI. It is 0 when the bar is disabled.
    /// </summary>
    protected int MaxScrollValue
    {
        get
        {
            return scrollBar.Enabled ? (scrollBar.Maximum - scrollBar.LargeChange + 1) : 0;
        }
    }

    /// <summary>
    /// The arrow keys would otherwise be used for focus navigation. Claiming them here routes them
    /// to OnKeyDown.
    /// </summary>
    protected override bool IsInputKey(Keys keyData)
    {
        switch (keyData)
        {
            case Keys.Left:
            case Keys.Up:
            case Keys.Right:
            case Keys.Down:
                return true;
        }

        return base.IsInputKey (keyData);
    }

    /// <summary>
    /// Moves the cursor, or scrolls when the cursor would leave the shown bytes. The switch only
    /// computes the new scroll value, which is clamped to the range from Minimum to MaxScrollValue
    /// and applied at the end. Setting Value raises OnScrollValueChanged, which reapplies the
    /// cursor offset.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
        int value = this.scrollBar.Value;

        switch (e.KeyCode)
        {
            case Keys.Down:
            case Keys.NumPad2:
                // At the bottom row the cursor keeps its offset and the view scrolls one step, so
                // the same screen cell now shows the next line's byte.
                if (this.CursorOffset + bytesPerLine >= this.VisibleByteCount)
                {
                    value += this.scrollBar.SmallChange;
                }
                else
                {
                    this.CursorOffset += bytesPerLine;
                }
                break;
            case Keys.Up:
            case Keys.NumPad8:
                if (this.CursorOffset - bytesPerLine < 0)
                {
                    value -= this.scrollBar.SmallChange;
                }
                else
                {
                    this.CursorOffset -= bytesPerLine;
                }
                break;
            case Keys.Left:
            case Keys.NumPad4:
                if (this.GetCursorAddress () - 1 >= 0)
                {
                    if (this.cursor - 1 < 0)
                    {
                        if (value > this.scrollBar.Minimum)
                        {
                            value -= this.scrollBar.SmallChange;
                            this.CursorOffset += bytesPerLine - 1;
                        }
                    }
                    else
                    {
                        this.CursorOffset -= 1;
                    }
                }
                break;
            case Keys.Right:
            case Keys.NumPad6:
                // The four-byte selection reaching the end of the shown bytes triggers a one-line
                // scroll. Subtracting bytesPerLine - 1 then makes the net move one byte: offset 28
                // of 32 becomes 13, which is address FV + 16 + 13 = FV + 29.
                if (this.CursorOffset + SelectionSize >= this.VisibleByteCount)
                {
                    if (value < this.MaxScrollValue)
                    {
                        value += this.scrollBar.SmallChange;
                        this.CursorOffset -= bytesPerLine - 1;
                    }
                }
                else
                {
                    this.CursorOffset += 1;
                }
                break;
            case Keys.PageDown:
            case Keys.NumPad3:
                value += this.scrollBar.LargeChange;
                break;
            case Keys.PageUp:
            case Keys.NumPad9:
                // Page Up is floored at 0 here, and Page Down relies on the clamp to
                // MaxScrollValue below.
                value = Math.Max (0, value - this.scrollBar.LargeChange);
                break;
        }

        if (value != this.scrollBar.Value)
        {
            if (value < this.scrollBar.Minimum)
            {
                this.scrollBar.Value = this.scrollBar.Minimum;
            }
            else if (value > this.MaxScrollValue)
            {
                this.scrollBar.Value = this.MaxScrollValue;
            }
            else
            {
                this.scrollBar.Value = value;
            }
        }

        base.OnKeyDown (e);
    }

    /// <summary>
    /// A standard wheel notch of 120 units scrolls three SmallChange steps, upward for positive
    /// Delta, clamped to the reachable range.
    /// </summary>
    protected override void OnMouseWheel(MouseEventArgs e)
    {
        int value = this.scrollBar.Value;
        value += -e.Delta / 40 * this.scrollBar.SmallChange;

        if (value < this.scrollBar.Minimum)
        {
            this.scrollBar.Value = this.scrollBar.Minimum;
        }
        else if (value > this.MaxScrollValue)
        {
            this.scrollBar.Value = this.MaxScrollValue;
        }
        else
        {
            this.scrollBar.Value = value;
        }

        base.OnMouseWheel (e);
    }

    #endregion

    #region participation

    /// <summary>
    /// Get or Set the index of the first line shown by the scroll bar.
    /// </summary>
    public int ScrollPosition
    {
        // Returns -1 when the scroll bar is missing or disabled, which happens when the whole
        // document fits in the view.
        get
        {
            if (this.scrollBar == null || !this.scrollBar.Enabled)
            {
                return -1;
            }

            return this.scrollBar.Value;
        }
        // Negative values and a disabled bar are ignored, and other values are clamped to the
        // range from Minimum to Maximum.
        set
        {
            if (value >= 0 && this.scrollBar != null && this.scrollBar.Enabled)
            {
                this.scrollBar.Value = Math.Max (scrollBar.Minimum, Math.Min(scrollBar.Maximum, value));
            }
        }
    }

    /// <summary>
    /// Get or Set the MinAddress.
    /// </summary>
    public int MinAddress
    {
        get
        {
            return baseAddress;
        }

        // Changes only the field; the scroll bar, line counts and display are not recalculated
        // until a later range change.
        set
        {
            baseAddress = value;
        }
    }

    /// <summary>
    /// Get a value indicating whether the content holds only a part of the document.
    /// </summary>
    public bool IsPartialDocument
    {
        get
        {
            // True whenever the buffer is missing or its length differs from the range end given
            // to SetRange.
            return this.data != null && this.data.Length == documentSize ? false : true;
        }
    }

    /// <summary>
    /// Get the maximum byte offset of the document.
    /// </summary>
    public int MaxAddress
    {
        get
        {
            return documentSize;
        }
    }

    /// <summary>
    /// Get the content of the document.
    /// </summary>
    public virtual byte[] GetData()
    {
        return this.data;
    }

    /// <summary>
    /// Sets the content of the document.
    /// </summary>
    /// <param name="content">The content.</param>
    public virtual void SetData(byte[] content)
    {
        if (content == null)
        {
            content = new byte[0];
        }

        this.data = content;
        this.SetRange (0, data.Length);
        this.UpdateScrollBarVisibility ();
        this.CursorOffset = 0;

        selectedField = Field.Byte0;
    }

    /// <summary>
    /// Sets the content of the document with a given offset in the interval.
    /// </summary>
    /// <param name="content">The content.</param>
    /// <param name="start">The interval start offset.</param>
    /// <param name="end">The interval end offset.</param>
    public virtual void SetData(byte[] content, int start, int end)
    {
        this.GetCursorAddress ();

        if (content == null)
        {
            content = new byte[0];
        }

        this.data = content;
        this.SetRange(start, end);
        this.UpdateScrollBarVisibility ();
    }

    /// <summary>
    /// Sets the total byte offset of the document.
    /// </summary>
    /// <param name="maxAddress">The maximum byte offset.</param>
    public virtual void SetMaxAddress(int maxAddress)
    {
        // When the range start is not below the new end, the start moves back by one screenful of
        // shown bytes. For example, base 100, end 96 and 32 shown bytes give a base of 64.
        if (baseAddress >= maxAddress)
        {
            baseAddress = maxAddress - VisibleByteCount;
        }

        SetRange(baseAddress, maxAddress);
        UpdateScrollBarVisibility ();
    }

    /// <summary>
    /// Does nothing while frozen. The copy must fit inside the current buffer, or
    /// IndexOutOfRangeException is thrown before any byte is written. Each accepted update flips
    /// the status light between images 0 and 1, so updates are visible even when the bytes do not
    /// change.
    /// </summary>
    public virtual void UpdateData(byte[] source, int sourceOffset, int count, int targetOffset)
    {
        if (!this.Live)
        {
            return;
        }

        if (this.data.Length < targetOffset + count)
        {
            throw new IndexOutOfRangeException ();
        }

        Buffer.BlockCopy (source, sourceOffset, this.data, targetOffset, count);

        if (statusImageIndex == 0)
        {
            statusImageIndex = 1;
        }
        else
        {
            statusImageIndex = 0;
        }
        Invalidate ();
    }

    /// <summary>
    /// A size change first replaces the buffer with a zeroed one of the new size. SetData resets
    /// the cursor to 0, so the old offset is saved and put back before the copy.
    /// </summary>
    public virtual void UpdateData(byte[] source, int sourceOffset, int count, int targetOffset, int size)
    {
        if (size != documentSize)
        {
            int offset = this.CursorOffset;

            this.SetData(new byte[size]);

            this.CursorOffset = offset;
        }

        this.UpdateData(source, sourceOffset, count, targetOffset);
    }

    /// <summary>
    /// Moves the range start to minAddress and shifts firstLine by the same number of whole lines,
    /// so the view stays on the same absolute addresses. For example, moving the base from 0 to 32
    /// at 16 per line lowers firstLine by 2. The new buffer has source's length and receives its
    /// first count bytes. The data is replaced even while frozen, and only the status light depends
    /// on Live.
    /// </summary>
    public virtual void ReplaceData(byte[] source, int sourceOffset, int count, int targetOffset, int minAddress)
    {
        int shift = minAddress - baseAddress;
        firstLine -= shift / bytesPerLine;

        baseAddress = minAddress;
        this.data = new byte[source.Length];
        Buffer.BlockCopy (source, 0, this.data, 0, count);

        if (this.Live)
        {
            if (statusImageIndex == 0)
            {
                statusImageIndex = 1;
            }
            else
            {
                statusImageIndex = 0;
            }
        }
        Invalidate ();
    }

    /// <summary>
    /// Writes the whole buffer to a newly created or truncated file opened without sharing. The
    /// stream is closed on success and on failure, and the exception is thrown again.
    /// </summary>
    public virtual void SaveToFile(string path)
    {
        if (this.data != null)
        {
            FileStream stream = new FileStream (path, FileMode.Create, FileAccess.ReadWrite, FileShare.None);

            try
            {
                stream.Write (this.data, 0, this.data.Length);
                stream.Close ();
            }
            catch (Exception ex)
            {
                stream.Close ();
                throw ex;
            }
        }
    }

    /// <summary>
    /// Reads the whole file into a new buffer and loads it through SetData, which resets the range,
    /// cursor and field. The stream is closed on failure and the exception is thrown again.
    /// </summary>
    public virtual void LoadFromFile(string path)
    {
        FileStream stream = new FileStream (path, FileMode.Open, FileAccess.Read, FileShare.None);

        try
        {
            int length = (int) stream.Length;
            byte[] content = new byte[length];

            stream.Read(content, 0, length);
            this.SetData(content);
            stream.Close();
        }
        catch (Exception ex)
        {
            stream.Close();
            throw ex;
        }
    }

    /// <summary>
    /// Absolute address of the top-left byte: the relative top line times bytesPerLine, plus
    /// baseAddress.
    /// </summary>
    public int FirstVisibleAddress
    {
        get
        {
            return bytesPerLine * firstLine + baseAddress;
        }
    }

    /// <summary>
    /// Counts whole rows of drawn lines, so near the end of the range it can include bytes past the
    /// last one. CursorOffset trims that case against documentSize.
    /// </summary>
    public int VisibleByteCount
    {
        get
        {
            return bytesPerLine * shownLines;
        }
    }

    public int PageByteCount
    {
        get
        {
            return bytesPerLine * visibleLines;
        }
    }

    /// <summary>
    /// Clamps every assignment. Without data or with a negative value the cursor becomes -1. A
    /// buffer shorter than four bytes pins it to 0. Otherwise it is pulled back so four bytes fit
    /// before limit, the lesser of the shown bytes and the bytes left in the range. For example,
    /// end 100, first visible 96 and 16 shown give limit 4, so any offset becomes 0. The write
    /// window, a repaint and CursorChanged follow only when the value actually changes.
    /// </summary>
    public int CursorOffset
    {
        get
        {
            return this.cursor;
        }

        set
        {
            int offset;
            int limit = FirstVisibleAddress + VisibleByteCount < documentSize ? VisibleByteCount : documentSize - FirstVisibleAddress;

            if (value < 0 || this.data == null)
            {
                offset = -1;
            }
            else if (this.data.Length < 4)
            {
                offset = 0;
            }
            else if (value + 4 > limit)
            {
                offset = limit - 4;
            }
            else
            {
                offset = value;
            }

            if (this.cursor != offset)
            {
                this.cursor = offset;
                if (this.writeForm != null)
                {
                    this.writeForm.SetData(this.GetCursorAddress (), this.SelectionBuffer);
                }
                Invalidate ();

                if (CursorChanged != null)
                {
                    CursorChanged(this, System.EventArgs.Empty);
                }
            }
        }
    }

    public event System.EventHandler CursorChanged;


    /// <summary>
    /// Get the logical address of the cursor
    /// </summary>
    /// <returns>The cursor address</returns>
    public int GetCursorAddress()
    {
        // With a cursor of -1 this returns one less than the first visible address.
        return FirstVisibleAddress + this.cursor;
    }

    /// <summary>
    /// Get the currently selected bytes
    /// </summary>
    public byte[] SelectedBytes
    {
        // The buffer index is the cursor address minus baseAddress. The result has up to four
        // bytes: fewer near the buffer end, an empty array exactly at the end, and null outside
        // the buffer.
        get
        {
            int index = this.GetCursorAddress () - baseAddress;

            if (index < 0 || index > this.data.Length)
            {
                return null;
            }

            int count = index + 4 <= this.data.Length ? 4 : this.data.Length - index;

            byte[] result = new byte[count];
            Array.Copy(this.data, index, result, 0, count);

            return result;
        }
    }

    /// <summary>
    /// Get the currently selected bytes, padded with zeros to the selection size
    /// </summary>
    public byte[] SelectionBuffer
    {
        // Same index and bounds as SelectedBytes, but the result is always SelectionSize bytes,
        // with zeros after the last buffer byte. The info panel relies on this fixed length for
        // its block copies.
        get
        {
            int index = this.GetCursorAddress () - baseAddress;

            if (index < 0 || index > this.data.Length)
            {
                return null;
            }

            byte[] result = new byte[SelectionSize];

            if (index + 4 <= this.data.Length)
            {
                Array.Copy (this.data, index, result, 0, SelectionSize);
            }
            else
            {
                Array.Copy (this.data, index, result, 0, this.data.Length - index);
            }

            return result;
        }
    }

    /// <summary>
    /// Scrolls only when the address is outside the shown bytes, by the number of lines it lies
    /// away. Negative offsets round toward minus infinity: offset -1 at 16 per line gives -1 line,
    /// and offset 40 with 32 shown gives 2 lines. The cursor is then set relative to the new top,
    /// where CursorOffset clamps it.
    /// </summary>
    public void GotoAddress(int address)
    {
        int offset = address - FirstVisibleAddress;

        if (offset < 0 || offset >= VisibleByteCount)
        {
            int lines = offset < 0 ? (offset - bytesPerLine + 1) / bytesPerLine : offset / bytesPerLine;
            scrollBar.Value = Math.Max(scrollBar.Minimum, Math.Min(scrollBar.Maximum, scrollBar.Value + lines));
        }

        CursorOffset = address - this.FirstVisibleAddress;
    }

    protected override void OnMouseDown (MouseEventArgs e)
    {
        this.Focus ();
        base.OnMouseDown (e);

        if (e.Button == System.Windows.Forms.MouseButtons.Left)
        {
            // HitTestData counts from the range start. For a whole document it is turned into an
            // offset from the first visible byte before being used as the cursor. For a partial
            // document it is assigned as it comes.
            int index = this.HitTestData (new Point (e.X, e.Y));

            if (index >= 0)
            {
                if (!IsPartialDocument)
                {
                    index -= FirstVisibleAddress;
                }
                CursorOffset = index;
            }
            else if (e.Y >= 5 * infoLineHeight && e.Y < dataTop)
            {
                if (e.X >= 34 * infoCharWidth + infoCharWidth/2 && e.X <= 46*infoCharWidth + infoCharWidth/2)
                {
                    this.BigEndian = true;
                }
                else if (e.X >= 14 * infoCharWidth + infoCharWidth/2 && e.X <= 29*infoCharWidth + infoCharWidth/2)
                {
                    this.BigEndian = false;
                }
            }
            else if (e.Y > infoTop && e.Y < dataTop)
            {
                Field field = HitTestField (e.X, e.Y);

                if (field != Field.None && field != selectedField)
                {
                    byte[] selection = this.SelectedBytes;

                    int offset, length;

                    this.GetFieldRange (field, out offset, out length);

                    // A field is only accepted when its bytes lie inside the current selection,
                    // which can be shorter than four bytes at the end of the data.
                    if (selection != null && offset < selection.Length && length <= selection.Length)
                    {
                        selectedField = field;
                        Invalidate();
                    }
                }
            }
        }
        else if (e.Button == System.Windows.Forms.MouseButtons.Right)
        {
            // The menu items are checked by the inverse of the current state, and the write item
            // is shown only when writing is allowed or Shift is held.
            this.hexAddressItem.Checked = !this.hexAddresses;
            this.freezeItem.Checked = !this.Live;

            if (allowWrite || (ModifierKeys & Keys.Shift) == Keys.Shift)
            {
                if (!contextMenu.Items.Contains(writeItem))
                {
                    contextMenu.Items.Add(writeItem);
                }
            }
            else
            {
                if (contextMenu.Items.Contains(writeItem))
                {
                    contextMenu.Items.Remove(writeItem);
                }
            }

            contextMenu.Show (this.PointToScreen (new Point (e.X, e.Y)));
        }
    }

    /// <summary>
    /// Double-click events carry no coordinates, so the current screen cursor position is converted
    /// to client coordinates for the field hit test.
    /// </summary>
    protected override void OnDoubleClick(EventArgs e)
    {
        base.OnDoubleClick (e);

        Point position = this.PointToClient (System.Windows.Forms.Cursor.Position);

        Field field = HitTestField (position.X, position.Y);

        if (field != Field.None)
        {
            selectedField = field;
            if (FieldDoubleClick != null)
            {
                FieldDoubleClick (this, this.SelectedFieldAddress, this.SelectedFieldBit, this.SelectedFieldType);
            }
        }
    }

    /// <summary>
    /// Get or Set whether new data is shown (false freezes the display).
    /// </summary>
    public bool Live
    {
        get
        {
            return this.isLive;
        }

        // Freezing shows status image 2. Going live resets it to 0, where the next update starts
        // flipping it again.
        set
        {
            if (value)
            {
                statusImageIndex = 0;
                this.isLive = true;
            }
            else
            {
                this.isLive = false;
                statusImageIndex = 2;
            }
            Invalidate ();
        }
    }

    #region Context Menu
    /// <summary>
    /// Menu labels come from iomf.ioma with resource keys. The write item is created here, but
    /// OnMouseDown adds or removes it each time the menu opens.
    /// </summary>
    protected virtual void InitializeContextMenu()
    {
        contextMenu = new ContextMenuStrip();
        contextMenu.Items.Add(new ToolStripMenuItem(iomf.ioma("hexGotoOffset"), null, new EventHandler (this.OnGotoOffset)));
        hexAddressItem = new ToolStripMenuItem(iomf.ioma("hexViewAddress"), null, new EventHandler (this.OnToggleAddressFormat));
        contextMenu.Items.Add(this.hexAddressItem);
        freezeItem = new ToolStripMenuItem(iomf.ioma("hexFreeze"), null, new EventHandler(this.OnToggleFreeze));
        contextMenu.Items.Add(this.freezeItem);
        writeItem = new ToolStripMenuItem(iomf.ioma("hexWrite"), null, new EventHandler(this.OnWrite));
        contextMenu.Items.Add(this.writeItem);
    }

    protected void OnGotoOffset(object sender, EventArgs e)
    {
        iomad dialog = new iomad (this.FirstVisibleAddress);

        if (dialog.ShowDialog (this) == DialogResult.OK)
        {
            int address = dialog.ioma;
            address = Math.Max(0, Math.Min(address, documentSize - 1));

            this.scrollBar.Value = Math.Min (this.MaxScrollValue, Math.Max (this.scrollBar.Minimum, address / bytesPerLine));
            this.CursorOffset = address - this.FirstVisibleAddress;
        }
    }

    protected void OnToggleAddressFormat(object sender, EventArgs e)
    {
        this.ShowHexAddress = !this.ShowHexAddress;
    }

    protected void OnToggleFreeze(object sender, EventArgs e)
    {
        this.Live = !this.Live;
    }

    /// <summary>
    /// Creates the write window once and makes it owned by the host form, so it stays above it. The
    /// Disposed handler clears the reference when the window closes. Each call moves the window 100
    /// pixels left of the viewer, loads the cursor bytes, and then brings the host form back to the
    /// front and activates it.
    /// </summary>
    protected void OnWrite(object sender, EventArgs e)
    {
        if (this.writeForm == null)
        {
            this.writeForm = new HexWriteForm (this);
            Form ownerForm = this.FindForm ();

            if (ownerForm != null)
            {
                ownerForm.AddOwnedForm (this.writeForm);
            }

            this.writeForm.Disposed += new EventHandler (this.OnWriteFormDisposed);
        }

        this.writeForm.Location = this.PointToScreen (new Point (-100, 0));
        this.writeForm.SetData(this.GetCursorAddress (), this.SelectionBuffer);
        this.writeForm.Show ();

        Form form = this.FindForm ();

        if (form != null)
        {
            form.BringToFront ();
            form.Activate ();
        }
    }

    /// <summary>
    /// Unsubscribing with a new delegate instance works because delegates compare equal by target
    /// and method. The reference is cleared so the next write command builds a fresh window.
    /// </summary>
    private void OnWriteFormDisposed(object sender, EventArgs e)
    {
        if (this.writeForm != null)
        {
            this.writeForm.Disposed -= new EventHandler (this.OnWriteFormDisposed);
            this.writeForm = null;
        }
    }

    /// <summary>
    /// Forwards an address and bytes to the WriteData subscribers; with none attached nothing
    /// happens.
    /// </summary>
    public void RaiseWriteData(int address, byte[] bytes)
    {
        if (writeDataHandler != null)
        {
            writeDataHandler(address, bytes);
        }
    }

    /// <summary>
    /// A custom event so its subscribers live in writeDataHandler, which RaiseWriteData invokes.
    /// </summary>
    public event iomae WriteData
    {
        add
        {
            writeDataHandler += value;
        }
        remove
        {
            writeDataHandler -= value;
        }
    }

    public bool AllowWrite
    {
        get
        {
            return allowWrite;
        }

        set
        {
            allowWrite = value;
        }
    }
    #endregion

    /// <summary>
    /// The Disposed handler is detached before closing, so OnWriteFormDisposed does not run during
    /// this teardown. The window is then removed from its owner, closed, disposed and forgotten.
    /// </summary>
    public void CloseWriteForm()
    {
        if (this.writeForm != null)
        {
            Form parent = writeForm.ParentForm;

            if (parent != null)
            {
                parent.RemoveOwnedForm (writeForm);
            }

            this.writeForm.Disposed -= new EventHandler (this.OnWriteFormDisposed);

            this.writeForm.Close ();
            this.writeForm.Dispose ();
            this.writeForm = null;
        }
    }

    /// <summary>
    /// Hiding the viewer closes any open write window.
    /// </summary>
    protected override void OnVisibleChanged(EventArgs e)
    {
        if (!Visible)
        {
            this.CloseWriteForm();
        }

        base.OnVisibleChanged (e);
    }

    /// <summary>
    /// Returns the pixel rectangle of a field in the info panel, from the character columns set by
    /// the format strings in DrawInfo plus half a character of offset. Bits are counted from the
    /// right of each 10-character byte group: Bit0 sits at column 15 and Bit8 at column 25. Bytes
    /// start at column 8 + 5 × index, signed bytes at 50 + 6 × index, words at 8 + 10 × index, and
    /// signed words at 50 + 12 × index. The row is the field's group.
    /// </summary>
    private Rectangle GetFieldBounds(Field field)
    {
        int group = (int) field / 100;
        int index = (int) field % 100;

        switch (group)
        {
            case 0: // bit
                return new Rectangle (infoLeft + (8 + ((index / 8) * 10) + (7 - (index % 8))) * infoCharWidth + infoCharWidth/2, infoTop + group * infoLineHeight, infoCharWidth, infoLineHeight);
            case 1: // byte or signed
                if (index < 4)
                {
                    return new Rectangle (infoLeft + (8 + (index * 5)) * infoCharWidth + infoCharWidth/2, infoTop + group * infoLineHeight, 3 * infoCharWidth, infoLineHeight);
                }
                return new Rectangle (infoLeft + (50 + ((index - 4) * 6)) * infoCharWidth + infoCharWidth/2, infoTop + group * infoLineHeight, 4 * infoCharWidth, infoLineHeight);
            case 2: // word or signed
                if (index < 2)
                {
                    return new Rectangle (infoLeft + (8 + (index * 10)) * infoCharWidth + infoCharWidth/2, infoTop + group * infoLineHeight, 5 * infoCharWidth, infoLineHeight);
                }
                return new Rectangle (infoLeft + (50 + ((index - 2) * 12)) * infoCharWidth + infoCharWidth/2, infoTop + group * infoLineHeight, 6 * infoCharWidth, infoLineHeight);
            case 3: // dword or signed
                if (index < 1)
                {
                    return new Rectangle (infoLeft + (8 + (index * 18)) * infoCharWidth + infoCharWidth/2, infoTop + group * infoLineHeight, (5 + 5) * infoCharWidth, infoLineHeight);
                }
                return new Rectangle (infoLeft + 50 * infoCharWidth + infoCharWidth/2, infoTop + group * infoLineHeight, (5 + 6)*infoCharWidth, infoLineHeight);
            case 4: // float
                return new Rectangle (infoLeft + 8 * infoCharWidth + infoCharWidth/2, infoTop + group * infoLineHeight, (5+5+3)*infoCharWidth, infoLineHeight);
        }

        // None and any other unknown group give an empty rectangle.
        return Rectangle.Empty;
    }

    /// <summary>
    /// The rectangles cover the "Little-Endian" and "Big-Endian" labels on the sixth info row, with
    /// one character to spare on each side.
    /// </summary>
    private Rectangle GetByteOrderBounds(bool bigEndianOrder)
    {
        if (!bigEndianOrder)
        {
            return new Rectangle(infoLeft + 14*infoCharWidth + infoCharWidth/2, infoTop + 5 * infoLineHeight + 1, 15 * infoCharWidth, infoLineHeight);
        }

        return new Rectangle(infoLeft + 34 * infoCharWidth + infoCharWidth/2, infoTop + 5 * infoLineHeight + 1, 12 * infoCharWidth, infoLineHeight);
    }

    /// <summary>
    /// The inverse of GetFieldBounds for rows 0 to 4. The column counts from the first value
    /// character, column 8. For example, a bit-row column of 12 falls in the second group, giving 8
    /// + (7 - 2) = Bit13. A byte-row column of 6 gives Byte1. Gaps between the unsigned and signed
    /// values return None.
    /// </summary>
    private Field HitTestField(int x, int y)
    {
        int row = (y - infoTop) / infoLineHeight;
        if (row < 0 || row > 4)
        {
            return Field.None;
        }

        int column = (x - (infoLeft + 8 * infoCharWidth + infoCharWidth/2)) / infoCharWidth;
        if (column < 0)
        {
            return Field.None;
        }

        switch (row)
        {
            case 0: // bits
                if (column < 9)
                {
                    return (Field) Math.Min (7, Math.Max (0, 7 - column));
                }
                else if (column < 19)
                {
                    return (Field) (8 + Math.Min (7, Math.Max (0, 7 - (column - 10))));
                }
                else if (column < 29)
                {
                    return (Field) (16 + Math.Min (7, Math.Max (0, 7 - (column - 20))));
                }
                else if (column < 39)
                {
                    return (Field) (24 + Math.Min (7, Math.Max (0, 7 - (column - 30))));
                }
                break;
            case 1: // bytes
                if (column < 4)
                {
                    return Field.Byte0;
                }
                else if (column < 9)
                {
                    return Field.Byte1;
                }
                else if (column < 14)
                {
                    return Field.Byte2;
                }
                else if (column < 19)
                {
                    return Field.Byte3;
                }
                else if (column > 40)
                {
                    if (column < 47) // sbyte
                    {
                        return Field.SByte0;
                    }
                    else if (column < 53)
                    {
                        return Field.SByte1;
                    }
                    else if (column < 59)
                    {
                        return Field.SByte2;
                    }
                    else if (column < 65)
                    {
                        return Field.SByte3;
                    }
                }
                break;
            case 2: // words
                if (column < 8)
                {
                    return Field.Word0;
                }
                else if (column < 19)
                {
                    return Field.Word1;
                }
                else if (column > 40) // signed word
                {
                    if (column < 52)
                    {
                        return Field.SignedWord0;
                    }
                    else if (column < 62)
                    {
                        return Field.SignedWord1;
                    }
                }
                break;
            case 3:
                if (column < 19)
                {
                    return Field.DWord;
                }
                else if (column > 41 && column < 68)
                {
                    return Field.SignedDWord;
                }
                break;
            case 4:
                if (column < 27)
                {
                    return Field.Float;
                }
                break;
        }

        return Field.None;
    }

    /// <summary>
    /// Turning field selection on with no field chosen selects Byte0, so a field is highlighted
    /// immediately. Turning it off keeps the last field for later.
    /// </summary>
    public bool FieldSelection
    {
        get
        {
            return this.fieldSelectionEnabled;
        }
        set
        {
            if (this.fieldSelectionEnabled != value)
            {
                this.fieldSelectionEnabled = value;

                if (this.fieldSelectionEnabled)
                {
                    if (selectedField == Field.None)
                    {
                        selectedField = Field.Byte0;
                    }
                }

                this.Invalidate ();
            }
        }
    }

    public event FieldEventHandler FieldDoubleClick;


    /// <summary>
    /// Address of the selected field's first byte: the cursor address plus the byte offset of the
    /// field inside the four-byte selection. For example, Bit19 adds 2, SByte1 adds 1 and
    /// SignedWord1 adds 2. The dword, signed dword and float start at the cursor address, and the
    /// result is -1 when field selection is off or no field is chosen.
    /// </summary>
    public int SelectedFieldAddress
    {
        get
        {
            if (!this.FieldSelection || selectedField == Field.None)
            {
                return -1;
            }

            if (selectedField < Field.Byte0)
            {
                return GetCursorAddress () + ((int) selectedField / 8);
            }
            else if (selectedField < Field.SByte0)
            {
                return GetCursorAddress () + ((int) selectedField - 100);
            }
            else if (selectedField < Field.Word0)
            {
                return GetCursorAddress () + ((int) selectedField - 104);
            }
            else if (selectedField < Field.SignedWord0)
            {
                return GetCursorAddress () + ((int) selectedField - 200) * 2;
            }
            else if (selectedField < Field.DWord)
            {
                return GetCursorAddress () + ((int) selectedField - 202) * 2;
            }
            
            return GetCursorAddress();
        }
    }

    /// <summary>
    /// Bit number within its byte for bit fields, such as 3 for Bit19. Any other field, including
    /// None, gives -1.
    /// </summary>
    public int SelectedFieldBit
    {
        get
        {
            if (!this.FieldSelection || selectedField > Field.Bit31)
            {
                return -1;
            }

            return (int) selectedField % 8;
        }
    }

    /// <summary>
    /// Maps the selected field to the type passed to FieldDoubleClick handlers, using the
    /// big-endian variant for multi-byte fields when that order is active. Bits map to Bit,
    /// unsigned and signed bytes both map to Byte, signed words to Int, and the signed dword to
    /// DInt.
    /// </summary>
    public qualelia.DataType SelectedFieldType
    {
        get
        {
            if (!this.FieldSelection || selectedField == Field.None)
            {
                return qualelia.DataType.Byte;
            }

            if (selectedField < Field.Byte0)
            {
                return qualelia.DataType.Bit;
            }
            else if (selectedField < Field.SByte0)
            {
                return qualelia.DataType.Byte;
            }
            else if (selectedField < Field.Word0)
            {
                return qualelia.DataType.Byte;
            }
            else if (selectedField < Field.SignedWord0)
            {
                return !this.bigEndian ? qualelia.DataType.Word : qualelia.DataType.WordBigEndian;
            }
            else if (selectedField < Field.DWord)
            {
                return !this.bigEndian ? qualelia.DataType.Int : qualelia.DataType.IntBigEndian;
            }
            else if (selectedField < Field.SignedDWord)
            {
                return !this.bigEndian ? qualelia.DataType.DWord : qualelia.DataType.DWordBigEndian;
            }
            else if (selectedField < Field.Float)
            {
                return !this.bigEndian ? qualelia.DataType.DInt : qualelia.DataType.DIntBigEndian;
            }
            
            return !this.bigEndian ? qualelia.DataType.Float : qualelia.DataType.FloatBigEndian;
        }
    }

    /// <summary>
    /// Gives the byte offset and length of a field within the four-byte selection. Bits give (field
    /// / 8, 1), bytes and signed bytes give (field % 4, 1), words give (2 × (field % 2), 2), and
    /// every other field keeps (0, 4).
    /// </summary>
    private void GetFieldRange(Field field, out int offset, out int length)
    {
        offset = 0;
        length = 4;

        switch ((int) field / 100)
        {
            case 0:
                offset = (int) field / 8;
                length = 1;
                break;
            case 1:
                offset = (int) field % 4;
                length = 1;
                break;
            case 2:
                offset = 2 * ((int) field % 2);
                length = 2;
                break;
        }
    }

    /// <summary>
    /// Steps to the next field of the same kind. Past the last one it wraps to the first and moves
    /// the cursor four bytes on, and four-byte fields always move four bytes. For example, Byte3 at
    /// offset 8 becomes Byte0 at offset 12. When the new offset would leave the shown bytes, the
    /// view scrolls one line and the offset drops by bytesPerLine - 4, which nets the same
    /// four-byte advance.
    /// </summary>
    public void SelectNextField()
    {
        if (!this.FieldSelection || selectedField == Field.None)
        {
            return;
        }

        int offset = CursorOffset;

        if (selectedField < Field.Bit31)
        {
            selectedField++;
        }
        else if (selectedField == Field.Bit31)
        {
            selectedField = Field.Bit0;
            offset += 4;
        }
        else if (selectedField < Field.Byte3)
        {
            selectedField++;
        }
        else if (selectedField == Field.Byte3)
        {
            selectedField = Field.Byte0;
            offset += 4;
        }
        else if (selectedField < Field.SByte3)
        {
            selectedField++;
        }
        else if (selectedField == Field.SByte3)
        {
            selectedField = Field.SByte0;
            offset += 4;
        }
        else if (selectedField < Field.Word1)
        {
            selectedField++;
        }
        else if (selectedField == Field.Word1)
        {
            selectedField = Field.Word0;
            offset += 4;
        }
        else if (selectedField < Field.SignedWord1)
        {
            selectedField++;
        }
        else if (selectedField == Field.SignedWord1)
        {
            selectedField = Field.SignedWord0;
            offset += 4;
        }
        else
        {
            offset += 4;
        }

        if (this.CursorOffset != offset)
        {
            if (offset + 4 > this.VisibleByteCount)
            {
                if (this.scrollBar.Value < this.MaxScrollValue)
                {
                    this.scrollBar.Value += this.scrollBar.SmallChange;
                    this.CursorOffset -= bytesPerLine - 4;
                }
            }
            else
            {
                this.CursorOffset = offset;
            }
        }

        // At the end of the data, a missing selection moves the cursor back, and a short one steps
        // the field back until its offset falls inside the remaining bytes.
        byte[] selection = this.SelectedBytes;

        if (selection == null)
        {
            this.CursorOffset -= 4;
        }
        else if (selection.Length < 4 && selection.Length != 0)
        {
            int fieldOffset, fieldLength;

            this.GetFieldRange (selectedField, out fieldOffset, out fieldLength);

            while (fieldOffset >= selection.Length)
            {
                selectedField--;
                this.GetFieldRange (selectedField, out fieldOffset, out fieldLength);
            }
        }

        Invalidate ();
    }

    #region highlights
    /// <summary>
    /// A coloured byte range drawn under the hex text. Start indexes bytes from the top of the
    /// document range, the same way GetPosition does. Each highlight owns its brush and releases it
    /// on Dispose. Ids come from a static counter shared by all viewers, so they keep increasing
    /// and are not reused.
    /// </summary>
    private class Highlight : IDisposable
    {
        public int Id;
        public int Start;
        public int Length;
        public Color Color;
        public SolidBrush Brush;

        private static int nextId;

        public Highlight(int start, int length, Color color)
        {
            this.Id = nextId++;
            this.Start = start;
            this.Length = length;
            this.Color = color;
            this.Brush = new SolidBrush (color);
        }

        public void Dispose()
        {
            if (Brush != null)
            {
                Brush.Dispose();
                Brush = null;
            }
        }
    }

    /// <summary>
    /// Returns the id that RemoveHighlight takes. Ranges are stored as given and can overlap; later
    /// highlights paint over earlier ones.
    /// </summary>
    public int AddHighlight(int start, int length, Color color)
    {
        Highlight highlight = new Highlight(start, length, color);
        highlights.Add(highlight);
        this.Invalidate();
        return highlight.Id;
    }

    /// <summary>
    /// Returning right after the removal keeps the foreach from advancing over the changed list,
    /// which would throw. An unknown id does nothing.
    /// </summary>
    public void RemoveHighlight(int id)
    {
        foreach (Highlight highlight in highlights)
        {
            if (highlight.Id == id)
            {
                highlights.Remove(highlight);
                highlight.Dispose();
                this.Invalidate();
                return;
            }
        }
    }

    /// <summary>
    /// Releases every brush before emptying the list, and repaints only when something was removed.
    /// </summary>
    public void ClearHighlights()
    {
        if (highlights.Count > 0)
        {
            foreach (Highlight highlight in highlights)
            {
                highlight.Dispose();
            }
            highlights.Clear();
            this.Invalidate();
        }
    }
    #endregion
    #region Custom Data
    /// <summary>
    /// Changing the format repaints the addresses, updates the write window's label and stores the
    /// choice under "HexViewer"/"UseHex", which the constructor reads back.
    /// </summary>
    internal bool ShowHexAddress
    {
        get
        {
            return this.hexAddresses;
        }

        set
        {
            if (this.hexAddresses != value)
            {
                this.hexAddresses = value;

                if (this.writeForm != null)
                {
                    this.writeForm.UpdateHexLabel();
                }

                Invalidate ();
                Profiler.WriteProfileBool("HexViewer", "UseHex", this.hexAddresses);
            }
        }
    }

    /// <summary>
    /// Switches how the info panel decodes multi-byte values and which type SelectedFieldType
    /// reports; the byte-order labels in the panel toggle it by mouse.
    /// </summary>
    public bool BigEndian
    {
        get
        {
            return this.bigEndian;
        }

        set
        {
            if (this.bigEndian != value)
            {
                this.bigEndian = value;
                Invalidate ();
            }
        }
    }
    #endregion
    #endregion

    #region User Variables

    /// <summary>
    /// Suppresses the scroll handler while the range is being set
    /// </summary>
    protected bool updatingScrollBar;

    /// <summary>
    /// Number of bytes shown per line
    /// </summary>
    protected int bytesPerLine;

    /// <summary>
    /// visibleLines counts rows including a partial bottom row, and fullLines counts complete rows
    /// only. totalLines is the number of lines in the range, shownLines the rows actually drawn,
    /// and firstLine the top line relative to the line of baseAddress.
    /// </summary>
    protected int visibleLines, fullLines, totalLines, shownLines, firstLine;

    /// <summary>
    /// Address of the first byte of the content
    /// </summary>
    protected int baseAddress;
    /// <summary>
    /// End of the address range set by SetRange; it also serves as the document length in clamps
    /// and in IsPartialDocument.
    /// </summary>
    protected int documentSize;
    /// <summary>
    /// Holds the content
    /// </summary>
    protected byte[] data;
    /// <summary>
    /// The offset of the cursor relative to the first visible byte
    /// </summary>
    protected int cursor;

    /// <summary>
    /// Number of bytes the cursor selects and the info panel decodes.
    /// </summary>
    protected const int SelectionSize = 4;

    /// <summary>
    /// Index of the status light image (toggles on each update, 2 when frozen)
    /// </summary>
    protected int statusImageIndex;
    /// <summary>
    /// Indicates whether new data is shown
    /// </summary>
    protected bool isLive;

    /// <summary>
    /// Byte order used to decode the info panel and to choose the big-endian variants in
    /// SelectedFieldType.
    /// </summary>
    protected bool bigEndian;
    /// <summary>
    /// Whether a single field in the info panel is selected and highlighted in both the panel and
    /// the hex and character columns.
    /// </summary>
    protected bool fieldSelectionEnabled;
    /// <summary>
    /// Chooses hexadecimal or decimal for addresses and the cursor offset; kept in the profile
    /// through ShowHexAddress.
    /// </summary>
    protected bool hexAddresses;
    #endregion

    #region UI Components
    #region Colors
    /// <summary>
    /// The open write window, or null when none is open; whenever it exists, it is kept in step
    /// with the cursor address and bytes.
    /// </summary>
    protected HexWriteForm writeForm;


    private Brush backgroundBrush;
    private Brush hexBackBrush;
    private Brush addressBackBrush;
    private Brush asciiBackBrush;
    private Brush selectionBrush;
    private Pen selectionPen;
    private Color hexColor;
    private Color addressColor;
    private Color textColor;
    private Color selectionTextColor;
    private Color highlightTextColor;
    #endregion

    private System.Windows.Forms.VScrollBar scrollBar;
    private System.Windows.Forms.ContextMenuStrip contextMenu;
    private System.Windows.Forms.ToolStripMenuItem hexAddressItem;
    private System.Windows.Forms.ToolStripMenuItem freezeItem;
    private System.Windows.Forms.ToolStripMenuItem writeItem;
    private System.Windows.Forms.ImageList statusImages;
    #endregion

    /// <summary>
    /// When false, the write menu item appears only while Shift is held as the menu opens.
    /// </summary>
    private bool allowWrite;
    /// <summary>
    /// The selected info-panel field; None means nothing is highlighted even when field selection
    /// is on.
    /// </summary>
    private Field selectedField = Field.None;


    private List<Highlight> highlights = new List<Highlight>();

    /// <summary>
    /// Pixel metrics computed by UpdateLayout: the info panel's position, row pitch and character
    /// pitch, and the left edge and width of each column. Every drawing and hit-test routine reads
    /// them, so they must be recomputed whenever fonts or bytesPerLine change.
    /// </summary>
    private int infoTop, infoLeft, infoHeight, infoLineHeight, infoCharWidth, dataTop, lineHeight, hexByteWidth, addressLeft, addressWidth, hexLeft, hexWidth, asciiLeft, asciiWidth, asciiCharWidth, asciiCharPadding, dataRight, scrollWidth;

    #region Enums
    /// <summary>
    /// Field values group by hundreds: value / 100 picks the panel row and value % 100 the position
    /// within it. For example, SignedWord1 = 203 is row 2, index 3, and Bit31 = 31 is row 0. None =
    /// 1000 falls in no group that the drawing switches handle.
    /// </summary>
    private enum Field
    {
        Bit0 = 0,
        Bit1 = 1,
        Bit2 = 2,
        Bit3 = 3,
        Bit4 = 4,
        Bit5 = 5,
        Bit6 = 6,
        Bit7 = 7,
        Bit8 = 8,
        Bit9 = 9,
        Bit10 = 10,
        Bit11 = 11,
        Bit12 = 12,
        Bit13 = 13,
        Bit14 = 14,
        Bit15 = 15,
        Bit16 = 16,
        Bit17 = 17,
        Bit18 = 18,
        Bit19 = 19,
        Bit20 = 20,
        Bit21 = 21,
        Bit22 = 22,
        Bit23 = 23,
        Bit24 = 24,
        Bit25 = 25,
        Bit26 = 26,
        Bit27 = 27,
        Bit28 = 28,
        Bit29 = 29,
        Bit30 = 30,
        Bit31 = 31,
        Byte0 = 100,
        Byte1 = 101,
        Byte2 = 102,
        Byte3 = 103,
        SByte0 = 104,
        SByte1 = 105,
        SByte2 = 106,
        SByte3 = 107,
        Word0 = 200,
        Word1 = 201,
        SignedWord0 = 202,
        SignedWord1 = 203,
        DWord = 300,
        SignedDWord = 301,
        Float = 400,
        None = 1000
    }
    #endregion

    #region Delegates
    /// <summary>
    /// Raised by a double-click on a field with its address, its bit number (-1 when not a bit) and
    /// its data type.
    /// </summary>
    public delegate void FieldEventHandler(object sender, int address, int bit, qualelia.DataType type);
    #endregion
}
