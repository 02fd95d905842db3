/*
 * Drop-down editor for a module's grid frequency setting. It needs an iocava instance and an
 * iocauz value. It offers Auto, User and a Constant entry showing the module's frequency,
 * preselects the current mode, and returns a new iocauz carrying the choice. A click closes the
 * drop-down and asks the iomge control to expand GridFrequencySettings.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using cytaRio.Shared.PQU;
using qualelia.Data;
using qualelia.Utility;

namespace qualelia.Client.IoManager
{
    internal class iomgi : iocatx
    {
        internal iomgi(Control c, iomge freq)
        {
            control = c;
            frequencyControl = freq;
        }

        public object ionf(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

            iocava ff = context.Instance as iocava;
            iocauz fc = value as iocauz;

            // If either cast fails, the incoming value is returned untouched.
            if (fc != null && ff != null)
            {
                float freq = ff.iocc;
                bool dcMode = ff.DCMode;

                using (var flb = new ListBox())
                {
                    flb.DisplayMember = "Item2";
                    flb.Items.Add(new Tuple<PQUGridFrequency, string>(PQUGridFrequency.Auto, iocpi.iocd(PQUGridFrequency.Auto)));
                    flb.Items.Add(new Tuple<PQUGridFrequency, string>(PQUGridFrequency.User, iocpi.iocd(PQUGridFrequency.User)));
                    // For a frequency of 50, the text is the translated Constant label, then ": 50
                    // ", then the translated hertz abbreviation.
                    var str = iocpi.iocd(PQUGridFrequency.Constant) + ": " + freq + " " + iocah.ioca("HertzAbbreviation");
                    flb.Items.Add(new Tuple<PQUGridFrequency, string>(PQUGridFrequency.Constant, str));

                    // Any mode other than Auto or User preselects the Constant entry.
                    if (fc.iocj == PQUGridFrequency.Auto)
                        flb.SelectedItem = flb.Items[0];
                    else if (fc.iocj == PQUGridFrequency.User)
                        flb.SelectedItem = flb.Items[1];
                    else
                        flb.SelectedItem = flb.Items[2];

                    // The handler is attached after preselection, so setting SelectedItem above
                    // does not close the drop-down.
                    flb.SelectedIndexChanged += OnSelectedIndexChanged;
                    edSvc.DropDownControl(flb);
                    flb.SelectedIndexChanged -= OnSelectedIndexChanged;

                    // Always builds a new object, even for an unchanged choice. The constructor
                    // copies fc, and the initializer then overrides ioci with the module's iocc,
                    // iocj with the pick, and iock with the module's DCMode.
                    if (flb.SelectedItem is Tuple<PQUGridFrequency, string>)
                        return new iocauz(ff, fc.iocj, fc.ioci, fc.iock)
                        {
                            ioci = freq,
                            iocj = (flb.SelectedItem as Tuple<PQUGridFrequency, string>).Item1,
                            iock = dcMode
                        };
                    else
                        return value;
                }
            }
            else
                return value;
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            if ((sender as ListBox).SelectedItem != null)
            {
                edSvc.CloseDropDown();
                frequencyControl.iomb();
            }
        }

        private Control control;
        private iomge frequencyControl;
        private IWindowsFormsEditorService edSvc;
    }
}
