namespace qualelia.Client.IoManager.TextCreator
{
    /// <summary>
    /// The format dialog of a text creator field: the custom techno format editor, editing the format in place.
    /// </summary>
    internal class FormatCustomTechno : qualelia.Utility.Configuration.Editors.CustomTechnoFormatEditForm
    {
        public FormatCustomTechno(qualelia.IoConfiguration.CustomTechnoFormat format) : base(format)
        {
        }
    }
}
