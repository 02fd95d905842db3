/*
 * Edits one gauge scale in place. The NamedElement setter takes a scale and keeps it in three
 * typed views. It then copies the scale's range, appearance, label and tick-mark settings into the
 * controls. From then on, each control event wired in InitializeComponent writes the current
 * control values straight back to the scale, so there is no separate apply step. The init flag
 * stays up while the setter fills the controls, so the handlers ignore the events that this
 * filling raises. The circular or linear branch also picks which location group is shown and which
 * label options are enabled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dundas.Gauges.WinControl;
using qualelia.View.Utility;

namespace qualelia.Views.Gauges
{
    public partial class ScalesControl : UserControl
    {
        /// <summary>
        /// The edited element cast to CircularScale, or null when it is not one; circular-only
        /// settings are written only when this is set.
        /// </summary>
        Dundas.Gauges.WinControl.CircularScale c;
        /// <summary>
        /// The edited element cast to LinearScale, or null when it is not one; linear-only settings
        /// are written only when this is set.
        /// </summary>
        Dundas.Gauges.WinControl.LinearScale l;
        /// <summary>
        /// The edited element as ScaleBase; the range, fill, border and tick-on-top handlers write
        /// through this view.
        /// </summary>
        Dundas.Gauges.WinControl.ScaleBase b = null;

        /// <summary>
        /// Font editor created in the constructor, which takes the place and layout of tbFont
        /// inside gbFont.
        /// </summary>
        qualelia.View.Utility.GenericValueEditor edFont;
        /// <summary>
        /// True only while the NamedElement setter runs. Setting Checked, SelectedIndex or Value in
        /// code raises the same events as a user edit, so every handler returns at once while this
        /// is set. Without that guard, the half-filled controls would be written back onto the
        /// scale.
        /// </summary>
        bool init = false;

        public ScalesControl()
        {
            // Must run first, because the next lines copy size, anchor, location and tab index
            // from tbFont, which InitializeComponent creates.
            InitializeComponent();

            // change textbox to generic value editor
            edFont = new qualelia.View.Utility.GenericValueEditor();
            // With Font as the edited type, Value holds a Font, which LabelFont_Changed casts back
            // with (Font).
            edFont.EditedType = typeof(Font);
            edFont.Size = tbFont.Size;
            edFont.Anchor = tbFont.Anchor;
            edFont.Location = tbFont.Location;
            edFont.TabIndex = tbFont.TabIndex;
            // Shares the handler with the font colour button, so either edit rewrites both the
            // label font and the text colour.
            edFont.ValueChanged += LabelFont_Changed;
            // tbFont is taken out of the group and edFont is put in its place, so only the editor
            // is shown there.
            gbFont.Controls.Remove(tbFont);
            gbFont.Controls.Add(edFont);
        }

        /// <summary>
        /// Write-only. Assigning a scale loads every control from it and makes it the target of all
        /// later edits.
        /// </summary>
        public Dundas.Gauges.WinControl.NamedElement NamedElement
        {
            set
            {
                // The as-casts give null instead of throwing, so a scale of one kind leaves the
                // other kind's field null.
                c = value as Dundas.Gauges.WinControl.CircularScale;
                l = value as Dundas.Gauges.WinControl.LinearScale;
                b = value as Dundas.Gauges.WinControl.ScaleBase;

                // Raised before the first control is touched and lowered only at the end of the
                // setter.
                init = true;

                // Both location groups are hidden first, so a group shown for an earlier element
                // does not stay visible; the matching branch below shows one again.
                gbLocationCircular.Visible = false;
                gbLocationLinear.Visible = false;

                if (b != null)
                {
                    // The lower bound is set before b.Minimum is loaded, because a NumericUpDown
                    // does not accept a value below its Minimum; in log mode the floor is 0.00001,
                    // so the range start stays positive.
                    udRangeMin.Minimum = b.Logarithmic ? 0.00001M : -1000000M;
                    Utils.SetValue(udRangeMin, b.Minimum);
                    Utils.SetValue(udRangeMax, b.Maximum);
                    checkRangeReverse.Checked = b.Reversed;
                    checkRangeLog.Checked = b.Logarithmic;
                    // Custom tick intervals are not offered on a logarithmic scale, which is the
                    // same rule checkRange_CheckedChanged applies.
                    radioMajCustom.Enabled = !b.Logarithmic;
                    radioMinCustom.Enabled = !b.Logarithmic;

                    Utils.SetValue(udWidth, b.Width);
                    Utils.SetValue(udShadow, b.ShadowOffset);
                    // The combo index is the numeric GradientType value, so the item order in the
                    // combo must follow that enum. btnAppearance_Click does the reverse cast.
                    comboGradient.SelectedIndex = (int)b.FillGradientType;
                    btnFillStart.SelectedColor = b.FillColor;
                    btnFillStop.SelectedColor = b.FillGradientEndColor;
                    btnBorder.SelectedColor = b.BorderColor;

                    // TickMarksOnTop lives on the base class, so it is loaded for both scale
                    // kinds.
                    checkTicksOnScale.Checked = b.TickMarksOnTop;
                }

                if (c != null)
                {
                    gbLocationCircular.Visible = true;
                    checkRotateLabels.Enabled = true;
                    checkUpsideDown.Enabled = true;

                    // The pivot point is read through its X and Y parts into two separate boxes.
                    Utils.SetValue(udPivotX, c.GaugePivotPoint.X);
                    Utils.SetValue(udPivotY, c.GaugePivotPoint.Y);
                    Utils.SetValue(udRadius, c.Radius);
                    Utils.SetValue(udStartAngle, c.StartAngle);
                    Utils.SetValue(udSweepAngle, c.SweepAngle);

                    CircularLabelStyle cls = c.LabelStyle;

                    // An empty format means 0 decimals. Otherwise the format is expected to be "F"
                    // plus digits, as udLabels_Changed writes it: "F3" gives Substring(1, 1) =
                    // "3", so 3 decimals.
                    if (String.IsNullOrEmpty(cls.FormatString))
                        Utils.SetValue(udDecimals, 0);
                    else
                    {
                        // If the text after the first character is not a number, int.Parse throws
                        // and the catch leaves udDecimals at whatever it showed before.
                        try
                        {
                            Utils.SetValue(udDecimals, int.Parse(cls.FormatString.Substring(1, cls.FormatString.Length - 1)));
                        }
                        catch { }
                    }
                    Utils.SetValue(udOffset, cls.DistanceFromScale);
                    // Each radio is set from its own comparison, so one of them is checked when
                    // Placement is Cross, Inside or Outside.
                    radioCross.Checked = (cls.Placement == Placement.Cross);
                    radioInside.Checked = (cls.Placement == Placement.Inside);
                    radioOutside.Checked = (cls.Placement == Placement.Outside);
                    edFont.Value = cls.Font;
                    Utils.SetValue(udAngle, cls.FontAngle);
                    btnFontColor.SelectedColor = cls.TextColor;

                    checkUpsideDown.Checked = cls.AllowUpsideDown;
                    checkRotateLabels.Checked = cls.RotateLabels;
                    checkEndLabels.Checked = cls.ShowEndLabels;
                    // The check box stands for FontUnit.Percent; any other unit shows it
                    // unchecked.
                    checkAdaptFont.Checked = (c.LabelStyle.FontUnit == FontUnit.Percent);

                    CircularMajorTickMark majTick = c.MajorTickMark;
                    checkMajVisible.Checked = majTick.Visible;
                    btnMajFill.SelectedColor = majTick.FillColor;
                    btnMajBorder.SelectedColor = majTick.BorderColor;
                    Utils.SetValue(udMajWidth, majTick.Width);
                    Utils.SetValue(udMajLength, majTick.Length);
                    Utils.SetValue(udMajBorderWidth, majTick.BorderWidth);
                    Utils.SetValue(udMajOffset, majTick.DistanceFromScale);
                    // The Placement and Shape enum values are used as combo indexes, so item order
                    // must match the enum order.
                    comboMajPlace.SelectedIndex = (int)majTick.Placement;
                    comboMajShape.SelectedIndex = (int)majTick.Shape;
                    // A NaN interval means automatic spacing: the auto radio is checked and the
                    // custom box is disabled and zeroed. Any other number is shown as a custom
                    // interval.
                    if (Double.IsNaN(majTick.Interval))
                    {
                        radioMajAuto.Checked = true;
                        radioMajCustom.Checked = false;
                        udMajCustom.Enabled = false;
                        udMajCustom.Value = 0;
                    }
                    else
                    {
                        radioMajAuto.Checked = false;
                        radioMajCustom.Checked = true;
                        udMajCustom.Enabled = true;
                        // The box stays enabled here, so udMajTick_Changed will keep writing its
                        // value as the interval.
                        Utils.SetValue(udMajCustom, majTick.Interval);
                    }

                    CircularMinorTickMark minTick = c.MinorTickMark;
                    checkMinVisible.Checked = minTick.Visible;
                    btnMinFill.SelectedColor = minTick.FillColor;
                    btnMinBorder.SelectedColor = minTick.BorderColor;
                    Utils.SetValue(udMinWidth, minTick.Width);
                    Utils.SetValue(udMinLength, minTick.Length);
                    Utils.SetValue(udMinBorderWidth, minTick.BorderWidth);
                    Utils.SetValue(udMinOffset, minTick.DistanceFromScale);
                    comboMinPlace.SelectedIndex = (int)minTick.Placement;
                    comboMinShape.SelectedIndex = (int)minTick.Shape;

                    // Same NaN rule as for the major ticks, applied to the minor interval.
                    if (Double.IsNaN(minTick.Interval))
                    {
                        radioMinAuto.Checked = true;
                        radioMinCustom.Checked = false;
                        udMinCustom.Enabled = false;
                        udMinCustom.Value = 0;
                    }
                    else
                    {
                        radioMinAuto.Checked = false;
                        radioMinCustom.Checked = true;
                        udMinCustom.Enabled = true;
                        Utils.SetValue(udMinCustom, minTick.Interval);
                    }
                }

                if (l != null)
                {
                    // The linear group is moved to the circular group's top, so it fills the same
                    // slot on the tab.
                    gbLocationLinear.Visible = true;
                    gbLocationLinear.Top = gbLocationCircular.Top;
                    // These two options are not written for a linear label style, so they are
                    // disabled while a linear scale is edited.
                    checkRotateLabels.Enabled = false;
                    checkUpsideDown.Enabled = false;

                    Utils.SetValue(udStartMargin, l.StartMargin);
                    Utils.SetValue(udEndmargin, l.EndMargin);
                    Utils.SetValue(udPosition, l.Position);

                    LinearLabelStyle lls = l.LabelStyle;

                    // Same decoding of the format string as in the circular branch, with the same
                    // silent fallback when parsing fails.
                    if (String.IsNullOrEmpty(lls.FormatString))
                        Utils.SetValue(udDecimals, 0);
                    else
                    {
                        try
                        {
                            Utils.SetValue(udDecimals, int.Parse(lls.FormatString.Substring(1, lls.FormatString.Length - 1)));
                        }
                        catch { }
                    }
                    Utils.SetValue(udOffset, lls.DistanceFromScale);
                    radioCross.Checked = (lls.Placement == Placement.Cross);
                    radioInside.Checked = (lls.Placement == Placement.Inside);
                    radioOutside.Checked = (lls.Placement == Placement.Outside);
                    edFont.Value = lls.Font;
                    Utils.SetValue(udAngle, lls.FontAngle);
                    btnFontColor.SelectedColor = lls.TextColor;
                    checkEndLabels.Checked = lls.ShowEndLabels;
                    checkAdaptFont.Checked = (lls.FontUnit == FontUnit.Percent);

                    LinearMajorTickMark majTick = l.MajorTickMark;
                    checkMajVisible.Checked = majTick.Visible;
                    btnMajFill.SelectedColor = majTick.FillColor;
                    btnMajBorder.SelectedColor = majTick.BorderColor;
                    Utils.SetValue(udMajWidth, majTick.Width);
                    Utils.SetValue(udMajLength, majTick.Length);
                    Utils.SetValue(udMajBorderWidth, majTick.BorderWidth);
                    Utils.SetValue(udMajOffset, majTick.DistanceFromScale);
                    comboMajPlace.SelectedIndex = (int)majTick.Placement;
                    comboMajShape.SelectedIndex = (int)majTick.Shape;
                    if (Double.IsNaN(majTick.Interval))
                    {
                        radioMajAuto.Checked = true;
                        radioMajCustom.Checked = false;
                        udMajCustom.Enabled = false;
                        udMajCustom.Value = 0;
                    }
                    else
                    {
                        radioMajAuto.Checked = false;
                        radioMajCustom.Checked = true;
                        udMajCustom.Enabled = true;
                        Utils.SetValue(udMajCustom, majTick.Interval);
                    }

                    LinearMinorTickMark minTick = l.MinorTickMark;
                    checkMinVisible.Checked = minTick.Visible;
                    btnMinFill.SelectedColor = minTick.FillColor;
                    btnMinBorder.SelectedColor = minTick.BorderColor;
                    Utils.SetValue(udMinWidth, minTick.Width);
                    Utils.SetValue(udMinLength, minTick.Length);
                    Utils.SetValue(udMinBorderWidth, minTick.BorderWidth);
                    Utils.SetValue(udMinOffset, minTick.DistanceFromScale);
                    comboMinPlace.SelectedIndex = (int)minTick.Placement;
                    comboMinShape.SelectedIndex = (int)minTick.Shape;

                    if (Double.IsNaN(minTick.Interval))
                    {
                        radioMinAuto.Checked = true;
                        radioMinCustom.Checked = false;
                        udMinCustom.Enabled = false;
                        udMinCustom.Value = 0;
                    }
                    else
                    {
                        radioMinAuto.Checked = false;
                        radioMinCustom.Checked = true;
                        udMinCustom.Enabled = true;
                        Utils.SetValue(udMinCustom, minTick.Interval);
                    }
                }

                // Lowered last, so that from here on user edits reach the handlers and are written
                // to the scale.
                init = false;
            }
        }

        #region event handlers

        /// <summary>
        /// Shared by the Leave events of the two range boxes and the ValueChanged events of the
        /// width and shadow boxes, so any one of them rewrites all four properties.
        /// </summary>
        private void udRangeAppearance_Changed(object sender, EventArgs e)
        {
            if (init) return;

            // Keeps the minimum strictly below the maximum. Example: min 50 and max 20 with a
            // floor of -1000000 gives max > floor, so min becomes 19. With both at -1000000, max
            // is not above the floor, so max becomes -999999.
            if (udRangeMin.Value >= udRangeMax.Value)
            {
                if (udRangeMax.Value > udRangeMin.Minimum)
                    udRangeMin.Value = udRangeMax.Value - 1;
                else
                    udRangeMax.Value = udRangeMin.Value + 1;
            }
            // The range boxes react only to Leave, so the corrections above raise no further
            // handler call before these writes.
            b.Minimum = (double)udRangeMin.Value;
            b.Maximum = (double)udRangeMax.Value;
            b.Width = (float)udWidth.Value;
            b.ShadowOffset = (float)udShadow.Value;
        }

        /// <summary>
        /// Shared by the reverse and log check boxes; each call writes Reversed and Logarithmic
        /// from both boxes.
        /// </summary>
        private void checkRange_CheckedChanged(object sender, EventArgs e)
        {
            if (init) return;
            b.Reversed = checkRangeReverse.Checked;

            if (checkRangeLog.Checked)
                udRangeMin.Minimum = 0.00001M;
            else
                udRangeMin.Minimum = -1000000M;
            b.Minimum = (double)udRangeMin.Value;
            
            // In log mode, tick intervals are forced to automatic. Checking the auto radios runs
            // the tick handlers, which set the intervals to NaN. When log is switched off, the
            // custom radios are enabled again.
            if (checkRangeLog.Checked)
            {
                radioMajAuto.Checked = true;
                radioMajCustom.Enabled = false;
                udMajCustom.Enabled = false;
                radioMinAuto.Checked = true;
                radioMinCustom.Enabled = false;
                udMinCustom.Enabled = false;
            }
            // On leaving log mode this turns the custom radios back on; the custom boxes stay
            // disabled until a custom radio is chosen.
            radioMajCustom.Enabled = !checkRangeLog.Checked;
            radioMinCustom.Enabled = !checkRangeLog.Checked;
            // Written after b.Minimum, so the scale has already got the positive minimum from the
            // log floor when Logarithmic is switched on.
            b.Logarithmic = checkRangeLog.Checked;

        }

        /// <summary>
        /// Shared by the three colour buttons and the gradient combo; each call rewrites the
        /// gradient type and all three colours.
        /// </summary>
        private void btnAppearance_Click(object sender, EventArgs e)
        {
            if (init) return;
            b.FillGradientType = (GradientType)comboGradient.SelectedIndex;
            // Selection 0 disables the end-colour button; any other gradient choice enables it.
            btnFillStop.Enabled = (comboGradient.SelectedIndex != 0);
            b.FillGradientEndColor = btnFillStop.SelectedColor;
            b.FillColor = btnFillStart.SelectedColor;
            b.BorderColor = btnBorder.SelectedColor;
        }

        /// <summary>
        /// Only the circular location boxes call this; the null check stops writes when a linear
        /// scale is being edited.
        /// </summary>
        private void udCircularScale_Changed(object sender, EventArgs e)
        {
            if (init) return;
            if (c == null) return;

            // The pivot point is changed in place through its X and Y parts, not replaced.
            c.GaugePivotPoint.X = (float)udPivotX.Value;
            c.GaugePivotPoint.Y = (float)udPivotY.Value;
            c.StartAngle = (float)udStartAngle.Value;
            c.SweepAngle = (float)udSweepAngle.Value;
            c.Radius = (float)udRadius.Value;
        }

        /// <summary>
        /// Only the linear location boxes call this; the null check stops writes when a circular
        /// scale is being edited.
        /// </summary>
        private void udLinearScale_Changed(object sender, EventArgs e)
        {
            if (init) return;
            if (l == null) return;

            l.Position = (float)udPosition.Value;
            l.StartMargin = (float)udStartMargin.Value;
            l.EndMargin = (float)udEndmargin.Value;
        }

        /// <summary>
        /// Shared by the decimals, offset and angle boxes; the values go to whichever label style
        /// belongs to the edited scale.
        /// </summary>
        private void udLabels_Changed(object sender, EventArgs e)
        {
            if (init) return;

            #region circular

            if (c != null)
            {
                CircularLabelStyle cls = c.LabelStyle;

                cls.FontAngle = (float)udAngle.Value; ;
                cls.DistanceFromScale = (float)udOffset.Value;
                // 0 decimals clears the format. n decimals writes "F" plus n, for example 2 gives
                // "F2", which the setter decodes back to 2. The box allows at most 6.
                if (udDecimals.Value == 0)
                    cls.FormatString = string.Empty;
                else
                    cls.FormatString = "F" + Decimal.ToInt32(udDecimals.Value);
            }

            #endregion

            #region linear
            // Same writes for a linear scale, so one set of label controls serves both kinds.
            if (l != null)
            {
                LinearLabelStyle lls = l.LabelStyle;
                lls.FontAngle = (float)udAngle.Value;
                lls.DistanceFromScale = (float)udOffset.Value;
                if (udDecimals.Value == 0)
                    lls.FormatString = string.Empty;
                else
                    lls.FormatString = "F" + Decimal.ToInt32(udDecimals.Value);
            } 
            #endregion
        }

        /// <summary>
        /// Shared by the five option check boxes. Tick-on-scale goes to the base class. The linear
        /// branch writes only end labels and font unit, because the other two boxes are disabled
        /// for it.
        /// </summary>
        private void LabelOptions_Changed(object sender, EventArgs e)
        {
            if (init) return;

            b.TickMarksOnTop = checkTicksOnScale.Checked;

            #region circular
            if (c != null)
            {
                CircularLabelStyle cls = c.LabelStyle;
                cls.AllowUpsideDown = checkUpsideDown.Checked;
                cls.RotateLabels = checkRotateLabels.Checked;
                cls.ShowEndLabels = checkEndLabels.Checked;
                // Checked maps to FontUnit.Percent and unchecked to FontUnit.Default, so any other
                // unit the scale had is replaced.
                cls.FontUnit = checkAdaptFont.Checked ? FontUnit.Percent : FontUnit.Default;
            } 
            #endregion

            #region linear
            if (l != null)
            {
                LinearLabelStyle lls = l.LabelStyle;
                lls.ShowEndLabels = checkEndLabels.Checked;
                lls.FontUnit = checkAdaptFont.Checked ? FontUnit.Percent : FontUnit.Default;
            } 
            #endregion
        }

        /// <summary>
        /// A radio raises CheckedChanged when it becomes unchecked as well as when it becomes
        /// checked, so one switch can run this twice. The if-chain reads whichever radio is checked
        /// at that moment; when none is checked, Placement is left as it was.
        /// </summary>
        private void LabelPlacement_Changed(object sender, EventArgs e)
        {
            if (init) return;

            #region circular
            if (c != null)
            {
                CircularLabelStyle cls = c.LabelStyle;

                if (radioCross.Checked)
                    cls.Placement = Placement.Cross;
                else if (radioInside.Checked)
                    cls.Placement = Placement.Inside;
                else if (radioOutside.Checked)
                    cls.Placement = Placement.Outside;
            } 
            #endregion

            #region linear
            if (l != null)
            {
                LinearLabelStyle lls = l.LabelStyle;

                if (radioCross.Checked)
                    lls.Placement = Placement.Cross;
                else if (radioInside.Checked)
                    lls.Placement = Placement.Inside;
                else if (radioOutside.Checked)
                    lls.Placement = Placement.Outside;
            }
            #endregion
        }

        /// <summary>
        /// Called by the font editor and the colour button, so font and text colour are always
        /// written together.
        /// </summary>
        private void LabelFont_Changed(object sender, EventArgs e)
        {
            if (init) return;

            #region circular
            if (c != null)
            {
                CircularLabelStyle cls = c.LabelStyle;
                cls.Font = (Font)edFont.Value;
                cls.TextColor = btnFontColor.SelectedColor;
            }
            #endregion

            #region linear
            if (l!= null)
            {
                LinearLabelStyle lls = l.LabelStyle;
                lls.Font = (Font)edFont.Value;
                lls.TextColor = btnFontColor.SelectedColor;
            } 
            #endregion
        }

        /// <summary>
        /// Shared by the major width, length, border width, offset and custom interval boxes. The
        /// interval is written only while the custom box is enabled, so in auto mode the NaN set by
        /// RadioMajTick_changed stays. The (int) cast drops any fraction of the border width.
        /// </summary>
        private void udMajTick_Changed(object sender, System.EventArgs e)
        {
            if (init) return;

            #region circular
            if (c != null)
            {
                CircularMajorTickMark majTick = c.MajorTickMark;
                majTick.Width = (float)udMajWidth.Value;
                majTick.Length = (float)udMajLength.Value;
                majTick.BorderWidth = (int)udMajBorderWidth.Value;
                majTick.DistanceFromScale = (float)udMajOffset.Value;
                if (udMajCustom.Enabled)
                    majTick.Interval = (double)udMajCustom.Value;
            }
            #endregion

            #region linear
            if (l != null)
            {
                LinearMajorTickMark majTick = l.MajorTickMark;
                majTick.Width = (float)udMajWidth.Value;
                majTick.Length = (float)udMajLength.Value;
                majTick.BorderWidth = (int)udMajBorderWidth.Value;
                majTick.DistanceFromScale = (float)udMajOffset.Value;
                if (udMajCustom.Enabled)
                    majTick.Interval = (double)udMajCustom.Value;
            }
            #endregion
        }

        /// <summary>
        /// Shared by the visible check box and both interval radios. The custom box is enabled or
        /// disabled first, so udMajTick_Changed follows the same mode. Auto writes NaN; custom
        /// writes the box value.
        /// </summary>
        private void RadioMajTick_changed(object sender, System.EventArgs e)
        {
            if (init) return;

            udMajCustom.Enabled = radioMajCustom.Checked;

            #region circular
            if (c != null)
            {
                CircularMajorTickMark majTick = c.MajorTickMark;
                majTick.Visible = checkMajVisible.Checked;
                if (radioMajAuto.Checked)
                    majTick.Interval = Double.NaN;
                else
                    majTick.Interval = (double)udMajCustom.Value;

            }
            #endregion

            #region linear
            if (l != null)
            {
                LinearMajorTickMark majTick = l.MajorTickMark;
                majTick.Visible = checkMajVisible.Checked;
                if (radioMajAuto.Checked)
                    majTick.Interval = Double.NaN;
                else
                    majTick.Interval = (double)udMajCustom.Value;
            }
            #endregion
        }

        /// <summary>
        /// Both the fill and the border button run this, so a click on either rewrites both
        /// colours.
        /// </summary>
        private void btnMajBorder_Click(object sender, System.EventArgs e)
        {
            if (init) return;

            #region circular
            if (c != null)
            {
                CircularMajorTickMark majTick = c.MajorTickMark;
                majTick.FillColor = btnMajFill.SelectedColor;
                majTick.BorderColor = btnMajBorder.SelectedColor;
            }
            #endregion

            #region linear
            if (l != null)
            {
                LinearMajorTickMark majTick = l.MajorTickMark;
                majTick.FillColor = btnMajFill.SelectedColor;
                majTick.BorderColor = btnMajBorder.SelectedColor;
            }
            #endregion
        }

        /// <summary>
        /// Both combos run this. Each selected index is cast to its enum, so the item order has to
        /// match Placement and MarkerStyle.
        /// </summary>
        private void comboMaj_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (init) return;

            #region circular
            if (c != null)
            {
                CircularMajorTickMark majTick = c.MajorTickMark;
                majTick.Placement = (Placement)comboMajPlace.SelectedIndex;
                majTick.Shape = (MarkerStyle)comboMajShape.SelectedIndex;
            }
            #endregion

            #region linear
            if (l != null)
            {
                LinearMajorTickMark majTick = l.MajorTickMark;
                majTick.Placement = (Placement)comboMajPlace.SelectedIndex;
                majTick.Shape = (MarkerStyle)comboMajShape.SelectedIndex;
            }
            #endregion
        }

        /// <summary>
        /// Minor-tick twin of udMajTick_Changed. The interval is written only while udMinCustom is
        /// enabled, so automatic spacing keeps its NaN.
        /// </summary>
        private void udMinTick_Changed(object sender, System.EventArgs e)
        {
            if (init) return;

            #region circular
            if (c != null)
            {
                CircularMinorTickMark minTick = c.MinorTickMark;
                minTick.Width = (float)udMinWidth.Value;
                minTick.Length = (float)udMinLength.Value;
                minTick.BorderWidth = (int)udMinBorderWidth.Value;
                minTick.DistanceFromScale = (float)udMinOffset.Value;
                if (udMinCustom.Enabled)
                    minTick.Interval = (double)udMinCustom.Value;
            }
            #endregion

            #region linear
            if (l != null)
            {
                LinearMinorTickMark minTick = l.MinorTickMark;
                minTick.Width = (float)udMinWidth.Value;
                minTick.Length = (float)udMinLength.Value;
                minTick.BorderWidth = (int)udMinBorderWidth.Value;
                minTick.DistanceFromScale = (float)udMinOffset.Value;
                if (udMinCustom.Enabled)
                    minTick.Interval = (double)udMinCustom.Value;
            }
            #endregion
        }

        /// <summary>
        /// Minor-tick twin of RadioMajTick_changed. The box is enabled before the interval is
        /// chosen, and auto mode writes NaN.
        /// </summary>
        private void RadioMinTick_changed(object sender, System.EventArgs e)
        {
            if (init) return;
            udMinCustom.Enabled = radioMinCustom.Checked;

            #region circular
            if (c != null)
            {
                CircularMinorTickMark minTick = c.MinorTickMark;
                minTick.Visible = checkMinVisible.Checked;
                if (radioMinAuto.Checked)
                    minTick.Interval = Double.NaN;
                else
                    minTick.Interval = (double)udMinCustom.Value;

            }
            #endregion

            #region linear
            if (l != null)
            {
                LinearMinorTickMark minTick = l.MinorTickMark;
                minTick.Visible = checkMinVisible.Checked;
                if (radioMinAuto.Checked)
                    minTick.Interval = Double.NaN;
                else
                    minTick.Interval = (double)udMinCustom.Value;
            }
            #endregion
        }

        /// <summary>
        /// Both minor colour buttons run this, so fill and border colour are written together.
        /// </summary>
        private void btnMinBorder_Click(object sender, System.EventArgs e)
        {
            if (init) return;

            #region circular
            if (c != null)
            {
                CircularMinorTickMark minTick = c.MinorTickMark;
                minTick.FillColor = btnMinFill.SelectedColor;
                minTick.BorderColor = btnMinBorder.SelectedColor;
            }
            #endregion

            #region linear
            if (l != null)
            {
                LinearMinorTickMark minTick = l.MinorTickMark;
                minTick.FillColor = btnMinFill.SelectedColor;
                minTick.BorderColor = btnMinBorder.SelectedColor;
            }
            #endregion
        }

        /// <summary>
        /// Minor-tick twin of comboMaj_SelectedIndexChanged. Combo indexes become Placement and
        /// MarkerStyle values, so the item order must match those enums.
        /// </summary>
        private void comboMin_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (init) return;

            #region circular
            if (c != null)
            {
                CircularMinorTickMark minTick = c.MinorTickMark;
                minTick.Placement = (Placement)comboMinPlace.SelectedIndex;
                minTick.Shape = (MarkerStyle)comboMinShape.SelectedIndex;
            }
            #endregion

            #region linear
            if (l != null)
            {
                LinearMinorTickMark minTick = l.MinorTickMark;
                minTick.Placement = (Placement)comboMinPlace.SelectedIndex;
                minTick.Shape = (MarkerStyle)comboMinShape.SelectedIndex;
            }
            #endregion
        }

        #endregion


    }
}
