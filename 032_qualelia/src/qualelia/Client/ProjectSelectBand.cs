using qualelia.IoConfiguration;

namespace qualelia.Client
{
    /// <summary>
    /// The selection band of a project signal editor: Config is the configuration whose active signals the editor
    /// offers (by their ids), MultiSelect whether more than one may be chosen.
    /// </summary>
    public class ProjectSelectBand
    {
        private readonly RepositoryItemProjectSelect editor;
        private iocagx config;

        public ProjectSelectBand(RepositoryItemProjectSelect editor)
        {
            this.editor = editor;
        }

        public bool MultiSelect { get; set; } = true;

        public iocagx Config
        {
            get { return config; }
            set
            {
                config = value;
                editor.Items.BeginUpdate();
                try
                {
                    editor.Items.Clear();
                    editor.Items.Add(SignalId.Unassigned);
                    if (value != null)
                        foreach (iocalv module in value.ioccm)
                        {
                            foreach (iocbao signal in module.iocj(iocahb.All, false))
                                editor.Items.Add(signal.Id);
                            foreach (iocbao signal in module.iocl(iocahb.Digital, false))
                                editor.Items.Add(signal.Id);
                        }
                }
                finally
                {
                    editor.Items.EndUpdate();
                }
            }
        }
    }
}
