/*
 * Supplies the ToolStrip renderers with a fixed palette while the luna.msstyles visual style is
 * active in the NormalColor or HomeStead scheme. Otherwise it returns the ProfessionalColorTable
 * colors. Each overridden property first reads UseLunaColors, which checks the theme state kept by
 * ThemeInfo. When that is true, the property reads from a dictionary keyed by LunaColor, built
 * lazily and filled by FillColors. ThemeInfo subscribes to SystemEvents.UserPreferenceChanged and
 * recomputes its state on each change. UseLunaColors throws the dictionary away once the theme
 * stops qualifying, and the next qualifying read rebuilds it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.VisualStyles;
using Microsoft.Win32;

namespace qualelia
{
    internal partial class LunaColorTable : ProfessionalColorTable
    {
        /// <summary>
        /// UseLunaColors compares these names with ThemeInfo.ColorScheme; only NormalColor and
        /// HomeStead turn the palette on.
        /// </summary>
        const string NormalColorScheme = "NormalColor";
        const string HomeSteadScheme = "HomeStead";
        const string MetallicScheme = "Metallic";

        /// <summary>
        /// Keys into the palette dictionary. Several overrides share one key; for example,
        /// ButtonBorder serves both ButtonPressedBorder and ButtonSelectedBorder.
        /// </summary>
        internal enum LunaColor
        {
            ButtonBorder = 0,
            MenuItemBorder = 1,
            MenuText = 2,
            MenuItemSelected = 3,
            CheckBackground = 4,
            CheckSelectedBackground = 5,
            GripDark = 6,
            GripLight = 7,
            StripGradientBegin = 8,
            StripGradientEnd = 9,
            ImageMarginRevealedGradientBegin = 10,
            ImageMarginRevealedGradientEnd = 11,
            ImageMarginRevealedGradientMiddle = 12,
            MenuItemPressedGradientBegin = 13,
            MenuItemPressedGradientEnd = 14,
            ButtonPressedGradientBegin = 15,
            ButtonPressedGradientEnd = 16,
            ButtonPressedGradientMiddle = 17,
            ButtonSelectedGradientBegin = 18,
            ButtonSelectedGradientEnd = 19,
            ButtonSelectedGradientMiddle = 20,
            OverflowButtonGradientBegin = 21,
            OverflowButtonGradientEnd = 22,
            OverflowButtonGradientMiddle = 23,
            ButtonCheckedGradientBegin = 24,
            ButtonCheckedGradientEnd = 25,
            ButtonCheckedGradientMiddle = 26,
            ToolStripGradientBegin = 27,
            ToolStripGradientEnd = 28,
            ToolStripGradientMiddle = 29,
            MenuBorder = 30,
            ToolStripDropDownBackground = 31,
            ToolStripBorder = 32,
            SeparatorDark = 33,
            SeparatorLight = 34,
            LastColor = 34
        }

        /// <summary>
        /// Lazily built palette. It is null until the first qualifying read through Colors, and
        /// UseLunaColors sets it back to null when the theme no longer qualifies.
        /// </summary>
        private Dictionary<LunaColor, Color> colors;

        /// <summary>
        /// Builds nothing up front; the palette is created on first use through Colors.
        /// </summary>
        public LunaColorTable() { }

        /// <summary>
        /// Indexes the dictionary directly, so any key that FillColors did not set would throw
        /// KeyNotFoundException. The overrides call this only after UseLunaColors returned true.
        /// </summary>
        internal Color GetColor(LunaColor color)
        {
            return Colors[color];
        }

        /// <summary>
        /// Writes all 35 LunaColor values, 0 through 34, as opaque RGB colors, so a new key must be
        /// added here too. The dictionary is filled in place through its indexer, and the caller's
        /// reference is not replaced.
        /// </summary>
        internal static void FillColors(ref Dictionary<LunaColor, Color> table)
        {
            table[LunaColor.GripDark] = Color.FromArgb(193, 190, 179);
            table[LunaColor.SeparatorDark] = Color.FromArgb(197, 194, 184);
            table[LunaColor.MenuItemSelected] = Color.FromArgb(193, 210, 238);
            table[LunaColor.ButtonBorder] = Color.FromArgb(49, 106, 197);
            table[LunaColor.CheckBackground] = Color.FromArgb(225, 230, 232);
            table[LunaColor.MenuItemBorder] = Color.FromArgb(49, 106, 197);
            table[LunaColor.CheckSelectedBackground] = Color.FromArgb(49, 106, 197);
            table[LunaColor.MenuText] = Color.FromArgb(75, 75, 111);
            table[LunaColor.ToolStripDropDownBackground] = Color.FromArgb(252, 252, 249);
            table[LunaColor.MenuBorder] = Color.FromArgb(138, 134, 122);
            table[LunaColor.SeparatorLight] = Color.FromArgb(255, 255, 255);
            table[LunaColor.ToolStripBorder] = Color.FromArgb(163, 163, 124);
            table[LunaColor.StripGradientBegin] = Color.FromArgb(229, 229, 215);
            table[LunaColor.StripGradientEnd] = Color.FromArgb(244, 242, 232);
            table[LunaColor.ToolStripGradientBegin] = Color.FromArgb(254, 254, 251);
            table[LunaColor.ToolStripGradientMiddle] = Color.FromArgb(236, 231, 224);
            table[LunaColor.ToolStripGradientEnd] = Color.FromArgb(189, 189, 163);
            table[LunaColor.OverflowButtonGradientBegin] = Color.FromArgb(243, 242, 240);
            table[LunaColor.OverflowButtonGradientMiddle] = Color.FromArgb(226, 225, 219);
            table[LunaColor.OverflowButtonGradientEnd] = Color.FromArgb(146, 146, 118);
            table[LunaColor.MenuItemPressedGradientBegin] = Color.FromArgb(252, 252, 249);
            table[LunaColor.MenuItemPressedGradientEnd] = Color.FromArgb(246, 244, 236);
            table[LunaColor.ImageMarginRevealedGradientBegin] = Color.FromArgb(247, 246, 239);
            table[LunaColor.ImageMarginRevealedGradientMiddle] = Color.FromArgb(242, 240, 228);
            table[LunaColor.ImageMarginRevealedGradientEnd] = Color.FromArgb(230, 227, 210);
            // Checked, selected and pressed buttons each use one color for begin, middle and end.
            // This gives a solid fill rather than a visible gradient.
            table[LunaColor.ButtonCheckedGradientBegin] = Color.FromArgb(225, 230, 232);
            table[LunaColor.ButtonCheckedGradientMiddle] = Color.FromArgb(225, 230, 232);
            table[LunaColor.ButtonCheckedGradientEnd] = Color.FromArgb(225, 230, 232);
            table[LunaColor.ButtonSelectedGradientBegin] = Color.FromArgb(193, 210, 238);
            table[LunaColor.ButtonSelectedGradientMiddle] = Color.FromArgb(193, 210, 238);
            table[LunaColor.ButtonSelectedGradientEnd] = Color.FromArgb(193, 210, 238);
            table[LunaColor.ButtonPressedGradientBegin] = Color.FromArgb(152, 181, 226);
            table[LunaColor.ButtonPressedGradientMiddle] = Color.FromArgb(152, 181, 226);
            table[LunaColor.ButtonPressedGradientEnd] = Color.FromArgb(152, 181, 226);
            table[LunaColor.GripLight] = Color.FromArgb(255, 255, 255);
        }

        #region Properties

        /// <summary>
        /// Each override follows one pattern. UseLunaColors is evaluated on every read, so a theme
        /// change takes effect on the next read. Then either the palette entry or the base
        /// ProfessionalColorTable value is returned.
        /// </summary>
        public override Color ButtonCheckedGradientBegin
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.ButtonCheckedGradientBegin); }
                return base.ButtonCheckedGradientBegin;
            }
        }

        public override Color ButtonCheckedGradientEnd
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.ButtonCheckedGradientEnd); }
                return base.ButtonCheckedGradientEnd;
            }
        }

        public override Color ButtonCheckedGradientMiddle
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.ButtonCheckedGradientMiddle); }
                return base.ButtonCheckedGradientMiddle;
            }
        }

        /// <summary>
        /// Pressed and selected button borders both read ButtonBorder (49,106,197), the same value
        /// as MenuItemBorder and CheckSelectedBackground.
        /// </summary>
        public override Color ButtonPressedBorder
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.ButtonBorder); }
                return base.ButtonPressedBorder;
            }
        }

        public override Color ButtonPressedGradientBegin
        {
            get
            {
                // The pressed fill (152,181,226) is darker than the selected fill (193,210,238),
                // which sets the two states apart.
                if (UseLunaColors) { return GetColor(LunaColor.ButtonPressedGradientBegin); }
                return base.ButtonPressedGradientBegin;
            }
        }

        public override Color ButtonPressedGradientEnd
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.ButtonPressedGradientEnd); }
                return base.ButtonPressedGradientEnd;
            }
        }

        public override Color ButtonPressedGradientMiddle
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.ButtonPressedGradientMiddle); }
                return base.ButtonPressedGradientMiddle;
            }
        }

        public override Color ButtonSelectedBorder
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.ButtonBorder); }
                return base.ButtonSelectedBorder;
            }
        }

        public override Color ButtonSelectedGradientBegin
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.ButtonSelectedGradientBegin); }
                return base.ButtonSelectedGradientBegin;
            }
        }

        public override Color ButtonSelectedGradientEnd
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.ButtonSelectedGradientEnd); }
                return base.ButtonSelectedGradientEnd;
            }
        }

        public override Color ButtonSelectedGradientMiddle
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.ButtonSelectedGradientMiddle); }
                return base.ButtonSelectedGradientMiddle;
            }
        }

        public override Color CheckBackground
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.CheckBackground); }
                return base.CheckBackground;
            }
        }

        /// <summary>
        /// Pressed and selected checks both read CheckSelectedBackground (49,106,197), so a pressed
        /// check looks the same as a selected one.
        /// </summary>
        public override Color CheckPressedBackground
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.CheckSelectedBackground); }
                return base.CheckPressedBackground;
            }
        }

        public override Color CheckSelectedBackground
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.CheckSelectedBackground); }
                return base.CheckSelectedBackground;
            }
        }

        private static partial class ThemeInfo
        {
            /// <summary>
            /// ThreadStatic gives each thread its own copy. Only Refresh writes it, and only for
            /// the thread that runs Refresh.
            /// </summary>
            [ThreadStatic] private static string colorScheme;

            /// <summary>
            /// Runs once, before ThemeInfo is first used. The handler is attached before the first
            /// Refresh, so a preference change between the two steps still triggers a recompute.
            /// </summary>
            static ThemeInfo()
            {
               
                SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(OnUserPreferenceChanged);

                
                Refresh();
            }

            /// <summary>
            /// Recomputes for any preference category, because e.Category is not checked.
            /// </summary>
            private static void OnUserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
            {
                Refresh();
            }

            /// <summary>
            /// isLuna is cleared first, so both early exits leave it false: visual styles
            /// unsupported, or supported but turned off by the user. In the turned-off case
            /// colorScheme is still recorded. When styles are unsupported, colorScheme becomes
            /// null.
            /// </summary>
            private static void Refresh()
            {
                isLuna = false;

                // IsSupported reports whether visual styles can be used here; ColorScheme is read
                // only inside this branch.
                if (VisualStyleRenderer.IsSupported)
                {
                    colorScheme = VisualStyleInformation.ColorScheme;

                    // If Visual Styles are disabled return false
                    if (!VisualStyleInformation.IsEnabledByUser) return;

                    // A 512-character buffer is passed to ibaa along with its capacity; the text
                    // left in it is then treated as a path.
                    StringBuilder themeFile = new StringBuilder(512);

                    ibaa(themeFile, themeFile.Capacity, null, 0, null, 0);

                    string themePath = themeFile.ToString();

                    // Only the file-name part is compared, ignoring case, so a path ending in
                    // LUNA.MSSTYLES matches and any other style file gives false.
                    isLuna = string.Equals(LunaStyleFile, System.IO.Path.GetFileName(themePath),
                        StringComparison.InvariantCultureIgnoreCase);
                }
                else
                    colorScheme = null;
            }

            private const string LunaStyleFile = "luna.msstyles";

            /// <summary>
            /// Same per-thread rule as colorScheme. It is true only if the last Refresh on this
            /// thread matched the luna file name.
            /// </summary>
            [ThreadStatic] private static bool isLuna;

            public static string ColorScheme
            {
                get { return colorScheme; }
            }

            internal static bool IsLuna
            {
                get { return isLuna; }
            }
        }

        #endregion

        #region Members
        /// <summary>
        /// Passes through ThemeInfo's scheme. The first read of this property, or of IsLuna, runs
        /// ThemeInfo's static constructor.
        /// </summary>
        internal static string ColorScheme
        {
            get { return ThemeInfo.ColorScheme; }
        }

        /// <summary>
        /// Built on first access and filled by FillColors. Later reads return the same cached
        /// dictionary until UseLunaColors drops it.
        /// </summary>
        private Dictionary<LunaColor, Color> Colors
        {
            get
            {
                if (colors == null)
                {
                    colors = new Dictionary<LunaColor, Color>(34);
                    FillColors(ref colors);
                }
                return colors;
            }
        }

        /// <summary>
        /// True only when luna.msstyles is active and the scheme is NormalColor or HomeStead. For
        /// example, luna with the Metallic scheme gives false, and so does any other style file.
        /// </summary>
        private bool UseLunaColors
        {
            get
            {
                bool useLuna = (ThemeInfo.IsLuna && (ColorScheme == HomeSteadScheme ||
                    ColorScheme == NormalColorScheme));

                // drop the cached colors when the Luna scheme is no longer active
                if (!useLuna && colors != null)
                { 
                    colors.Clear();
                    colors = null;
                }

                // This getter has a side effect. Because every override reads it, the palette is
                // dropped on the first read after the theme stops qualifying.
                return useLuna;
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Gets the border color to use with a light grip.
        /// </summary>
        public override Color GripDark
        {
            get
            {
                // GripDark (193,190,179) is paired with GripLight (255,255,255) for the grip
                // marks.
                if (UseLunaColors) { return GetColor(LunaColor.GripDark); }
                return base.GripDark;
            }
        }

        public override Color GripLight
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.GripLight); }
                return base.GripLight;
            }
        }

        /// <summary>
        /// Gets the starting color of the gradient used in the ImageMarginGradientBegin.
        /// </summary>
        public override Color ImageMarginGradientBegin
        {
            get
            {
                // The normal image margin reuses the ToolStrip gradient entries: begin
                // (254,254,251), middle (236,231,224) and end (189,189,163). It therefore shades
                // like the tool strip background.
                if (UseLunaColors) { return GetColor(LunaColor.ToolStripGradientBegin); }
                return base.ImageMarginGradientBegin;
            }
        }

        /// <summary>
        /// Gets the end color of the gradient used in the ImageMarginGradientEnd.
        /// </summary>
        public override Color ImageMarginGradientEnd
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.ToolStripGradientEnd); }
                return base.ImageMarginGradientEnd;
            }
        }

        /// <summary>
        /// Gets the middle color of the gradient used in the ImageMarginGradientMiddle.
        /// </summary>
        public override Color ImageMarginGradientMiddle
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.ToolStripGradientMiddle); }
                return base.ImageMarginGradientMiddle;
            }
        }

        /// <summary>
        /// Gets the starting color of the gradient used when the image margin is 
        /// showing the drop shadow effect of submenus.
        /// </summary>
        public override Color ImageMarginRevealedGradientBegin
        {
            get
            {
                // The revealed margin has its own three entries, running from (247,246,239)
                // through (242,240,228) to (230,227,210).
                if (UseLunaColors) { return GetColor(LunaColor.ImageMarginRevealedGradientBegin); }
                return base.ImageMarginRevealedGradientBegin;
            }
        }


        /// <summary>
        /// Gets the end color of the gradient used when the image margin is 
        /// showing the drop shadow effect of submenus.
        /// </summary>
        public override Color ImageMarginRevealedGradientEnd
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.ImageMarginRevealedGradientEnd); }
                return base.ImageMarginRevealedGradientEnd;
            }
        }

        /// <summary>
        /// Gets the middle color of the gradient used when the image margin is 
        /// showing the drop shadow effect of submenus.
        /// </summary>
        public override Color ImageMarginRevealedGradientMiddle
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.ImageMarginRevealedGradientMiddle); }
                return base.ImageMarginRevealedGradientMiddle;
            }
        }

        public override Color MenuBorder
        {
            get
            {
                // MenuBorder (138,134,122) is a separate entry from ToolStripBorder (163,163,124).
                if (UseLunaColors) { return GetColor(LunaColor.MenuBorder); }
                return base.MenuBorder;
            }
        }

        public override Color MenuItemBorder
        {
            get
            {
                // MenuItemBorder shares its value (49,106,197) with ButtonBorder.
                if (UseLunaColors) { return GetColor(LunaColor.MenuItemBorder); }
                return base.MenuItemBorder;
            }
        }

        /// <summary>
        /// Gets the starting color of the gradient used when a top-level
        /// System.Windows.Forms.ToolStripMenuItem is pressed down.
        /// </summary>
        public override Color MenuItemPressedGradientBegin
        {
            get
            {
                // Pressed top-level items fade from (252,252,249) to (246,244,236). The begin
                // value equals ToolStripDropDownBackground.
                if (UseLunaColors) { return GetColor(LunaColor.MenuItemPressedGradientBegin); }
                return base.MenuItemPressedGradientBegin;
            }
        }

        public override Color MenuItemPressedGradientEnd
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.MenuItemPressedGradientEnd); }
                return base.MenuItemPressedGradientEnd;
            }
        }

        /// <summary>
        /// Gets the middle color of the gradient used when a top-level
        /// System.Windows.Forms.ToolStripMenuItem is pressed down.
        /// </summary>
        public override Color MenuItemPressedGradientMiddle
        {
            get
            {
                // No pressed-middle key exists. The middle reads ImageMarginRevealedGradientMiddle
                // (242,240,228).
                if (UseLunaColors) { return GetColor(LunaColor.ImageMarginRevealedGradientMiddle); }
                return base.MenuItemPressedGradientMiddle;
            }
        }

        public override Color MenuItemSelected
        {
            get
            {
                // MenuItemSelected (193,210,238) is the same color as the three ButtonSelected
                // entries used for the selected menu gradient below.
                if (UseLunaColors) { return GetColor(LunaColor.MenuItemSelected); }
                return base.MenuItemSelected;
            }
        }

        /// <summary>
        /// Gets the starting color of the gradient used on the menu item when it is selected.
        /// </summary>
        public override Color MenuItemSelectedGradientBegin
        {
            get
            {
                // Selected menu items reuse the ButtonSelected entries. All three are
                // (193,210,238), so the highlight is a flat fill.
                if (UseLunaColors) { return GetColor(LunaColor.ButtonSelectedGradientBegin); }
                return base.MenuItemSelectedGradientBegin;
            }
        }

        /// <summary>
        /// Gets the end color of the gradient used on the menu item when it is selected.
        /// </summary>
        public override Color MenuItemSelectedGradientEnd
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.ButtonSelectedGradientEnd); }
                return base.MenuItemSelectedGradientEnd;
            }
        }

        /// <summary>
        /// Gets the starting color of the gradient used in the MenuStrip.
        /// </summary>
        public override Color MenuStripGradientBegin
        {
            get
            {
                // MenuStrip, rafting container, ToolStripPanel and StatusStrip all take their
                // gradient from the StripGradient pair, (229,229,215) to (244,242,232).
                if (UseLunaColors) { return GetColor(LunaColor.StripGradientBegin); }
                return base.MenuStripGradientBegin;
            }
        }

        /// <summary>
        /// Gets the end color of the gradient used in the MenuStrip.
        /// </summary>
        public override Color MenuStripGradientEnd
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.StripGradientEnd); }
                return base.MenuStripGradientEnd;
            }
        }

        public override Color OverflowButtonGradientBegin
        {
            get
            {
                // Overflow button shading runs from (243,242,240) through (226,225,219) to
                // (146,146,118).
                if (UseLunaColors) { return GetColor(LunaColor.OverflowButtonGradientBegin); }
                return base.OverflowButtonGradientBegin;
            }
        }

        public override Color OverflowButtonGradientEnd
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.OverflowButtonGradientEnd); }
                return base.OverflowButtonGradientEnd;
            }
        }

        public override Color OverflowButtonGradientMiddle
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.OverflowButtonGradientMiddle); }
                return base.OverflowButtonGradientMiddle;
            }
        }

        public override Color RaftingContainerGradientBegin
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.StripGradientBegin); }
                return base.RaftingContainerGradientBegin;
            }
        }

        public override Color RaftingContainerGradientEnd
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.StripGradientEnd); }
                return base.RaftingContainerGradientEnd;
            }
        }

        public override Color SeparatorDark
        {
            get
            {
                // The separator is drawn with SeparatorDark (197,194,184) next to SeparatorLight
                // (255,255,255).
                if (UseLunaColors) { return GetColor(LunaColor.SeparatorDark); }
                return base.SeparatorDark;
            }
        }

        public override Color SeparatorLight
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.SeparatorLight); }
                return base.SeparatorLight;
            }
        }

        public override Color ToolStripBorder
        {
            get
            {
                // The border around the tool strip itself is (163,163,124).
                if (UseLunaColors) { return GetColor(LunaColor.ToolStripBorder); }
                return base.ToolStripBorder;
            }
        }

        public override Color ToolStripDropDownBackground
        {
            get
            {
                // The drop-down background (252,252,249) shares its value with
                // MenuItemPressedGradientBegin.
                if (UseLunaColors) { return GetColor(LunaColor.ToolStripDropDownBackground); }
                return base.ToolStripDropDownBackground;
            }
        }

        public override Color ToolStripGradientBegin
        {
            get
            {
                // These three are the same entries the normal image margin reads, so the strip and
                // the margin stay in step.
                if (UseLunaColors) { return GetColor(LunaColor.ToolStripGradientBegin); }
                return base.ToolStripGradientBegin;
            }
        }

        public override Color ToolStripGradientEnd
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.ToolStripGradientEnd); }
                return base.ToolStripGradientEnd;
            }
        }

        public override Color ToolStripGradientMiddle
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.ToolStripGradientMiddle); }
                return base.ToolStripGradientMiddle;
            }
        }
        public override Color ToolStripContentPanelGradientBegin
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.StripGradientBegin); }
                return base.ToolStripContentPanelGradientBegin;
            }
        }

        public override Color ToolStripContentPanelGradientEnd
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.StripGradientBegin); }
                return base.ToolStripContentPanelGradientEnd;
            }
        }

        public override Color ToolStripPanelGradientBegin
        {
            get
            {
                // Panel gradient uses the same StripGradient pair as MenuStrip and StatusStrip.
                if (UseLunaColors) { return GetColor(LunaColor.StripGradientBegin); }
                return base.ToolStripPanelGradientBegin;
            }
        }

        public override Color ToolStripPanelGradientEnd
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.StripGradientEnd); }
                return base.ToolStripPanelGradientEnd;
            }
        }
        public override Color StatusStripGradientBegin
        {
            get
            {
                // Status strip gradient uses the StripGradient pair, (229,229,215) to
                // (244,242,232).
                if (UseLunaColors) { return GetColor(LunaColor.StripGradientBegin); }
                return base.StatusStripGradientBegin;
            }
        }

        public override Color StatusStripGradientEnd
        {
            get
            {
                if (UseLunaColors) { return GetColor(LunaColor.StripGradientEnd); }
                return base.StatusStripGradientEnd;
            }
        }
        #endregion
    }
}
