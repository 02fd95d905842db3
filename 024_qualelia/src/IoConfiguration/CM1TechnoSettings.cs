/*
 * Holds the connection settings for one kind of I/O link: mode, timeout and refresh time in
 * milliseconds, tool name, IP address, credentials and a symbol, with defaults set by the
 * parameterless constructor. Binary serialization goes both ways through SerializationHelper, tied
 * to this exact type.
 */
using System;
using System.Runtime.Serialization;
using qualelia.Utility;

namespace qualelia.IoConfiguration
{
  [Serializable]
  public class CM1TechnoSettings : ISerializable
  {
    public int ConnMode;
    public int TimeOut;
    public string ToolName;
    public string IPaddress;
    public string Username;
    public string Password;
    public string Symbol;
    public int RefreshTime;

    public CM1TechnoSettings()
    {
      ConnMode = 0;
      TimeOut = 3000;
      ToolName = "cytaRio";
      IPaddress = String.Empty;
      Username = "M1";
      Password = "bachmann";
      Symbol = String.Empty;
      RefreshTime = 100; //ms
    }

    #region ISerializable Members

    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      SerializationHelper.Serialize(this, typeof(CM1TechnoSettings), info);
    }

    /// <summary>
    /// The parameterless constructor does not run here, so any field that SerializationHelper does
    /// not restore keeps its C# default (zero or null), not the defaults above.
    /// </summary>
    protected CM1TechnoSettings(SerializationInfo info, StreamingContext context)
    {
      SerializationHelper.Deserialize(this, typeof(CM1TechnoSettings), info);
    }

    #endregion
  }
}
