/*
 * Shows the largest peaks of a spectrum produced by another view that it observes. It subscribes
 * to that view's new-result and marker-changed events, finds the local maxima in the bin values,
 * keeps and sorts the biggest ones, and turns each into a row with a bar, a label and a value
 * text. A speed channel and one diameter value per marker are held through a DelayProvider and
 * refreshed on every AdvanceTime call; they feed the value texts. ApplySettings is the single
 * place that rebuilds pens, brushes, rows, channel references and layout, so it must run before
 * painting or printing. During printing, PrintTo swaps in print colors and printer-measured
 * widths, and PostPrint restores the screen ones.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Collections.Generic;
using System.Windows.Forms;

using qualelia.View.Utility;
using qualelia.Client.View;
using qualelia.Client.Data;
using qualelia.View.FFT;

namespace qualelia.Views.Zaldalin
{
    /// <summary>
    /// This class is the peak view showing the highest peaks of an observed FFT view.
    /// </summary>
    internal class PeakView : CustomPrintControl, IMultiSourceView, IView, IViewWithProperties2, IViewObserver, IPrintable
    {
        /// <summary>
        /// Margin in pixels on every side of the row area; MinimumSize counts it twice, once for
        /// the top and once for the bottom.
        /// </summary>
        public static int side = 2;
        /// <summary>
        /// Vertical gap in pixels after each row; it is also added to the title height.
        /// </summary>
        public static int space = 6;
        public static StringFormat textFormat = new StringFormat();

        /// <summary>
        /// Configures the shared title format once for all instances: centered on both axes, with
        /// no wrapping or trimming.
        /// </summary>
        static PeakView()
        {
            textFormat.Trimming = StringTrimming.None;
            textFormat.Alignment = StringAlignment.Center;
            textFormat.LineAlignment = StringAlignment.Center;
            textFormat.FormatFlags = StringFormatFlags.NoWrap;
        }

        /// <summary>
        /// View objects.
        /// </summary>
        private IViewHost host = null;
        /// <summary>
        /// Starts as the view type and can later be renamed by the host through ViewName.
        /// </summary>
        private string name = PluginViewType; // The name of the view.
        /// <summary>
        /// The `as` cast gives null when the host does not implement IViewHost3.
        /// </summary>
        private DelayProvider provider = null;
        /// <summary>
        /// Reported to the host through UpdateTime; ShowProperties raises it to 250 ms while the
        /// modal dialog is open.
        /// </summary>
        private TimeSpan updateTime = TimeSpan.FromMilliseconds(50);

        // run-time data
        private List<PeakRow> rows = new List<PeakRow>();
        /// <summary>
        /// Stays NaN until AdvanceTime reads a valid sample, and RemoveChannels resets it to NaN.
        /// </summary>
        private double speed = double.NaN;
        private IChannelInfo2 iSpeed = null;
        /// <summary>
        /// Keyed by the marker/label Id, so CalcRowLabels can find the diameter for whichever
        /// marker lies nearest a peak.
        /// </summary>
        private Dictionary<Guid, DynValue> diameters = new Dictionary<Guid, DynValue>();

        /// <summary>
        /// Holds at most one entry, because UpdateObservedViews removes the current entry before
        /// adding a new one.
        /// </summary>
        private List<ContainedView> observedViews = new List<ContainedView>(1);

        private PeakSettings settings = null;
        private PrintSettings printSettings = null;
        /// <summary>
        /// Working copy that the property dialogs edit; it is cloned again before it becomes the
        /// live settings.
        /// </summary>
        private PeakSettings propSettings;

        private ContextMenuStrip menu;

        /// <summary>
        /// pFore, bBack and bText are recreated from the settings colors in ApplySettings and from
        /// the print colors in PrintTo; the dark and light objects are fixed.
        /// </summary>
        public Pen pFore;
        public Pen pDark;
        public Pen pLight;
        public Brush bBack;
        public Brush bText;
        public Brush bDark;
        public Brush bLight;

        /// <summary>
        /// The view type.
        /// </summary>
        public const string PluginViewType = "PeakView";

        private bool bLocked = false; // Is true for a locked view.
        private bool bHidden = false; // Is true for a hidden view.
        private bool bRealtime = false; // Is true for a realtime view.

        /// <summary>
        /// This class performs the view's main functionality.
        /// <param name="host">The host object that is using this view.
        /// Used for communication with the host.
        /// </param>
        /// </summary>
        public PeakView (IViewHost host)
        {
            // Double buffering with user painting avoids flicker, and ResizeRedraw repaints the
            // whole control on every size change.
            SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            this.host = host;
            provider = new DelayProvider(host as IViewHost3);
            // The dark and light pens and brushes are translucent so bars stay visible on any
            // background; BarBrush picks one of the two brushes.
            pDark = new Pen(Color.FromArgb(100, Color.Black));
            bDark = new SolidBrush(Color.FromArgb(50, Color.Black));
            pLight = new Pen(Color.FromArgb(150, Color.White));
            bLight = new SolidBrush(Color.FromArgb(75, Color.White));
            speed = double.NaN;
            printSettings = new PrintSettings();
            // With checkObserver false, the guid of the still-null previous settings is never
            // read, and the null previous settings also skip disposing pens that do not exist yet.
            ApplySettings(new PeakSettings(), false);
        }

        /// <summary>
        /// Disposes resources used.
        /// <param name="disposing">true if disposing.</param>
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing); // dispose all child controls

            // Detaches this control's handlers from the observed FFT view so that view stops
            // calling into a disposed control.
            if (observedViews.Count > 0) RemoveObservedView(observedViews[0]);

            // Wrapping the removals in Begin/End lets the provider handle all the dropped
            // references as one batch.
            provider.BeginRemoveReferences();
            RemoveChannels();
            provider.EndRemoveReferences();
            pLight.Dispose();
            bLight.Dispose();
            pDark.Dispose();
            bDark.Dispose();
            pFore.Dispose();
            bBack.Dispose();
            bText.Dispose();

            if (menu != null)
            {
                menu.Dispose();
                menu = null;
            }
        }


        /// <summary>
        /// Remove all channels from the data provider.
        /// </summary>
        private void RemoveChannels()
        {
            if (iSpeed != null)
            {
                provider.RemoveReferences(new string[] { iSpeed.Id });
                speed = double.NaN;
                iSpeed = null;
            }

            // Each DynValue releases its own provider references before the dictionary is emptied.
            foreach (KeyValuePair<Guid, DynValue> kvp in diameters)
            {
                kvp.Value.Remove(provider);
            }
            diameters.Clear();
        }

        /// <summary>
        /// Remove and add new channels to the data provider.
        /// </summary>
        private void UpdateChannels()
        {
            // Removing the old references and adding the new ones share one Begin/End bracket, so
            // the provider sees a single change.
            provider.BeginRemoveReferences();
            RemoveChannels();

            IChannelInfo2[] infos;
            // Exactly one id is requested, so infos[0] is the speed channel's info.
            provider.AddReferencesEx(new string[] { settings.speedId }, out infos);
            iSpeed = infos[0];

            // Creates one DynValue per configured label, built from that label's Diameter
            // settings.
            foreach (LabelEntry label in settings.labelEntries)
            {
                DynValue diameter = new DynValue();
                diameter.ApplyConfiguration(label.Diameter, provider, null);
                diameters.Add(label.Id, diameter);
            }

            provider.EndRemoveReferences();
        }


        public Control MainControl { get { return this; } }

        public string ViewType { get { return PluginViewType; } }                 // Returns the Type of the view,
                                                                                  // i.e. no name of an instance of a view.

        public string ViewName { get { return name; } set { name = value; } }     // Read- / write- name of the view.

        public bool Locked { get { return bLocked; } set { bLocked = value; } }	// Returns true if the view is locked.

        public bool Hidden { get { return bHidden; } set { bHidden = value; } }	// Returns true if the view is hidden.

        /// <summary>
        /// Returns true if data source of this view is realtime.
        /// </summary>
        public bool Realtime { get { return bRealtime; } set { bRealtime = value; } }


        public TimeSpan UpdateTime { get { return updateTime; } }

        /// <summary>
        /// Intentionally empty; all time handling is in the AdvanceInfo[] overload.
        /// </summary>
        public void AdvanceTime(long timeRef, bool bTimeResync) { }

        /// <summary>
        /// Reads the speed sample at its provider's advance time, indexing advanceInfos by
        /// ProviderId. When the channel is not valid, speed keeps its last value. Each diameter
        /// then updates itself from the same array.
        /// </summary>
        public void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            if (iSpeed != null)
            {
                if (iSpeed.Valid) speed = iSpeed.Data.GetFloat(advanceInfos[iSpeed.ProviderId].AdvanceTime);
            }
            foreach (KeyValuePair<Guid, DynValue> diameter in diameters)
            {
                diameter.Value.UpdateValue(advanceInfos);
            }
        }

        /// <summary>
        /// Dragging is not supported: the handlers do nothing, and the event accessors discard any
        /// subscriber.
        /// </summary>
        public void HandleBeginDrag() { }
        public void HandleEndDrag() { }

        public event EventHandler BeginDrag { add { } remove { } }
        public event EventHandler EndDrag { add { } remove { } }


        /// <summary>
        /// Called when the host's channels change; it rebuilds all references from the current
        /// settings.
        /// </summary>
        public void OnChannelsUpdated()
        {
            UpdateChannels();
        }

        /// <summary>
        /// Saves the view to XmlTextWriter when a project is saved.
        /// </summary>
        /// <param name="xmlOut">The XmlTextWriter containing the project's data.</param>
        public void SaveToXml(System.Xml.XmlTextWriter xmlOut)
        {
            // Writes one element named after the view type that wraps the view settings and then
            // the print settings; LoadFromXml looks for that same child element.
            xmlOut.WriteStartElement(PluginViewType);
            settings.SaveToXml(xmlOut);
            printSettings.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
        }


        public void LoadFromXml(System.Xml.XmlNode xmlIn)
        {
            // Moves to the child element; when it is missing, nothing is loaded and the current
            // settings stay.
            xmlIn = xmlIn[PluginViewType];
            if (xmlIn != null)
            {
                // Passes checkObserver false, so loading does not reconnect to an observed view by
                // itself.
                ApplySettings(PeakSettings.LoadFromXml(xmlIn), false);
                printSettings = PrintSettings.LoadFromXml(xmlIn);
            }
        }

        /// <summary>
        /// Ignored, because the channels come only from the settings.
        /// </summary>
        public void AddChannel(string id) { }

        /// <summary>
        /// The diameter channels are reported only while a speed channel reference exists.
        /// </summary>
        public void GetChannels(List<string> channels)
        {
            if (iSpeed != null)
            {
                channels.Add(iSpeed.Id);
                foreach (KeyValuePair<Guid, DynValue> diameter in diameters)
                {
                    channels.Add(diameter.Value.ChannelId);
                }
            }
        }

        private IView ObservedView
        {
            get
            {
                if (observedViews.Count > 0) return observedViews[0].View;
                return null;
            }
        }

        private IObservedFFT ObservedFFT
        {
            get
            {
                if (observedViews.Count > 0) return observedViews[0].View as IObservedFFT;

                return null;
            }
        }

        /// <summary>
        /// Every measurement and drawing call in this class uses the settings font through this
        /// property.
        /// </summary>
        public Font Font { get { return settings.font; } }

        /// <summary>
        /// Replaces the live settings, reconnects the observed view if its guid changed, rebuilds
        /// the channels, pens, brushes and rows, resets the baseline column widths, and relayouts
        /// and repaints.
        /// </summary>
        public void ApplySettings(PeakSettings settings, bool checkObserver)
        {
            PeakSettings org = this.settings;
            this.settings = settings;

            if (checkObserver && org.guid != settings.guid)
            {
                UpdateObservedViews();
            }

            // Disposes the previous pen and brushes only when earlier settings existed, which is
            // not the case during the constructor's call.
            if (org != null)
            {
                pFore.Dispose();
                bBack.Dispose();
                bText.Dispose();
            }

            UpdateChannels();

            pFore = new Pen(settings.colorFore);
            bBack = new SolidBrush(settings.colorBack);
            bText = new SolidBrush(settings.colorText);

            // update rows
            rows.Clear();
            // Creates settings.count empty rows; CalcRows fills them as results arrive.
            for (int i = 0; i < settings.count; i++)
            {
                rows.Add(new PeakRow(this));
            }

            // Baseline widths measured from sample strings; CalcRowLabels only ever widens them.
            maxLabelWidth = MeasureText(null, "LBL", settings.font).Width;
            maxValueWidth = MeasureText(null, "10,00", settings.font).Width;

            // Example: side 2, count 5, title shown, font height 13 and space 6 give 4 + 6 × 19 =
            // 118 pixels.
            MinimumSize = new Size(100, 2 * side + (settings.count + (settings.showTitle ? 1 : 0)) * (Font.Height + space));
            DoLayout();

            Invalidate();
        }

        public Brush BarBrush
        {
            get
            {
                // On a background brighter than 0.4, bars use the dark translucent brush;
                // otherwise they use the light one.
                return settings.colorBack.GetBrightness() > 0.4f ? bDark : bLight;
            }
        }

        /// <summary>
        /// Empty when the title is hidden. Otherwise it is the custom title, or else the observed
        /// view's name followed by the spectrum id, or empty when no view is observed.
        /// </summary>
        public string Title
        {
            get
            {
                if (settings.showTitle)
                {
                    if (string.IsNullOrEmpty(settings.customTitle))
                    {
                        if (ObservedView != null) return ObservedView.ViewName + ": " + settings.spectrumId;
                    }
                    else return settings.customTitle;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the first index that holds the smallest value, or 0 for an empty or one-element
        /// list.
        /// </summary>
        private int GetMinimalIndex(List<double> values)
        {
            int iMin = 0;
            for (int i = 1; i < values.Count; i++) if (values[i] < values[iMin]) iMin = i;
            return iMin;
        }

        /// <summary>
        /// Keeps at most settings.count peaks, with iMin always pointing at the smallest kept one.
        /// Example: with count 3, [5, 8, 2] and iMin 2, y = 6 replaces index 2 to give [5, 8, 6]
        /// and returns iMin 0. A y equal to the smallest is rejected.
        /// </summary>
        private int AddPeak(List<double> peaks_x, List<double> peaks_y, double x, double y, int iMin)
        {
            if (peaks_y.Count < settings.count)
            {
                peaks_x.Add(x);
                peaks_y.Add(y);
                return GetMinimalIndex(peaks_y);
            }
            else
            {
                if (y <= peaks_y[iMin]) return iMin;

                peaks_x[iMin] = x;
                peaks_y[iMin] = y;
                return GetMinimalIndex(peaks_y);
            }
        }

        /// <summary>
        /// Scans the bins for local maxima and records each peak at the position of the previous
        /// bin. x starts at minus delta, so it trails the current bin by one step. Example: bins
        /// [1, 3, 2] with delta 10 record (10, 3). An equal value after a rise also records the
        /// previous bin and leaves bRising set, so [1, 3, 3, 2] records both (10, 3) and (20, 3).
        /// </summary>
        private void CalcPeaks(ObserverData data, List<double> peaks_x, List<double> peaks_y)
        {
            int iMin = 0;
            bool bRising = false;
            double x = -data.delta;
            // Negative infinity makes the first bin count as a rise.
            double y_prev = Double.NegativeInfinity;
            foreach (double y in data.binValues)
            {
                if (y > y_prev) bRising = true;
                else if (y == y_prev)
                {
                    if (bRising) iMin = AddPeak(peaks_x, peaks_y, x, y_prev, iMin);
                }
                else
                {
                    if (bRising) iMin = AddPeak(peaks_x, peaks_y, x, y_prev, iMin);
                    bRising = false;
                }
                y_prev = y;
                // After the loop, x holds the last bin's position, so a rise that runs to the end
                // of the data records the final bin as a peak.
                x += data.delta;
            }
            // add last found
            if (bRising) AddPeak(peaks_x, peaks_y, x, y_prev, iMin);
        }

        /// <summary>
        /// Sorts both lists in descending order of y by taking the smallest remaining y for each
        /// slot from the end backwards. Used entries are set to positive infinity so they are not
        /// picked again. Example: [5, 8, 6] becomes [8, 6, 5], and the x values move with their y
        /// values.
        /// </summary>
        private void SortPeaks(List<double> peaks_x, List<double> peaks_y)
        {
            List<double> temp_x = new List<double>(peaks_x);
            List<double> temp_y = new List<double>(peaks_y);

            for (int k = peaks_y.Count - 1; k >= 0; k--)
            {
                int i = GetMinimalIndex(temp_y);
                peaks_x[k] = temp_x[i];
                peaks_y[k] = temp_y[i];
                temp_y[i] = Double.PositiveInfinity;
            }
        }

        /// <summary>
        /// Relies on the descending sort: peaks_y[0] is the largest and the last entry is the
        /// smallest. Widens the data range to include them, then pads it by 5% and writes the
        /// result back into data. Example: yMin 0 and yMax 100 become yMax 105 and yMin −5.25,
        /// because the second padding uses the already-widened range.
        /// </summary>
        private void CalcRowBars(ObserverData data, List<double> peaks_y)
        {
            if (peaks_y.Count > 0)
            {
                if (peaks_y[0] > data.yMax) data.yMax = peaks_y[0];
                if (peaks_y[peaks_y.Count - 1] < data.yMin) data.yMin = peaks_y[peaks_y.Count - 1];

                data.yMax += (data.yMax - data.yMin) * 0.05;
                data.yMin -= (data.yMax - data.yMin) * 0.05;
            }

            double yMax = Double.NaN;
            // Peaks beyond the number of rows are not shown.
            int count = Math.Min(peaks_y.Count, rows.Count);
            Color[] colors = new Color[count];
            double[] values = new double[count];

            List<Double> zMin = data.zonesMin;
            List<Double> zMax = data.zonesMax;
            List<Color> zColor = data.zonesColor;

            for (int k = 0; k < count; k++)
            {
                colors[k] = data.color;
                if (zMin.Count > 0 && zMax.Count > 0 && zColor.Count > 0)
                {
                    if ((peaks_y[k] >= zMin[0]) || (peaks_y[k] <= zMax[zMax.Count - 1]))
                    {
                        // The zone lists are parallel and are walked only up to the shortest one;
                        // when several open intervals contain the peak, the last one sets the
                        // color.
                        for (int z = 0; (z < zMin.Count) && (z < zMax.Count) && (z < zColor.Count); z++)
                        {
                            if ((zMin[z] < peaks_y[k]) && (peaks_y[k] < zMax[z]))
                            {
                                colors[k] = zColor[z];
                            }
                        }
                    }
                }

                // Fraction of the padded range. Example: y 100 in the range −5.25 to 105 gives
                // 105.25 / 110.25 ≈ 0.955.
                values[k] = Math.Abs((peaks_y[k] - data.yMin) / (data.yMax - data.yMin));
                yMax = k == 0 ? values[k] : Math.Max(yMax, values[k]);
            }
            // If any fraction reaches 1, all of them are divided by the largest, so the longest
            // bar is exactly full.
            if (yMax >= 1.0)
            {
                for (int k = 0; k < count; k++) values[k] = values[k] / yMax;
            }
            for (int k = 0; k < count; k++)
            {
                rows[k].SetBar(values[k], colors[k]);
            }
        }

        /// <summary>
        /// In AC mode the text is speed / (π × bin), and it is left blank without a valid speed
        /// channel; in other modes it is 1 / (π × bin). Example: speed 3.1416 and bin 0.5 give
        /// "2.00" with two decimals. A bin of zero gives infinity in double arithmetic rather than
        /// an exception.
        /// </summary>
        private string CalcRowValue(double bin)
        {
            string sValue;
            if (ObservedFFT.InputMode == InputMode.AC)
            {
                sValue = (iSpeed == null || !iSpeed.Valid) ? "" : (speed / (Math.PI * bin)).ToString("f" + settings.decimals.ToString());
            }
            else
            {
                sValue = (1.0 / (Math.PI * bin)).ToString("f" + settings.decimals.ToString());
            }
            return sValue;
        }

        /// <summary>
        /// Matches each shown peak with the nearest marker. Within half of delta × deltaTolerance,
        /// the row shows that marker's label text and current diameter value; otherwise the label
        /// is blank and the value comes from CalcRowValue. Example: delta 0.5 and tolerance 2 give
        /// a threshold of 0.5, so a marker at 10.2 labels a peak at 10.0.
        /// </summary>
        private void CalcRowLabels(ObserverData data, List<double> peaks_x)
        {
            Guid id = Guid.Empty;
            double diff, diffMin;
            bool bChanged = false;
            string txt;
            int width;
            for (int k = 0; k < peaks_x.Count && k < rows.Count; k++)
            {
                diffMin = Double.PositiveInfinity;
                for (int p = 0; p < data.markerIds.Count && p < data.markerValues.Count; p++)
                {
                    // Max minus min is the absolute distance between the marker and the peak.
                    diff = Math.Max(data.markerValues[p], peaks_x[k]) - Math.Min(data.markerValues[p], peaks_x[k]);
                    if (diff < diffMin)
                    {
                        diffMin = diff;
                        id = data.markerIds[p];
                    }
                }

                if (diffMin < data.delta * settings.deltaTolerance / 2.0)
                {
                    // get label from settings
                    LabelEntry label = settings.labelEntries.Find(le => le.Id == id);
                    // A marker without a matching label entry gets an empty label.
                    txt = (label == null) ? string.Empty : label.Text;
                    width = MeasureText(null, txt, this.Font).Width;
                    if (maxLabelWidth < width)
                    {
                        bChanged = true;
                        maxLabelWidth = width;
                    }
                    rows[k].LabelText = txt;

                    // get label value
                    DynValue diameter;
                    // Markers without a DynValue get an empty value text.
                    if (diameters.TryGetValue(id, out diameter))
                    {
                        txt = diameter.CurrentValue.ToString("f" + settings.decimals.ToString());
                    }
                    else
                    {
                        txt = string.Empty;
                    }
                    width = MeasureText(null, txt, this.Font).Width;
                    if (maxValueWidth < width)
                    {
                        bChanged = true;
                        maxValueWidth = width;
                    }

                    rows[k].ValueText = txt;
                }
                else
                {
                    rows[k].LabelText = string.Empty;
                    rows[k].ValueText = CalcRowValue(peaks_x[k]);
                }
            }
            // Relayouts only when a column grew; widths never shrink here, only in ApplySettings
            // and UpdateMaxWidth.
            if (bChanged) DoLayout();
        }

        /// <summary>
        /// Bars come first because CalcRowBars adjusts data's range. Rows past the number of found
        /// peaks are then cleared so stale results do not stay on screen.
        /// </summary>
        private void CalcRows(ObserverData data, List<double> peaks_x, List<double> peaks_y)
        {
            CalcRowBars(data, peaks_y);
            CalcRowLabels(data, peaks_x);

            // clear peaks further, if set higher then final count
            for (int i = Math.Min(peaks_y.Count, rows.Count); i < rows.Count; i++) rows[i].Clear();

            Invalidate();
        }

        private void OnNewResult(ObserverData data)
        {
            // Results for other spectra of the same view are ignored.
            if (data.spectrumId == settings.spectrumId)
            {
                List<double> peaks_x = new List<double>(settings.count);
                List<double> peaks_y = new List<double>(settings.count);

                CalcPeaks(data, peaks_x, peaks_y);
                SortPeaks(peaks_x, peaks_y);

                CalcRows(data, peaks_x, peaks_y);
            }
        }

        public List<ContainedView> ObservedViews { get { return observedViews; } }

        /// <summary>
        /// Drops any current observation, then finds the view with settings.guid through the host's
        /// IViewContainer service. It subscribes only if that view is an IObservedFFT, and syncs
        /// the labels immediately. An empty guid leaves nothing observed.
        /// </summary>
        public void UpdateObservedViews()
        {
            if (observedViews.Count > 0) RemoveObservedView(observedViews[0]);
            if (settings.guid != Guid.Empty)
            {
                IViewHost3 host3 = host as IViewHost3;
                if (host3 != null)
                {
                    IViewContainer container = host3.GetService(typeof(IViewContainer)) as IViewContainer;
                    if (container != null)
                    {
                        ContainedView cView = container.GetContainedView(settings.guid);
                        IObservedFFT fftView = cView.View as IObservedFFT;
                        if (fftView != null)
                        {
                            fftView.MarkersChanged += OnLabelsChanged;
                            fftView.NewResult += OnNewResult;
                            observedViews.Add(cView);
                            OnLabelsChanged(fftView, EventArgs.Empty);
                        }
                    }
                }
            }
        }

        public void RemoveObservedView(ContainedView cView)
        {
            if (observedViews.Contains(cView))
            {
                // The handlers must be detached before Remove, because ObservedFFT reads
                // observedViews[0].
                ObservedFFT.MarkersChanged -= OnLabelsChanged;
                ObservedFFT.NewResult -= OnNewResult;
                observedViews.Remove(cView);
            }
        }

        /// <summary>
        /// Rebuilds the label entries from the current markers, keeping the Diameter configuration
        /// of entries whose Id already existed. It reuses existing DynValues for surviving markers,
        /// creates defaults for new ones, and releases the leftovers from the provider in one
        /// batch.
        /// </summary>
        private void OnLabelsChanged(object sender, EventArgs e)
        {
            List<ObserverMarker> labels = ObservedFFT.Markers;

            List<LabelEntry> oldLabels = settings.labelEntries;
            settings.labelEntries = new List<LabelEntry>(labels.Count);

            LabelEntry label, oldLabel;
            foreach (ObserverMarker oLabel in ObservedFFT.Markers)
            {
                label = new LabelEntry(oLabel.Id, oLabel.Text);
                oldLabel = oldLabels.Find(le => le.Id == oLabel.Id);
                if (oldLabel != null) label.Diameter = oldLabel.Diameter;
                settings.labelEntries.Add(label);
            }

            Dictionary<Guid, DynValue> oldDiameters = diameters;
            diameters = new Dictionary<Guid, DynValue>(labels.Count);

            foreach (ObserverMarker label2 in ObservedFFT.Markers)
            {
                if (oldDiameters.ContainsKey(label2.Id))
                {
                    diameters.Add(label2.Id, oldDiameters[label2.Id]);
                    // Taking the entry out of the old dictionary marks it as reused, so only the
                    // DynValues of vanished markers are released below.
                    oldDiameters.Remove(label2.Id);
                }
                else
                {
                    DynValue diameter = new DynValue();
                    // New markers start with default diameter settings, not a label's saved
                    // Diameter.
                    diameter.ApplyConfiguration(new DynValueSettings(0), provider, null);
                    diameters.Add(label2.Id, diameter);
                }
            }

            if (oldDiameters.Count > 0)
            {
                provider.BeginRemoveReferences();
                foreach (KeyValuePair<Guid, DynValue> kvp in oldDiameters)
                {
                    kvp.Value.Remove(provider);
                }
                provider.EndRemoveReferences();
            }
        }

        private int maxLabelWidth;
        public int MaxValueWidth { get { return maxValueWidth; } }
        private int maxValueWidth;
        public int MaxLabelWidth { get { return maxLabelWidth; } }

        private int TitleHeight
        {
            get
            {
                return settings.showTitle ? Font.Height + space : 0;
            }
        }

        /// <summary>
        /// Splits the height below the title evenly among the rows, but never below the font
        /// height; settings.count must be non-zero, since integer division by zero throws. Example:
        /// height 118, title 19, count 5 and space 6 give (118 − 19 − 30) / 5 = 13.
        /// </summary>
        private int RowHeight
        {
            get
            {
                return Math.Max(Font.Height, (Height - TitleHeight - settings.count * space) / settings.count);
            }
        }

        /// <summary>
        /// Without a Graphics it measures with TextRenderer for the screen; with one, it uses
        /// MeasureString rounded up, as used for the printer.
        /// </summary>
        private static Size MeasureText(Graphics gfx, string text, Font font)
        {
            if (gfx == null) return TextRenderer.MeasureText(text, font);
            return Size.Ceiling(gfx.MeasureString(text, font));
        }

        /// <summary>
        /// Stacks the rows below the title, inset by side. Example: row 2 with side 2, title 19,
        /// row height 13 and space 6 starts at 2 + 19 + 38 = 59.
        /// </summary>
        private void DoLayout()
        {
            int rowH = RowHeight;
            Rectangle r = ClientRectangle;
            for (int i = 0; i < rows.Count; i++)
            {
                rows[i].Bounds = new Rectangle(r.Left + side, r.Top + side + TitleHeight + i * (rowH + space), Width - 2 * side, rowH);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            DoLayout();
        }

        private void DoPaint(Graphics gfx)
        {
            gfx.FillRectangle(bBack, gfx.ClipBounds);

            if (settings.showTitle)
            {
                gfx.DrawString(this.Title, Font, bText,
                    new Rectangle(ClientRectangle.Location, new Size(Width, Font.Height + space)), textFormat);
            }

            // The clip is inflated by one pixel so rows that only touch its edge are also
            // repainted.
            foreach (PeakRow row in rows.FindAll(r => RectangleF.Inflate(gfx.ClipBounds, 1, 1).IntersectsWith(r.Bounds)))
            {
                row.Paint(gfx);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            DoPaint(e.Graphics);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // One menu is reused and refilled on each right-click; a locked view shows it
                // disabled.
                if (menu == null) menu = new ContextMenuStrip();
                menu.Items.Clear();

                menu.Items.Add(new ToolStripMenuItem(Properties.Resources.Properties + "...", Properties.Resources.prop_small, OnShowProperties));
                menu.Enabled = !bLocked;
                menu.Show(PointToScreen(new Point(e.X, e.Y)));
            }
            base.OnMouseUp(e);
        }

        private void OnShowProperties(object sender, EventArgs e)
        {
            ShowProperties(this.FindForm());
        }

        /// <summary>
        /// Show all property pages of this view
        /// </summary>
        public void ShowProperties(IWin32Window parent)
        {
            // always raise before
            if (BeforePropertiesShown != null) BeforePropertiesShown(null, this);

            // Dialogs edit a clone, so the live view changes only when Save triggers
            // OnApplyProperties.
            propSettings = this.settings.Clone();

            GenericViewProperties props = new GenericViewProperties();

            // The dialog is created through a factory, and the node is returned so PropertiesShown
            // handlers can hang their own pages under it.
            IViewPreferencesNode viewNode = props.AddNode(ViewName, Properties.Resources.peak_small, null, () => new DialogGeneral(false, propSettings, host), false);

            if (PropertiesShown != null) PropertiesShown(viewNode, this);

            props.AddNode(Properties.Resources.Signals,
                Properties.Resources.signal_small, viewNode, () => new DialogSignals(propSettings, host), false);

            viewNode.Nodes.Add(new PrintPropertiesNode(printSettings));

            // event after dialogs exist, before Save of properties is called
            props.Save += OnApplyProperties;

            // Slows view updates while the modal dialog is open and restores the normal 50 ms once
            // it closes.
            updateTime = TimeSpan.FromMilliseconds(250);
            ViewPropertiesForm dlg = new ViewPropertiesForm(props);
            dlg.ShowDialog(parent);
            dlg.Dispose();

            props.Save -= OnApplyProperties;
            updateTime = TimeSpan.FromMilliseconds(50);
        }

        private void OnApplyProperties(object sender, EventArgs e)
        {
            // Cloning again keeps the applied settings separate from propSettings; checkObserver
            // true reconnects the view if the observed guid changed.
            ApplySettings(propSettings.Clone(), true);

            if (PropertiesApplied != null) PropertiesApplied(null, this);
        }

        public event DynamicPropertiesEventHandler BeforePropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesApplied;

        public Size PixelSize { get { return Size; } }

        /// <summary>
        /// Recomputes both column widths from the sample strings and every row's current texts,
        /// measured with the given Graphics.
        /// </summary>
        private void UpdateMaxWidth(Graphics gfx, out int maxLabelWidth, out int maxValueWidth)
        {   
            maxLabelWidth = MeasureText(gfx, "LBL", this.Font).Width;
            maxValueWidth = MeasureText(gfx, "10,00", this.Font).Width;
            foreach (PeakRow row in rows)
            {
                maxLabelWidth = Math.Max(maxLabelWidth, MeasureText(gfx, row.LabelText, this.Font).Width);
                maxValueWidth = Math.Max(maxValueWidth, MeasureText(gfx, row.ValueText, this.Font).Width);
            }
        }

        /// <summary>
        /// Temporarily swaps in the print colors and printer-measured widths, relayouts and paints
        /// into the print graphics; PostPrint restores the screen state.
        /// </summary>
        protected override void PrintTo(Graphics printGfx, Rectangle printRect)
        {
            base.PrintTo(printGfx, printRect);

            pFore.Dispose();
            bBack.Dispose();
            bText.Dispose();

            pFore = new Pen(printSettings.ForeColor);
            bBack = new SolidBrush(printSettings.BackColor);
            bText = new SolidBrush(printSettings.TextColor);
            UpdateMaxWidth(printGfx, out maxLabelWidth, out maxValueWidth);
            DoLayout();

            DoPaint(printGfx);
        }

        /// <summary>
        /// Restores the settings colors and screen-measured widths and relayouts, undoing PrintTo.
        /// </summary>
        protected override void PostPrint()
        {
            pFore.Dispose();
            bBack.Dispose();
            bText.Dispose();

            pFore = new Pen(settings.colorFore);
            bBack = new SolidBrush(settings.colorBack);
            bText = new SolidBrush(settings.colorText);

            UpdateMaxWidth(null, out maxLabelWidth, out maxValueWidth);
            DoLayout();
        }
        #region IPrintable Members
        /// <summary>
        /// The explicit interface implementation forwards to the base class's print routine.
        /// </summary>
        void IPrintable.Print(Graphics printGfx, Rectangle printRect)
        {
            base.Print(printGfx, printRect);
        }
        #endregion
    }
}
