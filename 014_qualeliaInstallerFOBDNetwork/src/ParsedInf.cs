/*
 * Reads an INF file through the SetupApiWrapper types and keeps its Version data, its manufacturer
 * and the devices listed in its models section. The constructor does all the work in a fixed
 * order: open the file, read Class, ClassGUID and DriverVer, read the Manufacturer entry, load the
 * Strings section into a lookup, then walk the models section, resolving %token% descriptions
 * through that lookup. A missing or malformed required value throws, so a constructed ParsedInf
 * has all of these set. Callers may afterwards clear Device.Active flags and read ActiveDevices.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using SetupApiWrapper;

namespace qualelia.Installer.FOBDNetwork
{
  class Device
  {
    public Device(string devID, string description)
    {
      this.description = description;
      this.devID = devID;
      this.bActive = true;
    }

    public Device()
    {
      bActive = true;
    }

    public string DeviceID
    {
      get { return devID; }
    }

    public string Description
    {
      get { return description; }
    }

    public bool Active
    {
      get { return bActive; }
      set{ bActive = value; }
    }

    private string devID;
    private string description;
    private bool bActive;
  }

  class ParsedInf
  {
    public ParsedInf(InfFile infInput)
    {
      if (infInput == null)
      {
        throw new System.Exception(Properties.Resources.ErrorNoINF);
      }

      // Wrapper calls here signal success with 0, so any other result is an error; an open failure
      // reports the wrapper's own LastMessage.
      if (infInput.Open() != 0)
      {
        throw new System.Exception(infInput.LastMessage);
      }

      InfLine line = infInput.FindFirstLine("Version");
      if (line == null)
      {
        throw new System.Exception(Properties.Resources.ErrorINFParseVersion);
      }
      if ((line.FindNextMatchLine("Class") != 0) || (line.GetString(1, out className) != 0))
      {
        throw new System.Exception(Properties.Resources.ErrorINFParseVersion);
      }
      string guidStr;
      if ((line.FindNextMatchLine("ClassGUID") != 0) || (line.GetString(1, out guidStr) != 0))
      {
        throw new System.Exception(Properties.Resources.ErrorINFParseVersion);
      }
      if (!Guid.TryParse(guidStr, out classGuid))
      {
        throw new System.Exception(Properties.Resources.ErrorINFParseVersion);
      }
      string dateStr, verStr;
      if ((line.FindNextMatchLine("DriverVer") != 0) || (line.GetString(1, out dateStr) != 0) || (line.GetString(2, out verStr) != 0))
      {
        throw new System.Exception(Properties.Resources.ErrorINFParseVersion);
      }
      if (!Version.TryParse(verStr, out driverVersion))
      {
        throw new System.Exception(Properties.Resources.ErrorINFParseVersion);
      }
      if (!DateTime.TryParseExact(dateStr, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out driverDate))
      {
        throw new System.Exception(Properties.Resources.ErrorINFParseVersion);
      }

      // hardware ids
      //find manufacturer line
      line = infInput.FindFirstLine("Manufacturer");
      if (line == null || line.GetString(1, out manufact) != 0)
      { 
        throw new System.Exception(Properties.Resources.ErrorINFParseManufact);
      }
      manufactSuffix = line.GetString(2); // no error if we don't get it this param

      //find Strings
      Dictionary<string, string> strDict = new Dictionary<string, string>();
      InfLine strLine = infInput.FindFirstLine("Strings");
      if (strLine != null)
      {
        do
        {
          string key, str;
          if (strLine.GetString(0, out key) != 0)
            break;
          if (strLine.GetString(1, out str) != 0)
            break;
          // Collection stops at the first line missing a key or a value, and a key repeated in the
          // section makes Dictionary.Add throw ArgumentException.
          strDict.Add(key, str);

        } while (strLine.FindNextLine() == 0);
      }

      //find Model Line
      InfLine modelsLine = infInput.FindFirstLine(
        string.IsNullOrEmpty(manufactSuffix) ? manufact : string.Format("{0}.{1}", manufact, manufactSuffix));
      if (modelsLine == null)
      {
        throw new System.Exception(Properties.Resources.ErrorInfParsingDevices);
      }
      // Field 0 is the description and field 2 the device ID, stored upper-cased; with
      // manufacturer Mfg and suffix NTx86 the section read is Mfg.NTx86. A first line without
      // these fields ends the loop with no devices and no error.
      do
      {
        string devDescr, devString;
        if (modelsLine.GetString(0, out devDescr) != 0)
          break;
        if (modelsLine.GetString(2, out devString) != 0)
          break;
        if (devDescr.StartsWith("%") && devDescr.EndsWith("%"))
        {
          // A %token% with no entry in the Strings lookup leaves the description null, because
          // TryGetValue writes null on a miss.
          strDict.TryGetValue(devDescr.Trim('%'), out devDescr);
        }
        devices.Add(new Device(devString.ToUpperInvariant(), devDescr));
      } while (modelsLine.FindNextLine() == 0);
    }

    public DateTime DriverDate
    {
      get { return driverDate; }
    }

    public Version DriverVersion
    {
      get { return driverVersion; }
    }

    public string ClassName
    {
      get { return className; }
    }

    public Guid ClassGUID
    {
      get { return classGuid; }
    }

    public string Manufacturer
    {
      get { return manufact; }
    }

    public List<Device> Devices
    {
      get { return devices; }
    }

    /// <summary>
    /// Counted afresh on each read, so it reflects Active flags changed after parsing.
    /// </summary>
    public int ActiveDevices
    {
      get
      {
        int iRet = 0;
        foreach (Device act in devices)
        {
          if (act.Active)
            iRet++;
        }
        return iRet;
      }
    }

    private Version driverVersion;
    private string className;
    private Guid classGuid;
    private string manufact;
    private string manufactSuffix;
    private DateTime driverDate = DateTime.MinValue;
    private List<Device> devices = new List<Device>();
  }
}
