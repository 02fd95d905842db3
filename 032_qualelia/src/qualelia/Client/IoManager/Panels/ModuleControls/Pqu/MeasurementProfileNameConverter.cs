/*
 * Offers a dropdown in a property grid for choosing the harmonic or interharmonic measurement
 * profile of a MeasurementProfilesDataControl. The list starts with a no-profile entry, then the
 * profiles matching the control's harmonic type in key order, and ends with a custom entry.
 * Picking the custom entry opens CustomSignalsDlg on the current profile and takes the profile it
 * returns; any other pick is stored directly. ConvertFrom waits in DropDownControl for the handler
 * to fill newValue and close the list, then returns the Name of the chosen description.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using qualelia.Client.IoManager.DAL;
using cytaRio.Shared.PQU;

namespace qualelia.Client.IoManager.Panels.ModuleControls.Pqu;

internal class MeasurementProfileNameConverter : DynamicBridgeStringConverter
{
    private MeasurementProfilesDataControl uco;

    private IWindowsFormsEditorService? service;

    private Tuple<string?, MeasurementProfileDescription?>? newValue;

    /// <summary>
    /// True when the edited property's name contains "inter", which makes the interharmonic profile
    /// the dialog's starting point.
    /// </summary>
    private bool isInter;

    public override object? ConvertFrom(ITypeDescriptorContext context, IServiceProvider services, object? obj)
    {
        if (context != null && context.PropertyDescriptor != null && context.PropertyDescriptor.IsReadOnly)
        {
            return obj;
        }

        if (services == null)
        {
            return obj;
        }

        service = services.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
        if (service == null)
        {
            return obj;
        }

        if (!(obj is string))
        {
            return obj;
        }

        string text = (string)obj;
        // Case-insensitive match: "InterharmonicProfileName" gives true, "HarmonicProfileName"
        // gives false.
        isInter = context.PropertyDescriptor.Name.ToLower().Contains("inter");
        uco = context!.Instance as MeasurementProfilesDataControl;
        if (uco == null)
        {
            return obj;
        }

        PQUHarmonicType harmonicType = uco.HarmonicType;
        Dictionary<string, MeasurementProfileDescription> profiles = uco.PduControl.UpdatedMeasurementProfiles.Profiles;
        using ListBox listBox = new ListBox();
        listBox.DisplayMember = "Item1";
        Tuple<string, MeasurementProfileDescription?> value = new Tuple<string, MeasurementProfileDescription>(GetNoProfileString(), new MeasurementProfileDescription(string.Empty));
        listBox.Items.Add(value);
        // Copying into a SortedDictionary lists the profiles by key under the default string
        // comparer.
        foreach (KeyValuePair<string, MeasurementProfileDescription> item in new SortedDictionary<string, MeasurementProfileDescription>(profiles))
        {
            string key = item.Key;
            MeasurementProfileDescription value2 = item.Value;
            if (!value2.IsHarmonic(harmonicType))
            {
                continue;
            }

            Tuple<string, MeasurementProfileDescription> tuple = new Tuple<string, MeasurementProfileDescription>(key, value2);
            listBox.Items.Add(tuple);
            // Preselects the profile whose key equals the current value; if none matches, nothing
            // is selected, not even the no-profile entry.
            if (text == key)
            {
                listBox.SelectedItem = tuple;
            }
        }

        // Its null Item2 is what the handler checks, along with its label, to recognize the custom
        // entry.
        Tuple<string, MeasurementProfileDescription?> tuple2 = new Tuple<string, MeasurementProfileDescription>(GetCustomProfileString(), null);
        listBox.Items.Add(tuple2);
        newValue = null;
        // Attached after preselection so the SelectedItem assignment above does not fire the
        // handler.
        listBox.SelectedIndexChanged += OnListBoxSelectedIndexChanged;
        service!.DropDownControl(listBox);
        listBox.SelectedIndexChanged -= OnListBoxSelectedIndexChanged;
        service = null;
        if (newValue == null)
        {
            return obj;
        }

        // Returns the description's Name rather than the list key.
        return newValue.Item2.Name;
    }

    private string GetNoProfileString()
    {
        return "<" + "NoProfile".Localized() + ">";
    }

    private string GetCustomProfileString()
    {
        return "<" + IOManagerResources.Custom + ">";
    }

    private void OnListBoxSelectedIndexChanged(object? sender, EventArgs e)
    {
        ListBox listBox = sender as ListBox;
        if (uco == null)
        {
            return;
        }

        if (listBox.SelectedItem != null)
        {
            Tuple<string, MeasurementProfileDescription> tuple = listBox.SelectedItem as Tuple<string, MeasurementProfileDescription>;
            if (tuple != null && tuple.Item2 == null && tuple.Item1 == GetCustomProfileString())
            {
                string profile = (isInter ? uco.InterharmonicProfileName : uco.HarmonicProfileName);
                MIOManagerDataLayer dataLayer = uco.PduControl.UpdatedMeasurementProfiles;
                MeasurementProfileDescription currentProfile = dataLayer.GetProfile(profile);
                CustomSignalsDlg customSignalsDlg = new CustomSignalsDlg(dataLayer, addingMode: false, currentProfile);
                customSignalsDlg.StartPosition = FormStartPosition.CenterParent;
                customSignalsDlg.ShowDialog(GuiContainer.theTopLevelPanel);
                // A null result leaves newValue null, so closing the dialog without a profile
                // keeps the original value.
                MeasurementProfileDescription selectedProfile = customSignalsDlg.GetSelectedProfile();
                if (selectedProfile != null)
                {
                    newValue = new Tuple<string, MeasurementProfileDescription?>(selectedProfile.Name, selectedProfile);
                }

                customSignalsDlg.Dispose();
            }
            else
            {
                newValue = tuple;
            }

            // Closes the list on either path, which lets DropDownControl in ConvertFrom return.
            service!.CloseDropDown();
        }
    }
}
