using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.View;

namespace qualelia.View.Utility
{
    /// <summary>
    /// A view control that can print itself: Print sets Printing, lets PrintTo draw into the print
    /// rectangle and calls PostPrint afterwards so the control lays itself out for the screen again.
    /// </summary>
    public class CustomPrintControlBase : UserControl
    {
        private bool printing;

        /// <summary>True while the control (or the control it prints with) is being printed.</summary>
        public virtual bool Printing => printing;

        public void Print(Graphics printGfx, Rectangle printRect) => Print(printGfx, printRect, PrintCommand.MainWindow, null);

        public void Print(Graphics printGfx, Rectangle printRect, PrintCommand printCommand, object[] printCommandInfo)
        {
            printing = true;
            System.Drawing.Drawing2D.GraphicsState state = printGfx.Save();
            try
            {
                PrintTo(printGfx, printRect, printCommand, printCommandInfo);
            }
            finally
            {
                printGfx.Restore(state);
                printing = false;
                PostPrint();
            }
        }

        /// <summary>Draws the control into printRect; the base keeps drawing inside printRect.</summary>
        protected virtual void PrintTo(Graphics printGfx, Rectangle printRect)
        {
            printGfx.SetClip(printRect, System.Drawing.Drawing2D.CombineMode.Intersect);
        }

        /// <summary>Prints one part of the view; controls without parts print everything.</summary>
        protected virtual void PrintTo(Graphics printGfx, Rectangle printRect, PrintCommand printCommand, object[] printCommandInfo)
        {
            PrintTo(printGfx, printRect);
        }

        /// <summary>Restores the screen state after printing.</summary>
        protected virtual void PostPrint()
        {
            Invalidate(true);
        }
    }

    /// <summary>The main print control of a view.</summary>
    public class CustomPrintControl : CustomPrintControlBase
    {
    }

    /// <summary>A part of a view printed by its print parent; it counts as printing while the parent prints.</summary>
    public class CustomPrintControlChild : CustomPrintControlBase
    {
        private CustomPrintControlBase printParent;

        public CustomPrintControlChild() { }

        public CustomPrintControlChild(CustomPrintControlBase printParent)
        {
            this.printParent = printParent;
        }

        public override bool Printing => base.Printing || (printParent?.Printing ?? false);

        /// <summary>Sets the control whose printing this part takes part in (the print parent).</summary>
        public void SetPrintParent(CustomPrintControlBase parent) => printParent = parent;
    }

    /// <summary>A designer user control (e.g. a table) printed as part of a view.</summary>
    public class CustomPrintUserControlChild : CustomPrintControlChild
    {
        public CustomPrintUserControlChild() { }

        public CustomPrintUserControlChild(CustomPrintControlBase printParent) : base(printParent) { }
    }

    /// <summary>The replaceable colours used when a view is printed (e.g. white background instead of the screen's dark one).</summary>
    public class PrintColorSettings
    {
        protected List<PrintColor> printColors = new List<PrintColor>();
        protected bool defaults = true;
        protected bool allowTransparent;

        public List<PrintColor> PrintColors => printColors;

        /// <summary>Stores the colours as the defaults of new views; these plain settings have no registry section of their own.</summary>
        public virtual void SaveToRegistry() { }

        /// <summary>True where the view can print with transparent colours.</summary>
        public virtual bool SupportTransparency => false;

        /// <summary>Let colours stay transparent on paper.</summary>
        public bool AllowTransparent { get => allowTransparent; set => allowTransparent = value; }

        /// <summary>True while the colours are the stored defaults (not loaded from a layout).</summary>
        public bool Defaults { get => defaults; set => defaults = value; }

        /// <summary>The first colour of that purpose, or def.</summary>
        public Color GetColor(ColorPurpose purpose, Color def)
        {
            foreach (PrintColor pc in printColors)
                if (pc.Purpose == purpose) return pc.Color;
            return def;
        }
    }

    /// <summary>Edits the colours of a PrintColorSettings, one colour button each.</summary>
    public class PrintColorControl : UserControl, IViewPropertyControl
    {
        private readonly PrintColorSettings settings;
        private readonly TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2 };
        private readonly CheckBox cbTransparent = new CheckBox { AutoSize = true, Text = "Transparent" };
        private readonly List<ButtonColorEdit> buttons = new List<ButtonColorEdit>();
        private readonly List<IList<PrintColor>> linked;
        private readonly bool preferences;

        public PrintColorControl(PrintColorSettings settings) : this(settings, null) { }

        /// <summary>With preferences (a view's page under Preferences), saving keeps the colours as the view's defaults.</summary>
        public PrintColorControl(PrintColorSettings settings, bool preferences) : this(settings, null) { this.preferences = preferences; }

        /// <summary>
        /// Edits the colours of settings; with linked lists (the print colours of several views) the
        /// settings get one colour per purpose below Custom found in them (those the settings keep), and saving sets
        /// that colour in every list.
        /// </summary>
        public PrintColorControl(PrintColorSettings settings, List<IList<PrintColor>> linked)
        {
            this.settings = settings ?? new PrintColorSettings();
            this.linked = linked;
            if (linked != null)
                foreach (IList<PrintColor> list in linked)
                    foreach (PrintColor pc in list)
                        if (pc.Purpose < ColorPurpose.Custom && !this.settings.PrintColors.Exists(c => c.Purpose == pc.Purpose))
                            this.settings.PrintColors.Add(new PrintColor(pc.Description, pc.Purpose, pc.Color));
            Controls.Add(table);
        }

        public void LoadProperties()
        {
            table.Controls.Clear();
            buttons.Clear();
            table.RowCount = 0;
            foreach (PrintColor pc in settings.PrintColors)
            {
                var b = new ButtonColorEdit { SelectedColor = pc.Color, Width = 60, AllowTransparant = settings.AllowTransparent };
                buttons.Add(b);
                table.Controls.Add(new Label { Text = pc.Description, AutoSize = true, Anchor = AnchorStyles.Left });
                table.Controls.Add(b);
            }
            cbTransparent.Checked = settings.AllowTransparent;
            if (!settings.SupportTransparency) return;
            table.Controls.Add(cbTransparent);
            table.SetColumnSpan(cbTransparent, 2);
        }

        public void SaveProperties()
        {
            for (int i = 0; i < buttons.Count && i < settings.PrintColors.Count; i++)
                settings.PrintColors[i].Color = buttons[i].SelectedColor;
            settings.AllowTransparent = cbTransparent.Checked;
            settings.Defaults = false;
            if (preferences)
                settings.SaveToRegistry();
            if (linked != null)
            {
                // the client's printing page (the one with the views' lists) keeps its colours as the client's defaults
                settings.SaveToRegistry();
                foreach (IList<PrintColor> list in linked)
                    foreach (PrintColor pc in list)
                        pc.Color = settings.GetColor(pc.Purpose, pc.Color);
            }
        }
    }
}
