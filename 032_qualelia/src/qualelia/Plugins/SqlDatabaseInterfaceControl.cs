/*
 * Settings page for one SqlDatabaseConfiguration: its connections in ctConnections, its diagnose
 * view in ctDiagnose, and two flags as check boxes. LoadData fills all of them from the
 * configuration, SaveData writes them back, and diagnose calls are passed on to ctDiagnose.
 */
using System.Windows.Forms;

namespace qualelia.Plugins
{
    public partial class SqlDatabaseInterfaceControl : UserControl, IPlugInInterfaceControl, IDiagnoseProviderOwner
    {
        public SqlDatabaseInterfaceControl()
        {
            InitializeComponent();
        }

        public void SaveData()
        {
            ctConnections.SaveData();
            ctDiagnose.Configuration.SetValuesToZero = ckSetValuesToZero.Checked;
            ctDiagnose.Configuration.StartAcquisitionAlways = ckStartAcquisitionAlways.Checked;
        }

        public void LoadData(object a, object b)
        {
            // Any other object leaves the controls unchanged, and b is not used.
            if (a is SqlDatabaseConfiguration c)
            {
                ctConnections.LoadData(c);
                ctDiagnose.Configuration = c;
                ckSetValuesToZero.Checked = c.SetValuesToZero;
                ckStartAcquisitionAlways.Checked = c.StartAcquisitionAlways;
            }
        }

        #region IDiagnoseProviderOwner Members

        public void SetDiagnoseProvider(IDiagnoseProvider a)
        {
            ctDiagnose.SetDiagnoseProvider(a);
        }

        public void AddDiagnoseEntry(string a, int b, object[] c)
        {
            ctDiagnose.AddDiagnoseEntry(a,b,c);
        }


        #endregion

    }
}
