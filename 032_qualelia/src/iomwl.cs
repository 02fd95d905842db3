/*
 * Hosts one iomwm rack view centred in this control and feeds it diagnose data. ioma switches the
 * view to a new bgtName and, when the provider supports IDiagnoseProvider3, fetches a CMmcInfo at
 * once. ioqf hands the first batched result to the same view. ioqe adds no requests.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia;
using System.Drawing;

internal class iomwl : UserControl, IMmcDiagVeControl
{
    public iomwl(iomwr navigator)
    {
        this.InitializeComponent();
        m_bgtView = new iomwm(navigator);
        // Centring example: in the 540-wide control, a 200-wide view gets X = 270 - 100 = 170.
        m_bgtView.Location = new Point(this.Width / 2 - m_bgtView.Width / 2, this.Height / 2 - m_bgtView.Height / 2);
        this.Controls.Add(m_bgtView);
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        if (m_bgtView != null)
        {
            m_bgtView.Location = new Point(this.Width / 2 - m_bgtView.Width / 2, this.Height / 2 - m_bgtView.Height / 2);
        }
    }

    public void ioma(string bgtName, qualelia.IDiagnoseProvider provider)
    {
        // Re-selecting the same name skips the provider query.
        if (bgtName == m_bgtView.BgtName)
        {
            return;
        }
        m_bgtView.BgtName = bgtName;
        qualelia.IDiagnoseProvider3 provider3 = provider as qualelia.IDiagnoseProvider3;
        if (provider3 != null)
        {
            qualelia.DiagnoseRequest request = new qualelia.DiagnoseRequest();
            request.RequestType = (qualelia.DiagnoseRequestType)41;
            qualelia.CMmcInfo info = provider3.DoCommandEx((qualelia.DiagCommandType)5, (object)request) as qualelia.CMmcInfo;
            m_bgtView.ioma(info);
            return;
        }
        // A provider without IDiagnoseProvider3 gives null, which shows the empty slot layout.
        m_bgtView.ioma((qualelia.CMmcInfo)null);
    }

    public void ioqe(List<DiagnoseRequest> requests)
    {
    }

    public void ioqf(object[] results)
    {
        // An empty result array keeps whatever is displayed.
        if (results.Length == 0)
        {
            return;
        }
        // Only the first result is used; one that is not a CMmcInfo becomes null and clears the
        // slots.
        m_bgtView.ioma(results[0] as qualelia.CMmcInfo);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.SuspendLayout();
        this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Name = "MmcBgtControl";
        this.Size = new System.Drawing.Size(540, 515);
        this.ResumeLayout(false);
    }

    private iomwm m_bgtView;
    private System.ComponentModel.IContainer components;
}
