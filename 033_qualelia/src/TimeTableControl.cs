using System;
using System.Windows.Forms;

/// <summary>
/// Method part of the time table panel (ibahx). It sits in this base because ibahx also has a
/// property ibaa; C# allows a method and a property of one name only across a base and a derived class.
/// </summary>
public class TimeTableControlBase : UserControl
{
    protected readonly ComboBox cbTable = new ComboBox { Width = 220 };
    protected readonly NumericUpDown spTimebase = new NumericUpDown { DecimalPlaces = 3, Minimum = 0.001m, Maximum = 86400m, Increment = 0.1m, Width = 100 };
    protected readonly NumericUpDown spBatchSize = new NumericUpDown { Minimum = 1, Maximum = 100000, Width = 100 };
    protected readonly Label lbBatchSize = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
    protected readonly Button btTable = new Button { AutoSize = true };

    protected TimeTableControlBase()
    {
        var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3 };
        table.Controls.Add(new Label { Text = ibalm.ibaa("DBTableName"), AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
        table.Controls.Add(cbTable, 1, 0);
        table.Controls.Add(btTable, 2, 0);
        table.Controls.Add(new Label { Text = ibalm.ibaa("DBTimebase"), AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
        table.Controls.Add(spTimebase, 1, 1);
        lbBatchSize.Text = ibalm.ibaa("DBBatchSize");
        table.Controls.Add(lbBatchSize, 0, 2);
        table.Controls.Add(spBatchSize, 1, 2);
        btTable.Text = ibalm.ibaa("DBTimeTable");
        Controls.Add(table);
        ibaa(false);
    }

    /// <summary>The advanced setting (batch size) is shown only when asked for, e.g. with Shift held.</summary>
    public void ibaa(bool advanced)
    {
        lbBatchSize.Visible = spBatchSize.Visible = advanced;
    }
}

/// <summary>
/// Table part of a database level page: table name (with the tables the server found), timebase in
/// seconds, batch size and the table button. The callers reach every part through the one member
/// ibaa, distinguished by the value's type: string = table name, decimal = timebase, int = batch
/// size, bool = timebase editable (equidistant recording), EventHandler (+=) = table button clicked.
/// </summary>
public class ibahx : TimeTableControlBase
{
    public Value ibaa
    {
        get { return new Value(this); }
        set
        {
            switch (value.kind)
            {
                case Kind.Text: cbTable.Text = value.text ?? ""; break;
                case Kind.Number: spTimebase.Value = Math.Min(spTimebase.Maximum, Math.Max(spTimebase.Minimum, value.number)); break;
                case Kind.Integer: spBatchSize.Value = Math.Min(spBatchSize.Maximum, Math.Max(spBatchSize.Minimum, value.integer)); break;
                case Kind.Flag: spTimebase.Enabled = value.flag; break;
                case Kind.Handler: btTable.Click += value.handler; break;
            }
        }
    }

    internal enum Kind { Control, Text, Number, Integer, Flag, Handler }

    /// <summary>One value of the panel (see ibahx); read back it converts to the part the target needs.</summary>
    public struct Value
    {
        internal readonly Kind kind;
        internal readonly string text;
        internal readonly decimal number;
        internal readonly int integer;
        internal readonly bool flag;
        internal readonly EventHandler handler;
        readonly ibahx owner;

        internal Value(ibahx owner)
        {
            this = default(Value);
            kind = Kind.Control;
            this.owner = owner;
            text = owner.cbTable.Text;
            number = owner.spTimebase.Value;
            integer = (int)owner.spBatchSize.Value;
            flag = owner.spTimebase.Enabled;
        }

        Value(Kind kind, string text, decimal number, int integer, bool flag, EventHandler handler)
        {
            this.kind = kind;
            this.text = text;
            this.number = number;
            this.integer = integer;
            this.flag = flag;
            this.handler = handler;
            owner = null;
        }

        public static implicit operator Value(string text) { return new Value(Kind.Text, text, 0, 0, false, null); }
        public static implicit operator Value(decimal seconds) { return new Value(Kind.Number, null, seconds, 0, false, null); }
        public static implicit operator Value(int batchSize) { return new Value(Kind.Integer, null, 0, batchSize, false, null); }
        public static implicit operator Value(bool timebaseEditable) { return new Value(Kind.Flag, null, 0, 0, timebaseEditable, null); }
        public static Value operator +(Value v, EventHandler h) { return new Value(Kind.Handler, null, 0, 0, false, h); }

        public static implicit operator string(Value v) { return v.text; }
        public static implicit operator int(Value v) { return v.integer; }
        /// <summary>Timebase (seconds) times a factor, e.g. 10000000 for ticks.</summary>
        public static decimal operator *(Value v, int factor) { return v.number * factor; }

        /// <summary>Empties the list of tables offered.</summary>
        public void Clear()
        {
            owner?.cbTable.Items.Clear();
        }

        /// <summary>Offers these tables in the table name list.</summary>
        public void AddRange(string[] tables)
        {
            owner?.cbTable.Items.AddRange(tables);
        }
    }
}
