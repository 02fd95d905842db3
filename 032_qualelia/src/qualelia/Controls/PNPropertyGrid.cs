/*
 * Property grid for a module entity that adds device-specific behaviour to IOPropertyGrid. It
 * hooks the input and output grids' change events and a drop-down editor for device names. A bus
 * number or slot change refreshes one of the module's links, and a device-name change resets
 * nodes. Both then reach the base handler. The drop-down lists the names a diagnosis command
 * returns for the IP address of the entity's parent structure, sorted with StringNumericComparer,
 * and returns the chosen name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms.Design;
using qualelia.Client;
using qualelia.Client.IoManager.Dpms;
using qualelia.Data;
using qualelia.IoConfiguration;
using qualelia.Utility;
using System.Runtime;
using qualelia.Logging;

namespace qualelia.Controls
{
    internal class PNPropertyGrid : IOPropertyGrid
    {
        public PNPropertyGrid()
        {
            // Both grids share one handler, so input and output edits follow the same rule.
            m_inputGrid.GridChange += PNGrid_GridChange;
            m_outputGrid.GridChange += PNGrid_GridChange;
            EditNodesEditor.EditValueRequested += EditNodesValue;
        }

        protected override void Dispose(bool disposing)
        {
            EditNodesEditor.EditValueRequested -= EditNodesValue;
            base.Dispose(disposing);
        }

        protected override void OnPropertyValueChanged(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            switch (e.ChangedItem.PropertyDescriptor.Name)
			{
                case "BusNr":
                case "DeviceSlot":
                    // A ModuleRackInterface entity updates its second link; every other type
                    // updates its first.
                    MainForm.Instance.UpdateLink((m_entity as IOModule).Links[(m_type != GridEntityType.ModuleRackInterface) ? 0 : 1]);
					break;
				case "DeviceName":
					ResetNodes(m_entity);
					break;
            }
            base.OnPropertyValueChanged(sender, e);
        }

        /// <summary>
        /// Ignores changes made while undoing. For a SoftingPN module, any edit to a field other
        /// than Active forces the connector active.
        /// </summary>
        private void PNGrid_GridChange(object sender, GridChange change)
        {
            // only if not initial triggered
            if (change.m_undoing)
                return;

            //Active may not be set false
            if ((m_entity as IOModule).ModuleType == ModuleType.SoftingPN && change.m_fieldName != "Active")
                change.m_curConnector.Active = true;
        }

        /// <summary>
        /// Drop-down editor listing the device names the tap currently reports. The value stays
        /// unchanged without an editor service, for an entity that is not an LORDERELAnalog, or when
        /// nothing is selected.
        /// </summary>
        private object EditNodesValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService edSvc = provider.GetService(typeof(IWindowsFormsEditorService))
                                                     as IWindowsFormsEditorService;

            // Without an editor service no drop-down can be shown, so the value is returned
            // unchanged.
            if (edSvc == null) return value;

            LORDERELAnalog module = m_entity as LORDERELAnalog;
            if (module == null)
                return value;
            string curValue = module.DeviceName;

            using (System.Windows.Forms.ListBox lb = new System.Windows.Forms.ListBox())
            {
                lb.BorderStyle = System.Windows.Forms.BorderStyle.None;

                List<string> names = GetDeviceNames();
                if (names != null)
                    lb.Items.AddRange(names.ToArray());

                // Half the editor service's width when it is a Control, otherwise 200 pixels.
                lb.Width = (edSvc as System.Windows.Forms.Control)?.Width / 2 ?? 200;

                lb.SelectedItem = curValue;
                // Attached after the preselection so that setting the current name does not close
                // the drop-down at once.
                lb.SelectedValueChanged += delegate { edSvc.CloseDropDown(); };

                // Blocks until the drop-down closes, either by a pick or by dismissal.
                edSvc.DropDownControl(lb);

                // A dismissal with nothing selected keeps the incoming value.
                if (lb.SelectedItem != null)
                    value = lb.SelectedItem.ToString();
            }

            return value;
        }

        private List<string> GetDeviceNames()
        {
            try
            {
                // GetDeviceNames returns null in several cases: no document with diagnosis
                // support, an entity that is not a channel under an IOStructure, a reply of
                // another type, or any exception. The editor then shows an empty list.
                var doc = MainForm.Instance.GetDocument(false) as IDiagnoseProvider3;
                if (doc == null)
                    return null;

                var ios = (m_entity as IOChannel)?.Parent as IOStructure;
                if (ios == null)
                    return null;

                // The request id is derived from the parent structure's IP address and the PN
                // device type.
                int id = ExtraDiagnoseIdHelper.ToIdRightRamle(ios.IpAddress, DpDiagDeviceType.PN, doc);

                DiagnoseRequest req = new DiagnoseRequest(DiagnoseRequestType.EnumCPNDevices, id, 0, 0);
                using (new WaitCursor())
                {
                    var deviceInfo = doc.DoCommandEx(DiagCommandType.GetPNDeviceInfo, req) as List<CPNDeviceShortInfo>;
                    if (deviceInfo == null)
                        return null;

                    List<string> names = new List<string>(deviceInfo.Count);

                    foreach (var info in deviceInfo)
                    {
                        // Devices without a name are left out, since the list offers names only.
                        if (!string.IsNullOrEmpty(info.Name))
                            names.Add(info.Name);
                    }

                    // Uses the same comparer that orders named devices in PNTapControl.
                    names.Sort(new StringNumericComparer());

                    return names;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
