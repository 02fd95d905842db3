namespace cytaRio.Shared
{
  using System.Windows.Forms;
  using System.Xml;

  using qualelia;
  using qualelia.Utility;

  /// <summary>
  /// generic signal which can contain additional informations (names, comments, unit) but no data
  /// </summary>
  public class ParameterSignal
  {
    #region Properties

    /// <summary>
    /// name of signal
    /// </summary>
    public string Name
    {
      get => name;
      // Null is stored as an empty string, so the name, comments and unit are never null.
      set => name = value ?? "";
    }

    /// <summary>
    /// first comment of signal
    /// </summary>
    public string Comment1
    {
      get => comment1;
      set => comment1 = value ?? "";
    }
    /// <summary>
    /// second comment of signal
    /// </summary>
    public string Comment2
    {
      get => comment2;
      set => comment2 = value ?? "";
    }

    /// <summary>
    /// unit of signal.
    /// only for analog value.
    /// </summary>
    public virtual string Unit
    {
      // The base type is digital: it has no unit and no data type, and setting either is ignored.
      get => "";
      set { }
    }

    public virtual DataType DataType
    {
      get => DataType.Unassigned;
      set { }
    }

    public string DataTypeAsString
    {
      get => DataType.ConvertToString();
      // Parsing errors are discarded; the resulting type is whatever ConvertFromString returns for
      // an unknown string.
      set => DataType = DataTypeExt.ConvertFromString(value, out _);
    }

    /// <summary>
    /// is this type a text type
    /// </summary>
    public virtual bool IsText => false;

    /// <summary>
    /// is this a digital or an analog signal
    /// digital signals have no unit and datatype
    /// </summary>
    public virtual bool IsDigital => true;

    /// name of signal
    private string name = "";

    /// first comment of signal
    private string comment1 = "";

    /// second comment of signal
    private string comment2 = "";

    #endregion

    #region Construction

    public ParameterSignal()
    {
    }

    #endregion


    #region Xml

    /// <summary>
    /// This method saves the current data to an xml node.
    /// </summary>
    /// <param name="signalNode">The xml node in which the signal should get saved.</param>
    public virtual void SaveToXml(XmlNode signalNode)
    {
      XmlHelper.WriteAttribute(signalNode, "Name", Name);
      XmlHelper.WriteAttribute(signalNode, "Comment1", Comment1);
      XmlHelper.WriteAttribute(signalNode, "Comment2", Comment2);
    }

    /// <summary>
    /// This method loads the new values from an xml node.
    /// </summary>
    public virtual void LoadFromXml(XmlNode signalNode)
    {
      // Missing attributes keep the current values, so loading does not reset fields absent from
      // the node.
      Name = XmlHelper.LoadAttributeString(signalNode, "Name", Name);
      Comment1 = XmlHelper.LoadAttributeString(signalNode, "Comment1", Comment1);
      Comment2 = XmlHelper.LoadAttributeString(signalNode, "Comment2", Comment2);

    }

    #endregion //Xml

  }

  /// <summary>
  /// analog signal configuration of a parametrization
  /// has additional unit and datatype
  /// </summary>
  public class ParameterAnalogSignal : ParameterSignal
  {
    /// <summary>
    /// unit of signal.
    /// only for analog value.
    /// </summary>
    public override string Unit
    {
      get => unit;
      set => unit = value ?? "";
    }

    /// <summary>
    /// datatype of signal
    /// </summary>
    public override DataType DataType
    {
      get => type;
      set => type = value;
    }

    /// <summary>
    /// is this type a text type
    /// </summary>
    public override bool IsText => type.IsText();

    /// <summary>
    /// is this a digital or an analog signal
    /// digital signals have no unit and datatype
    /// </summary>
    public override bool IsDigital => false;

    /// unit of signal.
    /// only for analog value.
    private string unit = "";

    /// datatype of signal
    private DataType type = DataType.Float;


    public ParameterAnalogSignal()
    {
    }

    #region Xml

    /// <summary>
    /// This method saves the current data to an xml node.
    /// </summary>
    /// <param name="signalNode">The xml node in which the signal should get saved.</param>
    public override void SaveToXml(XmlNode signalNode)
    {
      base.SaveToXml(signalNode);

      XmlHelper.WriteAttribute(signalNode, "Unit", Unit);
      // The data type is written as text rather than as a number.
      XmlHelper.WriteAttribute(signalNode, "DataType", DataTypeAsString);
    }

    /// <summary>
    /// This method loads the new values from an xml node.
    /// </summary>
    public override void LoadFromXml(XmlNode signalNode)
    {
      base.LoadFromXml(signalNode);

      Unit = XmlHelper.LoadAttributeString(signalNode, "Unit", Unit);
      DataTypeAsString = XmlHelper.LoadAttributeString(signalNode, "DataType", DataTypeAsString);
    }

    #endregion //Xml
  }

  /// <summary>
  /// this class holds one analog of digital value
  /// </summary>
  public class ParameterAnalogValue
  {
    /// <summary>
    /// numeric value of analog or digital value
    /// </summary>
    public double NumericValue;

    /// <summary>
    /// text value of analog value
    /// </summary>
    public string TextValue;

    public ParameterAnalogValue()
    {
      NumericValue = 0;
      TextValue = "";
    }

    public ParameterAnalogValue(bool digVal)
    {
      // Digital values are stored as 1 for true and 0 for false.
      NumericValue = digVal ? 1 : 0;
      TextValue = "";
    }
  }
}
