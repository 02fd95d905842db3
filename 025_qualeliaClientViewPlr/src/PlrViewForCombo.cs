/*
 * Pairs a PLR view with its display name; ToString returns that name, which is what list controls
 * such as combo boxes show.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using qualelia.Client.View.Plr.Properties;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr
{
    internal class PlrViewForCombo
    {
        public string ViewName;
        public PlrView PlrView;

        public override string ToString()
        {
            return ViewName;
        }
    }
}
