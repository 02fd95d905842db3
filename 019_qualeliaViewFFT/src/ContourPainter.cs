/*
 * Renders a spectrogram: each stored record becomes one row of ARGB colors across the base axis,
 * and the rows are stacked along the time axis into a bitmap. CurveDataPixels maps one record's
 * values to colors for the current scales. ContourPainter keeps a bounded list of these rows,
 * oldest first, and recolors them all when the axis scales or pixel count change. It then builds
 * the bitmap in three steps: resize the bitmap and buffer, fill the buffer by mapping each screen
 * row to a fractional row index (optionally blending neighbours), and copy the buffer into the
 * bitmap. bBlockCalculateBitmapPixels lets a bulk reload add many rows and draw only once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using static qualelia.View.FFT.Utility;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{

	/// <summary>
	/// Pairs one record with a pixel buffer from the ArrayManager pool; the buffer holds that
	/// record's color row.
	/// </summary>
	public class CurveDataPixels : IComparable<CurveDataPixels>
	{
		public CurveData CurveData;
		public ReusableArray Pixels;

		public CurveDataPixels(CurveData curveData, ReusableArray array)
		{
			CurveData = curveData;
			Pixels = array;
		}

		/// <summary>
		/// For each base-axis pixel i, converts i to a fractional bin position via the base scale
		/// and the bin width delta. It colors the pixel from the value at that bin, normalised to
		/// 0..1 between ValueMin and ValueMax. Pixels outside the data get the chart color. If the
		/// value range is empty or inverted it returns without writing, so the buffer keeps its
		/// earlier contents.
		/// </summary>
		public void CalculatePixels(ColorManager colorManager, PixelInfo pixelInfo, Curve curve)
		{
			var pxs = Pixels.Array;
			var pxCount = pixelInfo.NrPixels;
			var colorNone = colorManager.Manager.GetResourceSettings().chartColor.ToArgb();
			var interpolate = colorManager.Settings.CurrentColorScheme.InterpolateFrequencies;

			var data = CurveData.GetData(colorManager.Manager.BandSpectrum, curve.BandCurveFunction, curve.BandFunctionDifferenceConfig, curve.EventMode, curve.TeachReferenceForLimits);
			var delta = CurveData.GetDeltaBase();
			// Without frequency interpolation, half a bin is added before truncating, so each bin
			// covers a band centred on it. With delta 10, a scale value of 14 gives (14+5)/10 =
			// 1.9, which is bin 1, and 16 gives 2.1, which is bin 2.
			var offset = interpolate ? 0.0 : delta / 2;

			var dec = pixelInfo.ValueScale as ScaleDecibel;
			var log = pixelInfo.ValueScale as ScaleLog;

			if (dec == null && log == null)
			{
				var a = pixelInfo.ValueMin;
				var div = (pixelInfo.ValueMax - a);
				// Normalisation example: with ValueMin 0 and ValueMax 100, a value of 25 passes
				// 0.25 to GetColor.
				if (div <= 0) return;

				for (int i = 0; i < pxCount; i++)
				{ 
					var document_freq = (pixelInfo.Scale.TransformToScale(i) + offset) / delta;
					int scr_freq = (int)document_freq;
					// The cast truncates toward zero, so a position of -0.4 also lands in bin 0.
					if (scr_freq >= 0 && scr_freq < data.Length)
					{
						int c;
						if (interpolate)
						{
							var freq1 = scr_freq;
							var freq2 = (int)Math.Ceiling(document_freq);
							// At the last bin the upper neighbour is clamped to the same bin, so
							// the blend returns that bin's color.
							if (freq2 >= data.Length) freq2 = freq1;

							var fa = (data[freq1] - a) / div;
							var fa2 = (data[freq2] - a) / div;

							var col = colorManager.GetColor(fa);
							var col2 = colorManager.GetColor(fa2);

							var frac = document_freq - freq1;
							var frac_comp = (1 - frac);
							// Blends red, green and blue linearly and forces alpha to 255. A
							// position of 3.25 takes 75% of bin 3's color and 25% of bin 4's;
							// channels of 200 and 100 give 0.75*200+0.25*100 = 175.
							c = (unchecked((int)0xff000000)
								| (((byte)((frac_comp * ((col >> 16) & 0xff)) + (frac * ((col2 >> 16) & 0xff)))) << 16)
								| (((byte)((frac_comp * ((col >> 8) & 0xff)) + (frac * ((col2 >> 8) & 0xff)))) << 8)
								| ((byte)((frac_comp * (col & 0xff)) + (frac * (col2 & 0xff)))));
						}
						else
						{
							var fa = (data[scr_freq] - a) / div;
							c = colorManager.GetColor(fa);
						}
						pxs[i] = c;
					}
					else
					{
						pxs[i] = colorNone;
					}
				}
				return;
			}

			if (dec != null)
			{
				// The limits and each value pass through the same LinearizeStatic, so the 0..1
				// fraction is taken in that converted space rather than in raw units.
				var minLin = ScaleDecibel.LinearizeStatic(pixelInfo.ValueMin);
				var div = ScaleDecibel.LinearizeStatic(pixelInfo.ValueMax) - minLin;
				if (div <= 0) return;

				for (int i = 0; i < pxCount; i++)
				{ 
					var document_freq = (pixelInfo.Scale.TransformToScale(i) + offset) / delta;
					int scr_freq = (int)document_freq;
					if (scr_freq >= 0 && scr_freq < data.Length)
					{
						int c;
						if (interpolate)
						{
							var freq1 = scr_freq;
							var freq2 = (int)Math.Ceiling(document_freq);
							if (freq2 >= data.Length) freq2 = freq1;

							var fla = (ScaleDecibel.LinearizeStatic(data[freq1]) - minLin) / div;
							var fla2 = (ScaleDecibel.LinearizeStatic(data[freq2]) - minLin) / div;

							var col = colorManager.GetColor(fla);
							var col2 = colorManager.GetColor(fla2);

							var frac = document_freq - freq1;
							var frac_comp = (1 - frac);
							c = (unchecked((int)0xff000000)
								| (((byte)((frac_comp * ((col >> 16) & 0xff)) + (frac * ((col2 >> 16) & 0xff)))) << 16)
								| (((byte)((frac_comp * ((col >> 8) & 0xff)) + (frac * ((col2 >> 8) & 0xff)))) << 8)
								| ((byte)((frac_comp * (col & 0xff)) + (frac * (col2 & 0xff)))));
						}
						else
						{
							// This non-interpolating branch normalises the linearised value against the
							// linearised limits, like the interpolating branch above.
							var fla = (ScaleDecibel.LinearizeStatic(data[scr_freq]) - minLin) / div;
							c = colorManager.GetColor(fla);
						}
						pxs[i] = c;
					}
					else
					{
						pxs[i] = colorNone;
					}
				}
				return;
			}
			if (log != null)
			{
				// Handled the same way as the decibel branch, using ScaleLog's conversion.
				var minLin = ScaleLog.LinearizeStatic(pixelInfo.ValueMin);
				var div = ScaleLog.LinearizeStatic(pixelInfo.ValueMax) - minLin;
				if (div <= 0) return;

				for (int i = 0; i < pxCount; i++)
				{ 
					var document_freq = (pixelInfo.Scale.TransformToScale(i) + offset) / delta;
					int scr_freq = (int)document_freq;
					if (scr_freq >= 0 && scr_freq < data.Length)
					{
						int c;
						if (interpolate)
						{
							var freq1 = scr_freq;
							var freq2 = (int)Math.Ceiling(document_freq);
							if (freq2 >= data.Length) freq2 = freq1;

							var fla = (ScaleLog.LinearizeStatic(data[freq1]) - minLin) / div;
							var fla2 = (ScaleLog.LinearizeStatic(data[freq2]) - minLin) / div;

							var col = colorManager.GetColor(fla);
							var col2 = colorManager.GetColor(fla2);

							var frac = document_freq - freq1;
							var frac_comp = (1 - frac);
							c = (unchecked((int)0xff000000)
								| (((byte)((frac_comp * ((col >> 16) & 0xff)) + (frac * ((col2 >> 16) & 0xff)))) << 16)
								| (((byte)((frac_comp * ((col >> 8) & 0xff)) + (frac * ((col2 >> 8) & 0xff)))) << 8)
								| ((byte)((frac_comp * (col & 0xff)) + (frac * (col2 & 0xff)))));
						}
						else
						{
							var fla = (ScaleLog.LinearizeStatic(data[scr_freq]) - minLin) / div;
							c = colorManager.GetColor(fla);
						}
						pxs[i] = c;
					}
					else
					{
						pxs[i] = colorNone;
					}
				}
			}
		}

		public int CompareTo(CurveDataPixels other)
		{
			throw new NotImplementedException();
		}
	}

	public class ContourPainter : Painter
	{
		private ArrayManager arrayManager;
		/// <summary>
		/// Color rows, oldest first, with the newest record as the last entry. The add methods trim
		/// the list toward PlaneCountSetting.
		/// </summary>
		private List<CurveDataPixels> planePixels;
		/// <summary>
		/// Value scale, base scale and pixel count that the rows were colored for. It is compared
		/// on every add to decide whether all rows must be recolored.
		/// </summary>
		private PixelInfo pixelInfo;
		
		/// <summary>
		/// Set while AddWithReuse replays a full list, so each Add skips the bitmap rebuild; the
		/// bitmap is rebuilt once at the end.
		/// </summary>
		private bool bBlockCalculateBitmapPixels;
		private Bitmap bitmap;
		/// <summary>
		/// Row-major buffer of pixelsWidth*pixelsHeight values. It is reallocated together with the
		/// bitmap, so the two sizes always match.
		/// </summary>
		private int[] pixels = new int[0]; // array of pixel ColotValue for filling the bitmap
		private int pixelsWidth;
		private int pixelsHeight;
		/// <summary>
		/// Upper bound, in pixels, on the bitmap's width and height.
		/// </summary>
		private const int maxSize = 4096;

		public ContourPainter(Manager manager, ICurve curve)
			:base(manager, curve)
		{
			arrayManager = new ArrayManager();
			planePixels = new List<CurveDataPixels>();
		}

		public override bool Active
		{
			// Only the painter of the synchronization curve counts as active.
			get { return Manager.AcManager.GetSynchronizationCurve() == curve; }
		}

		public Manager Manager
		{
			get { return (Manager)manager; }
		}

		public override CurveStyle CurveStyle
		{
			get { return CurveStyle.Contour; }
		}

		public override bool MatchesCurveStyle(CurveStyle curveStyle)
		{
			return curveStyle == CurveStyle.Contour;
		}

        /// <summary>
        /// Draws the bitmap at the origin. For vertical base alignment it first rotates by -90
        /// degrees and mirrors, so the bitmap's rows run along the other screen axis. The earlier
        /// transform is saved and restored so later drawing is not affected.
        /// </summary>
        public void PaintContourBitmap(Graphics gfx)
		{ 
			if (bitmap != null)
			{
				Matrix m = gfx.Transform;
				if (Manager.LayoutManager.BaseAlign == Alignment.Horizontal)
				{
					gfx.DrawImage(bitmap, new Rectangle(new Point(0, 0), bitmap.Size));
				}
				else
				{
					gfx.RotateTransform(-90);
					gfx.ScaleTransform(-1, 1);
					gfx.DrawImage(bitmap, new Rectangle(new Point(0, 0), bitmap.Size));
				}
				gfx.Transform = m;
			}
        }

		public override void AddMultiple(LinkedList<CurveData> curveData, bool showInspectraXZones)
		{
			var a = manager.GetValueAxis(curve);
			if (a == null) return;

			Curve c = curve as Curve;
			if (c == null) return;

			if (curveData.Count == 0)
				return;
            
			// Drops the oldest rows so the count stays within PlaneCountSetting once the batch is
			// added. With a setting of 100, 95 rows held and 10 new rows, 90 are kept. If the
			// batch alone exceeds the setting, all old rows go and the whole batch is still added.
			while (planePixels.Count > Math.Max(0, Manager.LayoutManager.PlaneCountSetting - curveData.Count))
				planePixels.RemoveAt(0);

			// Must run before the new rows are created. It refreshes pixelInfo, creates the buffer
			// pool if it is empty, and recolors existing rows if the scales changed.
			OnAddCurveData();

			foreach (CurveData cd in curveData)
			{
				var cdp = CreateCurveDataPixels(cd);
				planePixels.Add(cdp);
				cdp.CalculatePixels(Manager.ColorManager, pixelInfo, c);
			}

			if (!bBlockCalculateBitmapPixels)
            {
				UpdateBitmap();
            }
		}

		public override void Add(ICurveData cd, bool showInspectraXZones)
		{
			if (!(cd is CurveData)) return;
            Curve c = curve as Curve;
			if (c == null) return;

            // Makes room for one row so that, after the add, at most PlaneCountSetting rows
            // remain.
            while (planePixels.Count >= Manager.LayoutManager.PlaneCountSetting)
                planePixels.RemoveAt(0);

			OnAddCurveData();

			var cdp = CreateCurveDataPixels(cd as CurveData);
			planePixels.Add(cdp);
			cdp.CalculatePixels(Manager.ColorManager, pixelInfo, c);

			if (!bBlockCalculateBitmapPixels)
            {
				UpdateBitmap();
            }
		}

		/// <summary>
		/// Brings planePixels in line with paintData, the full list of records to show. If the
		/// newest record is already the last row, nothing happens. If the stored rows match the
		/// front of paintData in order, only the newest record is appended; otherwise everything is
		/// cleared and rebuilt, with a single bitmap update at the end.
		/// </summary>
		public override void AddWithReuse(LinkedList<CurveData> paintData, bool showInspectraXZones)
		{
			if (paintData.Count == 0)
				return;

			if (planePixels.Count > 0 && planePixels[planePixels.Count - 1].CurveData == paintData.Last.Value)
				return;

			while (planePixels.Count >= Manager.LayoutManager.PlaneCountSetting)
				planePixels.RemoveAt(0);

			// quick test - is new data available ?
			CurveData last = paintData.Last.Value;
			int j = 0;
			bool bContinuous = true;
			foreach (CurveData cd in paintData)
			{
				if (cd == last) break;
				// The trim above runs first, so a full list is compared from its second-oldest
				// row. Rows [A,B,C] against paintData [A,B,C,D] are continuous and only D is
				// added; against [B,C,D] they are continuous only if A was just trimmed.
				if (j >= planePixels.Count || planePixels[j].CurveData != cd)
				{
					bContinuous = false;
					break;
				}
				j++;
			}

			if (bContinuous)
			{
				Add(paintData.Last.Value, showInspectraXZones);
				return;
			}
			Clear();

			// Blocking stops each Add from rebuilding the bitmap; the rebuild happens once after
			// the loop.
			bBlockCalculateBitmapPixels = true;
			foreach (CurveData cd in paintData)
			{
				Add(cd, showInspectraXZones);
			}
			bBlockCalculateBitmapPixels = false;

			UpdateBitmap();
		}

		/// <summary>
		/// The order matters. The bitmap and buffer are resized first, then filled, then copied;
		/// UpdatePixelArray refuses to write if the buffer and the rows disagree in size.
		/// </summary>
		public void UpdateBitmap()
        {
            UpdateBitmapAndPixelArray();
            CalculateBitmapPixels();
			ApplyPixelsToBitmap();
		}

		/// <summary>
		/// preamble to calculating pixel array
		/// updates necessary things in change of pixel info
		/// </summary>
		private void OnAddCurveData()
		{
            bool planePixelInfoChanged = UpdatePixelInfo();

			// Clear reinitialises the pool with zero sizes, and this call sizes it for
			// PlaneCountSetting rows of NrPixels each.
			if (arrayManager.IsEmpty)
				arrayManager.InitializeArrays(Manager.LayoutManager.PlaneCountSetting, pixelInfo.NrPixels);
			
			if (planePixelInfoChanged)
				CalculatePlanePixels();
		}

		private CurveDataPixels CreateCurveDataPixels(CurveData cd)
		{
			var newData = arrayManager.NewArray();
			return new CurveDataPixels(cd, newData);
		}

		private bool UpdatePixelInfo()
		{
			// Reads the scales of the synchronization curve's value axis and of the base axis.
			// They are stored as clones, so later axis changes are found by comparison.
			var veScale = Manager.AcManager.GetValueAxis(Manager.AcManager.GetSynchronizationCurve()).CurrentScale;
			var baScale = Manager.AbManager.BaseAxis.CurrentScale;
			var pixelRange = Manager.AbManager.BaseAxis.Control.PixelRange;

			// check if pixel info has changed
			bool planePixelInfoChanged = pixelInfo.Scale == null ||
				!veScale.EqualsNotOverride(pixelInfo.ValueScale) ||
				!baScale.EqualsNotOverride(pixelInfo.Scale) ||
				pixelInfo.NrPixels != pixelRange;

			if (planePixelInfoChanged)
			{
				pixelInfo.ValueScale = (ScaleDouble)veScale.Clone();
				pixelInfo.Scale = (ScaleDouble)baScale.Clone();
				pixelInfo.NrPixels = pixelRange;
			}

			return planePixelInfoChanged;
		}

		/// <summary>
		/// Drops the newest row without redrawing. Painter.Replace follows this with Add, which
		/// redraws.
		/// </summary>
		protected override void RemoveLast()
		{
			if (planePixels.Count > 0)
				planePixels.RemoveAt(planePixels.Count - 1);
		}

		/// <summary>
		/// Empties the rows, the pixelInfo snapshot and the buffer pool, zeroes the pixel buffer,
		/// and writes that zeroed buffer into the bitmap.
		/// </summary>
		public override void Clear()
		{
			pixelInfo.Clear();
			planePixels.Clear();
			arrayManager.InitializeArrays(0, 0);
			
			Array.Clear(pixels, 0, pixels.Length);
			ApplyPixelsToBitmap();
		}

		/// <summary>
		/// Recolors every stored row with the current pixelInfo. OnAddCurveData calls it when the
		/// scales or pixel count changed.
		/// </summary>
		private void CalculatePlanePixels()
		{
			var cm = Manager.ColorManager;

            // to get interpolation, and display limits, we need a pointer to the record
            var c = curve as Curve;
			if (c == null) return;

			foreach (var cdp in planePixels)
			{
				cdp.CalculatePixels(cm, pixelInfo, c);
			}
        }

		/// <summary>
		/// calculate the matrix of pixels, fills up allPixels of length allPixels.Length >= width * height
		/// </summary>
		/// <param name="allPixels"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		public void UpdatePixelArray(int[] allPixels, int width, int height)
		{
			// Returns without writing if the buffer is too small, or if the rows were colored for
			// a different width than the bitmap's, such as after a resize that no add has followed
			// yet.
			if (width * height > allPixels.Length) return;
			if (pixelInfo.NrPixels != width) return;

			bool interpolate = Manager.ColorManager.Settings.CurrentColorScheme.InterpolatePlanes;
			// Blending needs a neighbouring row, so with fewer than two rows every row is copied
			// as is.
			if (planePixels.Count < 2) interpolate = false;

			if (!Manager.LayoutManager.TimeFlipped)
			{
				// BaseFlip 
				int prevPlaneIndex = int.MinValue;
				for (int y = 0; y < height; y++)
				{
					float planeIndexPixel = GetPlaneIndexPixel(y);
					// When interpolating, the fractional index is truncated, so row 2.3 uses row 2
					// blended 30% toward row 3. Otherwise it is rounded to the nearest row. The
					// index is clamped to the newest row.
					int planeIndex = Math.Min(planePixels.Count - 1, (int)(interpolate ? planeIndexPixel : Math.Round(planeIndexPixel)));
					// GetPlaneIndexPixel returns -1 for screen rows outside the data; those rows
					// fail this test and are not written.
					bool isInPixelRange = planeIndexPixel >= -0.5 && planeIndex >= 0;
					
					if (isInPixelRange)
					{
						int dest = y * width;
                        // The first screen row of a new plane is copied as is; later rows for that
                        // plane are blended with the next plane, if there is one.
                        if (!interpolate || planeIndex > prevPlaneIndex || planeIndex + 1 >= planePixels.Count)
						{
							Array.Copy(planePixels[planeIndex].Pixels.Array,
								0,
								allPixels,
								dest,
								width);
						}
						else if (planeIndex + 1 < planePixels.Count)
						{
							// see interpolation
							float frac2 = planeIndexPixel - planeIndex;
							float frac_comp = 1.0f - frac2;
							var cdp = planePixels[planeIndex];
							var cdp2 = planePixels[planeIndex + 1];
							var pixels = cdp.Pixels.Array;
							var pixels2 = cdp2.Pixels.Array;
							for (int x = 0; x < width; ++x)
							{
							    int col1 = pixels[x];
								int col2 = pixels2[x];
								int col_interpol = (unchecked((int)0xff000000)
										| (((byte)((frac_comp * ((col1 >> 16) & 0xff)) + (frac2 * ((col2 >> 16) & 0xff)))) << 16)
										| (((byte)((frac_comp * ((col1 >> 8) & 0xff)) + (frac2 * ((col2 >> 8) & 0xff)))) << 8)
										| ((byte)((frac_comp * (col1 & 0xff)) + (frac2 * (col2 & 0xff)))));
								allPixels[dest + x] = col_interpol;
							}
						}
					}
					// After a gap the -1 makes the next in-range screen row count as a new plane,
					// so that row is copied rather than blended.
					prevPlaneIndex = isInPixelRange ? planeIndex : -1;
				}
			}
			else
			{
				// TimeFlip 
				int prevPlaneIndex = int.MaxValue;
				for (int y = height - 1; y >= 0; y--)
				{
					float planeIndexPixel = GetPlaneIndexPixel(y);
					// When flipped, screen rows are walked bottom-up and the index is rounded up
					// when interpolating, so blending goes toward the older row. For example, 2.3
					// gives row 3 with frac2 = 0.7, which is 30% row 3 and 70% row 2.
					int planeIndex = Math.Min(planePixels.Count - 1, (int)(interpolate ? Math.Ceiling(planeIndexPixel) : Math.Round(planeIndexPixel)));
					bool isInPixelRange = planeIndexPixel >= -0.5 && planeIndex >= 0;
					
					if (isInPixelRange)
					{
						int dest = y * width;
                        // A row is copied unblended when its index dropped below the previous
                        // row's index or when it is 0, since row 0 has no older neighbour.
                        if (!interpolate || planeIndex < prevPlaneIndex || planeIndex == 0)
                        {
	                        Array.Copy(planePixels[planeIndex].Pixels.Array,
		                        0,
		                        allPixels,
		                        dest,
		                        width);
                        }
                        else if (planeIndex < planePixels.Count && planeIndex - 1 >= 0)
                        {
	                        // see interpolation
	                        float frac2 = planeIndex - planeIndexPixel;
	                        float frac_comp = 1.0f - frac2;
	                        var cdp = planePixels[planeIndex];
	                        var cdp2 = planePixels[planeIndex - 1];
	                        var pixels = cdp.Pixels.Array;
	                        var pixels2 = cdp2.Pixels.Array;
	                        for (int x = 0; x < width; ++x)
	                        {
		                        int col1 = pixels[x];
		                        int col2 = pixels2[x];
		                        int col_interpol = (unchecked((int)0xff000000)
		                                            | (((byte)((frac_comp * ((col1 >> 16) & 0xff)) +
		                                                 (frac2 * ((col2 >> 16) & 0xff)))) << 16)
		                                            | (((byte)((frac_comp * ((col1 >> 8) & 0xff)) +
		                                                 (frac2 * ((col2 >> 8) & 0xff)))) << 8)
		                                            | ((byte)((frac_comp * (col1 & 0xff)) +
		                                                      (frac2 * (col2 & 0xff)))));
		                        allPixels[dest + x] = col_interpol;
	                        }
                        }
					}
					prevPlaneIndex = isInPixelRange ? planeIndex : -1;
				}
			}
		}


		/// <summary>
		/// provides a continuous position in the planePixels list where the given pixel value of the chart is plotted.
		/// Returns a negative number if the pixels is out of the plot area.
		/// </summary>
		/// <param name="pixel"></param>
		private float GetPlaneIndexPixel(int pixel)
		{
			// Maps a screen row to a fractional row index in one of two ways. In BeforeTrigger
			// mode the time scale yields a slot position directly, shifted so the newest row sits
			// at the last slot. Otherwise the row's time offset from the newest record is searched
			// among the rows' center times.
			double planeIndex;
			if (Manager.AtManager.Axis.CurrentAxisTimeType == AxisTimeType.BeforeTrigger)
			{
				planeIndex = Manager.AtManager.Axis.CurrentScale.TransformToScaleFromContinuousPixel(pixel);

				// shift planepixels to the correct index
				int empty = Manager.LayoutManager.PlaneCountSetting - planePixels.Count;
				// For example, with PlaneCountSetting 100 and 60 rows held, a scale position of
				// 100 becomes 100-40-1 = 59, the newest row.
				planeIndex -= (double)empty;
				planeIndex--; // for half open interval
			}
			else
			{
				// calculate displayed timerange
				double fullTimeRange = Manager.AtManager.ManualTimeRangeMs;
				double timePositionLeftFromNew = Manager.AtManager.Axis.CurrentScale.TransformToScaleFromContinuousPixel(pixel);
				double timeOffsetFromNewestRecord = fullTimeRange - timePositionLeftFromNew;

				planeIndex = GetPlaneIndexByTime(timeOffsetFromNewestRecord);
			}

			// Anything below -0.5, or at or past the row count, is reported as -1 so that callers
			// treat it as outside.
			if (planeIndex < -0.5 || planeIndex >= planePixels.Count) 
				return -1;
			return (float)planeIndex;
		}

		/// <summary>
		/// Search in the planePixels list for the corresponding index containing the value at timeOffsetFromNewest.
		/// Returns -1 if the given time is not found in the list.
		/// </summary>
		/// <param name="timeOffsetFromNewest">negative time offset starting from newest plane</param>
		private double GetPlaneIndexByTime(double timeOffsetFromNewest)
		{
			if (planePixels.Count == 0) return -1.0;
			return SearchPlaneIndexByTime(planePixels, timeOffsetFromNewest, 0, planePixels.Count - 1);
		}

		 
		// numerical receipts adapted from https://en.wikipedia.org/wiki/Binary_search_algorithm
		/// <summary>
		/// Searches for the index where the given time is between two neighbouring planes. Does not check for correct list parameter.
		/// </summary>
		/// <param name="inputArray"> List containing center times of planes. Values must be sorted.</param>
		/// <param name="timeOffsetFromNewest">Time given as negative offset from inputArray[inputArray.Count-1].CenterTime in milliseconds.</param>
		/// <param name="min">Minimum allowed array index.</param>
		/// <param name="max">Maximum allowed array index.</param>
		private double SearchPlaneIndexByTime(List<CurveDataPixels> inputArray, double timeOffsetFromNewest, int min, int max)
		{
			int count = inputArray.Count;
			if (count == 0) 
				return -1.0;
			
			// The millisecond offset is scaled by 10,000 to CenterTime's units and subtracted from
			// the newest record's center time.
			long startTime = inputArray[count - 1].CurveData.CenterTime - (long) (timeOffsetFromNewest * 10000.0); // in 10ns
			
			int upperIndex = -1;
			// Binary search for the last row whose center time is at or before startTime. mid
			// rounds up, so min = mid always makes progress, and a time before every row ends at
			// index 0, which is rejected below.
			while (min <= max)
			{
				if (min == max)
				{
					upperIndex = min;
					break;
				}

				int mid = (min + max + 1) / 2;
				if (startTime == inputArray[mid].CurveData.CenterTime)
				{
					upperIndex = mid;
					break;
				}

				if (startTime < inputArray[mid].CurveData.CenterTime)
					max = mid - 1;
				else
					min = mid;
			}

			if (upperIndex < 0) return -1.0;
			long tick1 = inputArray[upperIndex].CurveData.CenterTime;
			if (startTime < tick1) return -1.0;

			double indexResult = upperIndex;

			// attempt interpolation
			if (upperIndex + 1 < inputArray.Count)
			{
				long tick2 = inputArray[upperIndex + 1].CurveData.CenterTime;
				long deltaTicks = tick2 - tick1;
				if (startTime <= tick2 && deltaTicks > 0)
				{
					indexResult += (double)(startTime - tick1) / (double)deltaTicks;
				}
			}
			return indexResult;
		}

		/// <summary>
		/// Converts an axis time in ms to a fractional slot index on the PlaneCountSetting scale.
		/// It takes the offset from the end of the manual time range, truncated to whole ms,
		/// searches the rows for it, and shifts the result by the number of empty slots.
		/// </summary>
		public double GetRecordByAxisTime(double axisTimeMs)
		{
			int axisTimeFromNewRecord = (int)(Manager.AtManager.ManualTimeRangeMs - axisTimeMs);
			double planeIndex = SearchPlaneIndexByTime(planePixels, axisTimeFromNewRecord, 0, planePixels.Count - 1);
			int empty = Manager.LayoutManager.PlaneCountSetting - planePixels.Count;
			return planeIndex + empty;
		}

		/// <summary>
		/// Width follows the base axis pixel range; height is the chart's extent across it (its
		/// height for horizontal alignment, its width for vertical). Both are clamped to
		/// 0..maxSize. A zero size leaves no bitmap and a zero-length buffer.
		/// </summary>
		public void UpdateBitmapAndPixelArray()
		{
			bool bBaseAlign = Manager.LayoutManager.BaseAlign == Alignment.Horizontal;
			// only update bitmap sizes when client size changes
			pixelsWidth = Math.Max(0, Math.Min(maxSize, Manager.AbManager.BaseAxis.Control.PixelRange));
			pixelsHeight = Math.Max(
				0, 
				Math.Min(maxSize, bBaseAlign ? ((CustomPrintControlBase)Manager.Chart).Height : ((CustomPrintControlBase)Manager.Chart).Width)
			);
			
			// new size of spectrogram image chart
			if (bitmap == null || bitmap.Height != pixelsHeight || bitmap.Width != pixelsWidth)
			{
				if (bitmap != null) bitmap.Dispose();
				
				if (pixelsWidth > 0 && pixelsHeight > 0)
				{
					bitmap = new Bitmap(pixelsWidth, pixelsHeight, PixelFormat.Format32bppPArgb);
				}
				else
				{
					bitmap = null;
				}

				pixels = new int[pixelsWidth * pixelsHeight];
			}
		}

		/// <summary>
		/// Fills this painter's buffer through the synchronization curve's ContourPainter, whose
		/// rows are used. Nothing is written if there is no synchronization curve or its painter is
		/// not a ContourPainter.
		/// </summary>
		public void CalculateBitmapPixels()
		{
			// time test
			var sw = new Stopwatch();
			sw.Start();

			Curve synchronizeCurve = Manager.AcManager.GetSynchronizationCurve();
			if (synchronizeCurve == null) return;

			// spectrogram painter
			var spectro = synchronizeCurve.painter as ContourPainter;
			if (spectro == null) return;

			// do updates of bitmap pixel array
			spectro.UpdatePixelArray(pixels, pixelsWidth, pixelsHeight);

			sw.Stop();
			var elapsed = sw.Elapsed.TotalMilliseconds;
		}

		/// <summary>
		/// Copies the whole buffer into the locked bitmap memory as one block. This relies on the
		/// buffer length being width*height, which UpdateBitmapAndPixelArray keeps by resizing both
		/// together.
		/// </summary>
		private void ApplyPixelsToBitmap()
		{
			if (bitmap == null) return;

			var r = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
			// make image from pixels
			BitmapData data = bitmap.LockBits(r, ImageLockMode.WriteOnly, bitmap.PixelFormat);
			IntPtr ptr = data.Scan0;
			// nr of bytes = stride * height, but stride is 4 times the width (bytes are ARGB)
			int count = (data.Stride / 4) * bitmap.Height;

			// Copy the pixels back
			Marshal.Copy(pixels, 0, ptr, count);
			bitmap.UnlockBits(data);
		}
	}
}
