/*
 * Edits a signal's linear scaling, Y = ScaleGain * X + ScaleOffset, either from two points or from
 * one point on a line through the origin (ckSym checked). The constructor fills the four boxes
 * from the signal's current X1, X2, gain and offset. tb_Validating flags bad input as the user
 * moves between boxes: errorProvider1 shows number-format errors and errorProvider2 shows range
 * errors. btOk_Click parses the boxes again, writes gain, offset, X1 and X2 back to the signal,
 * and then closes with OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.Utility;
using System.Globalization;
using DevExpress.XtraEditors.Controls;
/// <summary>
/// Summary description for GainOffsetForm.
/// </summary>
public partial class GainOffsetForm : Form
{
    public GainOffsetForm(iocbap signal)
    {
        InitializeComponent();

        Size = ClientSize;
		
		this.channel = signal;

        double valX1 = signal.X1;
        double valX2 = signal.X2;
        // Y values come from the current scaling: gain 2, offset 1, X1 0 and X2 10 give Y1 1 and
        // Y2 21.
        double valY1 = signal.ScaleGain * valX1 + signal.ScaleOffset;
        double valY2 = signal.ScaleGain * valX2 + signal.ScaleOffset;

        this.tbX1.Text = valX1.ToString();
        this.tbX2.Text = valX2.ToString();
        this.tbY1.Text = valY1.ToString();
        this.tbY2.Text = valY2.ToString();
        // The one-point mode starts checked when the offset is effectively zero, below 1e-10.
        this.ckSym.Checked = Math.Abs(signal.ScaleOffset) < 1e-10;

        // Called directly because no CheckedChanged event fires if Checked stays false.
        UpdateScalingMode();

        this.AcceptButton = btOk;
        this.CancelButton = btCancel;
    }

    private void btOk_Click(object sender, EventArgs e)
	{
        try
        {
            Cursor.Current = Cursors.WaitCursor;
            // All four boxes are parsed before anything is written, so a parse failure leaves the
            // channel unchanged and the dialog open.
            double x1 = double.Parse(this.tbX1.Text, NumberStyles.Float);
            double x2 = double.Parse(this.tbX2.Text, NumberStyles.Float);
            double y1 = double.Parse(this.tbY1.Text, NumberStyles.Float);
            double y2 = double.Parse(this.tbY2.Text, NumberStyles.Float);
            
            if (!ckSym.Checked)
            {
                // Rejects a near-zero X difference before it is used as a divisor below.
                if (Math.Abs(x2 - x1) < 1.0e-20)
                {
                    errorProvider2.SetError(tbX1, global::iomf.ioma("DiffTooSmall"));
                    errorProvider2.SetError(tbX2, global::iomf.ioma("DiffTooSmall"));
                    return;
                }

                // With (0, 1) and (10, 21), the gain is 20 / 10 = 2 and the offset is 1 - 0 * 2 =
                // 1.
                channel.ScaleGain = (y2 - y1) / (x2 - x1);
                channel.ScaleOffset = y1 - x1 * channel.ScaleGain;
            }
            else // 1 parameter
            {
                if( x1==0 )
                {
                    errorProvider2.SetError(tbX1, global::iomf.ioma("NotZero"));
                    return;
                }

                if (y1 == 0)
                {
                    errorProvider2.SetError(tbY1, global::iomf.ioma("NotZero"));
                    return;
                }
                // The line passes through the origin, so x1 = 5 and y1 = 10 give a gain of 2, and
                // X2 is stored mirrored as -5.
                channel.ScaleGain = y1 / x1;
                channel.ScaleOffset = 0;
                x2 = -x1;
            }
            channel.X1 = x1;
            channel.X2 = x2;
            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception)
        {}
        finally
        {
            // Runs on every exit, including the early returns for input errors.
            Cursor.Current = Cursors.Default;
        }
		
	}

    private void btCancel_Click(object sender, EventArgs e)
	{
		DialogResult = DialogResult.Cancel;
		Close();
	
	}

    private void tb_Validating(object sender, CancelEventArgs e)
	{
        TextBox tb = sender as TextBox;

		try
		{
            // A FormatException jumps to the catch, where e.Cancel keeps focus in the box.
            double val = double.Parse(tb.Text, NumberStyles.Float);
            errorProvider1.SetError(tb, "");
            double x1, x2;
            // For an X box the other X is parsed too, so a malformed partner box also makes this
            // box show the format error.
            if(tb == tbX1)
            {
                x1 = val;
                x2 = double.Parse(tbX2.Text, NumberStyles.Float);
            }
            else if(tb == tbX2)
            {
                x2 = val;
                x1 = double.Parse(tbX1.Text, NumberStyles.Float);
            }
            else if ((tb == tbY1)&&(ckSym.Checked))
            {
                if (val == 0)
                    errorProvider2.SetError(tb, global::iomf.ioma("NotZero"));
                else
                    errorProvider2.SetError(tb, "");
                return;                
            }
            else
                return;
            if (ckSym.Checked)
            {
                if (x1 == 0)
                    errorProvider2.SetError(tbX1, global::iomf.ioma("NotZero"));
                else
                    errorProvider2.SetError(tbX1, "");
                return;
            }

			// Range errors are cleared here only once the two X values differ enough; otherwise
			// any shown errors stay.
			if(Math.Abs(x2 - x1) >= 1.0e-20)
			{
                errorProvider2.SetError(tbX1, "");
                errorProvider2.SetError(tbX2, "");
                errorProvider2.SetError(tbY1, "");
                errorProvider2.SetError(tbY2, "");
			}
		}
		catch(FormatException)
		{
            errorProvider1.SetError(tb, global::iomf.ioma("InvalidFloat"));
            e.Cancel = true;
		}
    }
    private void ckSym_CheckedChanged(object sender, EventArgs e)
    {
        UpdateScalingMode();
    }

    private void UpdateScalingMode()
    {
        // The picture and the second-point boxes follow the mode, and one-point mode disables X2
        // and Y2.
        if (ckSym.Checked)
        {
            pictureBox1.ioma = global::iomf.dye("scaling_1pt.png");
            tbX2.Enabled = false;
            tbY2.Enabled = false;
        }
        else
        {
            pictureBox1.ioma = global::iomf.dye("scaling_2pt.png");
            tbX2.Enabled = true;
            tbY2.Enabled = true;
        }
    }
}
