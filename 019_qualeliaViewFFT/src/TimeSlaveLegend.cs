/*
 * Rebuilds the time view's legend: one row for each curve with metadata on every value axis. Each
 * row shows the signal text, the sample count and the input unit. Each row is measured with the
 * legend font, and the widest row and tallest height set the box. The box shows only when the
 * legend setting is on and a row exists; otherwise its size is set to zero.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace qualelia.View.FFT
{
	internal class TimeSlaveLegend: SlaveLegend
	{
		public TimeSlaveLegend(SlaveGraphManager slaveManager)
			:base(slaveManager)
		{
		}

		public override void Update(Graphics gfx)
		{
			this.entries.Clear();

			Size textSize;

			Size size = new Size(0, 16);		// minimum size
			List<CurveMetadata> curvesMetaData = slaveManager.View.GetCurvesMetadata();
			foreach (AxisValue value in this.slaveManager.AcManager.ValueAxes)
			{
				// add selected curves
				List<SlaveCurve> curves = this.slaveManager.AcManager.GetCurves(value);
				for (int i = 0; i < curves.Count; ++i)
				{
					SlaveLegendEntry entry = new SlaveLegendEntry();
					// Position within the axis group: three curves give First, Center, Last, and a
					// lone curve gives Single.
					if (curves.Count == 1) entry.node = LegendNode.Single;
					else if (i == 0) entry.node = LegendNode.First;
					else if (i == curves.Count - 1) entry.node = LegendNode.Last;
					else entry.node = LegendNode.Center;

					//curve info
					List<CurveMetadata> list = curvesMetaData.FindAll((CurveMetadata cmd) => { return cmd.CurveId.Equals(curves[i].GetCurveId()); });
					// Curves without metadata get no row, and only the first match is used.
					if (list.Count > 0)
					{
						CurveMetadata cmd = list[0];
						entry.iColorCurve = cmd.ColorIndex;
						entry.iColorAxis = value.ColorIndex;
						entry.curve = curves[i];
						// Produces text such as "Acc (#1024, g)", or "Acc (#1024)" when the unit
						// is empty.
						entry.text = cmd.SignalText + " (#" + cmd.NumberOfSamples.ToString() + (!String.IsNullOrEmpty(cmd.InputUnit) ? ", " + cmd.InputUnit : String.Empty) + ")";
						this.entries.Add(entry);

						try
						{
							textSize = Utility.MeasureText(gfx, entry.text, this.slaveManager.ResourceSettings.fontLegend);
						}
						catch (Exception)
						{
							// On failure the method stops, keeping the rows already added but
							// leaving rowHeight, visibility and location unchanged.
							return;
						}

						// Pads by the larger of 4 pixels or 10 percent, with no extra pixel here:
						// 30 gives 34 and 100 gives 110.
						int width = (int)(Math.Ceiling(Math.Max(textSize.Width + 4, textSize.Width * 1.1)));	// to fix clipping of small cases DevExpress didn't have
						// Every row keeps its measured height, so height grows past the 16 pixel
						// minimum when the text needs it.
						textSize = new Size(width, textSize.Height);

						size.Height = Math.Max(size.Height, textSize.Height);
						size.Width = Math.Max(size.Width, textSize.Width);
					}
				}
			}

			this.rowHeight = size.Height;
			this.olwLegend.Visible =((GraphSlaveGeneralSettings)slaveManager.GeneralSettings).showLegend && this.entries.Count > 0;
			if (this.olwLegend.Visible)
			{
				this.UpdateLocation(new Size(size.Width, size.Height * entries.Count));
				this.InvalidateOlwLegend();
			}
			else
			{
				// A hidden legend is given an empty size.
				this.UpdateLocation(new Size(0, 0));
			}
		}

	}
}
