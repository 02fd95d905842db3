/*
 * Gives tool strips the colours from AppThemeColorTable.
 */
using System.Windows.Forms;


namespace qualelia.Client
{
    public class AppThemeRenderer : ToolStripProfessionalRenderer
    {
        public AppThemeRenderer()
            : base(new AppThemeColorTable())
        { }
    }
}
