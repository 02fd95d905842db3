/*
 * Curve item laid around a circle: an angle measured from the positive Y axis selects a position
 * in the resampled values of the most recent cycle result. InitOrbit supplies the CircleClientInfo
 * that Unit, ProfileType and Bitmap read, and drawing goes through the CirclePainter made in the
 * constructor. The three angle helpers share one mapping: fractional index = angle × N / 2π for N
 * samples, after one negative turn is lifted into 0..2π. Live time advances are dropped on an
 * offline host or when there is no inspectra data, and the offline path runs only on an offline
 * host.
 */
using System;
using System.Linq;
using System.Drawing;
using qualelia.Data;
using qualelia.View.Utility;
using System.Drawing.Drawing2D;
using cytaRioOrbitDLL;
using qualelia.View.Orbit.Settings;
using System.Windows.Forms;
using qualelia.Client.View;
using qualelia.Client.Data;

namespace qualelia.View.Orbit
{
    class ItemCircleCurve : ItemCurve
    {
		/// <summary>
		/// A quarter turn, π/2 radians.
		/// </summary>
		public const double AngleOffsetYAxis = 0.5 * Math.PI;

		public ItemCircleCurve(Manager manager, CurveSettings settings, bool createChannels)
            : base(manager, settings, createChannels)
        {
            painter = CirclePainter.Create(manager, this);
        }

		/// <summary>
		/// Supplies the client info type that the CircleClientInfo cast depends on. Any other type
		/// makes that cast return null, so Unit, ProfileType and Bitmap fall back to their
		/// defaults.
		/// </summary>
		protected override void InitOrbit()
		{
			clientInfo = new CircleClientInfo();
		}

		public CircleClientInfo CircleClientInfo
		{
			get { return clientInfo as CircleClientInfo; }
		}

		public override string Unit
		{
			get
			{
				return CircleClientInfo?.CycleInfo?.InputUnit ?? string.Empty;
			}
		}

		public override cytaRio.Shared.ProfileBaseType ProfileType
		{
			get
			{
				return CircleClientInfo?.CycleInfo?.ProfileType ?? cytaRio.Shared.ProfileBaseType.INVALID;
			}
		}

		public override Bitmap Bitmap
		{
			get
			{
				// Every profile other than TEACH gets the expert icon, INVALID included.
				if (ProfileType == cytaRio.Shared.ProfileBaseType.TEACH)
					return Properties.Resources.cycleteach;
				return Properties.Resources.cycleexpert;
			}
		}

		protected override void ApplySettingsHelp()
		{
		}

		public override void AdvanceTime(long x)
		{
			if (manager.View.OfflineHost)
				return;

			var inspectra = iInspectra as IInspectraChannelInfo;
			if (inspectra == null)
				return;
			if (inspectra.GetInspectraData() == null)
				return;

			base.AdvanceTime(x);
			previousX = x;
		}

		public override void AdvanceTime(AdvanceInfo[] advanceInfos)
		{
			if (manager.View.OfflineHost)
				return;

			var inspectra = iInspectra as IInspectraChannelInfo;
			if (inspectra == null)
				return;
			if (inspectra.GetInspectraData() == null)
				return;

			base.AdvanceTime(advanceInfos);

			// Reads the first entry, so the array must hold at least one element.
			previousX = advanceInfos[0].AdvanceTime;
		}

		public override void AdvanceTimeOffline(cytaRio.Shared.Inspectra.InspectraRepetitiveResult result)
		{
			if (!manager.View.OfflineHost)
				return;

			base.AdvanceTimeOffline(result);
			// The base call still receives a null result; only previousX stays unchanged.
			if (result != null)
			{
				previousX = result.X;
			}
		}

		public double GetScaleValue(double angle_fromYAxis)
		{
			//-0 deg = +360 deg = +90 deg(Y+ axis)
			if (angle_fromYAxis < 0.0)
				angle_fromYAxis += 2.0 * Math.PI;

			var cycle = GetMostRecentCurveData()?.CycleResult;
			if (cycle == null)
				return 0;

			var values = cycle.ResampledValues;
			if (values.Length == 0)
				return 0;

			// Example with N = 4: an angle of π/4 gives findex 0.5, so values[0] and values[1] are
			// averaged equally. An angle of 1.9π gives 3.8; index2 clamps to 3, so the result is
			// values[3] rather than a blend back into values[0].
			var findex = angle_fromYAxis * values.Length / (2.0 * Math.PI);

			int index1 = (int)Math.Floor(findex);
			int index2 = (int)Math.Ceiling(findex);
			index1 = Math.Min(Math.Max(0, index1), values.Length - 1);
			index2 = Math.Min(Math.Max(0, index2), values.Length - 1);

			var factor = Math.Min(1, Math.Max(0, findex - index1));

			return values[index1] * (1.0 - factor) + values[index2] * factor;
		}

		public double GetNextOrPreviousValueAngle(bool bNext, double angle_fromYAxis, int count)
		{
			if (count <= 0)
				return 0;

			//-0 deg = +360 deg = +90 deg(Y+ axis)
			if (angle_fromYAxis < 0.0)
				angle_fromYAxis += 2.0 * Math.PI;

			var cycle = GetMostRecentCurveData()?.CycleResult;
			if (cycle == null)
				return 0;

			double[] values = cycle.ResampledValues;
			if (values.Length == 0)
				return 0;

			var fIndex = angle_fromYAxis * values.Length / (2 * Math.PI);

			// Example with N = 8 and an angle of 0.3 rad: fIndex ≈ 0.38, so next with count 1
			// gives index 1 (π/4) and previous gives index 0 (0 rad). On an exact sample, count 1
			// returns that same sample's angle in both directions.
			int index = bNext ? (int)Math.Ceiling(fIndex) + count - 1 : (int)Math.Floor(fIndex) - count + 1;
			while (index < 0)
				index += values.Length;
			while (index > values.Length-1)
				index -= values.Length;

			var angle = index * Math.PI * 2 / values.Length;
			return angle;
		}
		
		public double GetXValue(double angle_fromYAxis)
		{
			//-0 deg = +360 deg = +90 deg(Y+ axis)
			if (angle_fromYAxis < 0.0)
				angle_fromYAxis += 2.0 * Math.PI;

			var cycle = GetMostRecentCurveData()?.CycleResult;
			if (cycle == null)
				return 0;

			var values = cycle.ResampledValues;
			if (values.Length == 0)
				return 0;

			// Fractional sample index, neither clamped nor rounded, in the same units as findex in
			// GetScaleValue.
			return angle_fromYAxis * values.Length / (2.0 * Math.PI);
		}

    }
}
