namespace qualelia.Client.IOManager
{
    /// <summary>
    /// The settings panel of one kind of I/O module, shown inside the module's page:
    /// fnSetExtraSettings hands it the module (and the page's context object) whose settings it shows,
    /// fnReadValuesFromPanel writes the panel's values back into that module.
    /// </summary>
    public interface IIOModulContentControl
    {
        void fnSetExtraSettings(object obj1, object obj2);

        void fnReadValuesFromPanel();
    }
}
