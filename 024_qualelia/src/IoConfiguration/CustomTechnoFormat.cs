/*
 * Describes how a custom techno field renders a value: as a number with a set count of integer
 * digits and decimals, a sign style and a point or comma separator, as one ASCII character, or as
 * a four-byte string with a byte order. The setters for digits, decimals, trailing zeros, sign and
 * separator rebuild the cached .NET format string only when a value actually changes; FormatType
 * and SwapMode are stored without a rebuild. ToString produces a sample pattern such as " 100.00"
 * or "DCBA", and Parse reads such a pattern back into the settings, so the two make a text round
 * trip for the Number, Ascii and String types.
 */
using System;
using System.Collections.Generic;
using System.Text;
using qualelia.Utility;
using System.Globalization;

namespace qualelia.IoConfiguration
{
  [Serializable]
  public enum CustomTechnoFormatType
  {
    Number,
    Ascii,
    String,
    // the bit and hex layouts the text creator's fields size by the signal's type
    Binary,
    Hex
  }

  [Serializable]
  public enum CustomTechnoPlusSign
  {
    ShowSpace,      // A positive value has the format " 69" for example
    ShowPlus,       // A positive value has the format "+69" for example
    DoNotShow,      // + sign is not shown at all
    Negative = DoNotShow // only a negative value has a sign
  }

  [Serializable]
  public class CustomTechnoFormat
  {
    private int nrDigits;
    private int nrDecimals;
    private bool bRemoveTrailingZeros;
    private CustomTechnoFormatType formatType;
    private CustomTechnoPlusSign plusSign;
    private bool bUseComma;
    private int swapMode;   // 0 - none
                            // 1 - DCBA
                            // 2 - CDAB
                            // 3 - BADC
    private string fmtStr;  // the actual format string, i.e. " 0000.000;-0000.000"

    /// <summary>
    /// bUseComma is left false, so the first rebuild gives " 0.00;-0.00": a space prefix, one digit
    /// and two decimals.
    /// </summary>
    public CustomTechnoFormat()
    {
      this.nrDigits = 1;
      this.nrDecimals = 2;
      this.plusSign = CustomTechnoPlusSign.ShowSpace;
      this.formatType = CustomTechnoFormatType.Number;
      this.swapMode = 0;
      this.bRemoveTrailingZeros = false;
      CreateFormatString();
    }

    /// <summary>
    /// Copies fmtStr directly instead of rebuilding it.
    /// </summary>
    public void CopyFormat(CustomTechnoFormat fmt)
    {
      // Backing fields are assigned directly, bypassing the setters' clamping and rebuilds, so the
      // copy matches the source exactly; the argument must not be null.
      this.nrDigits = fmt.nrDigits;
      this.nrDecimals = fmt.nrDecimals;
      this.plusSign = fmt.plusSign;
      this.fmtStr = fmt.fmtStr;
      this.formatType = fmt.formatType;
      this.swapMode = fmt.swapMode;
      this.bRemoveTrailingZeros = fmt.RemoveTrailingZeros;
      this.bUseComma = fmt.bUseComma;
    }

    public int NrDigits
    {
      get
      {
        return this.nrDigits;
      }
      set
      {
        // Clamped to at least one digit, so 0 becomes 1; an unchanged value skips the rebuild.
        value = Math.Max(1, value);
        if (this.nrDigits != value)
        {
          this.nrDigits = value;
          this.CreateFormatString();
        }
      }
    }
    public int NrDecimals
    {
      get
      {
        return this.nrDecimals;
      }
      set
      {
        // Zero decimals is allowed, and it drops the separator from the format.
        value = Math.Max(0, value);
        if (this.nrDecimals != value)
        {
          this.nrDecimals = value;
          this.CreateFormatString();
        }
      }
    }
    public bool RemoveTrailingZeros
    {
      get
      {
        return bRemoveTrailingZeros;
      }
      set
      {
        if (this.bRemoveTrailingZeros != value)
        {
          this.bRemoveTrailingZeros = value;
          this.CreateFormatString();
        }
      }
    }
    public CustomTechnoFormatType FormatType
    {
      get
      {
        return this.formatType;
      }
      set
      {
        // fmtStr is left alone, so the number settings are kept and apply again once the type
        // returns to Number.
        this.formatType = value;
      }
    }
    public CustomTechnoPlusSign PlusSign
    {
      get
      {
        return this.plusSign;
      }
      set
      {
        if (this.plusSign != value)
        {
          this.plusSign = value;
          this.CreateFormatString();
        }
      }
    }
    public bool UseComma
    {
      get
      {
        return this.bUseComma;
      }
      set
      {
        if (this.bUseComma != value)
        {
          this.bUseComma = value;
          this.CreateFormatString();
        }
      }
    }

    public int SwapMode
    {
      get
      {
        return swapMode;
      }
      set
      {
        // Any value is accepted; ToString shows any value other than 1, 2 or 3 as "ABCD".
        swapMode = value;
      }
    }

    public string FormatString
    {
      get
      {
        return this.fmtStr;
      }
    }

    /// <summary>
    /// Builds a two-section .NET custom format, with the sign prefix on the positive section and a
    /// minus on the negative one. Example: 4 digits, 3 decimals and ShowSpace give "
    /// 0000.000;-0000.000"; with RemoveTrailingZeros '#' replaces the decimal zeros, so 12.5 prints
    /// as " 0012.5" instead of " 0012.500". The '.' is a placeholder for the separator, and the
    /// comma comes from the NumberFormatInfo passed in Format.
    /// </summary>
    private void CreateFormatString()
    {
      string strDigits = new string('0', nrDigits);
      string strDecimals;
      if (nrDecimals > 0)
        strDecimals = "." + new string(bRemoveTrailingZeros ? '#' : '0', nrDecimals);
      else
        strDecimals = "";

      string strPref = "";
      if (this.plusSign == CustomTechnoPlusSign.ShowSpace)
        strPref = " ";
      else if (this.plusSign == CustomTechnoPlusSign.ShowPlus)
        strPref = "+";

      fmtStr = String.Format("{0}{1}{2};-{1}{2}", strPref, strDigits, strDecimals);
    }

    /// <summary>
    /// Number uses the cached pattern with the invariant point format or with NFI_Comma. Ascii
    /// casts the value to a byte and then to a char, so 65.0 gives "A". String, Binary and Hex give
    /// an empty string here.
    /// </summary>
    public String Format(double val)
    {
      switch (this.formatType)
      {
        case CustomTechnoFormatType.Number:
          return val.ToString(this.fmtStr, this.bUseComma ? NFI_Comma : NFI_Point);
        case CustomTechnoFormatType.Ascii:
          return new String((char)(byte)val, 1);
        default:
          return "";
      }
    }
    public override String ToString()
    {
      switch (this.formatType)
      {
        case CustomTechnoFormatType.Ascii:
          return "A";
        case CustomTechnoFormatType.String:
          switch (swapMode)
          {
            case 0:
            default:
              return "ABCD";
            case 1:
              return "DCBA";
            case 2:
              return "CDAB";
            case 3:
              return "BADC";
          }

        default:
          {
            // lets create a typical value for this field, with the leading digit set to 1
            double v = 1.0 * Math.Pow(10.0, nrDigits - 1);
            // For 3 digits this formats 100, giving for example " 100.00".
            string valstr = Format(v);
            // '#' decimals print nothing for a whole number, so they are appended as literal text
            // to show the decimal count. A trailing comma with zero decimals lets Parse recover
            // UseComma.
            if (nrDecimals > 0 && bRemoveTrailingZeros)
              valstr = valstr + (this.bUseComma ? ",": ".") + new String('#', nrDecimals);
            else if(nrDecimals == 0 && bUseComma)
              valstr = valstr + ",";
            return valstr;
          }
      }
    }

    static public NumberFormatInfo NFI_Point = CultureInfo.InvariantCulture.NumberFormat;
    /// <summary>
    /// Its only setting is the decimal separator, which the static constructor sets to ','.
    /// </summary>
    static public NumberFormatInfo NFI_Comma = new NumberFormatInfo();

    static CustomTechnoFormat()
    {
      NFI_Comma.NumberDecimalSeparator = ",";
    }

    /// <summary>
    /// Null or empty input changes nothing. A leading 'A', 'B', 'C' or 'D' selects Ascii (a lone
    /// "A") or String with the matching byte order and returns at once, leaving the number settings
    /// and fmtStr as they were. Example: "+12,345" gives ShowPlus, a comma, 2 digits and 3
    /// decimals.
    /// </summary>
    public void Parse(string formatStr)
    { 
      if (formatStr == null || formatStr.Length == 0)
        return;

      // if formatStr has a 'space' 0x20 value at the end, TrimEnd e.g. removes this char
      formatStr = formatStr.TrimEnd();

      // Number is the default; the letter cases below override it.
      formatType = CustomTechnoFormatType.Number;

      switch (formatStr[0])
      {
        case ' ':
          plusSign = CustomTechnoPlusSign.ShowSpace;
          formatStr = formatStr.Remove(0, 1);
          break;
        case '+':
          plusSign = CustomTechnoPlusSign.ShowPlus;
          formatStr = formatStr.Remove(0, 1);
          break;
        case 'A':
          if (formatStr.Length == 1)
            formatType = CustomTechnoFormatType.Ascii;
          else
          {
            formatType = CustomTechnoFormatType.String;
            swapMode = 0;
          }
          return;
        case 'B':
          formatType = CustomTechnoFormatType.String;
          swapMode = 3;
          return;
        case 'C':
          formatType = CustomTechnoFormatType.String;
          swapMode = 2;
          return;
        case 'D':
          formatType = CustomTechnoFormatType.String;
          swapMode = 1;
          return;
        default:
          // Any other first character, such as a digit, means no plus sign, and it stays in the
          // string to be counted as a digit.
          plusSign = CustomTechnoPlusSign.DoNotShow;
          break;
      }

      // A '#' anywhere turns on trailing-zero removal for all the decimals.
      bRemoveTrailingZeros = formatStr.Contains("#");

      int iPoint = formatStr.IndexOf('.');
      int iComma = formatStr.IndexOf(',');

      // With no separator, every remaining character counts as a digit, so "0000" gives 4 digits
      // and 0 decimals.
      if(iPoint < 0 && iComma < 0)    // none
      {
        nrDecimals = 0;
        nrDigits = formatStr.Length;
        bUseComma = false;
      }
      else                            // one of them
      {
        int iDec;
        // If both separators occur, the comma wins.
        if (iComma >= 0)
        {
          iDec = iComma;
          bUseComma = true;
        }
        else  // point >= 0
        {
          iDec = iPoint;
          bUseComma = false;
        }

        // Characters are counted, not checked, so "1x3.45" still gives 3 digits and 2 decimals.
        nrDigits = iDec;
        nrDecimals = formatStr.Length - iDec - 1;
      }
      // The fields above were set directly, so this single rebuild brings fmtStr in line with
      // them.
      CreateFormatString();
    }
  }
}
