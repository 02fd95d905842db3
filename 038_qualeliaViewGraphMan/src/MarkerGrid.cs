/*
 * Shows a grid with one row per readable channel in all of the manager's graphs, giving each
 * channel's values at two markers along with x and time positions, deltas, slope, min, max and
 * average. Marker positions and x/time strings sit in two-element arrays shared by every row, and
 * per-channel strings sit on MarkerGridRow objects. gridView_CustomColumnDisplayText turns both
 * into cell text by switching on each column's Tag. UpdateSignals rebuilds the row list and reuses
 * existing rows. UpdateAllData, UpdateRealtimeData and UpdateMarkerData then fill the arrays and
 * rows, and InvalidateColumn repaints only the visible columns that changed. One of two layout
 * serializers, with or without the time columns, is active depending on the first graph's x axis,
 * and the control also handles layout persistence, printing, tooltips and a custom header icon.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using qualelia.Client.Data;
using qualelia.View.Utility;
using qualelia.View.Properties;
using Math = System.Math;

namespace qualelia.View.GraphMan {
	using TimeRange = qualelia.Client.Data.TimeRange;
	/// <summary>
	/// Grid showing data from the markers.
	/// </summary>
	public class MarkerGrid : UserControl, Client.View.IPrintable {
		#region data
		/// <summary>
		/// Source of graphs, x axis, grid markers, realtime flag and colors; focus changes made by
		/// the user are reported back through its SetSelectedChannel.
		/// </summary>
		private GraphManager manager;                   // manager

		/// <summary>
		/// Set by UpdateSignals when the first graph has an HdLengthAxis, and saved to xml; it
		/// decides which serializer is active.
		/// </summary>
		private bool bTimeColumnsVisible;               // flag for showing software time columns in grid
		/// <summary>
		/// Always refers to one of the two serializers below; it is the one used for saving,
		/// loading, reset and the context menu.
		/// </summary>
		private GridLayoutSerializer gridSerializer;    // layout of the grid
		/// <summary>
		/// Built with the field names of the three time columns; its counterpart below is built
		/// with null.
		/// </summary>
		private GridLayoutSerializer gridWithoutTSerializer;
		private GridLayoutSerializer gridWithTSerializer;

		/// <summary>
		/// Index 0 is the first marker and index 1 the second; FormatXValue and FormatTValue treat
		/// a zero timestamp as no position.
		/// </summary>
		private long[] timestamps;                      // per marker, the timestamp (zero is invalid)
		/// <summary>
		/// Only refreshed while a time column is visible, so it can be stale while they are hidden.
		/// </summary>
		private string[] tStr;                          // per marker the time string
		private string DeltaTStr;                       // delta time string

		/// <summary>
		/// GetDeltaX subtracts these two entries, but only when neither xStr entry is "-".
		/// </summary>
		private double[] x;                             // per marker, the display value of the timestamp, independent of x axis type
		private string[] xStr;                          // per marker, the display value as text
		private string DeltaXStr;                       // delta x display value as text

		/// <summary>
		/// Bound as the grid's data source, so a row handle equals the index in this list, which
		/// FocusedRowChanged and SelectChannel rely on.
		/// </summary>
		private List<MarkerGridRow> rows;               // channels in each row

		/// <summary>
		/// Raised around focus and layout changes made in code so gridView_FocusedRowChanged does
		/// not echo them back to the manager as a user selection.
		/// </summary>
		private bool bIgnoreRowChange;                   // flag to ignore change events
		#endregion

		/// <summary>
		/// Marker arrays have two slots and start with "-" placeholders; maxHeight starts at 120
		/// until the user resizes the control.
		/// </summary>
		public MarkerGrid(GraphManager manager) {
			this.manager = manager;
			timestamps = new long[2];
			tStr = new string[2] { "-", "-" };
			DeltaTStr = "-";
			x = new double[2];
			xStr = new string[2] { "-", "-" };
			DeltaXStr = "-";
			maxHeight = 120;

			rows = new List<MarkerGridRow>();
			this.InitializeComponent();

			// Tags are assigned after InitializeComponent creates the columns; the display-text
			// handler, InvalidateColumn and printing all identify columns by this Tag.
			colVisible.Tag = MarkerGridColType.Visible;
			colName.Caption = Resources.strName;
			colName.Tag = MarkerGridColType.Name;
			colX1.Tag = MarkerGridColType.X1;
			colX2.Tag = MarkerGridColType.X2;
			colX2X1.Tag = MarkerGridColType.DeltaX;
			colY1.Tag = MarkerGridColType.Y1;
			colY2.Tag = MarkerGridColType.Y2;
			colY2Y1.Tag = MarkerGridColType.DeltaY;
			colT1.Tag = MarkerGridColType.T1;
			colT2.Tag = MarkerGridColType.T2;
			colT2T1.Tag = MarkerGridColType.DeltaT;
			colDYDX.Tag = MarkerGridColType.DyDx;
			colMin.Tag = MarkerGridColType.Min;
			colMax.Tag = MarkerGridColType.Max;
			colAverage.Tag = MarkerGridColType.Average;

			// The grid binds to this list instance; UpdateSignals replaces the list and must
			// rebind it.
			this.grid.DataSource = this.rows;
			this.grid.MouseUp += new MouseEventHandler(OnMouseUp);

			// Hidden by default; UpdateMarkerData skips the min/max range work while Min, Max and
			// Average stay hidden.
			colMax.Visible = false;
			colMin.Visible = false;
			colDYDX.Visible = false;
			colAverage.Visible = false;

			// Both serializers work on the same gridView; which one acts is chosen through
			// gridSerializer.
			gridWithTSerializer = new GridLayoutSerializer(gridView, 2, null);
			var noTimeColumnsId = new List<string>(new string[] { colT1.FieldName, colT2.FieldName, colT2T1.FieldName });
			gridWithoutTSerializer = new GridLayoutSerializer(gridView, 2, noTimeColumnsId);

			// Time columns start hidden and the without-time serializer is active, matching
			// bTimeColumnsVisible being false.
			colT2T1.Visible = false;
			colT2.Visible = false;
			colT1.Visible = false;
			bTimeColumnsVisible = false;
			gridSerializer = gridWithoutTSerializer;

			// When either serializer makes a column visible, OnColumnVisibilityChanged refills
			// data that was skipped while it was hidden.
			gridWithTSerializer.ColumnVisibilityChanged += OnColumnVisibilityChanged;
			gridWithoutTSerializer.ColumnVisibilityChanged += OnColumnVisibilityChanged;

			this.SizeChanged += OnSizeChanged;
		}

		#region count, width and height
		/// <summary>
		/// Upper bound used by SetDynamicHeight; any resize not made by SetDynamicHeight becomes
		/// the new bound.
		/// </summary>
		int maxHeight;
		public bool ignoreSizeChangedEvent;

		/// <summary>
		/// Resizes from SetDynamicHeight raise this flag, so only other resizes, such as by the
		/// user or the parent layout, change maxHeight.
		/// </summary>
		private void OnSizeChanged(object sender, EventArgs e) {
			if (ignoreSizeChangedEvent) return;

			maxHeight = this.Height;
		}

		#endregion

		#region load - save
		/// <summary>
		/// Save grid to xml.
		/// </summary>
		/// <param name="xmlOut">The output xml stream. Expects a writer that can write an element. It is assumed that the Type is plain ReadWrite, so no writer.WriteEndElement is written.</param>
		public void SaveToXml(XmlWriter xmlOut) {
			// The TimeColumnsVisible flag is written before the layout so LoadFromXml can pick the
			// matching serializer before it reads that layout.
			XmlHelper.AddElement(xmlOut, "MarkerGridHeight", Height);
			xmlOut.WriteStartElement("MarkerGridColumns");
			XmlHelper.AddElement(xmlOut, "TimeColumnsVisible", bTimeColumnsVisible);
			gridSerializer.SaveLayout(xmlOut);
			xmlOut.WriteEndElement();
		}

		/// <summary>
		/// Load this grid from xml.
		/// </summary>
		/// <param name="root">The xml node that holds the grid information.</param>
		public void LoadFromXml(XmlNode root) {
			// The current height is kept when the element is missing; without a MarkerGridColumns
			// node the flag and serializer stay unchanged.
			Height = XmlHelper.LoadElementInt(root, "MarkerGridHeight", Height);
			XmlNode gridColNode = root["MarkerGridColumns"];
			if (gridColNode == null) return;

			bTimeColumnsVisible = XmlHelper.LoadElementBool(gridColNode, "TimeColumnsVisible", bTimeColumnsVisible);
			// The serializer must be switched before LoadLayout, because each serializer knows a
			// different set of columns.
			gridSerializer = bTimeColumnsVisible ? gridWithTSerializer : gridWithoutTSerializer;
			gridSerializer.LoadLayout(gridColNode);
		}
		#endregion

		/// <summary>
		/// Set bAllowInteraction.
		/// </summary>
		/// <param name="bAllowInteraction">False when you can't change the visibility.</param>
		public void SetAllowInteraction(bool bAllowInteraction) {
			// Only the visibility checkbox column is ever editable, so this is the single switch
			// for user edits.
			this.colVisible.OptionsColumn.AllowEdit = bAllowInteraction;
		}

		#region update
		/// <summary>
		/// Change the rows of the grid.
		/// </summary>
		/// <param name="selectedChannel">Which channel should be selected.</param>
		public void UpdateSignals(ChannelRef selectedChannel) {
			// check if time columns need to be visible
			bool b = manager.Graphs.Count > 0 && manager.Graphs[0].xAxis is HdLengthAxis;
			// True only when at least one graph exists and the first graph's x axis is an
			// HdLengthAxis; on a change the newly active serializer is reset to its default
			// layout.
			if (b != bTimeColumnsVisible) {
				bTimeColumnsVisible = b;
				gridSerializer = bTimeColumnsVisible ? gridWithTSerializer : gridWithoutTSerializer;
				gridSerializer.Reset();
			}

			// Create list of rows
			bool bNeedsDataUpdate = false;
			// Rows follow the order graphs, then y axes, then channel refs; channels whose
			// GetValueIsSupported is false get no row.
			List<MarkerGridRow> newRows = new List<MarkerGridRow>();
			int count = 0; // count of channels that all graphs show
			foreach (Graph graph in manager.Graphs) {
				foreach (YAxis axis in graph.yAxises) {
					foreach (ChannelRef channel in axis.channelRefs) {
						if (!channel.GetValueIsSupported) continue;
						// Reuse row if cached
						MarkerGridRow newRow, cachedRow = rows.Find(delegate(MarkerGridRow m) { return m.Channel == channel; });
						if (cachedRow != null) newRow = cachedRow;
						else {
							// channel is new, must update all data
							newRow = new MarkerGridRow(channel);
							bNeedsDataUpdate = true;
						}
						newRows.Add(newRow);
						count++;
					}
				}
			}
			// The height is sized from the new row count; for example 3 rows give 22 + 3*20 = 82
			// pixels.
			SetDynamicHeight(count);
			// The old focused handle is kept as a fallback position if the selected channel is not
			// in the new list.
			int topRowIndex = gridView.FocusedRowHandle;

			// The list is replaced before UpdateAllData because UpdateMarkerData writes into the
			// rows in this list.
			rows = newRows;
			if (bNeedsDataUpdate) UpdateAllData(false);

			gridView.Appearance.Empty.BackColor = manager.Config.BackgroundColor;
			// Rebinding and relayout can move focus; the flag stops those events from changing the
			// manager's selection.
			bIgnoreRowChange = true;
			this.grid.DataSource = this.rows;
			gridView.LayoutChanged();
			bIgnoreRowChange = false;

			// Focus goes to the selected channel's row; otherwise the old handle is clamped to the
			// last row, e.g. old handle 5 with 3 rows gives 2, and no rows gives -1.
			int index = this.rows.FindIndex(delegate(MarkerGridRow m) {
				return m.Channel == selectedChannel;
			});
			if (index >= 0) {
				gridView.FocusedRowHandle = index;
			} else {
				gridView.FocusedRowHandle = Math.Min(gridView.DataRowCount - 1, topRowIndex);
			}
		}

		/// <summary>
		/// The height is 22 plus 20 per row, capped at maxHeight + 2, and 0 with no rows; with the
		/// default cap of 120, six rows would need 142 but get 122.
		/// </summary>
		private void SetDynamicHeight(int signalCount) {
			int height = 0;
			if (signalCount > 0) {
				height = 22 + signalCount * 20;
			}
			if (height > maxHeight + 2) height = maxHeight + 2;

			if (Height == height) return;

			// The flag keeps OnSizeChanged from treating this automatic height as a new maxHeight.
			ignoreSizeChangedEvent = true;
			Height = height;
			ignoreSizeChangedEvent = false;
		}

		/// <summary>
		/// Update all data depending on the markers.
		/// </summary>
		/// <param name="bUpdateVisibleColumn">True to relayout the grid and keep the focused row, false to only invalidate it.</param>
		public void UpdateAllData(bool bUpdateVisibleColumn) {
			// With no x axis nothing is recomputed or repainted.
			if (manager.XAxis == null) return;

			// Realtime mode fills only the first marker from the axis; otherwise each non-null
			// grid marker is copied in and UpdateMarkerData recomputes its dependent rows and
			// deltas.
			if (manager.Realtime) {
				UpdateRealtimeData();
			} else {
				for (int i = 0; i < manager.gridMarkers.Length; i++) {
					Marker m = manager.gridMarkers[i];
					if (m != null) {
						timestamps[i] = m.Timestamp;
						x[i] = m.ScalePosition;
						xStr[i] = FormatXValue(m.Timestamp, m.ScalePosition);
						// The first time column's visibility serves as the test for computing time
						// strings here.
						if (colT1.Visible) tStr[i] = FormatTValue(m.Timestamp, false);

						UpdateMarkerData(i, m.Timestamp, m.ScalePosition);
					}
				}
			}

			// true relayouts and restores the focused row without notifying the manager; false
			// only repaints with the current strings.
			if (bUpdateVisibleColumn) {
				int oldTopRow = gridView.FocusedRowHandle;
				bIgnoreRowChange = true;
				gridView.LayoutChanged();
				gridView.FocusedRowHandle = oldTopRow;
				bIgnoreRowChange = false;
			} else {
				gridView.Invalidate();
			}
		}

		/// <summary>
		/// Update data where right marker is fixed.
		/// </summary>
		public void UpdateRealtimeData() {
			// Without an x axis the previous values stay displayed.
			if (manager.XAxis == null) return;
			long timestamp;
			double scalePos;
			// The axis converts pixel -2 into the timestamp and scale position shown for the first
			// marker; the second marker always shows "-" in realtime.
			manager.XAxis.PixelToScalePosition(-2, out timestamp, out scalePos);
			timestamps[0] = timestamp;
			x[0] = scalePos;
			xStr[0] = FormatXValue(timestamp, scalePos);
			xStr[1] = "-";

			// In realtime the delta X is the width of the x axis range, and its column is
			// repainted only when the text changes.
			string deltaXStr = FormatXAxisRange(-1);
			if (DeltaXStr != deltaXStr) {
				DeltaXStr = deltaXStr;
				InvalidateColumn(MarkerGridColType.DeltaX);
			}

			foreach (MarkerGridRow row in rows) {
				// Hidden channels get NaN; a NaN or infinite value shows the channel's text for
				// text channels (or "-" if none), otherwise "-".
				double yValue = row.Channel.IsVisible ? row.Channel.GetDouble(timestamp, scalePos, false) : double.NaN;
				row.Y[0] = yValue;
				if (DoubleEx.IsNaNOrInfinity(yValue))
				{
					if (row.Channel.IsText)
						row.YStr[0] = row.Channel.GetText(timestamp, scalePos, true) ?? "-";
					else
						row.YStr[0] = "-";
				}
				else
					row.YStr[0] = row.Channel.FormatValue(yValue);
				// Second-marker values, delta, min, max and average have no meaning with one
				// marker, so all show "-".
				row.YStr[1] = "-";
				row.DeltaY = "-";
				row.YMin = "-";
				row.YMax = "-";
				row.Average = "-";
			}
			InvalidateColumn(MarkerGridColType.X1);
			InvalidateColumn(MarkerGridColType.Y1);

			// Time strings are skipped while the first time column is hidden; the delta time is
			// the axis range's tick count formatted as a delta.
			if (!colT1.Visible) return;

			deltaXStr = FormatTValue(manager.XAxis.Range.Range.Ticks, true);
			tStr[0] = FormatTValue(timestamp, false);
			tStr[1] = "-";

			if (DeltaTStr != deltaXStr) {
				DeltaTStr = deltaXStr;
				InvalidateColumn(MarkerGridColType.DeltaT);
			}

			InvalidateColumn(MarkerGridColType.T1);
		}

		/// <summary>
		/// Update the markers after marker moved.
		/// </summary>
		/// <param name="markerIndex">The index of the marker moved</param>
		/// <param name="timestamp">The timestamp of the marker</param>
		/// <param name="scalePos">The position along the x axis.</param>
		public void UpdateMarkerData(int markerIndex, long timestamp, double scalePos) {
			// Only indexes 0 and 1 are accepted; any other index, or a missing x axis, leaves
			// everything unchanged.
			if (manager.XAxis == null || markerIndex < 0 || markerIndex >= timestamps.Length) return;

			timestamps[markerIndex] = timestamp;
			x[markerIndex] = scalePos;
			xStr[markerIndex] = FormatXValue(timestamp, scalePos);
			// In realtime delta X is the axis range; otherwise it is second minus first marker,
			// e.g. x values 3.5 and 5 give 1.5, formatted with both timestamp and scale
			// differences on a time scale.
			if (manager.Realtime) {
				DeltaXStr = FormatXAxisRange(-1);
			} else {
				ITimeScale timeScale = manager.XAxis.ZoomedScale as ITimeScale;
				if (timeScale != null)
					DeltaXStr = timeScale.FormatValue(manager, timestamps[1] - timestamps[0], x[1] - x[0], 2, true, -1);
				else
					DeltaXStr = manager.XAxis.ZoomedScale.FormatValue(x[1] - x[0], 2, -1);
			}

			// Computed once per call and shared by all rows: minMaxRanges for time-based min/max,
			// or the length-based flag for a PlrLengthAxis; both stay unset in realtime or when
			// Min, Max and Average are all hidden.
			List<TimeRange> minMaxRanges = null;
			bool bGetLengthBasedMinMax = false;

			if (!manager.Realtime) {
				if ((colMin.Visible || colMax.Visible || colAverage.Visible)) {
					if (manager.XAxis is PlrLengthAxis) {
						bGetLengthBasedMinMax = true;
					} else {
						// A segmented axis supplies its own ranges; any other axis contributes its
						// single full range.
						ISegmentedAxis sa = manager.XAxis as ISegmentedAxis;
						if (sa != null)
							minMaxRanges = sa.GetRanges();
						else
							minMaxRanges = new List<TimeRange>(new TimeRange[] { manager.XAxis.Range });

						if (minMaxRanges != null) {
							// The span between the markers, ordered with Min and Max so it is
							// valid whichever marker is further left in time.
							TimeRange minMaxMeasurePart = new TimeRange(Math.Min(timestamps[0], timestamps[1]), Math.Max(timestamps[0], timestamps[1]));
							//create time-based MinMax range, taking into account zoombuttons that may have changed the view
							for (int i = minMaxRanges.Count - 1; i >= 0; i--) {
								// Walks backwards so RemoveAt does not shift ranges not yet
								// visited; e.g. ranges [0,100] and [200,300] with markers at 50
								// and 250 become [50,100] and [200,250].
								TimeRange tr = minMaxRanges[i];
								tr.Intersect(minMaxMeasurePart);
								if (tr.IsEmpty)
									minMaxRanges.RemoveAt(i);
								else minMaxRanges[i] = tr;
							}
						}
					}
				}
			}

			// update row x-y values
			foreach (MarkerGridRow row in rows) {
				// Hidden channels count as NaN, which shows "-" or, for text channels, their text.
				double yValue = row.Channel.IsVisible ? row.Channel.GetDouble(timestamp, scalePos, true) : double.NaN;
				row.Y[markerIndex] = yValue;
				if (DoubleEx.IsNaNOrInfinity(yValue))
				{
					if (row.Channel.IsText)
						row.YStr[markerIndex] = row.Channel.GetText(timestamp, scalePos, true) ?? "-";
					else
						row.YStr[markerIndex] = "-";
				}
				else
					row.YStr[markerIndex] = row.Channel.FormatValue(yValue);
				// The delta uses both stored values, so it shows "-" when this marker's value is
				// invalid; a NaN at the other marker passes through to FormatValue.
				double deltaYDouble = row.Y[1] - row.Y[0];
				row.DeltaY = DoubleEx.IsNaNOrInfinity(yValue) ? "-" : row.Channel.FormatValue(deltaYDouble);
				// Min and max are reset to "-" first, so they stay "-" when no range applies or
				// nothing valid is found.
				row.YMin = "-";
				row.YMax = "-";
				if (minMaxRanges != null)
					SetMinMaxTimeBased(row, minMaxRanges);
				else if (bGetLengthBasedMinMax)
					SetMinMaxLengthBased(row);
				// The average follows the length-based path only on a PlrLengthAxis; otherwise the
				// time-based method runs, and it checks the Average column's visibility itself.
				if (bGetLengthBasedMinMax)
					SetAverageLengthBased(row);
				else
					SetAverageTimeBased(row);
			}
			// Only this marker's X and Y columns are repainted, plus every column derived from
			// both markers.
			InvalidateColumn(markerIndex == 0 ? MarkerGridColType.X1 : MarkerGridColType.X2);
			InvalidateColumn(markerIndex == 0 ? MarkerGridColType.Y1 : MarkerGridColType.Y2);
			InvalidateColumn(MarkerGridColType.DeltaX);
			InvalidateColumn(MarkerGridColType.DeltaY);
			InvalidateColumn(MarkerGridColType.DyDx);
			InvalidateColumn(MarkerGridColType.Min);
			InvalidateColumn(MarkerGridColType.Max);
			InvalidateColumn(MarkerGridColType.Average);

			// Time strings are refreshed when any of the three time columns is visible; in
			// realtime the delta is the axis range instead of the marker difference.
			if (colT1.Visible || colT2.Visible || colT2T1.Visible) {
				tStr[markerIndex] = FormatTValue(timestamp, false);
				if (manager.Realtime)
					DeltaTStr = FormatTValue(manager.XAxis.Range.Range.Ticks, true);
				else
					DeltaTStr = FormatTValue(timestamps[1] - timestamps[0], true);
				InvalidateColumn(markerIndex == 0 ? MarkerGridColType.T1 : MarkerGridColType.T2);
				InvalidateColumn(MarkerGridColType.DeltaT);
			}
		}

		/// <summary>
		/// Update the min max column in row.
		/// </summary>
		/// <param name="row">The row</param>
		/// <param name="minMaxRanges">The ranges to use for calculation.</param>
		private void SetMinMaxTimeBased(MarkerGridRow row, List<TimeRange> minMaxRanges) {
			// Nothing is computed when both Min and Max are hidden, leaving the "-" set by the
			// caller.
			if (!colMin.Visible && !colMax.Visible) return;

			// The sentinels stay in place when no range reports valid data; e.g. ranges giving
			// (2,8) and (1,5) merge to min 1 and max 8.
			double min = double.MaxValue;
			double max = double.MinValue;
			foreach (TimeRange minMaxTimeSamples in minMaxRanges) {
				bool bMinMaxValid;
				double minFromRange, maxFromRange;
				row.Channel.GetMinMaxNew(minMaxTimeSamples, false, out bMinMaxValid, out minFromRange, out maxFromRange);
				if (bMinMaxValid) {
					if (minFromRange < min) min = minFromRange;
					if (maxFromRange > max) max = maxFromRange;
				}
			}

			// A value still equal to its sentinel means no valid data, so the cell keeps "-".
			if (min != double.MaxValue) {
				row.YMin = row.Channel.FormatValue(min);
			}
			if (max != double.MinValue) {
				row.YMax = row.Channel.FormatValue(max);
			}
		}

		/// <summary>
		/// Update the min max column in row.
		/// </summary>
		/// <param name="row">The row</param>
		private void SetMinMaxLengthBased(MarkerGridRow row) {
			// Same visibility shortcut as the time-based version; GetLengthBasedMinMax returns the
			// sentinels when it finds no data.
			if (!colMin.Visible && !colMax.Visible) return;

			double min, max;
			GetLengthBasedMinMax(row.Channel, out min, out max);

			if (min != double.MaxValue)
				row.YMin = row.Channel.FormatValue(min);

			if (max != double.MinValue)
				row.YMax = row.Channel.FormatValue(max);
		}

		/// <summary>
		/// Set the average string of the row.
		/// </summary>
		/// <param name="row">The row</param>
		private void SetAverageTimeBased(MarkerGridRow row) {
			// The range between the markers is ordered with Min and Max; GetAverage returning
			// double.MaxValue means there is no average and shows "-".
			if (!colAverage.Visible) return;

			TimeRange measureRange = new TimeRange(Math.Min(timestamps[0], timestamps[1]), Math.Max(timestamps[0], timestamps[1]));
			double average = row.Channel.GetAverage(measureRange);

			if (average != double.MaxValue) {
				row.Average = row.Channel.FormatValue(average);
			} else {
				row.Average = "-";
			}
		}

		/// <summary>
		/// Set the average string of the row.
		/// </summary>
		/// <param name="row">The row</param>
		private void SetAverageLengthBased(MarkerGridRow row) {
			// double.MaxValue from GetLengthBasedAverage means no data, which shows "-".
			if (!colAverage.Visible) return;

			double average = GetLengthBasedAverage(row.Channel);

			if (average != double.MaxValue) {
				row.Average = row.Channel.FormatValue(average);
			} else {
				row.Average = "-";
			}
		}

		/// <summary>
		/// Get the average between the cursors for a channel on the length axis.
		/// </summary>
		/// <param name="channel">The channel</param>
		/// <returns>The average, or double.MaxValue if there is none.</returns>
		private double GetLengthBasedAverage(ChannelRef channel) {
			// Averages the cached length-based segments that overlap the marker span; each segment
			// counts once, so segment averages 2 and 4 give 3 whatever their lengths.
			double sum = 0;
			int count = 0;
			PlrLengthAxis axis = manager.XAxis as PlrLengthAxis;
			if (axis == null) return double.MaxValue;

			LinkedList<CachedXYData> cachedList = axis.GetAllLengthBasedChannelData(channel);
			if (cachedList == null || cachedList.Count == 0)
				return double.MaxValue;

			// Markers are ordered by timestamp, and on equal timestamps by the grid markers' scale
			// positions; that tie-break reads both entries of manager.gridMarkers.
			int markerNrFirst = 0;
			int markerNrSecond = 1;
			if (timestamps[0] > timestamps[1])
			{
				markerNrFirst = 1; markerNrSecond = 0;
			}
			else if (timestamps[0] == timestamps[1])
			{
				if (manager.gridMarkers[0].ScalePosition > manager.gridMarkers[1].ScalePosition)
				{
					markerNrFirst = 1; markerNrSecond = 0;
				}
			}
			long markerFirstTimestamp = timestamps[markerNrFirst];
			long markerSecondTimeStamp = timestamps[markerNrSecond];

			bool bAllInSingleRange = false;
			foreach (CachedXYData data in cachedList) {
				// This is tested before the skip checks, so a segment holding both markers is
				// never skipped and ends the loop after it is used.
				if (markerFirstTimestamp >= data.BeginTime && markerSecondTimeStamp <= data.EndTime)
					bAllInSingleRange = true;

				// Segments entirely before the first marker or entirely after the second do not
				// overlap the span.
				if (data.EndTime < markerFirstTimestamp) continue;
				if (data.BeginTime > markerSecondTimeStamp) continue;

				// A segment starting at the first marker's timestamp is cut at that marker's x;
				// otherwise it is read from 0. It is cut at the second marker's x only when it
				// starts at the second marker's timestamp, otherwise read to double.MaxValue.
				double firstPos = data.BeginTime == markerFirstTimestamp ? x[markerNrFirst] : 0;
				double secondPos = data.BeginTime == markerSecondTimeStamp ? x[markerNrSecond] : double.MaxValue;

				double average = data.GetAverage(firstPos, secondPos);
				if (average != double.MaxValue) {
					sum += average;
					count++;
				}
				if (bAllInSingleRange) break;
			}

			// No contributing segment returns the double.MaxValue "none" value that the caller
			// checks.
			if (count == 0) return double.MaxValue;
			return sum / count;
		}

		/// <summary>
		/// Get the min and max on a panel-length axis.
		/// </summary>
		/// <param name="channel">The channel</param>
		/// <param name="min">The aggregated min.</param>
		/// <param name="max">The aggregated max.</param>
		protected void GetLengthBasedMinMax(ChannelRef channel, out double min, out double max) {
			// The min and max sentinels are the no-data result that SetMinMaxLengthBased checks
			// for.
			min = double.MaxValue;
			max = double.MinValue;
			PlrLengthAxis axis = manager.XAxis as PlrLengthAxis;
			if (axis == null) return;

			LinkedList<CachedXYData> cachedList = axis.GetAllLengthBasedChannelData(channel);
			if (cachedList == null || cachedList.Count == 0)
				return;

			// Same marker ordering as GetLengthBasedAverage, including the scale-position
			// tie-break on equal timestamps.
			int markerNrFirst = 0;
			int markerNrSecond = 1;
			if (timestamps[0] > timestamps[1])
			{
				markerNrFirst = 1; markerNrSecond = 0;
			}
			else if (timestamps[0] == timestamps[1])
			{
				if (manager.gridMarkers[0].ScalePosition > manager.gridMarkers[1].ScalePosition)
				{
					markerNrFirst = 1; markerNrSecond = 0;
				}
			}
			long markerFirstTimestamp = timestamps[markerNrFirst];
			long markerSecondTimeStamp = timestamps[markerNrSecond];


			double minSection, maxSection;
			bool bAllInSingleRange = false;
			foreach (CachedXYData data in cachedList)
			{
				// Flags a segment that holds both markers; the method returns right after merging
				// it.
				if (markerFirstTimestamp >= data.BeginTime && markerSecondTimeStamp <= data.EndTime)
					bAllInSingleRange = true;

				if (data.EndTime < markerFirstTimestamp) continue;
				if (data.BeginTime > markerSecondTimeStamp) continue;

				// Same segment clipping as the average: the marker's x where the segment begins at
				// that marker's timestamp, else the segment's open end.
				double firstPos = data.BeginTime == markerFirstTimestamp ? x[markerNrFirst] : 0;
				double secondPos = data.BeginTime == markerSecondTimeStamp ? x[markerNrSecond] : double.MaxValue;
				// Each section's min and max are merged without a validity check.
				data.GetMinMax(firstPos, secondPos, out minSection, out maxSection);
				if (minSection < min) min = minSection;
				if (maxSection > max) max = maxSection;

				if (bAllInSingleRange) return;
			}
		}

		/// <summary>
		/// Set the currently visible row to the given channel. If it is not visible ignore.
		/// </summary>
		/// <param name="channel">The channel</param>
		public void SelectChannel(ChannelRef channel) {
			// Focus changes here come from the manager, so the flag keeps them from being reported
			// back.
			for (int i = 0; i < rows.Count; i++) {
				if (rows[i].Channel == channel) {
					bIgnoreRowChange = true;
					gridView.FocusedRowHandle = i;
					bIgnoreRowChange = false;
					return;
				}
			}

			// channel is not visible, hide the current selection.
			bIgnoreRowChange = true;
			// int.MinValue as the handle leaves no row focused when the channel has no row.
			gridView.FocusedRowHandle = int.MinValue;
			bIgnoreRowChange = false;
		}

		/// <summary>
		/// Update all the colors in the grid.
		/// </summary>
		public void UpdateColors() {
			// A relayout repaints rows, so gridView_RowStyle reads the channel colors again.
			gridView.LayoutChanged();
		}

		/// <summary>
		/// Get the value of the delta X.
		/// </summary>
		/// <returns>The delta X value.</returns>
		private double GetDeltaX() {
			// NaN when either marker has no position; on an HdLengthAxis the difference is divided
			// by 1000, e.g. 500 and 2500 give 2.
			if (xStr[1] == "-" || xStr[0] == "-") return double.NaN;
			if (manager.XAxis is HdLengthAxis) {
				return (x[1] - x[0]) / 1000;
			}
			return x[1] - x[0];
		}
		#endregion

		#region formatting
		/// <summary>
		/// Format the value of the x-axis into a displayable string.
		/// </summary>
		/// <param name="timestamp">The timestamp value.</param>
		/// <param name="scalePos">The position on the x axis.</param>
		/// <param name="asDelta">Whether we are calculating a delta x</param>
		/// <param name="precision">The precision in number of digits.</param>
		/// <returns>The display string.</returns>
		public string FormatXValue(long timestamp, double scalePos, bool asDelta = false, int precision = -1) {
			// A zero timestamp marks an unset marker and shows "-".
			if (timestamp == 0) {
				return "-";
			}
			// Time scales get both timestamp and scale position; any other scale formats only the
			// scale position.
			ITimeScale timeScale = manager.XAxis.ZoomedScale as ITimeScale;
			if (timeScale != null)
				return timeScale.FormatValue(manager, timestamp, scalePos, 2, asDelta, precision);

			return manager.XAxis.ZoomedScale.FormatValue(scalePos, 2, precision);
		}

		/// <summary>
		/// Format the delta value of both x-markers into a displayable string.
		/// </summary>
		/// <param name="t1">The first timestamp.</param>
		/// <param name="scale1">The first displayed value.</param>
		/// <param name="t2">The second timestamp.</param>
		/// <param name="scale2">The second displayed value.</param>
		/// <param name="precision">The precision in number of digits.</param>
		/// <returns>The display string.</returns>
		public string FormatDeltaXValue(long t1, double scale1, long t2, double scale2, int precision = -1) {
			// In realtime the marker arguments are ignored and the axis range is formatted: ticks
			// on a time scale, total seconds otherwise.
			if (manager.Realtime) {
				ITimeScale timeScale = manager.XAxis.ZoomedScale as ITimeScale;
				if (timeScale != null)
					return timeScale.FormatValue(manager, manager.XAxis.Range.Range.Ticks, double.NaN, 2, true, precision);

				return manager.XAxis.ZoomedScale.FormatValue(manager.XAxis.Range.Range.TotalSeconds, 2, precision);
			}

			// Outside realtime the difference is second minus first, so a second marker left of
			// the first gives a negative delta.
			ITimeScale sc = manager.XAxis.ZoomedScale as ITimeScale;
			if (sc != null) {
				return sc.FormatValue(manager, t2 - t1, scale2 - scale1, 2, true, precision);
			}

			return manager.XAxis.ZoomedScale.FormatValue(scale2 - scale1, 2, precision);
		}

		/// <summary>
		/// Format the x Range into a displayable string.
		/// </summary>
		/// <param name="precision">The precision in number of digits.</param>
		/// <returns>The display string.</returns>
		public string FormatXAxisRange(int precision) {
			// On a time scale the value range is multiplied by 10 and truncated to long before
			// formatting as a delta; other scales format the value range directly.
			ITimeScale timeScale = manager.XAxis.ZoomedScale as ITimeScale;
			if (timeScale != null)
				return timeScale.FormatValue(manager, (long)(manager.XAxis.ValueRange * 10), double.NaN, 2, true, precision);

			return manager.XAxis.ZoomedScale.FormatValue(manager.XAxis.ValueRange, 2, precision);
		}

		/// <summary>
		/// Format the value of the x-axis into a displayable string.
		/// </summary>
		/// <param name="timestamp">The timestamp value.</param>
		/// <param name="bAsDelta">True if as delta, false if absolute value.</param>
		/// <returns>The display string.</returns>
		private string FormatTValue(long timestamp, bool bAsDelta) {
			// A zero timestamp gives an empty cell, unlike the "-" that FormatXValue returns;
			// non-time scales also give an empty string.
			if (timestamp == 0) {
				return string.Empty;
			}
			ITimeScale timeScale = manager.XAxis.ZoomedScale as ITimeScale;
			if (timeScale != null)
				return timeScale.FormatTime(manager, timestamp, bAsDelta);

			return string.Empty;
		}
		#endregion

		#region Invalidate concrete cell
		/// <summary>
		/// Invalidate all cells in a certain column.
		/// </summary>
		/// <param name="colType">The column type to invalidate.</param>
		private void InvalidateColumn(MarkerGridColType colType) {

			// The column is found by its Tag; a hidden column or no matching column means there is
			// nothing to repaint.
			GridColumn invalidateCol = null;
			foreach (GridColumn col in gridView.Columns) {
				if (col.Tag is MarkerGridColType) {
					MarkerGridColType markerGridCol = (MarkerGridColType)col.Tag;
					if (markerGridCol == colType) {
						if (!col.Visible) {
							//nothing visible to get redrawn
							return;
						}
						invalidateCol = col;
						break;
					}
				}
			}

			if (invalidateCol == null)
				return;

			// Walks visible rows from the top until GetNextVisibleRow returns int.MinValue,
			// repainting just this column's cell in each row.
			int rowHandle = gridView.TopRowIndex;
			while (rowHandle != int.MinValue) {
				gridView.InvalidateRowCell(gridView.GetVisibleRowHandle(rowHandle), invalidateCol);
				rowHandle = gridView.GetNextVisibleRow(rowHandle);
			}
		}
		#endregion

		#region gridview events
		/// <summary>
		/// All cell text is produced here from the shared arrays and row strings, not from bound
		/// values; Print also calls it directly.
		/// </summary>
		private void gridView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e) {
			// Guards against a row index past the current list after the rows were replaced.
			if (e.ListSourceRowIndex >= rows.Count) {
				return;
			}

			// Any exception, e.g. from a column whose Tag is not a MarkerGridColType, leaves the
			// grid's default text.
			try {
				switch ((MarkerGridColType)e.Column.Tag) {
					case MarkerGridColType.Visible:
						// The visibility column shows "1" or "0".
						e.DisplayText = (rows[e.ListSourceRowIndex].IsVisible) ? "1" : "0";
						break;
					case MarkerGridColType.Name:
						e.DisplayText = rows[e.ListSourceRowIndex].Name;
						break;
					case MarkerGridColType.X1:
						e.DisplayText = xStr[0];
						break;
					case MarkerGridColType.X2:
						e.DisplayText = xStr[1];
						break;
					case MarkerGridColType.DeltaX:
						e.DisplayText = DeltaXStr;
						break;
					case MarkerGridColType.Y1:
						e.DisplayText = rows[e.ListSourceRowIndex].YStr[0];
						break;
					case MarkerGridColType.Y2:
						e.DisplayText = rows[e.ListSourceRowIndex].YStr[1];
						break;
					case MarkerGridColType.DeltaY:
						e.DisplayText = rows[e.ListSourceRowIndex].DeltaY;
						break;
					case MarkerGridColType.T1:
						e.DisplayText = tStr[0];
						break;
					case MarkerGridColType.T2:
						e.DisplayText = tStr[1];
						break;
					case MarkerGridColType.DeltaT:
						e.DisplayText = DeltaTStr;
						break;
					case MarkerGridColType.DyDx:
						// The row computes dY/dX from the current delta X, which is NaN when a
						// marker is missing.
						e.DisplayText = rows[e.ListSourceRowIndex].GetDyDx(GetDeltaX());
						break;
					case MarkerGridColType.Min:
						e.DisplayText = rows[e.ListSourceRowIndex].YMin;
						break;
					case MarkerGridColType.Max:
						e.DisplayText = rows[e.ListSourceRowIndex].YMax;
						break;
					case MarkerGridColType.Average:
						e.DisplayText = rows[e.ListSourceRowIndex].Average;
						break;
				}
			} catch (Exception) { }
		}

		/// <summary>
		/// Marking the editor modified and closing it posts the checkbox value to the row at once,
		/// without waiting for the focus to leave the cell.
		/// </summary>
		private void repositoryItemCheckEdit1_EditValueChanged(object sender, EventArgs e) {
			CheckEdit checkEdit = sender as CheckEdit;
			if (checkEdit == null) return;

			checkEdit.IsModified = true;
			gridView.CloseEditor();
		}

		/// <summary>
		/// Selected rows get a light grey background and others white; the text color comes from
		/// the channel's color index in the config's signal colors.
		/// </summary>
		private void gridView_RowStyle(object sender, RowStyleEventArgs e) {
			MarkerGridRow row = gridView.GetRow(e.RowHandle) as MarkerGridRow;
			if (row?.Channel == null) return;

			if ((e.State & GridRowCellState.Selected) == GridRowCellState.Selected) {
				e.Appearance.BackColor = Color.FromArgb(225, 225, 225);
			} else {
				e.Appearance.BackColor = Color.White;
			}

			e.Appearance.ForeColor = manager.Config.SignalColors[row.Channel.ColorIndex];
		}

		private void gridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e) {
			// Only user-driven focus changes with a valid row handle are passed on to the manager.
			if (bIgnoreRowChange) return;

			if (e.FocusedRowHandle >= 0 && e.FocusedRowHandle < rows.Count) {
				manager.SetSelectedChannel(rows[e.FocusedRowHandle].Channel, this);
			}
		}

		private void OnMouseUp(object sender, MouseEventArgs e) {
			// A right click asks the manager to show its popup at the click position in screen
			// coordinates.
			if (e.Button == System.Windows.Forms.MouseButtons.Right) {
				manager.OnShowPopup(this, PointToScreen(new Point(e.X, e.Y)));
			}
		}
		#endregion

		#region printing
		/// <summary>
		/// Printing scales from this size, which is the rectangle the control renders into.
		/// </summary>
		public Size PixelSize {
			get {
				//returning the clientsize, because this is the rectangle the control is rendered to
				return this.ClientSize;
			}
		}

		/// <summary>
		/// Draws the grid's current on-screen layout scaled proportionally into printRect; empty
		/// print areas are ignored.
		/// </summary>
		public void Print(Graphics printGfx, Rectangle printRect) {
			if (printRect.Width <= 0 || printRect.Height <= 0) return;

			ProportionalPrintLayout layout = new ProportionalPrintLayout(this.ClientRectangle, printRect);

			// Print colors are adjusted by PrintHelper.EnsureVisibility, and the text color is
			// then adjusted against the resulting background.
			Color backgroundColor = PrintHelper.EnsureVisibility(SystemColors.Control, manager.PrintConfig.BackColor);
			Color textcolor = PrintHelper.EnsureVisibility(Color.Black, backgroundColor);

			SolidBrush backgroundBrush = new SolidBrush(backgroundColor);
			Brush textBrush = new SolidBrush(textcolor);
			Pen pen = new Pen(manager.PrintConfig.GridLinesColor, 1);
			StringFormat leftAlign = new StringFormat();
			leftAlign.Alignment = StringAlignment.Near;
			leftAlign.LineAlignment = StringAlignment.Center;
			StringFormat centerAlign = new StringFormat();
			centerAlign.Alignment = StringAlignment.Center;
			centerAlign.LineAlignment = StringAlignment.Center;

			GridViewInfo viewInfo = gridView.GetViewInfo() as GridViewInfo;

			Rectangle headerRect = viewInfo.ViewRects.ColumnPanel;
			Rectangle headerPrintRect = layout.GetRectangle(headerRect);
			// One height covers header and rows, and is later used for the full-height column
			// borders.
			int rowPrintHeight = layout.GetHeight(headerRect.Height + viewInfo.ViewRects.Rows.Height, true);
			printGfx.FillRectangle(backgroundBrush, headerPrintRect);
			List<Rectangle> columnRects = new List<Rectangle>();
			// Captions are drawn per column; column info 1 is left-aligned and the rest centred,
			// and the rectangles are kept for the cell and border passes.
			for (int i = 0; i < viewInfo.ColumnsInfo.Count; i++) {
				GridColumnInfoArgs colInfo = viewInfo.ColumnsInfo[i];
				Rectangle colPrintRect = layout.GetRectangle(colInfo.Bounds);
				if (!string.IsNullOrEmpty(colInfo.Caption))
					printGfx.DrawString(colInfo.Caption, colInfo.Appearance.Font, textBrush, colPrintRect, i == 1 ? leftAlign : centerAlign);
				columnRects.Add(colPrintRect);
			}
			// The first column's area is filled with the background across header and rows; its
			// cells get no text.
			printGfx.FillRectangle(backgroundBrush, new Rectangle(headerPrintRect.X, headerPrintRect.Y, columnRects[0].Width, rowPrintHeight));
			Font font = gridView.Appearance.Row.Font;
			foreach (GridRowInfo rowInfo in viewInfo.RowsInfo) {
				Rectangle rowPrintRect = layout.GetRectangle(rowInfo.Bounds);
				Rectangle colPrintRect = new Rectangle(0, rowPrintRect.Top, 0, rowPrintRect.Height);
				// Cell text comes from the same display-text handler via synthetic event args, so
				// print and screen match; the brush is the channel's color, or black if none.
				for (int i = 1; i < columnRects.Count; i++) {
					GridColumn col = viewInfo.ColumnsInfo[i].Column;
					if (col == null) continue;
					CustomColumnDisplayTextEventArgs cea = new CustomColumnDisplayTextEventArgs(rowInfo.RowHandle, col, null);
					gridView_CustomColumnDisplayText(gridView, cea);

					colPrintRect.X = columnRects[i].X;
					colPrintRect.Width = columnRects[i].Width;

					Brush rowBrush = Brushes.Black;
					if (cea.ListSourceRowIndex < rows.Count) {
						ChannelRef channel = rows[cea.ListSourceRowIndex].Channel;
						if (channel != null)
							rowBrush = manager.Gdi.brushChannel[channel.ColorIndex];
					}
					printGfx.DrawString(cea.DisplayText, font, rowBrush, colPrintRect, i == 1 ? leftAlign : centerAlign);
				}
				// Each row gets its own border, then every column gets a full-height border, then
				// one outer border.
				printGfx.DrawRectangle(pen, rowPrintRect);
			}
			for (int i = 0; i < columnRects.Count; i++) {
				Rectangle colPrintRect = columnRects[i];
				colPrintRect.Height = rowPrintHeight;
				printGfx.DrawRectangle(pen, colPrintRect);
			}
			Rectangle firstColRect = headerPrintRect;
			firstColRect.Height = rowPrintHeight;
			printGfx.DrawRectangle(pen, firstColRect);

			// The pen and brushes created above are disposed; the Brushes.Black fallback is a
			// shared system brush.
			pen.Dispose();
			backgroundBrush.Dispose();
			textBrush.Dispose();
		}
		#endregion

		#region tooltip
		Point toolTipPoint;

		/// <summary>
		/// Shows the row's Comment as a tooltip only while the pointer is over a cell in the name
		/// column.
		/// </summary>
		private void gridView_MouseMove(object sender, MouseEventArgs e) {

			string toolTipString = null;

			Point toolTipPointTemp = new Point(e.X, e.Y);
			GridHitInfo hitInfo = gridView.CalcHitInfo(toolTipPointTemp);
			if (hitInfo.InRowCell && hitInfo.Column == this.colName) {
				MarkerGridRow row = gridView.GetRow(hitInfo.RowHandle) as MarkerGridRow;
				if (row != null) {
					toolTipString = row.Comment;
				}
			}

			// Update tooltip.
			if ((toolTipPoint == toolTipPointTemp) || (toolTip.GetToolTip(this.grid) != toolTipString)) {
				toolTipPoint = toolTipPointTemp;
				if (string.IsNullOrEmpty(toolTipString)) {
					toolTip.Hide(this.grid);
				} else {
					toolTip.SetToolTip(grid, toolTipString);
				}
			}
		}
		#endregion

		#region Paint header
		/// <summary>
		/// Paint the header for the visibility column.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void gridView_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e) {
			// Only the visibility column header is custom drawn: standard header first, then the
			// icon centred.
			if (e.Column != this.colVisible) return;

			e.Painter.DrawObject(e.Info);

			// icon
			Image icon = Resources.monitor_blue;
			Rectangle bounds = e.Bounds;
			// Math.Max pins an icon larger than the header to its left or top edge instead of a
			// negative offset.
			int x = bounds.Left + Math.Max(0, bounds.Width - icon.Width) / 2;
			int y = bounds.Top + Math.Max(0, bounds.Height - icon.Height) / 2;
			e.Graphics.DrawImageUnscaled(icon, x, y);

			// Handled stops the grid from drawing the header again over the icon.
			e.Handled = true;
		}
		#endregion

		/// <summary>
		/// A separator is added only when the menu already has items; the active serializer then
		/// adds its commands.
		/// </summary>
		public void AddCommandsToContextMenu(ContextMenuStrip contextMenu) {
			if (contextMenu.Items.Count > 0) contextMenu.Items.Add(new ToolStripSeparator());
			this.gridSerializer.AddCommandsToContextMenu(contextMenu);
		}

		/// <summary>
		/// Hidden columns are skipped during updates, so a column that becomes visible needs all
		/// data recomputed; hiding a column needs nothing.
		/// </summary>
		private void OnColumnVisibilityChanged(object sender, EventArgs e) {
			GridColumn column = sender as GridColumn;

			if (column != null && column.Visible) {
				UpdateAllData(false);
			}
		}

		/// <summary>
		/// components owns the tooltip, so disposing it releases the tooltip too.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private IContainer components;

		#region controls
		protected RepositoryItemTextEdit repositoryItemTextEdit1;
		private GridColumn colVisible;
		private GridColumn colName;
		private GridColumn colX1;
		private GridColumn colX2;
		private GridColumn colX2X1;
		private GridColumn colY1;
		private GridColumn colY2;
		private GridColumn colY2Y1;
		private GridView gridView;
		private DevExpress.XtraGrid.GridControl grid;
		private ToolTip toolTip;
		private RepositoryItemCheckEdit repositoryItemCheckEdit1;
		private GridColumn colT1;
		private GridColumn colT2;
		private GridColumn colT2T1;
		private GridColumn colDYDX;
		private GridColumn colMin;
		private GridColumn colMax;
		private GridColumn colAverage;
		#endregion
		#region controls init
		/// <summary>
		/// Designer setup: the columns are added in the order Visible, Name, X1, X2, ΔX, T1, T2,
		/// ΔT, Y1, Y2, ΔY, dY/dX, Min, Max, Average; only the visibility column is editable, and
		/// the grid event handlers are wired here.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarkerGrid));
			this.grid = new DevExpress.XtraGrid.GridControl();
			this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colVisible = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.colX1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colX2 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colX2X1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colT1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colT2 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colT2T1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colY1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colY2 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colY2Y1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colDYDX = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colMin = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colMax = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colAverage = new DevExpress.XtraGrid.Columns.GridColumn();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			this.SuspendLayout();

			// grid
			resources.ApplyResources(this.grid, "grid");
			this.grid.MainView = this.gridView;
			this.grid.Name = "grid";
			this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemCheckEdit1});
			this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});

			// gridView
			this.gridView.Appearance.FocusedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.FocusedRow.BackColor")));
			this.gridView.Appearance.FocusedRow.Options.UseBackColor = true;
			this.gridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colVisible,
            this.colName,
            this.colX1,
            this.colX2,
            this.colX2X1,
            this.colT1,
            this.colT2,
            this.colT2T1,
            this.colY1,
            this.colY2,
            this.colY2Y1,
            this.colDYDX,
            this.colMin,
            this.colMax,
            this.colAverage});
			this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
			this.gridView.GridControl = this.grid;
			resources.ApplyResources(this.gridView, "gridView");
			this.gridView.Name = "gridView";
			this.gridView.OptionsBehavior.AutoPopulateColumns = false;
			this.gridView.OptionsBehavior.AutoUpdateTotalSummary = false;
			this.gridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
			this.gridView.OptionsCustomization.AllowFilter = false;
			this.gridView.OptionsCustomization.AllowSort = false;
			this.gridView.OptionsMenu.EnableColumnMenu = false;
			this.gridView.OptionsMenu.EnableFooterMenu = false;
			this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
			this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
			this.gridView.OptionsSelection.EnableAppearanceHideSelection = false;
			this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			this.gridView.OptionsView.ShowGroupPanel = false;
			this.gridView.CustomDrawColumnHeader += new DevExpress.XtraGrid.Views.Grid.ColumnHeaderCustomDrawEventHandler(this.gridView_CustomDrawColumnHeader);
			this.gridView.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.gridView_RowStyle);
			this.gridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView_FocusedRowChanged);
			this.gridView.CustomColumnDisplayText += new DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventHandler(this.gridView_CustomColumnDisplayText);
			this.gridView.MouseMove += new MouseEventHandler(this.gridView_MouseMove);

			// colVisible
			this.colVisible.ColumnEdit = this.repositoryItemCheckEdit1;
			this.colVisible.FieldName = "IsVisible";
			this.colVisible.Name = "colVisible";
			this.colVisible.OptionsColumn.AllowMove = false;
			this.colVisible.OptionsColumn.FixedWidth = true;
			resources.ApplyResources(this.colVisible, "colVisible");

			// repositoryItemCheckEdit1
			resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
			this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
			this.repositoryItemCheckEdit1.EditValueChanged += new EventHandler(this.repositoryItemCheckEdit1_EditValueChanged);

			// colName
			resources.ApplyResources(this.colName, "colName");
			this.colName.ColumnEdit = this.repositoryItemTextEdit1;
			this.colName.FieldName = "colName";
			this.colName.Name = "colName";
			this.colName.OptionsColumn.AllowEdit = false;
			this.colName.OptionsColumn.ReadOnly = true;
			this.colName.UnboundType = DevExpress.Data.UnboundColumnType.String;

			// repositoryItemTextEdit1
			resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			this.repositoryItemTextEdit1.ReadOnly = true;

			// colX1
			this.colX1.AppearanceCell.Options.UseTextOptions = true;
			this.colX1.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colX1.AppearanceHeader.Options.UseTextOptions = true;
			this.colX1.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colX1, "colX1");
			this.colX1.FieldName = "colX1";
			this.colX1.Name = "colX1";
			this.colX1.OptionsColumn.AllowEdit = false;
			this.colX1.OptionsColumn.ReadOnly = true;


			// colX2
			this.colX2.AppearanceCell.Options.UseTextOptions = true;
			this.colX2.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colX2.AppearanceHeader.Options.UseTextOptions = true;
			this.colX2.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colX2, "colX2");
			this.colX2.FieldName = "colX2";
			this.colX2.Name = "colX2";
			this.colX2.OptionsColumn.AllowEdit = false;
			this.colX2.OptionsColumn.ReadOnly = true;

			// colX2X1
			this.colX2X1.AppearanceCell.Options.UseTextOptions = true;
			this.colX2X1.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colX2X1.AppearanceHeader.Options.UseTextOptions = true;
			this.colX2X1.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colX2X1, "colX2X1");
			this.colX2X1.FieldName = "colX2X1";
			this.colX2X1.Name = "colX2X1";
			this.colX2X1.OptionsColumn.AllowEdit = false;
			this.colX2X1.OptionsColumn.ReadOnly = true;

			// colT1
			this.colT1.AppearanceCell.Options.UseTextOptions = true;
			this.colT1.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colT1.AppearanceHeader.Options.UseTextOptions = true;
			this.colT1.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colT1, "colT1");
			this.colT1.FieldName = "colT1";
			this.colT1.Name = "colT1";
			this.colT1.OptionsColumn.AllowEdit = false;
			this.colT1.OptionsColumn.ReadOnly = true;

			// colT2
			this.colT2.AppearanceCell.Options.UseTextOptions = true;
			this.colT2.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colT2.AppearanceHeader.Options.UseTextOptions = true;
			this.colT2.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colT2, "colT2");
			this.colT2.FieldName = "colT2";
			this.colT2.Name = "colT2";
			this.colT2.OptionsColumn.AllowEdit = false;
			this.colT2.OptionsColumn.ReadOnly = true;

			// colT2T1
			this.colT2T1.AppearanceCell.Options.UseTextOptions = true;
			this.colT2T1.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colT2T1.AppearanceHeader.Options.UseTextOptions = true;
			this.colT2T1.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colT2T1, "colT2T1");
			this.colT2T1.FieldName = "colT2T1";
			this.colT2T1.Name = "colT2T1";
			this.colT2T1.OptionsColumn.AllowEdit = false;
			this.colT2T1.OptionsColumn.ReadOnly = true;

			// colY1
			this.colY1.AppearanceCell.Options.UseTextOptions = true;
			this.colY1.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colY1.AppearanceHeader.Options.UseTextOptions = true;
			this.colY1.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colY1, "colY1");
			this.colY1.FieldName = "colY1";
			this.colY1.Name = "colY1";
			this.colY1.OptionsColumn.AllowEdit = false;
			this.colY1.OptionsColumn.ReadOnly = true;

			// colY2
			this.colY2.AppearanceCell.Options.UseTextOptions = true;
			this.colY2.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colY2.AppearanceHeader.Options.UseTextOptions = true;
			this.colY2.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colY2, "colY2");
			this.colY2.FieldName = "colY2";
			this.colY2.Name = "colY2";
			this.colY2.OptionsColumn.AllowEdit = false;
			this.colY2.OptionsColumn.ReadOnly = true;

			// colY2Y1
			this.colY2Y1.AppearanceCell.Options.UseTextOptions = true;
			this.colY2Y1.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colY2Y1.AppearanceHeader.Options.UseTextOptions = true;
			this.colY2Y1.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colY2Y1, "colY2Y1");
			this.colY2Y1.FieldName = "colY2Y1";
			this.colY2Y1.Name = "colY2Y1";
			this.colY2Y1.OptionsColumn.AllowEdit = false;
			this.colY2Y1.OptionsColumn.ReadOnly = true;

			// colDYDX
			this.colDYDX.AppearanceCell.Options.UseTextOptions = true;
			this.colDYDX.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colDYDX.AppearanceHeader.Options.UseTextOptions = true;
			this.colDYDX.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colDYDX, "colDYDX");
			this.colDYDX.FieldName = "colDYDX";
			this.colDYDX.Name = "colDYDX";
			this.colDYDX.OptionsColumn.AllowEdit = false;
			this.colDYDX.OptionsColumn.ReadOnly = true;

			//colMin
			this.colMin.AppearanceCell.Options.UseTextOptions = true;
			this.colMin.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colMin.AppearanceHeader.Options.UseTextOptions = true;
			this.colMin.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colMin, "colMin");
			this.colMin.FieldName = "colMin";
			this.colMin.Name = "colMin";
			this.colMin.OptionsColumn.AllowEdit = false;
			this.colMin.OptionsColumn.ReadOnly = true;

			//colMax
			this.colMax.AppearanceCell.Options.UseTextOptions = true;
			this.colMax.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colMax.AppearanceHeader.Options.UseTextOptions = true;
			this.colMax.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colMax, "colMax");
			this.colMax.FieldName = "colMax";
			this.colMax.Name = "colMax";
			this.colMax.OptionsColumn.AllowEdit = false;
			this.colMax.OptionsColumn.ReadOnly = true;

			//colAverage
			this.colAverage.AppearanceCell.Options.UseTextOptions = true;
			this.colAverage.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colAverage.AppearanceHeader.Options.UseTextOptions = true;
			this.colAverage.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colAverage, "colAverage");
			this.colAverage.FieldName = "colAverage";
			this.colAverage.Name = "colAverage";
			this.colAverage.OptionsColumn.AllowEdit = false;
			this.colAverage.OptionsColumn.ReadOnly = true;

			// toolTip
			this.toolTip.AutoPopDelay = 0;
			this.toolTip.InitialDelay = 0;
			this.toolTip.ReshowDelay = 100;
			this.toolTip.UseAnimation = false;
			this.toolTip.UseFading = false;

			// MarkerGrid
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grid);
			this.Name = "MarkerGrid";
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
