using System.Windows.Forms;

namespace qualelia
{
    /// <summary>The I/O manager's help as the PcLink page opens it: a keyword of the main window's help file.</summary>
    internal class Help
    {
        public static readonly Help Instance = new Help();

        /// <summary>Shows the help file's index at the keyword; nothing without a help file.</summary>
        public void LaunchKeyword(string keyword)
        {
            string helpFile = iomjp.Instance?.HelpProvider?.HelpNamespace;
            if (!string.IsNullOrEmpty(helpFile))
                System.Windows.Forms.Help.ShowHelp(iomjp.Instance, helpFile, HelpNavigator.KeywordIndex, keyword);
        }
    }
}
