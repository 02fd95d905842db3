/*
 * Spinner that doubles its value on each up click (stepping from 0 to 1) and halves it on each
 * down click, holding at 1.
 */
using System.Windows.Forms;

internal class iomye : NumericUpDown
{
	public override void UpButton()
	{
		if (base.Value == 0m)
		{
			base.Increment = 1m;
		}
		else
		{
			base.Increment = base.Value;
		}
		base.UpButton();
	}

	public override void DownButton()
	{
		if (base.Value == 1m)
		{
			base.Increment = 0m;
		}
		else
		{
			base.Increment = base.Value / 2m;
		}
		base.DownButton();
	}
}
