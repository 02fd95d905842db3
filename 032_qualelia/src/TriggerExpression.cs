/*
 * Parses one trigger condition of the form Name(signal, args) into a type code, a signal and
 * either three numbers or, for TriggerHarmonicLevel, a text and an integer argument, and can
 * rebuild the text from those fields. Text that does not match one of the five known forms keeps
 * Type at Custom with Text as given. UpdateText then leaves that Text alone, so custom conditions
 * pass through a round trip unchanged.
 */
using System;
using System.Globalization;
using System.Text;

using qualelia;

internal class TriggerExpression
{
    public string Text;
    /// <summary>
    /// 0 to 4 for edge, level, constant, change rate and harmonic level, as mapped in the
    /// constructor, or Custom.
    /// </summary>
    public int Type;
    public string Signal;
    /// <summary>
    /// Values holds the three numeric arguments of types 0 to 3; Parameters holds the harmonic text
    /// and its integer argument as a string, defaulting to "" and "0".
    /// </summary>
    public double[] Values;
    public string[] Parameters;

    public const int Custom = 5;

    public TriggerExpression()
	{
    }

    /// <summary>
    /// Parses by position: the name before the first '(' picks the type, and the text up to the
    /// last ')' is split on commas. Example: "TriggerEdge([0:0], 0, 1, 0)" gives Type 0, Signal
    /// "[0:0]" and Values {0, 1, 0}.
    /// </summary>
    public TriggerExpression(string a)
    {
        Text = a.Trim();
        Type = Custom;
        Signal = "";
        Values = new double[3];
        Parameters = new string[2] { "", "0" };
        int j = Text.IndexOf('(');
        // No '(' at all, or one at position 0, leaves the default Custom state.
        if (j <= 0)
            return;

        int type = Custom;
        switch (Text.Substring(0, j).Trim().ToLower())
        {
            case "triggeredge":
                type = 0;
                break;
            case "triggerlevel":
                type = 1;
                break;
            case "triggerconstant":
                type = 2;
                break;
            case "triggerchangerate":
                type = 3;
                break;
            case "triggerharmoniclevel":
                type = 4;
                break;
            default:
                return;
        }
        
        int k = Text.LastIndexOf(')');
        if (k <= 0)
            return;
        // Splitting on every comma means a comma inside a quoted harmonic text changes the part
        // count, and the expression then stays Custom.
        string[] parts = Text.Substring(j + 1, (k - j) - 1).Split(',');
        if (type == 4)
        {
            if (parts.Length != 3)
                return;
        }
        else
        {
            if (parts.Length != 4)
		        return;
        }
        // Signal, and any values read before a later failed check, stay set even when the
        // expression ends up Custom, because Type is assigned only at the end.
        Signal = parts[0].Trim();
        
        if (type != 4)
        {
            for (int i = 0; i < 3; ++i)
            {
                double num;
                if (double.TryParse(parts[i + 1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out num))
                {
                    this.Values[i] = num;
                }
                else
                {
                    return;
                }
            }
        }
        else
        {
            for (int i = 1; i < 3; ++i)
            {
                string part = parts[i].Trim();
                // Only the first harmonic argument may be quoted; its surrounding double quotes
                // are stripped before it is checked and stored.
                if (i == 1)
                    part = Unquote(part);
                if (!IsValidParameter(i - 1, part))
                    return;
                Parameters[i - 1] = part;
            }
        }

        // Any non-blank text after the last ')' makes the whole expression Custom.
        if (k < Text.Length - 1 && Text.Substring(k + 1).Trim().Length > 0)
            return;

        Type = type;
    }

    /// <summary>
    /// Removes at most one leading and one trailing double quote, each on its own, so a quote on
    /// only one side is also removed.
    /// </summary>
    private string Unquote(string text)
    {
        string result = text;
        if (result.StartsWith("\""))
            result = result.Remove(0, 1);
        if (result.EndsWith("\""))
            result = result.Remove(result.Length - 1, 1);
        return result;
    }

    /// <summary>
    /// Writes Text in canonical form from Type, Signal and the arguments, with numbers in invariant
    /// culture so the constructor can read them back; the harmonic text is quoted again.
    /// </summary>
    public void UpdateText()
    {
        if (Type == Custom)
            return;

        StringBuilder exp = new StringBuilder();
        switch (Type)
        {
            case 0:
                exp.Append("TriggerEdge(");
                break;
            case 1:
                exp.Append("TriggerLevel(");
                break;
            case 2:
                exp.Append("TriggerConstant(");
                break;
            case 3:
                exp.Append("TriggerChangeRate(");
                break;
            case 4:
                exp.Append("TriggerHarmonicLevel(");
                break;
        }
        exp.Append(Signal);

        if (Type == 4)
        {
            exp.AppendFormat(", {0}", "\"" + GetParameter(0) + "\"");
            exp.AppendFormat(", {0}", GetParameter(1));
        }
        else
        {
            for (int i = 0; i < 3; ++i)
                exp.AppendFormat(", {0}", FormatValue(i));
        }
        exp.Append(")");
        Text = exp.ToString();
    }

    /// <summary>
    /// Index 0 accepts any text; index 1 must parse as a number with no fractional part, so "3" and
    /// "3.0" pass and "2.5" fails; other indices fail.
    /// </summary>
    private bool IsValidParameter(int num, string val)
    {
        if (num >= Parameters.Length)
            return false;
        switch (num)
        {
            case 0:
                return true;
            case 1:
                double d;
                if (double.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
					return (int)d == d;
                break;
        }
        return false;
    }

    private string FormatValue(int nr)
    {
        return this.Values[nr].ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// An out-of-range index or a null entry gives an empty string.
    /// </summary>
    private string GetParameter(int nr)
    {
        if (nr < 0 || nr >= Parameters.Length)
            return string.Empty;
        if (Parameters[nr] == null)
            return string.Empty;
        return Parameters[nr].ToString(CultureInfo.InvariantCulture);
    }

    public override string ToString()
    {
        return Text;
    }
}
