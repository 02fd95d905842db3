/*
 * Defines one field of a custom techno string, which is literal text, a signal's value or a techno
 * section, as chosen by Type. Source reads and writes only the backing value that matches the
 * current Type, so Type must be set before Source. Length is kept at least 1, and Format says how
 * the value is rendered.
 */
using System;

namespace qualelia.IoConfiguration
{
  [Serializable]
  public enum CustomTechnoType
  {
    Text,
    Signal,
    Techno
  };
  [Serializable]
  public class CustomTechnoField
  {
    public CustomTechnoType Type;
    public SignalId signal;
    public String technoSection;
    public String text;
    private int length;
    public CustomTechnoFormat Format;
    public CustomTechnoField()
    {
      this.Type = CustomTechnoType.Text;
      this.signal = new SignalId(0);
      this.technoSection = "";
      this.text = "";
      this.length = 1;
      Format = new CustomTechnoFormat();
    }

    public String Source
    {
      get
      {
        switch (this.Type)
        {
          case CustomTechnoType.Text:
            return text;
          case CustomTechnoType.Signal:
            return this.signal.ToString();
          case CustomTechnoType.Techno:
            return this.technoSection;
          default:
            return "";
        }
      }
      set
      {
        // With a Type outside the three cases, setting Source changes nothing.
        switch (this.Type)
        {
          case CustomTechnoType.Text:
            this.text = value;
            break;
          case CustomTechnoType.Signal:
            this.signal = SignalId.Parse(value);
            break;
          case CustomTechnoType.Techno:
            this.technoSection = value;
            break;
        }
      }
    }
    public int Length
    {
      get
      {
        return length;
      }
      set
      {
        // For example, 0 or -3 become 1.
        this.length = Math.Max(1, value);
      }
    }
  }
}
