// The Gocator module page's Connection tab: the first-commit GocatorConnControl (the module's sensors, their test,
// discovery, alignment and profiles) under the names the page calls it by; its owner (iomaic) is the page.
global using GocatorControl = GocatorConnControl;

using System.Windows.Forms;

internal static class GocatorControlCalls
{
    extension(GocatorConnControl tab)
    {
        public Control m_connMngr => tab.MainControl;

        /// <summary>The page shows a module: the tab shows its sensors.</summary>
        public void Init(iocaaq module)
        {
            if (module != null)
                tab.LoadModule(module);
        }

        /// <summary>The sensors edited on the tab become the module's.</summary>
        public void Apply() => tab.ApplyToModule();

        public void UpdateDiagnose(object[] results) => tab.UpdateDiagnoseResults(results);

        /// <summary>The tab is shown: it takes the focus.</summary>
        public void Activate() => tab.Select();
    }
}
