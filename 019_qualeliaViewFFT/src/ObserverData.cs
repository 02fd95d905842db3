/*
 * Plain data holders with no behaviour: ObserverData gathers one spectrum's values, range, colour,
 * zones and markers, and ObserverMarker pairs a marker Guid with its text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace qualelia.View.FFT
{
    public class ObserverData
    {
        public string spectrumId;
        public InputMode inputMode;
        public double delta;
        public double[] binValues;
        public double yMin, yMax;
        public Color color;
        public List<Color> zonesColor;
        /// <summary>
        /// Zone colours, minima and maxima, and marker ids and values, are parallel lists; nothing
        /// here keeps their lengths in step.
        /// </summary>
        public List<double> zonesMin;
        public List<double> zonesMax;
        public List<Guid> markerIds;
        public List<double> markerValues;
    }

    public struct ObserverMarker
    {
        public Guid Id;
        public string Text;

        public ObserverMarker(Guid markerId, string text)
        {
            this.Id = markerId;
            this.Text = text;
        }
    }
}
