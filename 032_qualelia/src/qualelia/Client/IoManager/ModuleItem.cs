/*
 * A module entry for display. A negative ModuleNr shows the all-modules resource text. Otherwise
 * it shows "3" or, with name X, "3 (X)".
 */
namespace qualelia.Client.IoManager
{
    internal class ModuleItem
    {
        public int ModuleNr;
        public string ModuleName;

        public override string ToString()
        {
            if (ModuleNr < 0)
            {
                return IOManagerResources.AllModules;
            }
            if (string.IsNullOrEmpty(ModuleName))
            {
                return ModuleNr.ToString();
            }
            return ModuleNr + " (" + ModuleName + ")";
        }
    }
}
