// Stand-in for DevExpress.LookAndFeel: the style settings a control paints with; own code written from the callers.
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils.Drawing;

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, Skin }

    public class UserLookAndFeel
    {
        /// <summary>The application-wide settings that a look and feel with UseDefaultLookAndFeel follows.</summary>
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel(null) { UseDefaultLookAndFeel = false };

        LookAndFeelStyle style = LookAndFeelStyle.Flat;
        bool useDefault = true, useXPTheme;

        public UserLookAndFeel(object owner) { Owner = owner; }
        public object Owner { get; }

        /// <summary>Setting a style of its own ends following the default settings.</summary>
        public LookAndFeelStyle Style { get => style; set { style = value; useDefault = false; } }
        public bool UseDefaultLookAndFeel { get => useDefault; set => useDefault = value; }
        public bool UseWindowsXPTheme { get => useXPTheme; set => useXPTheme = value; }
        public LookAndFeelPainters Painter { get; } = new LookAndFeelPainters();
    }

    /// <summary>A component that sets the application-wide look and feel (UserLookAndFeel.Default).</summary>
    public class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel() { }
        public DefaultLookAndFeel(IContainer container) { container?.Add(this); }
        public UserLookAndFeel LookAndFeel => UserLookAndFeel.Default;
    }

    /// <summary>The painters that draw standard elements in the active style.</summary>
    public class LookAndFeelPainters
    {
        public ProgressBarObjectPainter ProgressBar { get; } = new ProgressBarObjectPainter();
    }

    public static class LookAndFeelHelper
    {
        /// <summary>The colour the style uses for a system colour; the stand-in paints with the system colours.</summary>
        public static Color GetSystemColor(UserLookAndFeel lookAndFeel, Color color) => color;
    }
}
