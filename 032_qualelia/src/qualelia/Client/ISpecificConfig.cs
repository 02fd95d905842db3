using qualelia.IoConfiguration;

namespace qualelia.Client
{
    /// <summary>
    /// A Codesys connection panel for one PLC type (ConfigCustom): shows a connection (SetSpecificConfig),
    /// writes its edits back (GetSpecificConfig), follows the read-only state and is told when the command
    /// it started has finished (UpdateStatus).
    /// </summary>
    internal interface ISpecificConfig
    {
        void SetSpecificConfig(CCodesysConfig config);

        void GetSpecificConfig();

        void SetReadOnly(bool readOnly);

        void UpdateStatus();
    }
}
