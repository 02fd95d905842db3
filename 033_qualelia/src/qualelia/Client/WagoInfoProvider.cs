/*
 * Answers Wago lookups by forwarding them to the parent control's PQU information and
 * configuration, with a fallback value whenever either is not available.
 */
using qualelia.Client;
using qualelia.Client.Commanding;
using qualelia.Client.Data;
using qualelia.IoConfiguration;
using qualelia.Shared.Gui.Data;
using qualelia.Shared.Gui.Helpers;
using qualelia.Utility;
using qualelia.Logging;
using System.Windows.Forms;
using DataViewItems;
using API;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.HD.Common;
using qualelia.HD.Client;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Client.VectorData;
using qualelia.HD.Client.User;
using qualelia.Dlg;
using qualelia.Controls;
using qualelia.Forms;
using qualelia.Properties;
using DevExpress.XtraGrid.Views.Base;
using qualelia.Dlg.Wago;
using System.Xml.Serialization;
using Newtonsoft.Json.Linq;

namespace qualelia.Client
{
    public class WagoInfoProvider : IWagoInfoProvider
    {
        ClientInstanceControl parent;
        public WagoInfoProvider(ClientInstanceControl clientInstanceControl)
        {
            parent = clientInstanceControl;
        }


        /// <summary>
        /// Null when no PQU information is loaded.
        /// </summary>
        public object GetWagoInfo(int id)
        {
            if (parent.PquInformation == null)
                return null;

            return parent.PquInformation.GetWagoInformation(id);
        }


        /// <summary>
        /// False when the parent has no configuration.
        /// </summary>
        public bool IsWagoSignalId(string id)
        {
            return parent._config != null && parent._config.IsWagoSignalId(id);
        }


        /// <summary>
        /// Returns a boxed false rather than null when no PQU information is loaded, so callers
        /// must check the type of the result.
        /// </summary>
        public object GetAllWagoGrids()
        {
            if (parent.PquInformation == null)
                return (object) false;

            return (object) parent.PquInformation.GetAllWagoGrids();
        }


    }
}
