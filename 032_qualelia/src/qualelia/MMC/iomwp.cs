using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using qualelia.Driver;
using qualelia.Properties;
using qualelia.Utility;

namespace qualelia.MMC
{
    /// <summary>
    /// Control that fills buttonPanel with one button per VeInfo entry, sorted by name, styled by
    /// status, and reports clicks to parent.
    /// </summary>
    internal class iomwp : UserControl, IMmcDiagVeControl
    {
        /// <summary>
        /// Receives the stored name of any clicked button through its ioma method.
        /// </summary>
        private iomwr parent;

        /// <summary>
        /// Overlay images are loaded once in the constructor and reused on every update.
        /// </summary>
        private Image warning;
        private Image invalid;

        private System.ComponentModel.IContainer components;
        private ioman buttonPanel;

        public iomwp(iomwr parent)
        {
            InitializeComponent();
            this.parent = parent;

            // Button size is given for the 6x13 base scale.
            int iconWidth = 70, iconHeight = 24;

            SizeF baseScale = new SizeF(6f, 13f);
            // When the scale differs, each dimension is multiplied by its ratio and rounded up;
            // for example, at 7x15, width is ceil(70*7/6)=82 and height is ceil(24*15/13)=28.
            if (AutoScaleDimensions != baseScale)
            {
                iconWidth = (int)Math.Ceiling(iconWidth * (AutoScaleDimensions.Width / baseScale.Width));
                iconHeight = (int)Math.Ceiling(iconHeight * (AutoScaleDimensions.Height / baseScale.Height));
            }

            buttonPanel = new ioman(iconWidth, iconHeight, 0);
            buttonPanel.Dock = DockStyle.Fill;
            Controls.Add(buttonPanel);
            // Subscribing here routes every button click to OnButtonClicked.
            buttonPanel.ioma += OnButtonClicked;

            warning = iomf.dye("warning.png");
            invalid = iomf.dye("blocked.png");
        }

        public void ioma(IDiagnoseProvider diag)
        {
            // Only IDiagnoseProvider3 can issue the MmcInfo request; any other provider, or a
            // result that is not a CMmcInfo, ends in UpdateButtons(null).
            IDiagnoseProvider3 diag3 = diag as IDiagnoseProvider3;
            if (diag3 != null)
            {
                DiagnoseRequest request = new DiagnoseRequest();
                request.RequestType = DiagnoseRequestType.MmcInfo;
                CMmcInfo info = diag3.DoCommandEx(DiagCommandType.DoDiagnoseRequest, request) as CMmcInfo;
                UpdateButtons(info);
            }
            else
            {
                UpdateButtons(null);
            }
        }

        public void ioqe(List<DiagnoseRequest> req)
        {
        }

        public void ioqf(object[] data)
        {
            // Only the first element is used; an empty array leaves the buttons as they are.
            if (data.Length == 0)
                return;

            UpdateButtons(data[0] as CMmcInfo);
        }

        private void UpdateButtons(CMmcInfo mmc)
        {
            // With no info, iomb is set to false on every button.
            if (mmc == null)
            {
                for (int i = 0; i < buttonPanel.ioma.Length; i++)
                {
                    buttonPanel.ioma[i].iomb = false;
                }
                return;
            }

            // The sort works in place, so the caller's VeInfos array is reordered too, and buttons
            // follow name order.
            Array.Sort(mmc.VeInfos, (x, y) => x.Name.CompareTo(y.Name));

            // Only min(entries, buttons) buttons are filled; with 5 entries and 4 buttons, the
            // fifth entry is not shown.
            for (int i = 0; i < Math.Min(mmc.VeInfos.Length, buttonPanel.ioma.Length); i++)
            {
                var button = buttonPanel.ioma[i];
                // OnButtonClicked later reads this value back as a string.
                button.ioma = mmc.VeInfos[i].Name;

                // Each status sets an ioml value and an overlay of none, invalid or warning; a
                // status not listed keeps the button's earlier values.
                switch (mmc.VeInfos[i].Status)
                {
                    case qualelia.HPCiCPUStatusEnum.Absent:
                        button.ioma = ioml.iombf;
                        button.ioma = null;
                        break;
                    case qualelia.HPCiCPUStatusEnum.AbsentInvalid:
                        button.ioma = ioml.iombf;
                        button.ioma = invalid;
                        break;
                    case qualelia.HPCiCPUStatusEnum.Present:
                        button.ioma = ioml.iombg;
                        button.ioma = null;
                        break;
                    case qualelia.HPCiCPUStatusEnum.PresentInvalid:
                        button.ioma = ioml.iombg;
                        button.ioma = invalid;
                        break;
                    case qualelia.HPCiCPUStatusEnum.Master:
                        button.ioma = ioml.iombh;
                        button.ioma = null;
                        break;
                    case qualelia.HPCiCPUStatusEnum.MasterInvalid:
                        button.ioma = ioml.iombh;
                        button.ioma = invalid;
                        break;
                    // A master invalidated by hand shows the warning icon.
                    case qualelia.HPCiCPUStatusEnum.MasterInvalidManual:
                        button.ioma = ioml.iombh;
                        button.ioma = warning;
                        break;
                    case qualelia.HPCiCPUStatusEnum.MasterInvalidManualOrAbsent:
                        button.ioma = ioml.iombh;
                        button.ioma = invalid;
                        break;
                }
                // Set for each filled button, whatever its status.
                button.iomb = true;
            }
            // Buttons past the entry count get iomb false; when entries reach or exceed the button
            // count, this loop does nothing.
            for (int i = mmc.VeInfos.Length; i < buttonPanel.ioma.Length; i++)
            {
                buttonPanel.ioma[i].iomb = false;
            }
        }

        private void OnButtonClicked(ioman m, ioman.q b)
        {
            // The value stored from the entry name is cast to string and passed with true.
            parent.ioma((string)b.ioma, true);
        }


        /// <summary>
        /// Only the designer components container is disposed here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // iomwp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "MmcOverviewControl";
            this.Size = new System.Drawing.Size(540, 515);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
