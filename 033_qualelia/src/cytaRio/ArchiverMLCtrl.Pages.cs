using System.Windows.Forms;
using qualelia.Server.Archiver;
using qualelia.View;
using cytaRio.Shared.Gui.Controls.LevelConfiguration;

namespace cytaRio
{
    /// <summary>
    /// The measuring location page takes the type specific part as an ibaho; the ML property pages
    /// of the client are IPropertiesControl (offset, pre-welder, reversing) or
    /// ILevelConfigurationSettings (standard, dividing) pages, handed in through these two views.
    /// </summary>
    partial class ArchiverMLCtrl
    {
        public ArchiverMLCtrl(IPropertiesControl page) : this(new PropertiesPage(page))
        {
        }

        public ArchiverMLCtrl(ILevelConfigurationSettings page) : this(new LevelSettingsPage(page))
        {
        }

        /// <summary>An IPropertiesControl page: init with the location, Save writes it back, Title is its name.</summary>
        private sealed class PropertiesPage : ibaho
        {
            private readonly IPropertiesControl page;

            public PropertiesPage(IPropertiesControl page)
            {
                this.page = page;
            }

            public Control ibai => page.Control;

            public TextBox ibaj => page.TBName;

            public string ibak
            {
                get { return page.Title; }
                set { page.Title = value; }
            }

            public void ibbi(ibagr config, bool readOnly)
            {
                page.init(new GridObject(config.ibac, config.ibab, config.amk), readOnly);
            }

            public void ibbj()
            {
                page.Save();
            }
        }

        /// <summary>An ILevelConfigurationSettings page: Connect with the location's node, UpdateValues writes it back.</summary>
        private sealed class LevelSettingsPage : ibaho
        {
            private readonly ILevelConfigurationSettings page;

            public LevelSettingsPage(ILevelConfigurationSettings page)
            {
                this.page = page;
            }

            public Control ibai => page.UserControl;

            public TextBox ibaj => (page as ITextBoxProvider)?.TextBox;

            public string ibak
            {
                get { return page.ConfigurationName; }
                set { page.ConfigurationName = value; }
            }

            public void ibbi(ibagr config, bool readOnly)
            {
                page.Connect(new LevelConfigurationNode(config.ibac, config.ibab, null), readOnly);
            }

            public void ibbj()
            {
                page.UpdateValues();
            }
        }
    }
}
