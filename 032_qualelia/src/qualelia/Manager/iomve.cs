/*
 * Control that replaces the inherited iomde data-transfer control with an iombw instance at
 * construction.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace qualelia.Manager
{
    class iomve : qualelia.Client.IoManager.PcLinkModuleControlBase
    {
        public iomve()
            : base()
        {
            // replace the data transfer control
            this.iomdc.Controls.Remove(this.iomde);

            // Handlers are detached before disposal and reattached to the replacement so its
            // events still reach this control.
            this.iomde.iomh -= this.parameter_PropertyChanged;
            this.iomde.iomf -= this.iombh;

            this.iomde.Dispose();

            this.iomde = new iombw();
            this.iomde.Dock = System.Windows.Forms.DockStyle.Fill;

            this.iomdc.Controls.Add(this.iomde);

            this.iomde.iomh += this.parameter_PropertyChanged;
            this.iomde.iomf += this.iombh;

        }
    }
}
