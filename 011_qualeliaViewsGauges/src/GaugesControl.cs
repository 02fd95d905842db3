/*
 * Edits a Dundas gauge's parent, position, size and back frame through a table of editors built in
 * the constructor. Parents fills the parent list, and NamedElement then binds a gauge and copies
 * its values into the editors while the init flag is set. While that flag is set, the change
 * handlers do nothing; otherwise each one writes every editor of its group back to the gauge.
 * UpdateLocation refreshes X and Y in the same guarded way. Assigning an element that is not a
 * GaugeBase sets the bound gauge to null, so later edits are ignored and the editors keep their
 * old values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dundas.Gauges.WinControl;
using qualelia.View.Utility;

namespace qualelia.Views.Gauges
{
    /// <summary>
    /// Property page of a circular or linear gauge: parent, position and size (percent of the
    /// parent) and the back frame. Like NumIndsControl, Parents must be set before NamedElement.
    /// </summary>
    internal class GaugesControl : UserControl
    {
        private GaugeBase g;
        /// <summary>
        /// True while this control writes to its own editors; every handler returns early then, so
        /// loading values does not write them straight back to the gauge.
        /// </summary>
        private bool init;
        private readonly ComboBox comboParent, comboShape, comboStyle, comboGradient;
        private readonly NumericUpDown udX, udY, udWidth, udHeight, udFrameWidth;
        private readonly ButtonColorEdit btnBack, btnBackEnd;

        public GaugesControl()
        {
            TableLayoutPanel t = EditorLayout.CreateTable(this);
            comboParent = EditorLayout.AddRow(t, "Parent", EditorLayout.Choice(null, comboParent_SelectedIndexChanged));
            udX = EditorLayout.AddRow(t, "X (%)", EditorLayout.Number(-300, 300, 1, Location_Changed));
            udY = EditorLayout.AddRow(t, "Y (%)", EditorLayout.Number(-300, 300, 1, Location_Changed));
            udWidth = EditorLayout.AddRow(t, "Width (%)", EditorLayout.Number(0, 300, 1, Location_Changed));
            udHeight = EditorLayout.AddRow(t, "Height (%)", EditorLayout.Number(0, 300, 1, Location_Changed));
            comboShape = EditorLayout.AddRow(t, "Frame shape", EditorLayout.Choice(typeof(BackFrameShape), Frame_Changed));
            comboStyle = EditorLayout.AddRow(t, "Frame style", EditorLayout.Choice(typeof(BackFrameStyle), Frame_Changed));
            udFrameWidth = EditorLayout.AddRow(t, "Frame width", EditorLayout.Number(0, 50, 1, Frame_Changed));
            comboGradient = EditorLayout.AddRow(t, "Gradient", EditorLayout.Choice(typeof(GradientType), Frame_Changed));
            btnBack = EditorLayout.AddRow(t, "Back color", EditorLayout.Color(Frame_Changed));
            btnBackEnd = EditorLayout.AddRow(t, "Gradient end color", EditorLayout.Color(Frame_Changed));
        }

        public List<ParentElement> Parents
        {
            set
            {
                comboParent.Items.Clear();
                foreach (ParentElement p in value)
                    comboParent.Items.Add(p);
            }
        }

        public NamedElement NamedElement
        {
            set
            {
                g = value as GaugeBase;
                if (g == null)
                    return;
                init = true;
                // A new ParentElement is built from the gauge, so the match against the listed
                // items depends on how ParentElement compares; this is why Parents must be filled
                // first.
                comboParent.SelectedItem = new ParentElement(g.ParentObject);
                Utils.SetValue(udX, g.Location.X);
                Utils.SetValue(udY, g.Location.Y);
                Utils.SetValue(udWidth, g.Size.Width);
                Utils.SetValue(udHeight, g.Size.Height);
                BackFrame f = g.BackFrame;
                // Each index is the enum value cast to int, which matches the enum-order items of
                // Choice only while the values run 0, 1, 2 and so on without gaps.
                comboShape.SelectedIndex = (int)f.FrameShape;
                comboStyle.SelectedIndex = (int)f.FrameStyle;
                Utils.SetValue(udFrameWidth, f.FrameWidth);
                comboGradient.SelectedIndex = (int)f.BackGradientType;
                btnBack.SelectedColor = f.BackColor;
                btnBackEnd.SelectedColor = f.BackGradientEndColor;
                init = false;
            }
        }

        /// <summary>Shows the position again after the gauge was dragged in the preview.</summary>
        public void UpdateLocation()
        {
            if (g == null)
                return;
            // Guarded like the setter, so showing the position after a drag does not fire
            // Location_Changed and write the width and height back.
            init = true;
            Utils.SetValue(udX, g.Location.X);
            Utils.SetValue(udY, g.Location.Y);
            init = false;
        }

        private void comboParent_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (init || g == null || comboParent.SelectedItem == null)
                return;
            g.Parent = ((ParentElement)comboParent.SelectedItem).ParentName;
        }

        /// <summary>
        /// Any of the four editors writes all four values: changing X also rewrites Y, width and
        /// height from the editors as they stand.
        /// </summary>
        private void Location_Changed(object sender, EventArgs e)
        {
            if (init || g == null)
                return;
            g.Location.X = (float)udX.Value;
            g.Location.Y = (float)udY.Value;
            g.Size.Width = (float)udWidth.Value;
            g.Size.Height = (float)udHeight.Value;
        }

        private void Frame_Changed(object sender, EventArgs e)
        {
            if (init || g == null)
                return;
            BackFrame f = g.BackFrame;
            f.FrameShape = (BackFrameShape)comboShape.SelectedIndex;
            f.FrameStyle = (BackFrameStyle)comboStyle.SelectedIndex;
            f.FrameWidth = (float)udFrameWidth.Value;
            f.BackGradientType = (GradientType)comboGradient.SelectedIndex;
            f.BackColor = btnBack.SelectedColor;
            f.BackGradientEndColor = btnBackEnd.SelectedColor;
        }
    }
}
