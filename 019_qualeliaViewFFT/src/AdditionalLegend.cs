/*
 * Shows a small bordered label beside the chart legend, with text built from a user template
 * containing '%'-delimited placeholders. The template is parsed into placeholder instances, which
 * are cached, and the graph manager turns them into display text. Update regenerates the text and
 * places the label relative to the legend's bounds, switching sides when the value or base axis is
 * flipped. The marker, mouse and plane hooks call Update only when the cached placeholders include
 * an index that the event concerns. Settings are applied as clones and persisted to XML.
 */
using cytaRio.Shared.Inspectra;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using qualelia;
using qualelia.Client.View;
using qualelia.Logging;
using qualelia.View.FFT.Placeholders;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Plain settings holder; AdditionalLegend keeps its own clone, so a caller's instance can be
    /// edited without affecting the label.
    /// </summary>
    public class AdditonalLegendSettings
    {
        public bool Enabled = false;
        public AdditonalLegendSettings Clone()
        {
            return new AdditonalLegendSettings
            {
                PlaceholderText = PlaceholderText,
                Enabled = Enabled
            };
        }
        
        //OTHER PROPERTIES
        public string PlaceholderText = String.Empty;
    }

    public class AdditionalLegend
    {
        /// <summary>
        /// Pixel gaps used by Update: VerticalOffset separates the label from the legend's top or
        /// bottom edge, and HorizontalOffset insets it from the legend's right edge when
        /// right-aligned.
        /// </summary>
        public const int VerticalOffset = 20;
        public const int HorizontalOffset = 10;
        private Label labelControl;
        private AdditonalLegendSettings settings;
        private IGraphManager manager;
        private ILegend legend;
        /// <summary>
        /// Last target computed by Update; (-1, -1) means none yet, so the next Update moves the
        /// label unless the target is within one pixel of that.
        /// </summary>
        private Point CalculatedPosition = new Point(-1, -1);
        /// <summary>
        /// Null until the first parse, which makes the event hooks fall back to a full Update so
        /// the cache gets built.
        /// </summary>
        public List<PlaceholderInstance> CachedPlaceholderInstances;
        public string CachedPlaceholderText;
        public AdditionalLegend(Control chart, IGraphManager manager, ILegend legend)
        {
            this.manager = manager;
            this.legend = legend;
            
            labelControl = new Label();
            labelControl.BackColor = SystemColors.Info;
            labelControl.BorderStyle = BorderStyle.FixedSingle;
            labelControl.AutoSize = true;

            // A new Label has empty text, so the label starts hidden.
            labelControl.Visible = !String.IsNullOrEmpty(labelControl.Text);

            chart.Controls.Add(labelControl);

            settings = new AdditonalLegendSettings();
        }

        /// <summary>
        /// Text and position are regenerated only while enabled; the final visibility line runs
        /// either way, so disabling hides the label.
        /// </summary>
        public void Update()
        {
            if (settings.Enabled)
            {
                int old_y = CalculatedPosition.Y;
                int old_x = CalculatedPosition.X;

                String old_text = labelControl.Text;
                String new_text = GenerateCurrentText();

                // Text is set before the position is computed because, with AutoSize, the Width
                // and Height used below then fit the new text; the label stays hidden until the
                // last line.
                if (old_text != new_text)
                {
                    labelControl.Visible = false;
                    labelControl.Text = new_text;
                }

                bool bTop = !manager.IsValueFlipped();
                bool bRight = !manager.IsBaseFlipped();

                // Example: not flipped, with legend Bottom 120, gives y = 140; flipped, with
                // legend Top 50 and label height 18, gives y = 50 - 20 - 18 = 12, above the
                // legend.
                int target_y = bTop ? legend.Bounds.Bottom + VerticalOffset : legend.Bounds.Top - VerticalOffset - labelControl.Height;
                // Example: legend Right 300 and label width 80 give x = 300 - 10 - 80 = 210; with
                // a flipped base, the label's left edge lines up with the legend's Left.
                int target_x = bRight ? legend.Bounds.Right - HorizontalOffset - labelControl.Width : legend.Bounds.Left;

                CalculatedPosition = new Point(target_x, target_y);

                // The control is moved only when a coordinate shifts by more than one pixel from
                // the last computed target.
                if (Math.Abs(old_y - target_y) > 1 || Math.Abs(old_x - target_x) > 1)
                {
                    labelControl.Location = new Point(target_x, target_y);
                }
            }

            labelControl.Visible = settings.Enabled && !String.IsNullOrEmpty(labelControl.Text);
        }

        /// <summary>
        /// Returns empty when parsing produced nothing or when anything throws; the exception is
        /// logged.
        /// </summary>
        private String GenerateCurrentText()
        {
            try
            {
                //check if we can use cached placeholders
                if (settings.PlaceholderText != CachedPlaceholderText)
                {
                    //get placeholders in text delimited by '%'
                    CachedPlaceholderText = settings.PlaceholderText;
                    // The cached text is stored before parsing, so a template that throws is not
                    // re-parsed until the template changes.
                    CachedPlaceholderInstances = PlaceholderInstance.ParseStringWithPlaceholders(settings.PlaceholderText, SpectrumSlaveChart.Placeholders, '%', PlaceholderInstanceCreatorMethod);
                }

                if (CachedPlaceholderInstances == null)
                {
                    return String.Empty;
                }

                return manager.GetAdditionalLegendText(CachedPlaceholderInstances, settings.PlaceholderText);
            }
            catch (Exception ex)
            {
                qualeliaLogger.Log(ex);
            }

            return String.Empty;
        }

        /// <summary>
        /// Passed to the parser so that each placeholder found becomes an
        /// FFTViewPlaceholderInstance with its position and format values.
        /// </summary>
        public PlaceholderInstance PlaceholderInstanceCreatorMethod(Placeholder placeholder, int start, int length, int width, int precision)
        {
            return new FFTViewPlaceholderInstance(placeholder, start, length, width, precision);
        }

        /// <summary>
        /// Without a cache, Update runs unconditionally; with one, it runs only for indices 32 or
        /// 33.
        /// </summary>
        public void MarkersUpdated()
        {
            if (!settings.Enabled)
            {
                return;
            }

            if (CachedPlaceholderInstances != null)
            {
                //optimization: check if placeholders related to markers are there
                foreach (PlaceholderInstance placeholderInstance in CachedPlaceholderInstances)
                {
                    int index = placeholderInstance.Placeholder.Index;
                    if (index == 32 || index == 33)
                    {
                        Update();
                        return;
                    }
                }
            }
            else
            {
                Update();
            }
        }

        /// <summary>
        /// Same filter as MarkersUpdated for indices 40 through 46 inclusive, which keeps frequent
        /// mouse moves from regenerating text needlessly.
        /// </summary>
        public void OnMouseMove()
        {
            if (!settings.Enabled)
            {
                return;
            }

            if (CachedPlaceholderInstances != null)
            {
                //optimization: check if placeholders related to mouse are there
                foreach (PlaceholderInstance placeholderInstance in CachedPlaceholderInstances)
                {
                    int index = placeholderInstance.Placeholder.Index;
                    if (index >= 40 && index <= 46)
                    {
                        Update();
                        return;
                    }
                }
            }
            else
            {
                Update();
            }
        }

        /// <summary>
        /// Same filter, for index 37 only.
        /// </summary>
        public void SelectedPlaneUpdated()
        {
            if (!settings.Enabled)
            {
                return;
            }
            
            if (CachedPlaceholderInstances != null)
            {
                //optimization: check if placeholders related to workbook plane are there
                foreach (PlaceholderInstance placeholderInstance in CachedPlaceholderInstances)
                {
                    if (placeholderInstance.Placeholder.Index == 37)
                    {
                        Update();
                        return;
                    }
                }
            }
            else
            {
                Update();
            }
        }

        public Label LabelControl
        {
            get { return labelControl; }
        }

        public string CurrentText
        {
            get { return labelControl.Text; }
        }

        /// <summary>
        /// Resetting the stored position makes the next Update relocate the label; Update runs here
        /// only if the template or Enabled changed.
        /// </summary>
        public void ApplySettings(AdditonalLegendSettings newSettings, SettingsActions actions)
        {
            CalculatedPosition = new Point(-1, -1);

            bool bUpdateLabel = settings.PlaceholderText != newSettings.PlaceholderText
              || settings.Enabled != newSettings.Enabled;

            settings = newSettings.Clone();
            
            if (bUpdateLabel)
            {
                Update();
            }
        }

        public AdditonalLegendSettings CreateSettings()
        {
            return settings.Clone();
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("AdditionalLegend");

            XmlHelper.AddElement(xmlOut, "placeholderText", settings.PlaceholderText);
            XmlHelper.AddElement(xmlOut, "enabled", settings.Enabled);

            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Without an AdditionalLegend child, the result is a disabled setting with an empty
        /// template.
        /// </summary>
        public static AdditonalLegendSettings LoadFromXml(XmlNode node)
        {
            node = node["AdditionalLegend"];
            AdditonalLegendSettings additonalLegendSettings = new AdditonalLegendSettings();
            if (node != null)
            {
                additonalLegendSettings.PlaceholderText = XmlHelper.LoadElementString(node, "placeholderText");
                additonalLegendSettings.Enabled = XmlHelper.LoadElementBool(node, "enabled");
            }
            return additonalLegendSettings;
        }
    }
}
