/*
 * Lets the user fill in the variables of a MultiEventQuery and, optionally, its time range. The
 * constructor replaces a variable range with a default, sizes the form and embeds a
 * ControlEventQuery that btnQuery shows or hides. OnLoad fills the range controls and builds one
 * label and editor per distinct variable, and OnLayout aligns them in two columns. Clicking OK
 * writes the edited values and, if the range group is shown, the new range back into the same
 * input object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using qualelia.HD.Common;
using static qualelia.HD.Common.EventQuery;

using qualelia.View.EventTable.Properties;
using qualelia.View.Utility;
using qualelia.HD.Client.Interfaces;


namespace qualelia.View.EventTable
{
  public partial class FormVariables : Form
  {
    private MultiEventQuery input;
    private ControlEventQuery ctrlQuery;

    public FormVariables(MultiEventQuery input, bool showRange, IHdReader reader)
    {
      this.input = input;
      InitializeComponent();

      // A variable range becomes today, from local midnight to one tick before the next midnight,
      // with unit Day and a span of 14 days.
      if (input.Range.IsVariable())
      {
        long today = DateTime.Today.Ticks;
        input.Range = new QueryRange(false, true,
          new TimeRangeUtc(today, today + TimeSpan.FromDays(1).Ticks - 1, false), QueryRange.RangeUnit.Day, TimeSpan.FromDays(14));
        input.Range.Span = TimeSpan.FromDays(14);
      }

      // Hiding the range group also shrinks the form by the group's height, so no gap remains.
      if (!showRange)
      {
        gbRange.Visible = false;
        Size = new Size(this.Width, this.Height - gbRange.Height);
      }

      // Both pickers show a date plus a time with seconds, using the current culture's patterns.
      string customDateTimeFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern +
                                  " " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
      dtFrom.CustomFormat = customDateTimeFormat;
      dtTo.CustomFormat = customDateTimeFormat;

      ctrlQuery = new ControlEventQuery(reader, false);
      ctrlQuery.SetQueries(input.Queries);
      ctrlQuery.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      ctrlQuery.AutoSize = true;

      // The query panel starts hidden, so gbQuery gives back its height; btnQuery_Click later adds
      // ctrlQuery's height when it is shown.
      pnlQuery.Visible = false;
      pnlQuery.Controls.Add(ctrlQuery);
      gbQuery.Height -= pnlQuery.Height;
    }

    /// <summary>
    /// Checks "from" or "infinite" as the range says, and "last" when neither is set. Picker dates
    /// are clamped into MinDate..MaxDate and are only set once the pickers have window handles.
    /// </summary>
    private void SetRange(QueryRange qRange)
    {
      radioFrom.Checked = qRange.FromTo;
      radioInfinite.Checked = qRange.Infinite;
      radioLast.Checked = !qRange.Infinite && !qRange.FromTo;

      if (dtFrom.IsHandleCreated)
        dtFrom.Value = new DateTime(Math.Min(dtFrom.MaxDate.Ticks, Math.Max(dtFrom.MinDate.Ticks, qRange.Range.StartTime.Ticks)),
          DateTimeKind.Local);
      if (dtTo.IsHandleCreated)
        dtTo.Value = new DateTime(Math.Min(dtTo.MaxDate.Ticks, Math.Max(dtTo.MinDate.Ticks, qRange.Range.StopTime.Ticks)),
          DateTimeKind.Local);

      // Converts the span into a count of the chosen unit. For example, 14 days as Week gives 2,
      // and 61 days as Month gives 2 at 30.5 days per month; any other unit keeps 14.
      double val = 14;

      switch (qRange.Unit)
      {
        case QueryRange.RangeUnit.Minute:
          val = qRange.Span.TotalMinutes;
          break;

        case QueryRange.RangeUnit.Hour:
          val = qRange.Span.TotalHours;
          break;

        case QueryRange.RangeUnit.Day:
          val = qRange.Span.TotalDays;
          break;

        case QueryRange.RangeUnit.Week:
          val = qRange.Span.TotalDays / 7;
          break;

        case QueryRange.RangeUnit.Month:
          val = qRange.Span.TotalDays / 30.5; // roughly...
          break;

      }

      // The combo index is the enum value, so the five combo items must keep RangeUnit's order.
      // The count is clamped to udLast's range of 1..9999.
      comboUnit.SelectedIndex = (int)qRange.Unit;
      udLast.Value = Math.Max(udLast.Minimum, Math.Min(udLast.Maximum, (decimal)val));
    }

    /// <summary>
    /// Reverses SetRange: picker values become UTC ticks, and the count times the unit length
    /// becomes Span, e.g. 3 Weeks gives 21 days; any other unit gives 14 days.
    /// </summary>
    private QueryRange GetRange()
    {
      QueryRange result = new QueryRange();
      result.FromTo = radioFrom.Checked;
      result.Infinite = radioInfinite.Checked;
      result.Unit = (QueryRange.RangeUnit)comboUnit.SelectedIndex;
      result.Range = new TimeRangeUtc(dtFrom.Value.ToUniversalTime().Ticks, dtTo.Value.ToUniversalTime().Ticks, true);

      TimeSpan span = TimeSpan.FromDays(14);
      double span2 = Decimal.ToDouble(udLast.Value);
      switch (result.Unit)
      {
        case QueryRange.RangeUnit.Minute:
          span = TimeSpan.FromMinutes(span2);
          break;

        case QueryRange.RangeUnit.Hour:
          span = TimeSpan.FromHours(span2);
          break;

        case QueryRange.RangeUnit.Day:
          span = TimeSpan.FromDays(span2);
          break;

        case QueryRange.RangeUnit.Week:
          span = TimeSpan.FromDays(span2 * 7);
          break;

        case QueryRange.RangeUnit.Month:
          span = TimeSpan.FromDays(span2 * 30.5);
          break;
      }

      result.Span = span;

      return result;
    }

    // creates controls 
    private void LoadVariables(List<VariableExpression> variables)
    {
      // Running sum of editor heights, added to the form height once all rows exist.
      int vrstic = 0;
      HashSet<string> names = new HashSet<string>();
      SuspendLayout();

      foreach (VariableExpression var in variables)
      {
        // Variables with the same type and name share one editor, and SaveVariables later writes
        // its value into all of them.
        if (!names.Contains(var.Value.Type.ToString() + "_" + var.Name))
        {
          names.Add(var.Value.Type + "_" + var.Name);

          Label label = new Label();
          label.AutoSize = true;
          label.Text = var.Name + " : ";
          label.TextAlign = ContentAlignment.MiddleLeft;

          Control control = null;
          if (var.Value.Type == FieldType.Float)
          {
            FormattedNumericUpDown numBox = new FormattedNumericUpDown();
            // Allows the full decimal range with three decimals. A Float that the decimal cast
            // rejects, such as NaN or infinity, leaves the box at 0.
            numBox.Minimum = decimal.MinValue;
            numBox.Maximum = decimal.MaxValue;
            numBox.Increment = 1;
            numBox.DecimalPlaces = 3;
            numBox.Value = 0;
            try
            {
              numBox.Value = (decimal)var.Value.Float;
            }
            catch
            { }
            control = numBox;
          }
          else if (var.Value.Type == FieldType.Text)
          {
            control = new TextBox() { Text = var.Value.Text };
          }

          // The label takes the editor's height so rows line up. Each label is added just before
          // its editor, which is the pairing OnLayout relies on.
          label.Height = control.Height;
          gbParam.Controls.Add(label);

          control.Width = 150;
          // The variable name stored in Tag is the key SaveVariables matches on.
          control.Tag = var.Name;
          gbParam.Controls.Add(control);

          vrstic += control.Height;
        }
      }

      Height += vrstic;
      ResumeLayout();
      PerformLayout();
    }

    /// <summary>
    /// Reads raw values in controls back to input.
    /// </summary>
    private void SaveVariables()
    {
      // Matches each TextBox or NumericUpDown to variables by Tag name and field type; numbers are
      // narrowed to single precision.
      List<VariableExpression> variables = input.GetVariables();
      foreach (Control control in gbParam.Controls)
      {
        TextBox tb = control as TextBox;
        NumericUpDown nud = control as NumericUpDown;

        if (tb != null)
        {
          foreach (VariableExpression var in variables)
          {
            if (var.Value.Type == FieldType.Text && var.Name == tb.Tag as string)
            {
              var.Value.Text = tb.Text;
            }
          }
        }

        if (nud != null)
        {
          foreach (VariableExpression var in variables)
          {
            if (var.Value.Type == FieldType.Float && var.Name == nud.Tag as string)
            {
              var.Value.Float = Convert.ToSingle(nud.Value);
            }
          }
        }
      }
    }

    protected override void OnLoad(EventArgs e)
    {
      SetRange(input.Range);
      tbQueryName.Text = input.FullName;

      List<VariableExpression> vars = input.GetVariables();
      if (vars.Count > 0)
      {
        LoadVariables(vars);
      }
      else
      {
        // With no variables, the parameter group is hidden and the form shrinks by its height.
        gbParam.Visible = false;
        Size = new Size(this.Width, this.Height - gbParam.Height);
      }

      // These handlers are attached only after SetRange, so its own value changes do not switch
      // the radio buttons. After that, editing a date selects "from" and editing the count selects
      // "last".
      dtFrom.ValueChanged += OnDateFromToChanged;
      dtTo.ValueChanged += OnDateFromToChanged;
      udLast.ValueChanged += OnLastTimeChanged;
    }

    private void OnLastTimeChanged(object sender, EventArgs e)
    {
      radioLast.Checked = true;
    }

    private void OnDateFromToChanged(object sender, EventArgs e)
    {
      radioFrom.Checked = true;
    }

    protected override void OnLayout(LayoutEventArgs levent)
    {
      base.OnLayout(levent);

      // Finds the max width of labels and other controls, and then centers them in gbParam so there is 20px separation
      // between them. Unfortunately, the labels give their own width on smaller OS fonts, and UpDown is bigger on larger OS fonts.

      int maxWidthL = 0; // max width labels
      int maxWidthC = 0; // max width controls
      int maxHeight = 0; // max height control, used as row height for both labels and controls

      // finds max height and width
      foreach (Control control in gbParam.Controls)
      {
        if (control is Label)
        {
          maxWidthL = Math.Max(maxWidthL, control.Width);
        }
        else
        {
          maxWidthC = Math.Max(maxWidthC, control.Width);
          maxHeight = Math.Max(maxHeight, control.Height);
        }
      }

      // centers it
      int xLoc = (gbParam.Width - maxWidthL - maxWidthC - 20) / 2;
      // For example, with gbParam 400 wide, the widest label 80 and the widest editor 150, labels
      // start at x 75 and editors at x 175.
      int xLoc2 = xLoc + maxWidthL + 20;
      // Labels and editors advance on separate y counters by the row height plus 5, so the n-th
      // label lines up with the n-th editor in Controls order.
      int yLoc = 20;
      int yLoc2 = 20;

      // moves the controls
      foreach (Control control in gbParam.Controls)
      {
        if (control is Label)
        {
          control.Location = new Point(xLoc, yLoc);
          yLoc += maxHeight + 5;
        }
        else
        {
          control.Location = new Point(xLoc2, yLoc2);
          yLoc2 += maxHeight + 5;
        }
      }
    }

    private void gbParam_Paint(object sender, PaintEventArgs e)
    {
      // Draws the icon 5 px to the left of each label, centred vertically on it.
      Image img = Resources.img_user_input;
      foreach (Control control in gbParam.Controls)
      {
        if (control is Label)
        {
          e.Graphics.DrawImage(img, control.Left - img.Width - 5, control.Top + (control.Height - img.Height) / 2);
        }
      }
    }

    private void btnOk_Click(object sender, EventArgs e)
    {
      // btnOk's DialogResult closes the form after this handler. The range is only taken over when
      // its group is visible; otherwise the input keeps its range, including a default set by the
      // constructor.
      SaveVariables();
      if (gbRange.Visible)
        input.Range = GetRange();
    }

    private void btnQuery_Click(object sender, EventArgs e)
    {
      SuspendLayout();

      // Each direction changes the form and group heights by ctrlQuery's height, so repeated
      // toggles return to the starting size.
      if (pnlQuery.Visible)
      {
        pnlQuery.Visible = false;
        gbQuery.Height -= ctrlQuery.Height;
        Height -= ctrlQuery.Height;
      }
      else
      {
        Height += ctrlQuery.Height;
        gbQuery.Height += ctrlQuery.Height;
        pnlQuery.Visible = true;
      }

      ResumeLayout();
      PerformLayout();
    }

    private void pnlQuery_SizeChanged(object sender, EventArgs e)
    {
      // ctrlQuery is created only after InitializeComponent, so this handler can run while it is
      // still null.
      if (ctrlQuery != null)
      {
        ctrlQuery.Location = new Point((pnlQuery.Width - ctrlQuery.Width) / 2, 0);
      }
    }

    private void gbRange_SizeChanged(object sender, EventArgs e)
    {
      // Centres pnlRange horizontally using gbQuery's width, keeping its current top.
      pnlRange.Location = new Point((gbQuery.Width - pnlRange.Width) / 2, pnlRange.Top);
    }
  }
}
