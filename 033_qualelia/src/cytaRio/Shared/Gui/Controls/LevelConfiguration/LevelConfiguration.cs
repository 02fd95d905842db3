using System.Windows.Forms;
using qualelia.Server.Archiver;
using cytaRio.Shared.Gui.Controls.Tree;

namespace cytaRio.Shared.Gui.Controls.LevelConfiguration
{
    /// <summary>
    /// Settings page of one measuring location of the level configuration: Connect shows the
    /// node's configuration (read-only when disablePage), UpdateValues writes the page back.
    /// </summary>
    public interface ILevelConfigurationSettings
    {
        void Connect(LevelConfigurationNode config, bool disablePage);
        void UpdateValues();
        Control UserControl { get; }
        string ConfigurationName { get; set; }
    }

    /// <summary>A page whose name box the level tree edits in place.</summary>
    public interface ITextBoxProvider
    {
        TextBox TextBox { get; }
    }

    /// <summary>
    /// One node of the level configuration tree: the measuring location's configuration, the
    /// archiver configuration holding it and the signal tree the pages pick signals from.
    /// </summary>
    public class LevelConfigurationNode
    {
        public LevelConfigurationNode(ArchiverLevelConfiguration archiverConfiguration, ArchiverConfiguration owner, CSignalTreeEx tree)
        {
            ArchiverConfiguration = archiverConfiguration;
            Owner = owner;
            Tree = tree;
        }

        public ArchiverLevelConfiguration ArchiverConfiguration { get; }

        public ArchiverConfiguration Owner { get; }

        public CSignalTreeEx Tree { get; }
    }
}
