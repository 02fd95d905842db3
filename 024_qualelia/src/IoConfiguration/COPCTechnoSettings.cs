/*
 * Stores the settings for reaching an OPC server: target computer, server and item identifiers,
 * credentials, flags for forcing the data type and for an initial read, and a retry count for
 * adding items. The ComputerName property turns an empty or local name into the real machine name
 * before storing it. Serialization goes both ways through SerializationHelper.
 */
using System;
using System.Runtime.Serialization;
using qualelia.Utility;

namespace qualelia.IoConfiguration
{
  [Serializable]
  public class COPCTechnoSettings: ISerializable
  {
    protected String computerName;
    public String OPCServerId;
    public String OPCItemTag;
    public String UserName;
    public String DomainName;
    public String Password;
    public bool   ForceDatatype;
    public bool   DoInitialRead;
    public int    AddItemRetries;

    public COPCTechnoSettings()
    {
      ComputerName = "";
      OPCServerId = "";
      OPCItemTag = "";
      UserName = "";
      DomainName = "";
      Password = "";
      ForceDatatype = false;
      DoInitialRead = false;
      AddItemRetries = 1;
    }

    public String ComputerName
    {
      get
      {
        return computerName;
      }
      set
      {
        // The comparison ignores case, so "LocalHost" also maps to Environment.MachineName, and so
        // do null and the empty string; any other name, such as a remote host, is stored as given.
        if (null == value || value == "" || String.Compare(value, "localhost", true) == 0)
          computerName = System.Environment.MachineName;
        else
          computerName = value;
      }
    }

    #region ISerializable Members

    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      SerializationHelper.Serialize(this, typeof(COPCTechnoSettings), info);
    }

    protected COPCTechnoSettings(SerializationInfo info, StreamingContext context)
    {
      SerializationHelper.Deserialize(this, typeof(COPCTechnoSettings), info);
    }

    #endregion
  }
}
