#define _draw_print_border

using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using qualelia.Client.View;
using qualelia.Controls;
using qualelia.View.Fileformats;
using qualelia.View.Utility;

namespace viapptool
{
    #region DrawView

    internal enum PrintScaleMode { Fit = 0, FixedSize = 1, Stretch = 2 }

    internal class PrintPreviewControl : Control
    {
        private Rectangle mDrawArea;
        private DateTime mPrintTime;

        public PrintScaleMode ScaleMode;
        public bool Landscape;
        public bool ShowHeader;

        public PaperSize PaperSize;
        public Margins PageMargins = new Margins();
        
        public PrintPreviewControl()
        {
            mPrintTime = DateTime.Now;
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
			         ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void OnResize(EventArgs a)
        {
            base.OnResize(a);
            mDrawArea = new Rectangle(5, 5, Width - 10, Height - 10);
        }
        
        protected override void OnPaint(PaintEventArgs a)
        {
            Rectangle mClientRect = default(Rectangle);

            base.OnPaint(a);
            if (PaperSize == null)
            {
                return;
            }
            a.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            Rectangle mPageRectangle = mDrawArea;
            int mR1 = Landscape ? PaperSize.Height : PaperSize.Width;
            int mR2 = Landscape ? PaperSize.Width : PaperSize.Height;
            double mScaleX = (double)mDrawArea.Width / mR1;
            double mScaleY = (double)mDrawArea.Height / mR2;
            if (mScaleX <= mScaleY)
            {
                mPageRectangle.Height = (int)((double)mR2 / mR1 * mDrawArea.Width);
                mPageRectangle.Y += (mDrawArea.Height - mPageRectangle.Height) / 2;
            }
            else
            {
                mPageRectangle.Width = (int)((double)mR1 / mR2 * mDrawArea.Height);
                mPageRectangle.X += (mDrawArea.Width - mPageRectangle.Width) / 2;
            }

            a.Graphics.FillRectangle(Brushes.White, mPageRectangle);

            int mHeaderBottom = 0;
            
            if (ShowHeader)
            {
                Pen mPen = new Pen(Color.Black, 0.5f);
                Font mFont = new Font("Arial", (float)mScaleY * 11);
                a.Graphics.DrawString(mPrintTime.ToString("G"), mFont, Brushes.Black, mPageRectangle.X + 1, mPageRectangle.Y + 1);
                
                string mText = Translations.GetText("Title");
                SizeF mSSize = a.Graphics.MeasureString(mText, mFont);
                a.Graphics.DrawString(mText, mFont, Brushes.Black, mPageRectangle.X + (mPageRectangle.Width - mSSize.Width) / 2, mPageRectangle.Y + 1);

                mText = "cytaRio v" + qualelia.Client.ClientVersion.GetVersionString();
                mSSize = a.Graphics.MeasureString(mText, mFont);
                a.Graphics.DrawString(mText, mFont, Brushes.Black, mPageRectangle.Right - mSSize.Width, mPageRectangle.Y + 1);
                
                a.Graphics.DrawLine(mPen, mPageRectangle.Left, mPageRectangle.Top + mSSize.Height, mPageRectangle.Right, mPageRectangle.Top + mSSize.Height);

                mHeaderBottom = mPageRectangle.Y + (int)mSSize.Height + 1;
                mPen.Dispose();
                mFont.Dispose();
            }

            mClientRect = new Rectangle();
            int mLM = (mPageRectangle.Width * PageMargins.Left) / mR1;
            int mTM = (mPageRectangle.Height * PageMargins.Top) / mR2;
            mClientRect.X = mPageRectangle.X + mLM;
            mClientRect.Y = mPageRectangle.Y + mTM;
            mClientRect.Width = mPageRectangle.Width - mLM - (mPageRectangle.Width * PageMargins.Right) / mR1;
            mClientRect.Height = mPageRectangle.Height - mTM - (mPageRectangle.Height * PageMargins.Bottom) / mR2;

            if (mClientRect.Y < mHeaderBottom)
            {
                mClientRect.Height -= mHeaderBottom - mClientRect.Y;
                mClientRect.Y = mHeaderBottom;
            }
#if _draw_print_border
            a.Graphics.DrawRectangle(Pens.LightGray, mClientRect);

            Rectangle mCR = mClientRect;
            mCR.Width++;
            mCR.Height++;
            a.Graphics.SetClip(mCR);

            var mOrg = mClientRect;
            if (this.ScaleMode == PrintScaleMode.Fit)
            {
                if (mOrg.Width < mOrg.Height)
                {
                    mOrg.Y += (mOrg.Height - mOrg.Width) / 2;
                    mOrg.Height = mOrg.Width;
                }
                else
                {
                    mOrg.X += (mOrg.Width - mOrg.Height) / 2;
                    mOrg.Width = mOrg.Height;
                }
            }
            else if (this.ScaleMode == PrintScaleMode.FixedSize)
            {
                var v = (int) (0.6f * Math.Min(mPageRectangle.Width, mPageRectangle.Height));
                mOrg.Size = new Size(v,v);
            }
            
            a.Graphics.DrawRectangle(Pens.Black, mOrg);
            a.Graphics.DrawLine(Pens.Black, mOrg.Left, mOrg.Top, mOrg.Right, mOrg.Bottom);
            a.Graphics.DrawLine(Pens.Black, mOrg.Left, mOrg.Bottom, mOrg.Right, mOrg.Top);

            a.Graphics.ResetClip();
            a.Graphics.DrawRectangle(Pens.Black, mPageRectangle);

#endif
        }
    }
    #endregion

    #region PrintSettings

    internal class PrintSettings
    {
        private static Profiler profiler;
        
        public string PrinterName;
        public Margins Margins;
        public bool Landscape;
        public short Copies;
        public PrintUnit Unit;
        public int PaperSizeKind;
        public int PaperSourceKind;
        public PrintScaleMode ScaleMode;
        public bool PrintHeader;
        public bool PrintBorder;

        static PrintSettings()
        {
            profiler = new Profiler("Software\\qualelia\\cytaRio\\Preferences\\Print");
        }

        public PrintSettings()
        {
            Margins = new Margins();
            ReadFromRegistry();
        }
        
        private void ReadFromRegistry()
        {
            PrinterName = profiler.ReadProfileString("", "printerName", "");
            Margins.Top = profiler.ReadProfileInt("", "mTop", 100);
            Margins.Left = profiler.ReadProfileInt("", "mLeft", 100);
            Margins.Right = profiler.ReadProfileInt("", "mRight", 100);
            Margins.Bottom = profiler.ReadProfileInt("", "mBottom", 100);
            Landscape = profiler.ReadProfileBool("", "landscape", false);
            Copies = (short)profiler.ReadProfileInt("", "copies", 1);
            Unit = (PrintUnit)profiler.ReadProfileInt("", "unit", 1);
            PaperSizeKind = profiler.ReadProfileInt("", "pSize", 9);
            PaperSourceKind = profiler.ReadProfileInt("", "pSource", 15);
            ScaleMode = (PrintScaleMode)profiler.ReadProfileInt("", "scale", 0);
            PrintHeader = profiler.ReadProfileBool("", "header", true);
            PrintBorder = profiler.ReadProfileBool("", "border", true);
        }

        public void SaveToRegistry()
        {
            profiler.WriteProfileString("", "printerName", PrinterName);
            profiler.WriteProfileInt("", "mTop", Margins.Top);
            profiler.WriteProfileInt("", "mLeft", Margins.Left);
            profiler.WriteProfileInt("", "mRight", Margins.Right);
            profiler.WriteProfileInt("", "mBottom", Margins.Bottom);
            profiler.WriteProfileBool("", "landscape", Landscape);
            profiler.WriteProfileInt("", "copies", Copies);
            profiler.WriteProfileInt("", "unit", (int)Unit);
            profiler.WriteProfileInt("", "pSize", PaperSizeKind);
            profiler.WriteProfileInt("", "pSource", PaperSourceKind);
            profiler.WriteProfileInt("", "scale", (int)ScaleMode);
            profiler.WriteProfileBool("", "header", PrintHeader);
            profiler.WriteProfileBool("", "border", PrintBorder);
        }

        public void Load(System.Xml.XmlNode a)
        {
            PrinterName = XmlHelper.LoadElementString(a, "printerName", PrinterName);
            Margins.Top = XmlHelper.LoadElementInt(a, "mTop", Margins.Top);
            Margins.Left = XmlHelper.LoadElementInt(a, "mLeft", Margins.Left);
            Margins.Right = XmlHelper.LoadElementInt(a, "mRight", Margins.Right);
            Margins.Bottom = XmlHelper.LoadElementInt(a, "mBottom", Margins.Bottom);
            Landscape = XmlHelper.LoadElementBool(a, "landscape", Landscape);
            Copies = (short)XmlHelper.LoadElementInt(a, "copies", Copies);
            Unit = (PrintUnit)XmlHelper.LoadElementInt(a, "unit", (int)Unit);
            PaperSizeKind = XmlHelper.LoadElementInt(a, "pSize", PaperSizeKind);
            PaperSourceKind = XmlHelper.LoadElementInt(a, "pSource", PaperSourceKind);
            ScaleMode = (PrintScaleMode)XmlHelper.LoadElementInt(a, "scale", (int)ScaleMode);
            PrintHeader = XmlHelper.LoadElementBool(a, "header", PrintHeader);
            PrintBorder = XmlHelper.LoadElementBool(a, "border", PrintBorder);
        }

        public void Save(System.Xml.XmlTextWriter a)
        {
            a.WriteStartElement("PrinterSettings");
            XmlHelper.AddElement(a, "printerName", PrinterName);
            XmlHelper.AddElement(a, "mTop", Margins.Top);
            XmlHelper.AddElement(a, "mLeft", Margins.Left);
            XmlHelper.AddElement(a, "mRight", Margins.Right);
            XmlHelper.AddElement(a, "mBottom", Margins.Bottom);
            XmlHelper.AddElement(a, "landscape", Landscape);
            XmlHelper.AddElement(a, "copies", (int)Copies);
            XmlHelper.AddElement(a, "unit", (int)Unit);
            XmlHelper.AddElement(a, "pSize", PaperSizeKind);
            XmlHelper.AddElement(a, "pSource", PaperSourceKind);
            XmlHelper.AddElement(a, "scale", (int)ScaleMode);
            XmlHelper.AddElement(a, "header", PrintHeader);
            XmlHelper.AddElement(a, "border", PrintBorder);
            a.WriteEndElement();
        }

        public PrintSettings Clone()
        {
            PrintSettings mS = new PrintSettings();
            mS.PrinterName = PrinterName;
            mS.Margins = (Margins)Margins.Clone();
            mS.Landscape = Landscape;
            mS.Copies = Copies;
            mS.Unit = Unit;
            mS.PaperSizeKind = PaperSizeKind;
            mS.PaperSourceKind = PaperSourceKind;
            mS.ScaleMode = ScaleMode;
            mS.PrintHeader = PrintHeader;
            mS.PrintBorder = PrintBorder;
            return mS;
        }
    }
    #endregion

    #region ColorPrintSettings

    internal class ColorPrintSettings : PrintColorSettings
    {
        private static Profiler profiler;
        private static Color[] defaultColors;

        static ColorPrintSettings()
        {
            profiler = new Profiler("Software\\qualelia\\cytaRio\\Preferences\\Print");
            defaultColors = new[] { Color.White, Color.Black, Color.White, Color.LightGray, Color.Black };
        }

        public ColorPrintSettings()
        {
            defaults = true;
            var mCn = Enum.GetNames(typeof(ColorPurpose));
            printColors = new List<PrintColor>(mCn.Length);
            for (var mI = 0; mI < mCn.Length - 1; mI++)
            {
                printColors.Add(new PrintColor(Translations.GetText(mCn[mI]), (ColorPurpose)mI, profiler.ReadProfileColor("DefColors", mCn[mI], defaultColors[mI])));
            }
        }

        public override void SaveToRegistry()
        {
            profiler.Delete("DefColors");
            foreach (PrintColor mT in printColors)
            {
                profiler.WriteProfileColor("DefColors", mT.Purpose.ToString(), mT.Color);
            }
        }
    }
    #endregion
}
