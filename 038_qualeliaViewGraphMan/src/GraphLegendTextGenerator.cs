/*
 * Turns a format string with percent codes such as %n, %8.2y1 or %dx into a composite format
 * string plus a list of typed fields, then fills those fields for each channel to build legend
 * text. SetFormatString parses once and resets the position cache. GenerateXTexts formats the x
 * texts, which all channels share, and does so only when positions, scales or real-time mode
 * changed. GenerateText reads the cached positions to fetch y values and channel texts, then
 * passes everything to String.Format, so GenerateXTexts has to run first whenever the positions
 * move. A position of long.MinValue means it is not set and yields "-".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using qualelia.Logging;
using System.Text.RegularExpressions;
using qualelia.View.GraphMan.Utility;
using hdCommon;

namespace qualelia.View.GraphMan
{
    public class GraphLegendTextGenerator
    {
        /// <summary>
        /// Creates a class for generating the text of a graph legend.
        /// </summary>
        /// <param name="markerGrid">The marker grid containing the time base and
        /// formatting information. A reference to this grid is kept and often
        /// used by this class.</param>
        public GraphLegendTextGenerator(MarkerGrid markerGrid)
        {
            this.markerGrid = markerGrid;
            formatString = null;
            fields = new List<LegendField>();
            xTexts = new string[] { String.Empty, String.Empty, String.Empty };
        }

        /// <summary>
        /// One parsed format code: which value it shows, its precision (-1 when none was given)
        /// and, for x1, x2 and dx fields only, the text last produced by GenerateXTexts.
        /// </summary>
        private class LegendField
        {
            public LegendField(FieldType type, int prec)
            {
                Type = type;
                Precision = prec;
                Value = String.Empty;
            }

            public FieldType Type;
            public int Precision;
            public string Value;
        }

        /// <summary>
        /// The order must match customParameters exactly, because SetFormatString turns a matched
        /// code into this enum by its index in that array; for example "dy" is index 9, which is
        /// DeltaY.
        /// </summary>
        private enum FieldType
        {
            Name, Unit, Comment1, Comment2, X1, X2, DeltaX,
            Y1, Y2, DeltaY,
            Timebase, Module
        }

        static GraphLegendTextGenerator()
        {
            customParameters = new string[] {
                "n", "u", "c1", "c2", "x1", "x2", "dx", "y1", "y2", "dy", "s", "m"
             };
            StringBuilder builder = new StringBuilder();
            // Each code is a percent sign, optional width digits, an optional dot with precision
            // digits, then one parameter name from the alternation; "%8.2y1" gives width 8,
            // precision 2 and type y1, while "%n" leaves width and precision empty.
            builder.Append(@"%(?<width>\d*)\.?(?<precision>\d*)(?<type>");
            for (int i = 0; i < customParameters.Length; i++)
            {
                if (i > 0)
                    builder.Append('|');
                builder.Append(customParameters[i]);
            }
            builder.Append(')');
            expression = new Regex(builder.ToString());
        }

        private static string[] customParameters;
        private static Regex expression;
        private MarkerGrid markerGrid;

        private string formatString;
        private List<LegendField> fields;

        private string[] xTexts;

        /// <summary>
        /// Positions and scales from the last GenerateXTexts call, which GenerateText uses to fetch
        /// y values; SetFormatString sets them to -1 so the next GenerateXTexts normally sees a
        /// change.
        /// </summary>
        private long[] cachedX = new long[2];
        private double[] cachedScale = new double[2];
        /// <summary>
        /// Real-time flag of the last regeneration; while it or the current flag is set, the x
        /// texts are rebuilt on every call.
        /// </summary>
        private bool cachedRealTime;

        /// <summary>
        /// Gets a value indicating whether a legend has a valid text format.
        /// </summary>
        public bool IsValid { get { return (formatString != null); } }

        /// <summary>
        /// Gets the raw format string that was passed to SetFormatString.
        /// </summary>
        public string FormatString { get { return formatString; } }

        /// <summary>
        /// Sets the text formatting string.
        /// Non-valid strings are: null, string without formatting codes.
        /// </summary>
        /// <param name="input">The formatting string to use.</param>
        public void SetFormatString(string input)
        {
            // The new fields start with empty values, so the cache is invalidated to make the next
            // GenerateXTexts refill them even if the positions did not move.
            for (int i = 0; i < cachedX.Length; i++)
            {
                cachedX[i] = -1;
                cachedScale[i] = -1;
            }

            fields.Clear();
            if (input == null)
            {
                formatString = null;
                return;
            }
            StringBuilder sb = new StringBuilder();
            int curPos = 0;
            // Each match becomes a numbered placeholder in field order; for example "%8.2y1" as
            // the third code becomes "{2,8}", and precision 2 is stored in its field.
            Match m = expression.Match(input);
            while (m.Success)
            {
                string typeStr = m.Groups["type"].Value;
                // The lookup by index works because the regex only matches names from
                // customParameters and the enum follows the same order.
                FieldType type = (FieldType)Array.IndexOf(customParameters, typeStr);

                int precision;
                Group g = m.Groups["precision"];
                // Missing or unparsable digits, such as a number too large for int, leave
                // precision at -1, meaning the channel's or formatter's own formatting is used.
                if (g.Value.Length <= 0 || !int.TryParse(g.Value, out precision))
                    precision = -1;

                int width;
                g = m.Groups["width"];
                // A width of 0 or no width adds no alignment; any other width makes String.Format
                // right-align the value in that many characters.
                if (g.Value.Length <= 0 || !int.TryParse(g.Value, out width))
                    width = 0;

                string newValue = m.Value;
                if (width != 0)
                    newValue = "{" + fields.Count + "," + width + "}";
                else
                    newValue = "{" + fields.Count + "}";

                fields.Add(new LegendField(type, precision));

                // Copies the literal text between the previous code and this one; braces
                // in it are doubled so String.Format reads them as literal characters.
                if (curPos < m.Index)
                    sb.Append(input.Substring(curPos, m.Index - curPos).Replace("{", "{{").Replace("}", "}}"));
                sb.Append(newValue);
                curPos = m.Index + m.Length;

                m = m.NextMatch();
            }
            // Text after the last code is escaped the same way. For example, "Name: %n {%u}"
            // becomes "Name: {0} {{{1}}}", and a string with no codes ends up as its escaped self.
            if (curPos < input.Length)
                sb.Append(input.Substring(curPos, input.Length - curPos).Replace("{", "{{").Replace("}", "}}"));
            // Non-null from here on, so IsValid is true.
            formatString = sb.ToString();
        }

        /// <summary>
        /// Generates x texts for legend. Must be used before every use of GenerateText(..)
        /// method.
        /// If the x texts are not modified and are equal to the cached texts,
        /// the x texts are not generated.
        /// </summary>
        public void GenerateXTexts(long[] x, double[] scale, bool bRealTime)
        {
            // Entries of x and scale are checked in step with the two-entry caches, so they are
            // expected to hold the first and second position; each changed entry is stored and
            // marks the texts dirty.
            bool bDirty = false;
            for (int i = 0; i < x.Length; i++)
            {
                if (cachedX[i] != x[i])
                {
                    cachedX[i] = x[i];
                    bDirty = true;
                }
                if (cachedScale[i] != scale[i])
                {
                    cachedScale[i] = scale[i];
                    bDirty = true;
                }
            }

            // only generate new texts if x[] or scale[] changed, or real-time mode is or was active
            if (!bDirty && !bRealTime && !cachedRealTime)
                return;
            cachedRealTime = bRealTime;

            // Only x1, x2 and dx fields depend on the positions; the remaining fields are filled
            // per channel in GenerateText.
            foreach (LegendField field in fields)
            {
                if (field.Type == FieldType.X1)
                {
                    field.Value = x[0] == long.MinValue 
                        ? "-" 
                        : markerGrid.FormatXValue(x[0], scale[0], false, field.Precision);
                }
                else if (field.Type == FieldType.X2)
                {
                    // In real-time mode no second position is shown.
                    field.Value = bRealTime || x[1] == long.MinValue 
                        ? "-" 
                        : markerGrid.FormatXValue(x[1], scale[1], false, field.Precision);
                }
                else if (field.Type == FieldType.DeltaX)
                {
                    if (bRealTime)
                    {
                        // In real-time mode dx shows the span of the x axis instead of a
                        // difference between the two positions.
                        field.Value = markerGrid.FormatXAxisRange(field.Precision);
                    }
                    else if (x[0] == long.MinValue || x[1] == long.MinValue)
                    {
                        field.Value = "-";
                    }
                    else
                    {
                        field.Value = markerGrid.FormatDeltaXValue(x[0], scale[0], x[1], scale[1], field.Precision);
                    }
                }
            }
        }

        /// <summary>
        /// Generates the legend text for a channel. (GenerateXTexts must have been used before.)
        /// </summary>
        /// <param name="channel">The channel reference. The texts of the channel, the X-Y-values of it
        /// and the time base are used for formatting. Missing values are filled in with '-' alternatively.</param>
        /// <param name="bRealTime">Indicates whether the acquisition is online and the x2 and dx text
        /// should be omitted.</param>
        /// <returns>The legend text if this instance is valid (see property IsValid),
        /// otherwise an empty string.</returns>
        public string GenerateText(ChannelRef channel, bool bRealTime)
        {
            if (formatString == null)
                return String.Empty;

            // Y values and texts are fetched lazily and at most once per position in each call, so
            // several y1, y2 or dy codes share one channel lookup; NaN and null mean not fetched
            // yet.
            double v1 = double.NaN;
            double v2 = double.NaN;
            string text1 = null;
            string text2 = null;
            // One entry per field, in the same order as the placeholder indices written by
            // SetFormatString.
            String[] textValues = new string[fields.Count];

            for (int i = 0; i < fields.Count; i++)
            {
                LegendField field = fields[i];
                switch (field.Type)
                {
                    case FieldType.Name:
                        textValues[i] = channel.Name;
                        break;
                    case FieldType.Unit:
                        textValues[i] = channel.Unit;
                        break;
                    case FieldType.Comment1:
                        textValues[i] = channel.Comment1;
                        break;
                    case FieldType.Comment2:
                        textValues[i] = channel.Comment2;
                        break;
                    case FieldType.Module:
                        textValues[i] = channel.ModuleName;
                        break;
                    case FieldType.X1:
                    case FieldType.X2:
                    case FieldType.DeltaX:
                        // Precomputed by GenerateXTexts and identical for every channel.
                        textValues[i] = field.Value;
                        break;
                    case FieldType.Y1:
                        // Uses the first position cached by the last GenerateXTexts call rather
                        // than a value passed here; long.MinValue means there is no position.
                        if (cachedX[0] != long.MinValue)
                        {
                            if (channel.IsText)
                            {
                                if (text1 == null)
                                    text1 = channel.GetText(cachedX[0], cachedScale[0], !bRealTime);
                                textValues[i] = text1 ?? "-";
                            }
                            else
                            {
                                if (double.IsNaN(v1))
                                    v1 = channel.GetDouble(cachedX[0],cachedScale[0],!bRealTime);

                                // NaN or infinite values print as "-". A precision from the code
                                // forces that many fixed-point digits in the current culture, so
                                // 3.14159 with precision 2 gives "3.14"; otherwise the channel
                                // formats the value.
                                if (qualelia.View.Utility.DoubleEx.IsNaNOrInfinity(v1))
                                    textValues[i] = "-";
                                else if (field.Precision >= 0)
                                    textValues[i] = v1.ToString("f" + field.Precision);
                                else
                                    textValues[i] = channel.FormatValue(v1, false);
                            }
                        }
                        else
                            textValues[i] = "-";
                        break;
                    case FieldType.Y2:
                        if (cachedX[1] != long.MinValue)
                        {
                            if (channel.IsText)
                            {
                                if (text2 == null)
                                    text2 = channel.GetText(cachedX[1], cachedScale[1], !bRealTime);
                                textValues[i] = text2 ?? "-";
                            }
                            else
                            {
                                if (double.IsNaN(v2))
                                    v2 = channel.GetDouble(cachedX[1], cachedScale[1], !bRealTime);

                                if (qualelia.View.Utility.DoubleEx.IsNaNOrInfinity(v2))
                                    textValues[i] = "-";
                                else if (field.Precision >= 0)
                                    textValues[i] = v2.ToString("f" + field.Precision);
                                else
                                    textValues[i] = channel.FormatValue(v2, false);
                            }
                        }
                        else
                            textValues[i] = "-";
                        break;
                    case FieldType.DeltaY:
                        // A difference needs both positions, and text channels have no numeric
                        // difference, so both cases show "-".
                        if ((cachedX[0] != long.MinValue && cachedX[1] != long.MinValue))
                        {
                            if (channel.IsText)
                                textValues[i] = "-";
                            else
                            {
                                if (double.IsNaN(v1))
                                    v1 = channel.GetDouble(cachedX[0],cachedScale[0],!bRealTime);
                                if (double.IsNaN(v2))
                                    v2 = channel.GetDouble(cachedX[1],cachedScale[1],!bRealTime);
                                // Second minus first: 2.5 at the first position and 4.0 at the
                                // second give 1.5.
                                var value = v2 - v1;
                                if (qualelia.View.Utility.DoubleEx.IsNaNOrInfinity(value))
                                    textValues[i] = "-";
                                else if (field.Precision >= 0)
                                    textValues[i] = value.ToString("f" + field.Precision);
                                else
                                    textValues[i] = channel.FormatValue(value, false);
                            }
                        }
                        else
                            textValues[i] = "-";
                        break;
                    case FieldType.Timebase:
                        // timebase is given in units of 100ns
                        double timeBase = channel.Timebase / 10000000.0;
                        // For example, a time base of 10000 gives 0.001, printed as "0.001 s" with
                        // precision 3; a negative time base is shown as "-".
                        if (timeBase < 0.0)
                            textValues[i] = "-";
                        else if (field.Precision >= 0)
                            textValues[i] = timeBase.ToString("f" + field.Precision) + " s";
                        else
                            textValues[i] = Utility.TextFormatter.AutoFormat(timeBase) + " s";
                        break;
                }
            }
            // Values fill the placeholders by index; String.Format applies any width and turns
            // doubled braces back into single ones.
            return String.Format(formatString, textValues);
        }
    }
}
