/*
 * Abstract base for curve painters. It holds the curve and the manager, sets the add, clear and
 * replace contract, and chooses the concrete painter for a curve style in Create. Subclasses
 * implement Add and RemoveLast, and Replace and the default AddMultiple are built on those two.
 */
using System.Collections.Generic;
using static qualelia.View.FFT.Utility;

namespace qualelia.View.FFT
{
	public abstract class Painter
	{
		protected ICurve curve;
		protected IGraphManager manager;

		protected abstract void RemoveLast();
		public abstract CurveStyle CurveStyle { get; }

		public abstract void Clear();
		public abstract void Add(ICurveData curveData, bool showInspectraXZones);
		public abstract void AddWithReuse(LinkedList<CurveData> data, bool showInspectraXZones);
		public abstract bool MatchesCurveStyle(CurveStyle curveStyle);

		public Painter(IGraphManager manager, ICurve curve)
		{
			this.curve = curve;
			this.manager = manager;
		}

		/// <summary>
		/// Unknown styles fall back to CurvePainter. The contour painter takes the manager as the
		/// concrete Manager type, and the as-cast passes null for any other IGraphManager.
		/// </summary>
		public static Painter Create(IGraphManager manager, ICurve curve, CurveStyle realCurveStyle)
		{
			Painter result;
			if (realCurveStyle == CurveStyle.Bars)
				result = new BarPainter(manager, curve);
			else if (realCurveStyle == CurveStyle.Lines)
				result = new LinePainter(manager, curve);
			else if (realCurveStyle == CurveStyle.Dots)
				result = new DotPainter(manager, curve);
			else if (realCurveStyle == CurveStyle.Contour)
				result = new ContourPainter(manager as Manager, curve);
			else
				result = new CurvePainter(manager, curve);
			return result;
		}
		
		public virtual bool Active
		{
			get { return true; }
		}

		/// <summary>
		/// Replaces the newest entry: RemoveLast must run before Add so the entry count stays the
		/// same.
		/// </summary>
		public void Replace(ICurveData curveData, bool showInspectraXZones)
		{
			RemoveLast();
			Add(curveData, showInspectraXZones);
		}
		public virtual void AddMultiple(LinkedList<CurveData> curveData, bool showInspectraXZones)
		{
			foreach (ICurveData cd in curveData)
			{
				Add(cd, showInspectraXZones);
			}
		}

		/// <summary>
		/// Slave data supplies its own values. Main data is evaluated with the manager's band
		/// spectrum and the curve's band settings. Returns an empty array when the data is neither
		/// kind or the curve is not a Curve.
		/// </summary>
		protected double[] GetData(ICurveData cd)
		{
			if (cd is ICurveDataSlave)
			{
				return (cd as ICurveDataSlave).GetData();
			}

			var cdm = cd as ICurveDataMain;
			var c = curve as Curve;
			if (cdm == null || c == null) return new double[0];
			
			return cdm.GetData(manager.BandSpectrum, c.BandCurveFunction, c.BandFunctionDifferenceConfig, c.EventMode, c.TeachReferenceForLimits);
		}

		/// <summary>
		/// Uses the same dispatch as GetData for the length, returning 0 when the data is neither
		/// kind.
		/// </summary>
		protected int GetDataLength(ICurveData cd)
		{
			if (cd is ICurveDataSlave)
			{
				return (cd as ICurveDataSlave).GetDataLength();
			}
			var cdm = cd as ICurveDataMain;
			if (cdm == null) return 0;
			return cdm.GetDataLength(manager.BandSpectrum);
		}
	}
}
